/*
 * Names a connection type under which a test is unavailable, with a message and an availability
 * flag; the copy constructor copies all three values.
 */
using Infra.DatabaseObjects;
using Newtonsoft.Json;

namespace Infra.Testing
{
    public class TestUnavailableConnectionType
    {
        public ConnectionType UnavailableConnectionType;

        /// <summary>
        /// Excluded from JSON, so a deserialized instance keeps the true set by the parameterless
        /// constructor.
        /// </summary>
        [JsonIgnore]
        public bool IsAvailable { get; set; }

        public string SelectedMessage { get; set; }

        
        public TestUnavailableConnectionType()
        {
            IsAvailable = true;
        }

        public TestUnavailableConnectionType(TestUnavailableConnectionType copy)
        {
            UnavailableConnectionType = copy.UnavailableConnectionType;
            IsAvailable = copy.IsAvailable;
            SelectedMessage = copy.SelectedMessage;
        }
    }
}
