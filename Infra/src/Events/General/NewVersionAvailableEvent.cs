using Prism.Events;

namespace Infra.Events.General
{
    /// <summary>
    /// A newer version of the program is on the server; SetupPath is where its setup lies.
    /// </summary>
    public class NewVersionAvailableEvent : PubSubEvent<NewVersionAvailableEventArgs> { }

    public class NewVersionAvailableEventArgs
    {
        public string Version { get; private set; }
        public string SetupPath { get; private set; }
        public bool IsMandatory { get; private set; }

        public NewVersionAvailableEventArgs(string version, string setupPath, bool isMandatory)
        {
            Version = version;
            SetupPath = setupPath;
            IsMandatory = isMandatory;
        }
    }
}
