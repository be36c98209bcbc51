/*
 * Test definition whose JSON text columns from UserTestBase become typed objects. The constructor
 * creates empty lists. ISupportInitialize.EndInit must be called after Models, AllowedUsers,
 * Hashtags and UnavailableConnection are filled, and it parses each one that is non-empty. Empty
 * text keeps the default, and TestUnavailableConnectionType then stays null.
 */
using Infra.DatabaseObjects;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infra.Testing
{
    public class UserTest : UserTestBase, ISupportInitialize
    {
        public List<int> ModelsList;
        public List<string> HashtagList;
        public List<UserType> AllowedUsersList;
        public TestUnavailableConnectionType TestUnavailableConnectionType;
        private JsonSerializerSettings settings = new JsonSerializerSettings { Formatting = Formatting.None };

        public UserTest()
        {
            ModelsList = new List<int>();
            AllowedUsersList = new List<UserType>();
            HashtagList = new List<string>();
        }

        public void BeginInit()
        {

        }

        /// <summary>
        /// Text that is literally "null" yields a null list in place of the empty default.
        /// </summary>
        public void EndInit()
        {
            if (!string.IsNullOrEmpty(Models))
                ModelsList = JsonConvert.DeserializeObject<List<int>>(Models, settings);

            if (!string.IsNullOrEmpty(AllowedUsers))
                AllowedUsersList = JsonConvert.DeserializeObject<List<UserType>>(AllowedUsers, settings);

            if (!string.IsNullOrEmpty(Hashtags))
                HashtagList = JsonConvert.DeserializeObject<List<string>>(Hashtags, settings);

            // IsAvailable is ignored by JSON, so the parsed object keeps the true set by its
            // constructor.
            if (!string.IsNullOrEmpty(UnavailableConnection))
                TestUnavailableConnectionType = JsonConvert.DeserializeObject<TestUnavailableConnectionType>(UnavailableConnection, settings);
        }
    }
}
