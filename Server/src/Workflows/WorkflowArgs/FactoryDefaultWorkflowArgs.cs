/*
 * Bundles the robot info, RobotAPI and FactoryDefaultType a factory-default workflow needs. The
 * cancellation token goes to WorkflowArgsBase, and each argument is stored as given, without
 * checks.
 */
using Infra;
using Infra.RobotObjects;
using Infra.Workflows;
using System.Threading;

namespace Server.Workflows.WorkflowArgs
{
    public class FactoryDefaultWorkflowArgs : WorkflowArgsBase
    {
        public RobotInfoType RobotInfo;
        public RobotAPI RobotAPI;
        public FactoryDefaultType FactoryDefaultType;

        public FactoryDefaultWorkflowArgs(CancellationToken cancellationToken, RobotInfoType robotInfo, RobotAPI robotAPI, FactoryDefaultType factoryDefaultType)
            : base(cancellationToken)
        {
            RobotInfo = robotInfo;
            RobotAPI = robotAPI;
            FactoryDefaultType = factoryDefaultType;
        }
    }
}
