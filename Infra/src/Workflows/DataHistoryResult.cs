using Infra.DataHistory;
using System.Collections.Generic;

namespace Infra.Workflows
{
    /// <summary>
    /// Result of reading the operation history of a robot.
    /// </summary>
    public class DataHistoryResult : StagedWorkflowResult<DataHistoryResult.ProcessStages>
    {
        /// <summary>
        /// In the order the workflow runs them.
        /// </summary>
        public enum ProcessStages
        {
            CheckConnectionToMOWEBSQL,
            CheckConnectionToPriority,
            CheckRobotSerialVsERP,
            GetRobotType,
            GetOperationData
        }

        public enum Errors
        {
            None,
            ConnectionToDBError,
            ConnectionToERPError,
            InvalidRobotSerial,
            UnsupportedRobotType,
            NoData,
            ProcessAborted,
            UnknownError,
            OperationCanceledException,
            AbortException
        }

        private Errors error;
        /// <summary>
        /// Raises PropertyChanged, which the workflow turns into an abort.
        /// </summary>
        public Errors Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        public RobotType RobotType;
        public List<RobotOperationData> Operations { get; set; } = new List<RobotOperationData>();
    }
}
