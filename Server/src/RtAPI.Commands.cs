/*
 * Builds and sends command packets for the RT robot and turns its cached replies into settings
 * objects and log tables. Outgoing commands are assembled as byte lists and go out either through
 * RobotPreparePacketToSend and RobotPacketSend or through RobotSendMiscellaneous. When asked to, a
 * method then waits on an AutoResetEvent in RobotResponse for the robot's answer. Reply slots such
 * as RobotResponse.SetUserSettings.Values are set to -1 before sending, so that only a fresh reply
 * can turn a result into success. The getter and log methods read values already cached in
 * RobotResponse.EepromParameter through GlobalFunctions.Get_eeprom_value_by_id and send nothing.
 * The erase methods write back the same sentinel values that the table builders show as "Not Set"
 * or as empty cells.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Infra.DatabaseObjects;
using Infra.General_Classes;
using Infra.RobotObjects;
using static Server.Logger;
using Server.Scheduler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        /// <summary>
        /// Numbered ids 0 to 13, one per named reading, plus all_parameters at 255; the numeric
        /// values are part of the enum's contract, so renumbering changes what each name refers to.
        /// </summary>
        public enum A2dIndex
        {
            mainboard_version = 0,
            drive_motor_2_current = 1,
            mainboard_temperature = 2,
            mow_motor_current = 3,
            system_disable_device = 4,
            lift = 5,
            wire_amplitude = 6,
            system_current_low = 7,
            charge_current = 8,
            robot_button_stop = 9,
            battery_volt = 10,
            wire_gain = 11,
            drive_motor_1_current = 12,
            charge_volt = 13,
            all_parameters = 255
        }

        /// <summary>
        /// Sends the scheduler block of the user settings in one set_settings packet and reports
        /// the outcome in userSettings.Scheduler.Success; waitDelay is how long to give the reply
        /// handler to fill the SetUserSettings slot before it is read.
        /// </summary>
        public async Task SetSchedulerSettings(RTUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Marks the reply slot as unanswered, so the check after the delay sees 1 only if a
            // new reply has arrived.
            RobotResponse.SetUserSettings.Values[0].Value = -1;
            // Bit n is set for each day whose State is false; for example, days 0 and 2 false give
            // 1 + 4 = 5, which Convert.ToByte accepts only while the total stays below 256.
            int activebitmap = 0;

            List<BitState> Items = userSettings.Scheduler.ActiveDays.FindAll(a => a.State == false);
            foreach (BitState item in Items)
                activebitmap = activebitmap + (1 << item.Index);

            // Each time is sent as minutes since midnight, as the robot stores it (see
            // UserSettingsGet). It is written as a 16-bit value in big-endian order: BitConverter
            // gives little-endian bytes on Windows, and Reverse swaps them, so 06:30 (390) becomes
            // 0x01 0x86.
            var activeHoursFrom = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.ActiveHoursFrom.TimeOfDay.TotalMinutes)).ToArray();
            var activeHoursTo = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.ActiveHoursTo.TimeOfDay.TotalMinutes)).ToArray();

            // The layout is a leading 6, the program enable flag as 0 or 1, the day bitmap, two
            // 2-byte times, the hours enable flag, then three runs of seven per-day values.
            var parameters = new List<byte>
            {
                6,
                Convert.ToByte(userSettings.Scheduler.ProgramEnable),
                Convert.ToByte(activebitmap)
            };
            parameters.AddRange(activeHoursFrom);
            parameters.AddRange(activeHoursTo);

            parameters.Add(Convert.ToByte(userSettings.Scheduler.ActiveHoursEnable));
            // Each per-day run is sent starting with index 6 and then 0 through 5, so the robot
            // receives the list rotated by one place compared with the settings arrays.
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[6]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[0]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[1]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[2]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[3]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[4]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyActiveZone[5]));

            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[6]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[0]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[1]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[2]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[3]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[4]));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyCyclesReq[5]));

            // Each time is sent in whole minutes, as the robot stores it, so 1:30 is sent as 90.
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[6].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[0].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[1].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[2].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[3].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[4].TotalMinutes));
            parameters.Add(Convert.ToByte(userSettings.Scheduler.DailyTimeReq[5].TotalMinutes));

            // The packet goes out before any waiting starts; the send itself is not checked here,
            // and the outcome is judged only from the reply slot.
            RobotPacketSend(RobotPreparePacketToSend((int)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, 30), 5, false);

            if (wait_for_ack)
            {
                // A timeout sets Success to false at this point, but the final value is always
                // decided by the reply-slot check after the delay.
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time)) userSettings.Scheduler.Success = false;
            }

            await Task.Delay(waitDelay);

            // Success is true only when the reply handler has written 1 into the slot that was set
            // to -1 above; any other value, including no reply at all, gives false.
            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.Scheduler.Success = true;
            else userSettings.Scheduler.Success = false;
        }

        /// <summary>
        /// Sends the GSM flags as one set_settings packet whose first byte is 7, followed by three
        /// 0 or 1 flags, and reports the outcome in userSettings.GSM.Success with the same
        /// reply-slot check as the scheduler send.
        /// </summary>
        public async Task SetGSMSettings(RTUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;
            var parameters = new List<byte>
            {
                7,
                Convert.ToByte(userSettings.GSM.GSMEnable),
                Convert.ToByte(userSettings.GSM.AntiTheftEnable),
                Convert.ToByte(userSettings.GSM.OperationStopMessageEnable)
            };

            RobotPacketSend(RobotPreparePacketToSend((int)RtAPI.ApiMessageId.set_settings, null, null, parameters, 0, 0, 30), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time)) userSettings.GSM.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1) userSettings.GSM.Success = true;
            else userSettings.GSM.Success = false;
        }

        public override bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Sends a misc command with no parameter bytes; the return value is whatever
            // RobotSendMiscellaneous reports for the send and the optional wait.
            return RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.reset_sleep_counter, new List<byte>(), wait_for_ack, max_waiting_time);
        }

        public override bool RobotSendGetGSMData(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.get_gsm_parameters, new List<byte>(), wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Maps a BitNormalType member name to its number; Enum.Parse is case-sensitive here and
        /// throws ArgumentException for a name that is not a member.
        /// </summary>
        public override int Get_bit_test_id(string test_name)
        {
            return (int)Enum.Parse(typeof(BitNormalType), test_name);
        }

        public override bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The caller's param_id is ignored and the RT debug-misc EEPROM id is always passed to
            // the base class.
            return base.Robot_get_debug_misc_bitmap((int)RtAPI.EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP, wait_for_ack, max_waiting_time);
        }

        public override bool Robot_set_debug_misc_bitmap(uint param_value, int parameter_id = 0)
        {
            // As with the getter, parameter_id is replaced by the RT debug-misc EEPROM id before
            // the base class writes param_value.
            return base.Robot_set_debug_misc_bitmap(param_value, (int)RtAPI.EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP);
        }

        /// <summary>
        /// Builds a 4-byte Mow_motor packet: the 2-byte timer from time, then left_pwm, then
        /// left_direction. A time above 32767 wraps to a negative short before conversion, but its
        /// bit pattern is kept.
        /// </summary>
        public override bool RobotSendMowMotorsEnable(ushort time, byte left_pwm, byte right_pwm, byte left_direction, byte right_direction, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            List<byte> parameters = new List<byte>();
            byte[] boardTimer = GlobalFunctions.Convert_short_value_to_byte_array((short)time);
            parameters.Add(boardTimer[0]);
            parameters.Add(boardTimer[1]);
            parameters.Add(left_pwm);
            parameters.Add(left_direction);

            RobotPacketSend(RobotPreparePacketToSend((int)RtAPI.ApiMessageId.Mow_motor, null, null, parameters, 0, 0, 30), 5, false);

            if (wait_for_ack)
            {
                // With wait_for_ack, the result is false only when no Acknowledge arrives within
                // max_waiting_time; otherwise it is true without checking anything the robot sent.
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time)) return false;
            }

            return true;
        }

        /// <summary>
        /// Keys each entry by GetHashCode, which for an int-backed enum equals the member's numeric
        /// value; two members sharing one value would make Dictionary.Add throw ArgumentException.
        /// </summary>
        public override Dictionary<int, String> Get_eeprom_string_names()
        {
            Dictionary<int, string> Dictionaryvalues = new Dictionary<int, string>();
            foreach (EepromStringId item in Enum.GetValues(typeof(EepromStringId)))
            {
                Dictionaryvalues.Add(item.GetHashCode(), item.ToString());
            }
            return Dictionaryvalues;
        }

        public override Dictionary<int, String> Get_miscellaneous_names()
        {
            Dictionary<int, string> Dictionaryvalues = new Dictionary<int, string>();
            foreach (MiscellaneousType item in Enum.GetValues(typeof(MiscellaneousType)))
            {
                Dictionaryvalues.Add(item.GetHashCode(), item.ToString());
            }
            return Dictionaryvalues;
        }

        public override Dictionary<int, String> Get_api_messages_names()
        {
            Dictionary<int, string> Dictionaryvalues = new Dictionary<int, string>();
            foreach (ApiMessageId item in Enum.GetValues(typeof(ApiMessageId)))
            {
                Dictionaryvalues.Add(item.GetHashCode(), item.ToString());
            }
            return Dictionaryvalues;
        }

        /// <summary>
        /// Asks the robot for its calibration state and returns a map keyed by RobotCalibration
        /// value, null if the request is not acknowledged, or only the entries filled before an
        /// exception.
        /// </summary>
        public override Dictionary<int, bool> Get_calibrations_state()
        {
            // The calibrations_state field is replaced on every call, so any earlier map a caller
            // still holds is no longer the field's value.
            calibrations_state = new Dictionary<int, bool>();
            try
            {
                // Both reply slots are set to -1 first, so a value left from an earlier request
                // cannot be read as a new answer.
                RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[0] = -1;
                RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[1] = -1;
                // The request goes through Manager.Robot_api with a 1000 ms acknowledge wait; a
                // missed ack returns null before anything is added.
                if (Manager.Robot_api.RobotSendMiscellaneous(RtAPI.MiscellaneousType.get_cal_state.GetHashCode(), new List<byte> { }, true, max_waiting_time: 1000))
                {
                    // The short pause gives the reply handler time to store the values after the
                    // ack has released the wait.
                    Thread.Sleep(100);
                    // In each slot, 1 adds true and 2 adds false; any other value, such as the -1
                    // still there when no data came, leaves that calibration out of the map.
                    if (RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[0] == 1)
                    {
                        calibrations_state.Add(RtAPI.RobotCalibration.Wire.GetHashCode(), true);
                    }
                    else if (RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[0] == 2)
                    {
                        calibrations_state.Add(RtAPI.RobotCalibration.Wire.GetHashCode(), false);
                    }

                    if (RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[1] == 1)
                    {
                        calibrations_state.Add(RtAPI.RobotCalibration.Tilt.GetHashCode(), true);
                    }
                    else if (RobotResponse.Miscellaneous.Types[RtAPI.MiscellaneousType.get_cal_state.GetHashCode()].Values[1] == 2)
                    {
                        calibrations_state.Add(RtAPI.RobotCalibration.Tilt.GetHashCode(), false);
                    }
                }
                else
                {
                    return null;
                }
            }
            catch { }

            return calibrations_state;
        }

        public override void BitClear()
        {
            Current_bit = null;
        }

        /// <summary>
        /// Stops automatic operation, turns the test name into a BitNormalType number and hands
        /// over to the numeric overload, which stops automatic operation again before sending.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            Manager.Robot_api.RobotSendAutomaticOperation(new List<byte> { 0 }, false, 3000);
            return RobotSendBIT(bit_type, (int)Enum.Parse(typeof(BitNormalType), bit_name), params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }
        /// <summary>
        /// Sends one built-in test to the robot. It looks the test up in DataStore.BITList by RT
        /// robot type and bit_id; an id not in the list leaves Current_bit null, and the next use
        /// of it throws NullReferenceException.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            Manager.Robot_api.RobotSendAutomaticOperation(new List<byte> { 0 }, false, 3000);
            List<byte> parameters = new List<byte>();
            // Type 1 sends the test's parameters as well: type, test number, parameter count, then
            // 2 bytes per parameter. Any other type sends only type and test number and does not
            // clear the test.
            if (bit_type == 1)
            {
                Current_bit = DataStore.BITList.Find(bit => (bit.Robot == Infra.RobotType.RT && bit.Bitid == bit_id));
                Current_bit.Clear();
                parameters.Add(bit_type);
                parameters.Add((byte)Current_bit.Bitnumber);
                // bit_send_id keeps the test number that was sent, while the packet holds it cast
                // to a single byte.
                bit_send_id = Current_bit.Bitnumber;

                if (params_to_change != null) Current_bit.Params_to_change = params_to_change;

                if (Current_bit.Actual_input_parameters.Count > 0)
                {

                    // The count is cast to one byte, so the loop below writes two bytes for each
                    // entry in Actual_input_parameters.
                    parameters.Add((byte)Current_bit.Actual_input_parameters.Count);

                    foreach (Infra.General_Classes.NameValue param_name_value in Current_bit.Actual_input_parameters)
                    {
                        byte[] I = GlobalFunctions.Convert_short_value_to_byte_array((short)param_name_value.Value);
                        parameters.Add(I[0]);
                        parameters.Add(I[1]);
                    }

                    if (params_to_change != null)
                    {
                        // Overrides are written in place by parameter index: key k lands at
                        // offsets 2k+3 and 2k+4, after the type, number and count bytes, so key 0
                        // uses offsets 3 and 4 and key 2 uses offsets 7 and 8. A key at or beyond
                        // the count throws ArgumentOutOfRangeException.
                        foreach (KeyValuePair<int, int> param_name_value in Current_bit.Params_to_change)
                        {
                            byte[] J = GlobalFunctions.Convert_short_value_to_byte_array((short)param_name_value.Value);
                            parameters[(param_name_value.Key * 2) + 3] = J[0];
                            parameters[(param_name_value.Key * 2) + 4] = J[1];
                        }
                    }
                }
                else
                {
                    // A test with no input parameters still sends a count byte of 0, so the packet
                    // is always three bytes long in this branch.
                    parameters.Add((byte)0);
                }
            }
            else
            {
                Current_bit = DataStore.BITList.Find(bit => (bit.Robot == Infra.RobotType.RT && bit.Bitid == bit_id));

                parameters.Add(bit_type);
                parameters.Add((byte)Current_bit.Bitnumber);
            }

            // The event is reset before the test packet goes out, so an ack that arrives during
            // the pause below is kept.
            RobotResponse.Acknowledge.AutoResetEvent.Reset();
            // Both optional bytes of the Bit packet are given the same constant.
            RobotPacketSend(RobotPreparePacketToSend((int)RtAPI.ApiMessageId.Bit, (byte)API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE, (byte)API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE, parameters, 0, 0, 30), 5, false);
            // The thread blocks for 300 ms whether or not an ack is wanted, and automatic
            // operation is stopped again afterwards.
            Thread.Sleep(300);

            Manager.Robot_api.RobotSendAutomaticOperation(new List<byte> { 0 }, false, 3000);

            if (wait_for_ack)
            {
                // The event was reset before sending, so this wait also succeeds on an ack that
                // came in during the 300 ms pause.
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    Log.Info(String.Format("RT Bit send, BIT ID = {0}, Ack didnt recived.", bit_id));
                    return false;
                }
            }
            // This line is logged whenever the method gets here, including when wait_for_ack is
            // false and no ack was checked.
            Log.Info(String.Format("RT Bit send, BIT ID = {0}, Ack recived.", bit_id));
            return true;
        }

        /// <summary>
        /// Sends a 4-byte drive_motor packet ordered left direction, left pwm, right direction,
        /// right pwm; with wait_for_ack, false means no Acknowledge arrived within
        /// max_waiting_time.
        /// </summary>
        public override bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<byte> parameters = new List<byte>
            {
                left_direction,
                left_pwm,
                right_direction,
                right_pwm
            };

            RobotPacketSend(RobotPreparePacketToSend((int)RtAPI.ApiMessageId.drive_motor, null, null, parameters, 0, 0, 30), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time)) return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the lawn options from cached EEPROM values only; nothing is requested from the
        /// robot.
        /// </summary>
        public override GlobalVariables.LawnOptionsInfo Get_lawn_options_info()
        {
            var lawn_options = new GlobalVariables.LawnOptionsInfo();

            lawn_options.incative_time1_enable = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_ENABLE_1, response_from_class: RobotResponse.EepromParameter) == 1;
            // The stored values are minutes since midnight, so 390 becomes a TimeSpan of 06:30.
            lawn_options.inactive_hour_from_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_FROM_1, response_from_class: RobotResponse.EepromParameter), 0);
            lawn_options.inactive_hour_to_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TO_1, response_from_class: RobotResponse.EepromParameter), 0);
            // Turbo mode is true only for a stored 1; any other value, including a missing entry,
            // gives false.
            lawn_options.turbo_mode = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_TURBO_MODE, response_from_class: RobotResponse.EepromParameter) == 1 ? true : false);
            return lawn_options;
        }
        /// <summary>
        /// Fills the scheduler-style lawn options from cached EEPROM values, with seven cycle
        /// counts, seven active-day flags and per-day times and zones.
        /// </summary>
        public override GlobalVariables.LawnOptionsAlternativeInfo Get_lawn_options_alternative_info()
        {
            GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alternative = new GlobalVariables.LawnOptionsAlternativeInfo();

            lawn_options_alternative.program_schedule_on_off = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_SCHEDULE_ENABLE, response_from_class: RobotResponse.EepromParameter) == 0 ? false : true);
            // Slots 0 to 6 are filled from seven separate EEPROM ids, taken in the order the code
            // lists them, so each slot index is fixed to one id.
            lawn_options_alternative.Mow_cycle_required[0] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_MTWT, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[1] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_FSSM, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[2] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_SUN, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[3] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_MON, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[4] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_TUE, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[5] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_WED, response_from_class: RobotResponse.EepromParameter);
            lawn_options_alternative.Mow_cycle_required[6] = (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_CYCLES_THU, response_from_class: RobotResponse.EepromParameter);
            // The active-days byte is read lowest bit first, so a stored 0x05 marks days 0 and 2
            // as active and the rest as inactive.
            BitArray bit_array = new BitArray(new byte[] { (byte)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ACTIVE_DAYS, response_from_class: RobotResponse.EepromParameter) }); ;
            for (int i = 0; i < 7; i++)
            {
                lawn_options_alternative.active_days[i] = bit_array[i];
            }

            // For each Days value, time and zone come from consecutive EEPROM ids that start at
            // two fixed base numbers, so the day's numeric value picks the id.
            foreach (object day in Enum.GetValues(typeof(GlobalVariables.Days)))
            {

                var time = GlobalFunctions.Get_eeprom_value_by_id((148 + (int)day), response_from_class: RobotResponse.EepromParameter);
                var zone = GlobalFunctions.Get_eeprom_value_by_id((155 + (int)day), response_from_class: RobotResponse.EepromParameter);



                lawn_options_alternative.mow_time_required[(int)day] = time.ToString();
                lawn_options_alternative.active_zones[(int)day] = (int)zone;
                // A stored zone of 255 is shown as zone 3, and any other value is kept as it is.
                if ((int)zone == 255)
                    lawn_options_alternative.active_zones[(int)day] = 3;
                else lawn_options_alternative.active_zones[(int)day] = (int)zone;
            }
            return lawn_options_alternative;
        }

        /// <summary>
        /// Sends the scheduler-style lawn options as a set_lawn_options misc command, then sends
        /// the schedule enable flag separately 300 ms later, and then starts the
        /// RobotSettingsScheduler job. It returns true without checking either send.
        /// </summary>
        public override bool Send_lawn_options_info(GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alternative_info)
        {
            var active_bits = new bool[] { true, false, true, true, true };
            var dummy_bits = new byte[] { 0, 0, 0, 0, 0 };

            bool[] Active_days = new bool[7];
            // Rotates the days by one place: input index 0 goes to slot 6, and input i+1 goes to
            // slot i, so [a0, a1, ..., a6] is sent as [a1, ..., a6, a0].
            Active_days[6] = lawn_options_alternative_info.active_days[0];
            for (int i = 0; i < lawn_options_alternative_info.active_days.Count() - 1; i++)
                Active_days[i] = lawn_options_alternative_info.active_days[i + 1];

            byte[] active_zones = new byte[lawn_options_alternative_info.active_zones.Length];
            for (int i = 0; i < lawn_options_alternative_info.active_zones.Length; i++)
                active_zones[i] = (byte)lawn_options_alternative_info.active_zones[i];

            List<byte> parameters = new List<byte>();
            // The payload is the fixed active_bits bitmap, the rotated day bitmap, five zero
            // bytes, seven required times, the cycle counts and the zones, in that order.
            parameters.Add(Convert.ToByte(GlobalFunctions.Convert_bool_array_to_bitmap(active_bits)));
            parameters.Add(Convert.ToByte(GlobalFunctions.Convert_bool_array_to_bitmap(Active_days)));
            parameters.AddRange(dummy_bits);
            // byte.Parse throws FormatException for a non-numeric time string and
            // OverflowException above 255, and in either case nothing is sent.
            parameters.AddRange((lawn_options_alternative_info.mow_time_required.Select(s => { return byte.Parse(s); }).ToArray()));
            parameters.AddRange(lawn_options_alternative_info.Mow_cycle_required.ToArray());
            parameters.AddRange(active_zones);
            RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.set_lawn_options, parameters, false, 500);

            parameters = new List<byte>();
            parameters.Add((byte)(lawn_options_alternative_info.program_schedule_on_off ? 1 : 0));
            Thread.Sleep(300);
            RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.Program_schedule_enable, parameters, false, 500);
            SchedulerManager.Start("RobotSettingsScheduler", 0);


            return true;
        }

        /// <summary>
        /// Sends the inactive-hours and turbo options as a set_lawn_options misc command with a
        /// different fixed bitmap, so the robot can tell this layout from the scheduler one. It
        /// always returns true.
        /// </summary>
        public override bool Send_lawn_options_info(GlobalVariables.LawnOptionsInfo lawn_options_info)
        {

            bool[] active_bits = new bool[] { false, true, false, false, false, true };
            byte[] dummy_bits = new byte[] { 0, 0, 0, 0, 0 };

            // Only Hours and Minutes are used, so 06:30 becomes 390, and any days or seconds in
            // the TimeSpan are dropped.
            short start_time1 = (short)(lawn_options_info.inactive_hour_from_1.Minutes + (60 * lawn_options_info.inactive_hour_from_1.Hours));
            short end_time1 = (short)(lawn_options_info.inactive_hour_to_1.Minutes + (60 * lawn_options_info.inactive_hour_to_1.Hours));

            // The layout is bitmap, 0x00, enable flag, 2-byte start, 2-byte end, 21 zero bytes,
            // then the turbo flag: 29 bytes in total.
            List<byte> parameters = new List<byte>();
            parameters.Add(Convert.ToByte(GlobalFunctions.Convert_bool_array_to_bitmap(active_bits)));
            parameters.Add(0x00);
            parameters.Add((lawn_options_info.incative_time1_enable? (byte)1: (byte)0));
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(start_time1));
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(end_time1));
            for (int i = 0; i < 21; i++)
            {
                parameters.Add(0);
            }
            parameters.Add((lawn_options_info.turbo_mode ? (byte)1 : (byte)0));

            RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.set_lawn_options, parameters, false, 500);

            return true;
        }

        /// <summary>
        /// Builds a ten-row table from the operation event log, one row for each of the ten log
        /// slots, where each field's EEPROM id is its base id plus the slot number.
        /// </summary>
        public override DataTable Get_operation_events_log_table()
        {
            DataTable Operation_events_log = GlobalFunctions.Get_table_with_columns(Operation_events_log_table_columns);
            for (int i = 0; i < 10; i++)
            {
                DataRow row = Operation_events_log.NewRow();

                long date = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME_DATE_DAY + i, response_from_class: RobotResponse.EepromParameter);
                long run_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME + i, response_from_class: RobotResponse.EepromParameter);
                long start_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STARTTIME + i, response_from_class: RobotResponse.EepromParameter);
                long mow_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_MOWTIME + i, response_from_class: RobotResponse.EepromParameter);
                long alrm = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ALARM + i, response_from_class: RobotResponse.EepromParameter);
                long stop_reason = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STOP_REASON + i, response_from_class: RobotResponse.EepromParameter);
                long active_zone = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ACTIVE_ZONE + i, response_from_class: RobotResponse.EepromParameter);

                // Each field shows a placeholder for the value that Erase_operation_log writes: -1
                // for date and run time, 65535 for start and mow time, 255 for alarm and zone.
                row[1] = (date == -1 ? "Not Set" : GlobalFunctions.Convert_date_robot_to_pc(date));
                row[2] = (run_time == -1 ? "" : run_time.ToString());
                row[3] = (start_time == 65535 ? "" : GlobalFunctions.Convert_time_minutes_robot_to_pc(start_time));
                row[4] = (mow_time == 65535 ? "Not Set" : mow_time.ToString());
                row[5] = (alrm == 255 ? "Not Set" : alrm.ToString());
                // The stop reason is a name only when it is below the name table's length; the
                // erased value 255 shows as empty whenever the table has fewer than 256 names.
                row[6] = (stop_reason < GlobalVariables.Operation_stop_reason_type_name.Length ? GlobalVariables.Operation_stop_reason_type_name[stop_reason] : "");
                row[7] = (active_zone < 255 ? GlobalVariables.Zone_name[active_zone] : "None");
                Operation_events_log.Rows.Add(row);
            }

            // Rows are sorted by column 1 and then by column 3, and the order depends on those
            // columns' data types in Operation_events_log_table_columns.
            var sortColumnName1 = Operation_events_log.Columns[1].ColumnName;
            var sortColumnName2 = Operation_events_log.Columns[3].ColumnName;

            var view = new DataView(Operation_events_log);
            view.Sort = sortColumnName1 + "," + sortColumnName2;

            Operation_events_log = view.ToTable();

            // Row numbers are written only after sorting, so column 0 counts 1 to 10 in the sorted
            // order rather than in slot order.
            int i_st = 0;
            foreach (DataRow row in Operation_events_log.Rows)
            {
                row[0] = ++i_st;
            }

            return Operation_events_log;
        }

        /// <summary>
        /// Builds a ten-row table from the battery run-time log in slot order, numbering the rows 1
        /// to 10, with no sorting; the placeholders match what Erase_battery_run_time_log writes.
        /// </summary>
        public override DataTable Get_battery_run_time_log_table()
        {
            DataTable Battery_run_time_log = null;

            Battery_run_time_log = GlobalFunctions.Get_table_with_columns(Battery_run_time_log_table_columns);

            for (int i = 0; i < 10; i++)
            {
                DataRow row = Battery_run_time_log.NewRow();

                long date = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_DATE_DAY + i, response_from_class: RobotResponse.EepromParameter);
                long run_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_RUNTIME + i, response_from_class: RobotResponse.EepromParameter);
                long total_run_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_TOTAL_RUNTIME + i, response_from_class: RobotResponse.EepromParameter);
                long start_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_STARTTIME + i, response_from_class: RobotResponse.EepromParameter);
                long charge_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_CHARGETIME + i, response_from_class: RobotResponse.EepromParameter);
                row[0] = i + 1;
                row[1] = (date == -1 ? "Not Set" : GlobalFunctions.Convert_date_robot_to_pc(date));
                row[2] = (total_run_time == -1 ? "Not Set" : total_run_time.ToString());
                // Run time and charge time are shown through the robot-minutes time conversion,
                // while start time is shown as a raw number.
                row[3] = (run_time == 65535 ? "Not Set" : GlobalFunctions.Convert_time_minutes_robot_to_pc(run_time));
                row[4] = (start_time == 65535 ? "Not Set" : start_time.ToString());
                row[5] = (charge_time == 65535 ? "Not Set" : GlobalFunctions.Convert_time_minutes_robot_to_pc(charge_time));
                Battery_run_time_log.Rows.Add(row);
            }
            return Battery_run_time_log;
        }

        /// <summary>
        /// Writes the "empty" sentinel into every field of all ten operation log slots, one
        /// Update_eeprom call per field, so the table builder shows each erased slot as "Not Set"
        /// or empty.
        /// </summary>
        public override void Erase_operation_log()
        {
            for (int i = 0; i < 10; i++)
            {
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME_DATE_DAY + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STARTTIME + i, 65535);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_MOWTIME + i, 65535);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ALARM + i, 255);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STOP_REASON + i, 255);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ACTIVE_ZONE + i, 255);
            }
        }

        /// <summary>
        /// Writes the same sentinels that Get_battery_run_time_log_table checks for, into all ten
        /// battery log slots.
        /// </summary>
        public override void Erase_battery_run_time_log()
        {
            for (int i = 0; i < 10; i++)
            {
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_DATE_DAY + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_RUNTIME + i, 65535);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_TOTAL_RUNTIME + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_STARTTIME + i, 65535);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_CHARGETIME + i, 65535);
            }
        }

        /// <summary>
        /// Asks for the last operation data with a single 0 byte and then, if wanted, waits for the
        /// Miscellaneous event; this event is reset only after the request has been sent.
        /// </summary>
        public override bool RobotSendLastOperation(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.get_last_operations_data, new List<byte> { 0 }, wait_for_ack: false, max_waiting_time: 500);
            if (wait_for_ack)
            {
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
                if (!RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time)) return false;
            }

            return true;
        }

        public override bool RobotSendRomMemoryTest(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Here the Miscellaneous event is reset before the request goes out, so a reply that
            // comes back at once still releases the wait below.
            if (wait_for_ack)
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
            RobotSendMiscellaneous((int)RtAPI.MiscellaneousType.rom_memory_check, new List<byte> { }, wait_for_ack: false, max_waiting_time: 500);
            if (wait_for_ack)
            {
                if (!RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Switches telemetry on or off. The first byte is the flag; a second byte of 0 is added
        /// for a combined Bluetooth and USB link, or 1 for USB or BLE alone, and no second byte is
        /// added for any other connection type.
        /// </summary>
        public override void debug_enable_disable(bool enable)
        {
            List<byte> parameters = new List<byte>();
            parameters.Add(Convert.ToByte(enable));
            if (Manager.Get_connection_type(Infra.DeviceType.Robot) == Infra.ConnectionType.BluetoothAndUsb)
                parameters.Add(Convert.ToByte(0));
            else if (Manager.Get_connection_type(Infra.DeviceType.Robot) == Infra.ConnectionType.USB || Manager.Get_connection_type(Infra.DeviceType.Robot) == Infra.ConnectionType.BLE)
                parameters.Add(Convert.ToByte(1));
            RobotSendMiscellaneous((int)MiscellaneousType.rt_telemetry_enable, parameters, false, 500);
        }

        public override void Get_sd_card_files_name()
        {
        }
    }
}
