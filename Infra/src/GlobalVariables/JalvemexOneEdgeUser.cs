using Infra.DatabaseObjects;
using System;

namespace Infra.GlobalVariables
{
    /// <summary>
    /// Globalvariable of component jalvemex one edge user
    /// </summary>
    public class JalvemexOneEdgeUser : JalvemexOneEdgeUserBase
    {
        /// <summary>
        /// Current session id
        /// </summary>
        public String SessionID { get; set; }
        /// <summary>
        /// Current session id time out (need to reauthenticate after that)
        /// </summary>
        public DateTime TokenTimeout { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        public JalvemexOneEdgeUser() : base() { }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="workStationName"></param>
        /// <param name="userName"></param>
        public JalvemexOneEdgeUser(int id, string workStationName, string userName) : base()
        {
            // These three properties come from the base class. SessionID and TokenTimeout keep
            // their defaults (null and DateTime.MinValue) until a session is assigned.
            JalvemexUserID = id;
            WorkStationName = workStationName;
            JalvemexUserName = userName;
        }
    }
}
