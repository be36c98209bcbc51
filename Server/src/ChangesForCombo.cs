/*
 * Collects the connections that appeared in or vanished from the air, along with the connection
 * type that reported them.
 */
using System.Collections.Generic;
using Infra;
using System.Linq;
using Infra.ConnectionObjects;

namespace Server
{
    public class ChangesForCombo
    {
        public List<ConnectInfo> New_from_air { get; set; }
        public List<ConnectInfo> Obsolete_in_air { get; set; }
        public ConnectionType Source_of_changes { get; set; }

        /// <summary>
        /// A null New_from_air means no changes; otherwise an entry in either list counts.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (New_from_air == null)
                    return false;
                else
                    if (New_from_air.Count > 0 || Obsolete_in_air.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Only New_from_air is filtered.
        /// </summary>
        internal void Clean_incorrect_id(string problemId)
        {
            if (New_from_air != null)
				New_from_air.RemoveAll(oneBle => oneBle.Id.Contains(problemId));
        }
    }


}
