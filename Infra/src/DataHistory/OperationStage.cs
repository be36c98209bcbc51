using System;
using System.Collections.Generic;
using Infra.DataHistory.GlobalVariables;
using Infra.RobotObjects;

namespace Infra.DataHistory {
    /// <summary>
    /// One stage of an operation: when it ran and how it ended.
    /// </summary>
    public class OperationStage {
        public DateTime StartDatetime { get; set; }
        public DateTime EndDatetime { get; set; }
        public TimeSpan Duration { get; set; }
        public OperationStopInfo OperationStopInfo { get; set; } = new OperationStopInfo();
    }

    /// <summary>
    /// Charging before the operation; ChargeStages holds Start, TechCheck, CSpot and Exit in
    /// that order.
    /// </summary>
    public class OperationStageCharge : OperationStage {
        public List<ChargeStage> ChargeStages { get; set; } = new List<ChargeStage>();
        public DateTime BattaryReadyForOperationDatetime { get; set; }
        public int ChargeProblemsCount { get; set; }
        public int BatteryProblemsCount { get; set; }
        public int ChargeSuspendedEventsCount { get; set; }
        public TimeSpan ChargeSuspendedEventsDuration { get; set; }
        public int StartCapacity { get; set; }
        public int StartVoltage { get; set; }
        public int MaxTemperature { get; set; }
        public int MaxCurrent { get; set; }
        public int BatteryCycles { get; set; }
    }

    /// <summary>
    /// One step of the charge with the battery readings taken in it.
    /// </summary>
    public class ChargeStage {
        public DateTime StartDatetime { get; set; }
        public DateTime EndDatetime { get; set; }
        public TimeSpan Duration { get; set; }
        public int MaxTemperaure { get; set; }
        public int MinCurrent { get; set; }
        public int MaxCurrent { get; set; }
        public int AvgCurrent { get; set; }
        public int MinVoltage { get; set; }
        public int EndBatteryVoltage { get; set; }
        public int EndCapacity { get; set; }
        public int EndBatteryPercent { get; set; }
        public int EndBatteryWorkingPercent { get; set; }
    }

    public class OperationStageDepart : OperationStage {
        public DepartMode DepartMode { get; set; }
    }

    public class OperationStageGoToZone : OperationStage {
        public Zones ActiveZone { get; set; }
    }

    /// <summary>
    /// Mowing; Edge is filled only when an edge run took place.
    /// </summary>
    public class OperationStageMowing : OperationStage {
        public MowingMode Mode { get; set; }
        public Edge Edge { get; set; } = new Edge();
        public TimeSpan GoToSubZoneDuration { get; set; }
    }

    public class Edge {
        public int Quarters { get; set; }
        public TimeSpan Duration { get; set; }
        public int Distance { get; set; }
        public TimeSpan MowingDuration { get; set; }
    }

    /// <summary>
    /// Return to base; OnWireDuration is what remains of Duration after ReachWireDuration.
    /// </summary>
    public class OperationStageGoToBase : OperationStage {
        public GoToBaseMode GoToBaseMode { get; set; }
        public RobotMessage GoToBaseReason { get; set; }
        public NearWireFollow NearWireFollow { get; set; }
        public TimeSpan ReachWireDuration { get; set; }
        public TimeSpan OnWireDuration { get; set; }
    }

    public class NearWireFollow {
        public int Distance { get; set; }
        public int TrackNumber { get; set; }
    }
}
