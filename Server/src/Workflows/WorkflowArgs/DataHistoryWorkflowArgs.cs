/*
 * Carries the inputs of a data-history workflow: robot serial number, date range and a cloud-fetch
 * flag. It also holds a DataHistoryResult that the workflow fills, and it passes the cancellation
 * token to WorkflowArgsBase.
 */
using Infra;
using Infra.Workflows;
using System;
using System.Threading;

namespace Server.Workflows.WorkflowArgs
{
    public class DataHistoryWorkflowArgs : WorkflowArgsBase
    {
        public DataHistoryResult Result;
        public String RobotSerialNumber;
        public Boolean GetDataFromCloud;

        public DateTime StartDate;
        public DateTime EndDate;

        public DataHistoryWorkflowArgs(CancellationToken cancellationToken, String robotSerialNumber, DateTime startDate, DateTime endDate, Boolean getDataFromCloud = false)
            : base(cancellationToken)
        {
            // Created here so Result is never null when the workflow starts writing to it.
            Result = new DataHistoryResult();
            RobotSerialNumber = robotSerialNumber;
            GetDataFromCloud = getDataFromCloud;
            StartDate = startDate;
            EndDate = endDate;
        }
    }
}
