using DTO;
using Infra.RobotObjects;
using System;

namespace Infra.GlobalVariables
{
    /// <summary>
    /// One report row. Each column is nullable so that a row can leave it empty. Message is a
    /// reference and may also be null.
    /// </summary>
    public class RobotOperationDataRow
    {
        #region Properties

        /// <summary>
        /// Column: Current report item ID
        /// </summary>
        public int? Index
        {
            get;
            set;
        }


        /// <summary>
        /// Column: Robot operation date and time
        /// </summary>
        public DateTime? Date
        {
            get;
            set;
        }


        /// <summary>
        /// Column: Robot stop date and time
        /// </summary>
        public DateTime? StopDate
        {
            get;
            set;
        }


        /// <summary>
        /// Column: Robot stop reason
        /// </summary>
        public StopReasons? StopReason
        {
            get;
            set;
        }


        /// <summary>
        /// Column: Failure based on wrond screen etc..
        /// </summary>
        public int? FailureCount
        {
            get;
            set;
        }


        /// <summary>
        /// Data row robot message
        /// </summary>
        public RobotMessage Message
        {
            get;
            set;
        }

        /// <summary>
        /// The zone that the robot stopped in
        /// </summary>
        public Zones? Zone
        {
            get;
            set;
        }
        #endregion
    }
}
