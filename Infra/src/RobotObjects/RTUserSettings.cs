/*
 * Holds the settings groups of an RT robot, each a Setting that UserSettingsBase.Success and
 * ClearSuccess reach by reflection; the scheduler uses two different day orders.
 */
using System;

namespace Infra.RobotObjects
{
    /// <summary>
    /// User settings of an RT robot. The per-day arrays run from Monday (0) to Sunday (6); the
    /// entry point arrays are subzones 1 to 4.
    /// </summary>
    public class RTUserSettings : UserSettingsBase
    {
        public class ZonesSetting : Setting
        {
            public RTRobotZoneArea Area { get; set; }
            /// <summary>
            /// Both distance arrays keep subzone n at index n - 1, one array per unit, four entries
            /// each.
            /// </summary>
            public int[] ZonesEntryPointDistanceMeter { get; set; } = new int[4];
            public int[] ZonesEntryPointDistanceFeet { get; set; } = new int[4];
        }

        public class SchedulerSetting : SchedulerSettingBase
        {
            public bool ProgramEnable { get; set; }
            public DateTime ActiveHoursFrom { get; set; }
            public DateTime ActiveHoursTo { get; set; }
            public bool ActiveHoursEnable { get; set; }
            /// <summary>
            /// Monday is index 0 in these three arrays, but the inherited ActiveDays follows
            /// DayOfWeek order, which puts Sunday at 0 and Monday at 1. Each zone byte is 0 to 6
            /// for a zone, or STUCK (7).
            /// </summary>
            public RTZones[] DailyActiveZone { get; set; } = new RTZones[7];
            public int[] DailyCyclesReq { get; set; } = new int[7];
            public TimeSpan[] DailyTimeReq { get; set; } = new TimeSpan[7];
        }

        public class GSMSetting : Setting
        {
            public bool GSMEnable { get; set; }
            public bool AntiTheftEnable { get; set; }
            public bool OperationStopMessageEnable { get; set; }
        }

        /// <summary>
        /// Each group starts already created, so Success() reads its flag instead of skipping a
        /// null.
        /// </summary>
        public ZonesSetting Zones { get; set; } = new ZonesSetting();
        public OnOffSetting ChildLock { get; set; } = new OnOffSetting();
        public OnOffSetting AntiTheft { get; set; } = new OnOffSetting();
        public SignalTypeSetting SignalType { get; set; } = new SignalTypeSetting();
        public SchedulerSetting Scheduler { get; set; } = new SchedulerSetting();
        public GSMSetting GSM { get; set; } = new GSMSetting();
    }
}
