/*
 * Carries the robot info and RobotAPI for a programming workflow, plus two behaviour flags and a
 * ProgrammingResult the workflow fills. The three constructors differ only in how Result and
 * FailedOnZeroVersion are set. Every one of them sets ThrowExeptions to false and leaves Result
 * non-null.
 */
using Infra.RobotObjects;
using Infra.Workflows;
using System.Threading;

namespace Server.Workflows.WorkflowArgs
{
    public class ProgrammingWorkflowArgs : WorkflowArgsBase
    {
        public RobotInfoType RobotInfo;
        public RobotAPI RobotAPI;
        /// <summary>
        /// False unless the third constructor is used with failedOnZeroVersion true.
        /// </summary>
        public bool FailedOnZeroVersion;
        public ProgrammingResult Result;
        /// <summary>
        /// No constructor sets this to true, so a caller has to assign it after construction.
        /// </summary>
        public bool ThrowExeptions;

        public ProgrammingWorkflowArgs(CancellationToken cancellationToken, RobotInfoType robotInfo, RobotAPI robotAPI)
            : base(cancellationToken)
        {
            RobotInfo = robotInfo;
            RobotAPI = robotAPI;
            FailedOnZeroVersion = false;
            ThrowExeptions = false;
            Result = new ProgrammingResult();
        }

        public ProgrammingWorkflowArgs(CancellationToken cancellationToken, RobotInfoType robotInfo, RobotAPI robotAPI, ProgrammingResult result)
            : base(cancellationToken)
        {
            RobotInfo = robotInfo;
            RobotAPI = robotAPI;
            FailedOnZeroVersion = false;
            ThrowExeptions = false;
            // A caller-supplied result is used by reference, so the caller sees what the workflow
            // writes. A null result falls back to a new instance.
            Result = result ?? new ProgrammingResult();
        }

        public ProgrammingWorkflowArgs(CancellationToken cancellationToken, RobotInfoType robotInfo, RobotAPI robotAPI, 
            SoftwareVersion softwareVersion, bool failedOnZeroVersion)
            : base(cancellationToken)
        {
            RobotInfo = robotInfo;
            RobotAPI = robotAPI;
            FailedOnZeroVersion = failedOnZeroVersion;
            ThrowExeptions = false;
            Result = new ProgrammingResult();
        }

    }
}
