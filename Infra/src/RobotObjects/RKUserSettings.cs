/*
 * Holds the settings groups of an RK robot, each a Setting whose Success flag
 * UserSettingsBase.Success and ClearSuccess reach by reflection over the public properties. The
 * nested types fix their array sizes when they are created: seven entries for per-zone arrays,
 * five for the near-wire tracks, four for subzone arrays and two for scheduler slots. The same
 * zone therefore has different indexes in different arrays.
 */
using System;

namespace Infra.RobotObjects
{
    /// <summary>
    /// User settings of an RK robot. The zone arrays are indexed by RKedgeFollowHandleType (main
    /// zone, zones A and B, subzones 1 to 4); the subzone arrays start at subzone 1.
    /// </summary>
    public class RKUserSettings : UserSettingsBase
    {
        public class LanguageSetting : Setting
        {
            public RobotLanguages Language { get; set; }
        }

        public class TimeFormatSetting : Setting
        {
            public RobotDateTimeFormats TimeFormat { get; set; }
        }

        public class UnitsFormatSetting : Setting
        {
            public RobotUnitsFormat UnitsFormat { get; set; }
        }

        public class AntiTheftSetting : OnOffSetting
        {
            public int Password { get; set; }
        }

        public class ZonesEnableSetting : Setting
        {
            /// <summary>
            /// Seven entries, one per RKedgeFollowHandleType value; for example subzone 2 is
            /// RKEdgeFollowHandleZone2, so it is index 4.
            /// </summary>
            public bool[] EnableZones { get; set; } = new bool[7];
        }

        /// <summary>
        /// Main zone and subzones 1 to 4.
        /// </summary>
        public class NearWireFollowSetting : ZonesEnableSetting
        {
            /// <summary>
            /// These five-entry arrays put subzone n at index n, while the inherited EnableZones
            /// puts it at n + 2: subzone 3 is ZonesMinTrack[3] but EnableZones[5].
            /// </summary>
            public int[] ZonesMinTrack { get; set; } = new int[5];
            public int[] ZonesMaxTrack { get; set; } = new int[5];
        }

        public class ZoneAreaSetting : Setting
        {
            public RKRobotZoneArea Area { get; set; }
        }

        public class SubzonesAreaSetting : Setting
        {
            /// <summary>
            /// Subzone n sits at index n - 1 here, so subzone 1 is ZonesArea[0]; the entry point
            /// distances use the same index.
            /// </summary>
            public RKRobotZoneArea[] ZonesArea { get; set; } = new RKRobotZoneArea[4];
            public int[] ZonesEntryPointDistance { get; set; } = new int[4];
        }

        /// <summary>
        /// Two time slots, indexed by ProgramSchedulerID, and the mowing intensity of each zone.
        /// </summary>
        public class SchedulerSetting : SchedulerSettingBase
        {
            public bool OnOff { get; set; }
            /// <summary>
            /// The slot arrays are indexed by ProgramSchedulerID: ProgramSchedule2 is index 1 in
            /// TimeSlotEnable, TimeSlotsFrom and TimeSlotsTo alike.
            /// </summary>
            public bool[] TimeSlotEnable { get; set; } = new bool[2];
            public DateTime[] TimeSlotsFrom { get; set; } = new DateTime[2];
            public DateTime[] TimeSlotsTo { get; set; } = new DateTime[2];
            /// <summary>
            /// Seven entries in the same order as EnableZones, with the main zone first.
            /// </summary>
            public RobotProgramIntensity[] ZonesIntensity { get; set; } = new RobotProgramIntensity[7];
        }

        /// <summary>
        /// Every property below is a Setting, so each one counts in Success(); a group set to null
        /// is dropped by the OfType filter and no longer counts.
        /// </summary>
        public LanguageSetting Language { get; set; } = new LanguageSetting();
        public TimeFormatSetting TimeFormat { get; set; } = new TimeFormatSetting();
        public UnitsFormatSetting ImperialUnits { get; set; } = new UnitsFormatSetting();
        public OnOffSetting SeparatedZoneOnOff { get; set; } = new OnOffSetting();
        public OnOffSetting ChildLockOnOff { get; set; } = new OnOffSetting();
        public AntiTheftSetting AntiTheft { get; set; } = new AntiTheftSetting();
        public SignalTypeSetting SignalType { get; set; } = new SignalTypeSetting();
        public ZonesEnableSetting TurnSettings { get; set; } = new ZonesEnableSetting();
        public ZonesEnableSetting Islands { get; set; } = new ZonesEnableSetting();
        public NearWireFollowSetting NearWireFollow { get; set; } = new NearWireFollowSetting();
        public OnOffSetting EdgeMowOnOff { get; set; } = new OnOffSetting();
        public ZonesEnableSetting SkipZone { get; set; } = new ZonesEnableSetting();
        public OnOffSetting AudioOnOff { get; set; } = new OnOffSetting();
        public ZoneAreaSetting MainZoneArea { get; set; } = new ZoneAreaSetting();
        public SubzonesAreaSetting SubzonesArea { get; set; } = new SubzonesAreaSetting();
        public SchedulerSetting Scheduler { get; set; } = new SchedulerSetting();
    }
}
