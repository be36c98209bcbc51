/*
 * Holds just the robot info for a mainboard-replacement workflow, with the cancellation token
 * passed to WorkflowArgsBase.
 */
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.Workflows;
using System.Threading;

namespace Server.Workflows.WorkflowArgs
{
    public class MainboardReplacementWorkflowArgs : WorkflowArgsBase
    {
        public RobotInfoType RobotInfo;

        public MainboardReplacementWorkflowArgs(CancellationToken cancellationToken, RobotInfoType robotInfo)
            : base(cancellationToken)
        {
            RobotInfo = robotInfo;
        }

    }
}
