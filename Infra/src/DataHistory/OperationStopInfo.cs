using System;
using System.Collections.Generic;
using System.Linq;
using Infra.RobotObjects;

namespace Infra.DataHistory {
    /// <summary>
    /// How a stage ended: Success is null while unknown, and Failures lists what went wrong.
    /// </summary>
    public class OperationStopInfo {
        public bool? Success { get; set; }
        public List<FailInfo> Failures { get; set; } = new List<FailInfo>();
        public string Tooltip { get; set; }

        /// <summary>
        /// Puts the message of each failure into Tooltip, one per line.
        /// </summary>
        public void BuildTooltip() {
            Tooltip = string.Join(Environment.NewLine, Failures.Select(fail => fail.RobotFail.Message));
        }
    }

    /// <summary>
    /// One failure: the robot message with its ID and its message type as a number.
    /// </summary>
    public class FailInfo {
        public int MessageID { get; set; }
        public int MessageType { get; set; }
        public RobotMessage RobotFail { get; set; }
    }

    /// <summary>
    /// The failures of an operation by kind, and the stage where it stopped.
    /// </summary>
    public class OperationFailures {
        public RobotOperationStages FailStage { get; set; }
        public FailInfo OperationStopReason { get; set; }
        public FailInfo TemporaryStop { get; set; } = new FailInfo();
        public TimeSpan TemporaryStopDuration { get; set; }
        public OperationStopInfo ChargingFailures { get; set; } = new OperationStopInfo();
        public OperationStopInfo NoDepartReason { get; set; } = new OperationStopInfo();
        public OperationStopInfo ShuntEvents { get; set; } = new OperationStopInfo();
        public OperationStopInfo EdgeEndReasons { get; set; } = new OperationStopInfo();
        public OperationStopInfo GoToBaseEndReasons { get; set; } = new OperationStopInfo();
        public OperationStopInfo NearWireFollowEndReasons { get; set; } = new OperationStopInfo();
    }
}
