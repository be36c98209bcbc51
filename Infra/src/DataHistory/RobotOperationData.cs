using System;

namespace Infra.DataHistory {
    /// <summary>
    /// One robot operation as shown in the data history: its stages, the general data of the
    /// operation and its failures. GoToZone and OperationFailures are created with the object;
    /// the other stages are set by whoever fills it.
    /// </summary>
    public class RobotOperationData {
        public OperationStageCharge Charge { get; set; }
        public OperationStageDepart Depart { get; set; }
        public OperationStageGoToZone GoToZone { get; set; } = new OperationStageGoToZone();
        public OperationStageMowing Mowing { get; set; }
        public OperationStageGoToBase GoToBase { get; set; }
        public General OperationData { get; set; }
        public OperationFailures OperationFailures { get; set; } = new OperationFailures();

        /// <summary>
        /// Date the operation is sorted by: charge start, else operation start, else email
        /// receive date.
        /// </summary>
        public DateTime SortingDatetime { get; set; }
    }
}
