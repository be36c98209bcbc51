using System;
using System.Collections.Generic;

namespace JalteZa
{
    /// <summary>
    /// Status of one working thread; InnerStatus may hold nested statuses and is not created here.
    /// </summary>
    public class VELTEVEXCommonStatus
    {
        public List<VELTEVEXCommonStatus> InnerStatus { get; set; }
        /// <summary>
        /// Zero until set.
        /// </summary>
        public int LastProcessedID { get; set; }

        /// <summary>
        /// what Route name is asociated with this working thread
        /// </summary>
        public string RouteName { get; set; }

        /// <summary>
        /// Since when you are working on this route
        /// </summary>
        public DateTime StartedAt{ get; set;}

        /// <summary>
        /// What you are working on now in your thread
        /// </summary>
        public string WorkInformation { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, {1} , last ID = {2} ,Now working on {3}", StartedAt, RouteName, LastProcessedID, WorkInformation);
        }
    }
}
