/*
 * Plain data classes describing one operation, with no logic of their own. General carries the
 * robot's identity, software versions, timing and settings, and points to one object per robot
 * system. Mowing and driving each hold a left and right RobotMotor, and BatterySystem holds three
 * RobotBattery snapshots of the same shape. Only RobotScheduler.ActiveDays gets a value at
 * construction. Every other reference-typed property stays null until the code that fills the
 * object sets it, so readers must check for null.
 */
using System;
using System.Collections.Generic;
using Infra.RobotObjects;

namespace Infra.DataHistory {
    /// <summary>
    /// General data of one operation: the robot, its versions and settings, the operation's
    /// times and message, and the state of each robot system.
    /// </summary>
    public class General {
        public int RobotTypeID { get; set; }
        /// <summary>
        /// Stored next to RobotTypeID without any link: setting one does not update the other, so
        /// whoever fills the object must keep the pair consistent.
        /// </summary>
        public RobotType RobotType { get; set; }
        public string RobotSerial { get; set; }
        public int RobotModelID { get; set; }
        /// <summary>
        /// Same pairing as RobotType and RobotTypeID: RobotModelID and RobotModel are set
        /// independently.
        /// </summary>
        public RobotModel RobotModel { get; set; }
        public int RobotBrandID { get; set; }
        public int RobotMajorSWVersion { get; set; }
        public int RobotMinorSWVersion { get; set; }
        public int MonitorMajorSWVersion { get; set; }
        public int MonitorMinorSWVersion { get; set; }
        public int UISWVersion { get; set; }
        public int BLESWVersion { get; set; }
        public int HardwareVersion { get; set; }
        /// <summary>
        /// A value separate from TotalWorkTime below; neither property is derived from the other
        /// here.
        /// </summary>
        public TimeSpan RobotTotalWorkTime { get; set; }
        public DateTime LastSWUpdate { get; set; }
        public int OperationID { get; set; }
        public int OperationCycle { get; set; }
        public int MessageID { get; set; }
        public DateTime EmailReceiveDate { get; set; }
        public int MessageRetries { get; set; }
        public DateTime StartDatetime { get; set; }
        public DateTime EndDatetime { get; set; }
        /// <summary>
        /// Plain storage, not computed from StartDatetime and EndDatetime, so it can disagree with
        /// them if set carelessly.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public TimeSpan TotalWorkTime { get; set; }
        public bool AudioEnable { get; set; }
        public bool ChildLockEnable { get; set; }
        public bool AntiTheftEnable { get; set; }
        public string AntiTheftCode { get; set; }
        public int SDCardErrorsCount { get; set; }
        /// <summary>
        /// This and the system properties below are null until assigned; nothing here creates them.
        /// </summary>
        public MowingSystem MowingSystem { get; set; }
        public TiltSystem TiltSystem { get; set; }
        public WireSystem WireSystem { get; set; }
        public CasterWheelSystem CasterWheelSystem { get; set; }
        public DrivingSystem DrivingSystem { get; set; }
        public BumperSystem BumperSystem { get; set; }
        public BatterySystem BatterySystem { get; set; }
        public GSMModule GSMModule { get; set; }
        public RobotScheduler Scheduler { get; set; }
        /// <summary>
        /// Null until assigned, not an empty list, so iterating it without a check can throw.
        /// </summary>
        public List<ZoneSettings> ZonesSettings { get; set; }
    }

    public class MowingSystem {
        public int MowingDeckHeight { get; set; }
        public int DriverProblemsEventCount { get; set; }
        public int OverheatEventCount { get; set; }
        public bool BothDirections { get; set; }
        /// <summary>
        /// Both motors default to null; Enable on each motor is kept per side.
        /// </summary>
        public RobotMotor LeftMotor { get; set; }
        public RobotMotor RightMotor { get; set; }
    }

    public class DrivingSystem {
        public int DriverProblemsEventCount { get; set; }
        public int SpeedEventCount { get; set; }
        public RobotMotor LeftMotor { get; set; }
        public RobotMotor RightMotor { get; set; }
    }

    public class RobotMotor {
        public bool Enable { get; set; }
        public int MaxTemperature { get; set; }
        public int AVGTemperature { get; set; }
        public int OvercurrentEventsCount { get; set; }
        public int AVGCurrent { get; set; }
        public int AVGSpeed { get; set; }
    }

    public class CasterWheelSystem {
        public int SlippageEventsCount { get; set; }
        public int CFPEvents { get; set; }
        public TimeSpan CFPEventsDuration { get; set; }
    }

    public class BumperSystem {
        public bool RearBumperEnable { get; set; }
        public int BumperEventsCount { get; set; }
        public int ForwardEventsCount { get; set; }
        public int SideEventsCount { get; set; }
        public int BackwardEventsCount { get; set; }
    }

    /// <summary>
    /// Battery readings at the operation start, while searching the base, and at the end.
    /// </summary>
    public class BatterySystem {
        public RobotBattery OperationStart { get; set; }
        public RobotBattery SearchingBase { get; set; }
        public RobotBattery OperationEnd { get; set; }
    }

    public class RobotBattery {
        public int Voltage { get; set; }
        public int Capacity { get; set; }
        public int WorkingCapacity { get; set; }
        public int Percent { get; set; }
        public int WorkingPercent { get; set; }
        public int CellVoltDiff { get; set; }
    }

    public class GSMModule {
        public GSMType Type { get; set; }
        public int RSSI { get; set; }
        public string SimID { get; set; }
    }

    /// <summary>
    /// The robot's schedule: ActiveDays has one entry per weekday, and ActiveHours the time
    /// slots.
    /// </summary>
    public class RobotScheduler {
        public bool Enable { get; set; }
        /// <summary>
        /// Starts as seven false entries, so a fresh scheduler has no active day. Assigning a new
        /// array through the setter can change that length.
        /// </summary>
        public bool[] ActiveDays { get; set; } = new bool[7];
        /// <summary>
        /// Unlike ActiveDays, this starts as null rather than an empty list.
        /// </summary>
        public List<ScheduleTimeSlot> ActiveHours { get; set; }
        public int RequiredDailyCycle { get; set; }
        public int PerformedDailyCycle { get; set; }
    }

    public class ScheduleTimeSlot {
        public bool Enable { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
