/*
 * Reads and writes the robot's user settings. The getter builds an RTUserSettings object by
 * looking up named EEPROM parameters held in RobotResponse. It converts each raw value into the
 * zone, child lock, anti-theft, signal type, scheduler and GSM fields. The setter sends the
 * settings groups in a fixed order, one set_settings packet per group through the Set*Settings
 * helpers, and between groups it reports progress, pauses and checks for cancellation. Every
 * helper writes the same reply slot and resets the same event in RobotResponse.SetUserSettings, so
 * the helpers must run one after another and never concurrently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using System.Collections.Concurrent;
using Infra.General_Classes;
using Infra.RobotObjects;

namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        #region "Robot Settings"

        /// <summary>
        /// Builds the result only from entries already held in RobotResponse.EepromParameter; this
        /// method sends no packet. Each group's Success flag is set only after all of that group's
        /// fields have been read.
        /// </summary>
        public override UserSettingsBase UserSettingsGet(CancellationToken cancellationToken, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {

            RTUserSettings userSettings = new RTUserSettings();

            try
            {
                // If any lookup or cast in this block throws, control jumps to the catch, so this
                // group and every later group keep the values and Success flags the constructor
                // gave them.
                userSettings.Zones.Area = (RTRobotZoneArea)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_AREA_ID").Value;
                // Slots 0 to 3 hold main-zone sub-zones 1 to 4 in order; the feet distances below
                // use the same slot order.
                userSettings.Zones.ZonesEntryPointDistanceMeter[0] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1").Value;
                userSettings.Zones.ZonesEntryPointDistanceMeter[1] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2").Value;
                userSettings.Zones.ZonesEntryPointDistanceMeter[2] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3").Value;
                userSettings.Zones.ZonesEntryPointDistanceMeter[3] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4").Value;
                userSettings.Zones.ZonesEntryPointDistanceFeet[0] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1").Value;
                userSettings.Zones.ZonesEntryPointDistanceFeet[1] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2").Value;
                userSettings.Zones.ZonesEntryPointDistanceFeet[2] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3").Value;
                userSettings.Zones.ZonesEntryPointDistanceFeet[3] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4").Value;
                userSettings.Zones.Success = true;

                // Any non-zero raw value counts as on and only 0 means off; the other on/off flags
                // below use the same rule.
                userSettings.ChildLock.OnOff = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK").Value == 0 ? false : true;
                userSettings.ChildLock.Success = true;

                userSettings.AntiTheft.OnOff = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT").Value == 0 ? false : true;
                userSettings.AntiTheft.Success = true;

                userSettings.SignalType.SignalType = (RobotSignalType)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID").Value;
                userSettings.SignalType.Success = true;

                userSettings.Scheduler.ProgramEnable = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_PROGRAM").Value == 0? false : true;
                byte ActiveDays = (byte)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_DAY").Value;
                foreach (var item in userSettings.Scheduler.ActiveDays)
                {
                    // A day is marked active when its bit reads 0 and inactive when it reads 1;
                    // the bit position comes from each day's own Index.
                    item.State = GlobalFunctions.Get_bit_from_bitmap(ActiveDays, (byte)item.Index) == 0 ? true : false;
                }
                Int32 ActiveHoursFrom = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM").Value;
                // The raw value is a count of minutes added to DateTime's zero value, so only the
                // time of day matters: 510 gives 08:30 on 1 January of year 1, and 1440 or more
                // rolls into the next day.
                userSettings.Scheduler.ActiveHoursFrom = new DateTime().AddMinutes(ActiveHoursFrom);
                Int32 ActiveHoursTo = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO").Value;
                userSettings.Scheduler.ActiveHoursTo = new DateTime().AddMinutes(ActiveHoursTo);
                userSettings.Scheduler.ActiveHoursEnable = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1").Value == 0 ? false : true;
                // Index 0 is Monday through index 6 Sunday; the cycle and time arrays below use
                // the same order.
                userSettings.Scheduler.DailyActiveZone[0] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY").Value;
                userSettings.Scheduler.DailyActiveZone[1] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY").Value;
                userSettings.Scheduler.DailyActiveZone[2] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY").Value;
                userSettings.Scheduler.DailyActiveZone[3] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY").Value;
                userSettings.Scheduler.DailyActiveZone[4] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY").Value;
                userSettings.Scheduler.DailyActiveZone[5] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY").Value;
                userSettings.Scheduler.DailyActiveZone[6] = (RTZones)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[0] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_MONDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[1] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_TUESDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[2] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_WEDNESDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[3] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_THURSDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[4] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_FRIDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[5] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_SATURDAY").Value;
                userSettings.Scheduler.DailyCyclesReq[6] = (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_SUNDAY").Value;
                // The TimeSpan constructor takes hours, minutes and seconds with hours fixed at 0,
                // so a raw 90 becomes 1 hour 30 minutes.
                userSettings.Scheduler.DailyTimeReq[0] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_MONDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[1] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_TUESDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[2] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_WEDNESDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[3] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_THURSDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[4] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_FRIDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[5] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SATURDAY").Value, 0);
                userSettings.Scheduler.DailyTimeReq[6] = new TimeSpan(0, (int)RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY").Value, 0);
                userSettings.Scheduler.Success = true;

                userSettings.GSM.GSMEnable = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_GSM").Value == 0 ? false : true;
                userSettings.GSM.AntiTheftEnable = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE").Value == 0 ? false : true;
                userSettings.GSM.OperationStopMessageEnable = RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE").Value == 0 ? false : true;
                userSettings.GSM.Success = true;
            }
            catch (Exception e)
            {
                // Errors are only logged; the caller still gets the partly filled object and has
                // to check each group's Success flag.
                Logger.Log.Error("Get Robot feature failed " + e.Message);
            }

            return userSettings;
        }

        /// <summary>
        /// Sends each settings group to the robot and records per-group success on the same object
        /// it was given. The input must be an RTUserSettings or null, because any other subtype
        /// makes the cast throw before the try, and that exception reaches the caller.
        /// </summary>
        public async override Task<UserSettingsBase> UserSettingsSet(UserSettingsBase baseUserSettings, CancellationToken cancellationToken, 
            Action<string> ProcessUpdateHandler = null, int delay = 0, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {

            RTUserSettings userSettings = (RTUserSettings)baseUserSettings;
            // A null input gets a new RKUserSettings object back, and nothing is sent.
            if (userSettings == null)
                return new RKUserSettings();

            // Flags are cleared before any send so that a flag can only be set by a send made
            // during this call.
            userSettings.ClearSuccess();

            try
            {
                // The value of this constant is used as the pause, in milliseconds, that each
                // helper waits after sending before it reads the reply slot.
                Int32 waitDelay = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE;
                // Each step follows the same pattern: report progress, send one group, pause for
                // delay milliseconds, then check for cancellation. Cancellation is seen only
                // between steps, so it does not interrupt a group that is being sent.
                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Zone Area");
                await SetZonesSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                // A delay of 0 completes at once. A delay of -1 waits forever, and any other
                // negative value throws ArgumentOutOfRangeException, which lands in the general
                // catch.
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Entry Points");
                // Entry points are sent after the zone area and write the same Zones.Success flag,
                // so this step replaces the zone area's own result.
                await SetEntryPointSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Child Lock");
                await SetChildLockSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Anti Theft");
                await SetAntiTheftSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Signal Type");
                await SetSignalTypeSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set Scheduler");
                await SetSchedulerSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null) ProcessUpdateHandler("Set GSM");
                await SetGSMSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);
                await Task.Delay(delay);
                // This last check can still raise cancellation after GSM has been sent, and the
                // call is then logged as cancelled even though every group was sent.
                cancellationToken.ThrowIfCancellationRequested();

            }
            catch (OperationCanceledException)
            {
                // Cancellation is caught here and not rethrown, so a caller can tell it from a
                // normal return only through the Success flags.
                Logger.Log.Error("Set user settings cancelled");
            }
            catch (Exception e)
            {
                Logger.Log.Error("Set user settings failed " + e.Message);
            }

            // Cancellation and any other exception are logged, and the same object comes back in
            // every case. Groups sent before the stop carry their confirmed result. Groups never
            // reached report Success = false.
            return userSettings;
        }

        /// <summary>
        /// Sends group 1, the program area, as a set_settings packet whose first parameter byte is
        /// the group id and whose second byte is the area value.
        /// </summary>
        public async Task SetZonesSettings(RTUserSettings userSettings, Int32 waitDelay, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {
            // -1 marks the shared reply slot as unanswered. Only a 1 found there after the pause
            // counts as success, so a 1 left over from an earlier group cannot mark this one as
            // successful.
            RobotResponse.SetUserSettings.Values[0].Value = -1;        // Init 

            var parameters = new List<Byte> { 1, (byte)userSettings.Zones.Area };
            RobotPacketSend(RobotPreparePacketToSend((byte)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y), 5, false);
            // With wait_for_ack, the event is cleared and then waited on for up to
            // max_waiting_time milliseconds, and a timeout marks the group failed for the moment.
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    userSettings.Zones.Success = false;
            }
            await Task.Delay(waitDelay);
            // This check runs in both modes and overwrites the timeout result, so the final flag
            // depends only on whether the slot holds 1 after the pause.
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.Zones.Success = true;
            else userSettings.Zones.Success = false;
        }

        /// <summary>
        /// Sends group 2: after the id come eight bytes, the four meter distances followed by the
        /// four feet distances, each in sub-zone order.
        /// </summary>
        public async Task SetEntryPointSettings(RTUserSettings userSettings, Int32 waitDelay, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;        // Init 

            // In an unchecked context each byte cast keeps only the low eight bits, so a distance
            // of 300 is sent as 44.
            var parameters = new List<Byte> { 2, 
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceMeter[0],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceMeter[1],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceMeter[2],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceMeter[3],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceFeet[0],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceFeet[1],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceFeet[2],
                                            (byte) userSettings.Zones.ZonesEntryPointDistanceFeet[3]};
            RobotPacketSend(RobotPreparePacketToSend((byte)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    userSettings.Zones.Success = false;
            }
            await Task.Delay(waitDelay);
            // The result goes to Zones.Success, the same flag SetZonesSettings writes.
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.Zones.Success = true;
            else userSettings.Zones.Success = false;
        }

        /// <summary>
        /// Sends group 3 with the child lock as a single byte, 1 for on and 0 for off; the ack and
        /// reply handling match SetZonesSettings.
        /// </summary>
        public async Task SetChildLockSettings(RTUserSettings userSettings, Int32 waitDelay, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;        // Init 

            var parameters = new List<Byte> { 3, (byte)(userSettings.ChildLock.OnOff ? 1 : 0) };
            RobotPacketSend(RobotPreparePacketToSend((byte)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    userSettings.ChildLock.Success = false;
            }
            await Task.Delay(waitDelay);
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.ChildLock.Success = true;
            else userSettings.ChildLock.Success = false;
        }

        /// <summary>
        /// Sends group 4 with the anti-theft switch as 1 or 0; the reply handling matches the other
        /// setters and writes AntiTheft.Success.
        /// </summary>
        public async Task SetAntiTheftSettings(RTUserSettings userSettings, Int32 waitDelay, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;        // Init 

            var parameters = new List<Byte> { 4, (byte)(userSettings.AntiTheft.OnOff ? 1 : 0) };
            RobotPacketSend(RobotPreparePacketToSend((byte)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    userSettings.AntiTheft.Success = false;
            }
            await Task.Delay(waitDelay);
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.AntiTheft.Success = true;
            else userSettings.AntiTheft.Success = false;
        }

        /// <summary>
        /// Sends group 5 with the signal type enum narrowed to one byte, so its underlying value
        /// arrives unchanged only if it lies between 0 and 255.
        /// </summary>
        public async Task SetSignalTypeSettings(RTUserSettings userSettings, Int32 waitDelay, bool wait_for_ack = false, Int32 max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;        // Init 

            var parameters = new List<Byte> { 5, (byte)userSettings.SignalType.SignalType };
            RobotPacketSend(RobotPreparePacketToSend((byte)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    userSettings.SignalType.Success = false;
            }
            await Task.Delay(waitDelay);
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.SignalType.Success = true;
            else userSettings.SignalType.Success = false;
        }
        #endregion

    }
}
