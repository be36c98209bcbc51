/*
 * Fills a new RKUserSettings from the named EEPROM parameters held in
 * RobotResponse.EepromParameter.Values and returns it. Each setting group is filled and then has
 * its Success flag set, so a group's flag is set only after all its values were read. Bare numbers
 * become enums by a direct cast, and flags become bool by treating any nonzero value as true. Zone
 * arrays are indexed either by RKedgeFollowHandleType members or by literal positions. Any
 * exception stops the filling part way; it is logged, and the object is returned as far as it got.
 */
using Infra;
using Infra.General_Classes;
using Infra.RobotObjects;
using LiteDB;
using MSSQLDataAccess;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using WebAPIAccess;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Returns a fresh RKUserSettings on every call, never null, even when reading fails part
        /// way. Callers must check each group's Success flag rather than assume the whole object is
        /// valid. The values come from whatever RobotResponse.EepromParameter holds at the moment
        /// of the call.
        /// </summary>
        public override UserSettingsBase UserSettingsGet(System.Threading.CancellationToken cancellationToken, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Built before the try so the catch path can still return it. Groups not reached
            // before an exception keep whatever state the RKUserSettings constructor gave them.
            RKUserSettings userSettingsBase = new RKUserSettings();

            // Every lookup below uses Find on Name followed by .Value with no check for a missing
            // entry. A lookup that throws jumps straight to the catch. Groups filled before that
            // point keep Success = true; the rest are left untouched.
            try
            {

                // The stored number is cast straight to RobotLanguages. A cast does not check the
                // range, so a value with no matching member still becomes an enum value and no
                // error is raised here.
                userSettingsBase.Language.Language =
                        (RobotLanguages)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_LANGUAGE).Value;

                // Each Success flag is set right after its own group's reads. If a later lookup
                // fails, earlier groups still report success.
                userSettingsBase.Language.Success = true;
                // The same unchecked cast pattern applies to the time format and, below, to the
                // units format and the signal type.
                userSettingsBase.TimeFormat.TimeFormat =
                    (RobotDateTimeFormats)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_TIME_FORMAT).Value;
                userSettingsBase.TimeFormat.Success = true;
                // Units come from the parameter named AREA_FORMAT and land in
                // ImperialUnits.UnitsFormat.
                userSettingsBase.ImperialUnits.UnitsFormat =
                    (RobotUnitsFormat)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_FORMAT).Value;
                userSettingsBase.ImperialUnits.Success = true;
                // This flag is read from the AREA_ZONE_A parameter. Any nonzero value counts as
                // on: 0 gives false, and 1 or 255 give true.
                userSettingsBase.SeparatedZoneOnOff.OnOff =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_A).Value == 0 ? false : true;
                userSettingsBase.SeparatedZoneOnOff.Success = true;
                // Uses the same nonzero-is-true conversion as every other OnOff field in this
                // method.
                userSettingsBase.ChildLockOnOff.OnOff =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK).Value == 0 ? false : true;
                userSettingsBase.ChildLockOnOff.Success = true;
                // The password is copied as the raw numeric Value with no conversion. The enable
                // flag is a separate parameter, so a password can be present while the feature is
                // off.
                userSettingsBase.AntiTheft.Password = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD).Value;
                userSettingsBase.AntiTheft.OnOff = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT).Value == 0 ? false : true;
                userSettingsBase.AntiTheft.Success = true;
                // The active wire signal type is cast directly to RobotSignalType.
                userSettingsBase.SignalType.SignalType =
                    (RobotSignalType)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID).Value;
                userSettingsBase.SignalType.Success = true;
                // TurnSettings slots are addressed by RKedgeFollowHandleType members: StartStop,
                // Left and Right for the main, A and B zones, then Zone1 to Zone4 for the four
                // main subzones. The array must be long enough for the largest of these member
                // values.
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleLeft] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_A).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleRight] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_B).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone2] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone3] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3).Value == 0 ? false : true);
                userSettingsBase.TurnSettings.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone4] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4).Value == 0 ? false : true);
                // Set only after all seven turn-setting slots were read.
                userSettingsBase.TurnSettings.Success = true;


                // Islands starts at the StartStop slot for the main zone. Its subzone flags then
                // go to the literal indices 1 to 4, not to the Zone1 to Zone4 enum members used
                // for TurnSettings.
                userSettingsBase.Islands.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN).Value == 0 ? false : true);
                // Subzone 1 goes to index 1, subzone 2 to index 2, and so on. There are no zone A
                // or zone B entries for islands.
                userSettingsBase.Islands.EnableZones[1] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1).Value == 0 ? false : true);
                userSettingsBase.Islands.EnableZones[2] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2).Value == 0 ? false : true);
                userSettingsBase.Islands.EnableZones[3] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3).Value == 0 ? false : true);
                userSettingsBase.Islands.EnableZones[4] = (RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4).Value == 0 ? false : true);
                userSettingsBase.Islands.Success = true;

                // NearWireFollow uses the same layout as Islands: the main zone at the StartStop
                // slot and subzones 1 to 4 at indices 1 to 4.
                userSettingsBase.NearWireFollow.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN).Value == 0 ? false : true;
                userSettingsBase.NearWireFollow.EnableZones[1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1).Value == 0 ? false : true;
                userSettingsBase.NearWireFollow.EnableZones[2] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2).Value == 0 ? false : true;
                userSettingsBase.NearWireFollow.EnableZones[3] =
                   RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3).Value == 0 ? false : true;
                userSettingsBase.NearWireFollow.EnableZones[4] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4).Value == 0 ? false : true;
                // The minimum track numbers fill ZonesMinTrack with the same indexing as
                // EnableZones, so index i in all three NearWireFollow arrays refers to the same
                // zone.
                userSettingsBase.NearWireFollow.ZonesMinTrack[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN).Value;
                userSettingsBase.NearWireFollow.ZonesMinTrack[1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1).Value;
                userSettingsBase.NearWireFollow.ZonesMinTrack[2] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2).Value;
                userSettingsBase.NearWireFollow.ZonesMinTrack[3] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3).Value;
                userSettingsBase.NearWireFollow.ZonesMinTrack[4] =
                   RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4).Value;
                // The maximum track numbers are copied raw. Nothing here checks that each max is
                // at least the matching min.
                userSettingsBase.NearWireFollow.ZonesMaxTrack[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN).Value;
                userSettingsBase.NearWireFollow.ZonesMaxTrack[1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1).Value;
                userSettingsBase.NearWireFollow.ZonesMaxTrack[2] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2).Value;
                userSettingsBase.NearWireFollow.ZonesMaxTrack[3] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3).Value;
                userSettingsBase.NearWireFollow.ZonesMaxTrack[4] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4).Value;
                // Set only after the enable flags and the min and max tracks for all five zones
                // were read.
                userSettingsBase.NearWireFollow.Success = true;
                // Edge mowing reads only the main-zone parameter; no subzone values are read for
                // it.
                userSettingsBase.EdgeMowOnOff.OnOff =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN).Value == 0 ? false : true;
                userSettingsBase.EdgeMowOnOff.Success = true;
                // SkipZone fills its EnableZones from the ENABLE_PROGRAM_* parameters. It uses the
                // same seven enum-indexed slots as TurnSettings: main, A, B and subzones 1 to 4.
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleStartStop] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleLeft] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_A).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleRight] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_B).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                   RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_1).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone2] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_2).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone3] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_3).Value == 0 ? false : true;
                userSettingsBase.SkipZone.EnableZones[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone4] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_4).Value == 0 ? false : true;
                userSettingsBase.SkipZone.Success = true;
                // Audio is a single nonzero-is-true flag.
                userSettingsBase.AudioOnOff.OnOff =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_AUDIO).Value == 0 ? false : true;
                userSettingsBase.AudioOnOff.Success = true;
                // The main zone area is cast to RKRobotZoneArea with no range check.
                userSettingsBase.MainZoneArea.Area =
                    (RKRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN).Value;
                userSettingsBase.MainZoneArea.Success = true;
                // Subtracting RKEdgeFollowHandleZone1 shifts the index so that Zone1 lands in slot
                // 0. If the members are consecutive, Zone2, Zone3 and Zone4 map to slots 1, 2 and
                // 3, which fits a four-entry subzone array.
                userSettingsBase.SubzonesArea.ZonesArea[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                   (RKRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_1).Value;
                userSettingsBase.SubzonesArea.ZonesArea[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone2 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                   (RKRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_2).Value;
                userSettingsBase.SubzonesArea.ZonesArea[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone3 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    (RKRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_3).Value;
                userSettingsBase.SubzonesArea.ZonesArea[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone4 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    (RKRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_4).Value;
                // Entry-point distances use the same shifted index as ZonesArea, so slot k in both
                // arrays refers to subzone k+1.
                userSettingsBase.SubzonesArea.ZonesEntryPointDistance[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1).Value;
                userSettingsBase.SubzonesArea.ZonesEntryPointDistance[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone2 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2).Value;
                userSettingsBase.SubzonesArea.ZonesEntryPointDistance[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone3 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3).Value;
                userSettingsBase.SubzonesArea.ZonesEntryPointDistance[(int)RKedgeFollowHandleType.RKEdgeFollowHandleZone4 - (int)RKedgeFollowHandleType.RKEdgeFollowHandleZone1] =
                    RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4).Value;
                // Set only after the four subzone areas and the four entry-point distances were
                // read.
                userSettingsBase.SubzonesArea.Success = true;
                // Scheduler.Success is set only at the very end, after the day bitmap, both time
                // slots and all seven intensities were read.
                userSettingsBase.Scheduler.OnOff = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_ON_OFF).Value == 0 ? false : true;
                // The inactive-day value is cast to byte, which keeps only its low 8 bits. This is
                // enough room for one bit per weekday.
                byte days = (byte)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_DAY).Value;
                foreach (var day in userSettingsBase.Scheduler.ActiveDays)
                {

                    // A day is marked active when its bit in the inactive-day bitmap reads 0. A
                    // stored value of 0 therefore leaves every day in ActiveDays active. Each
                    // day's Index selects its bit, so the Index values must stay within the byte's
                    // 8 bits.
                    day.State = (GlobalFunctions.Get_bit_from_bitmap(days, (byte)day.Index) == 0);
                }
                // Each time slot has its own enable flag, indexed by ProgramSchedulerID. Slot 1
                // and slot 2 are independent, so either can be on alone.
                userSettingsBase.Scheduler.TimeSlotEnable[(int)ProgramSchedulerID.ProgramSchedule1] = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1).Value == 0 ? false : true;
                userSettingsBase.Scheduler.TimeSlotEnable[(int)ProgramSchedulerID.ProgramSchedule2] = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_2).Value == 0 ? false : true;
                // The from and to values are minutes after midnight. The two local variables are
                // reused for slot 2 below.
                int fromTimeMin = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM).Value;
                // new DateTime() is midnight on 1 January of year 1, so only the time of day
                // matters. Stored minutes 390 become 06:30. A value of 1440 or more rolls over
                // into the next day, and a negative value throws ArgumentOutOfRangeException,
                // which ends the read in the catch.
                userSettingsBase.Scheduler.TimeSlotsFrom[(int)ProgramSchedulerID.ProgramSchedule1] = (new DateTime()).AddMinutes((double)fromTimeMin);
                int toTimeMin = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO).Value;
                userSettingsBase.Scheduler.TimeSlotsTo[(int)ProgramSchedulerID.ProgramSchedule1] = (new DateTime()).AddMinutes((double)toTimeMin);
                fromTimeMin = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_FROM).Value;
                userSettingsBase.Scheduler.TimeSlotsFrom[(int)ProgramSchedulerID.ProgramSchedule2] = (new DateTime()).AddMinutes((double)fromTimeMin);
                // The to time of slot 2 is converted the same way. Nothing here checks that a
                // slot's to time comes after its from time.
                toTimeMin = RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_TO).Value;
                userSettingsBase.Scheduler.TimeSlotsTo[(int)ProgramSchedulerID.ProgramSchedule2] = (new DateTime()).AddMinutes((double)toTimeMin);
                // ZonesIntensity uses plain positions 0 to 6: main, A, B, then subzones 1 to 4.
                // This differs from the enum-based indexing used by TurnSettings and SkipZone.
                userSettingsBase.Scheduler.ZonesIntensity[0] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN).Value;
                userSettingsBase.Scheduler.ZonesIntensity[1] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_A).Value;
                userSettingsBase.Scheduler.ZonesIntensity[2] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_B).Value;
                userSettingsBase.Scheduler.ZonesIntensity[3] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_1).Value;
                userSettingsBase.Scheduler.ZonesIntensity[4] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_2).Value;
                userSettingsBase.Scheduler.ZonesIntensity[5] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_3).Value;
                userSettingsBase.Scheduler.ZonesIntensity[6] = (RobotProgramIntensity)RobotResponse.EepromParameter.Values.Find(a => a.Name == EEpromCommandParams.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_4).Value;
                // Because the scheduler is the last group, any exception earlier in this method
                // leaves its Success flag as the constructor set it.
                userSettingsBase.Scheduler.Success = true;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the parameter whose lookup failed. The
                // caller is not told about the failure except through the Success flags that were
                // never set.
                Logger.Log.Error("Get Robot feature failed " + ex.Message);
            }
            // Returned in both the normal path and the exception path. After a failure, the object
            // holds the values read up to the failing lookup.
            return userSettingsBase;
        }
    }
}
