/*
 * Gives the RS robot its own versions of the RobotAPI commands and queries. Commands that drive
 * the robot build a byte list, wrap it with RobotPreparePacketToSend and send it through
 * RobotPacketSend. If asked, they then block on the shared
 * RobotResponse.Acknowledge.AutoResetEvent until an acknowledge arrives or the wait times out.
 * Every read of settings or logs comes from the values held in RobotResponse.EepromParameter,
 * looked up with GlobalFunctions.Get_eeprom_value_by_id, and every write goes through
 * Update_eeprom. The lawn options are written in one form and read back in the same form: the
 * inactive-day bitmask, start and end times in minutes, and zone flags. The operation log is read
 * and erased with the same sentinel values.
 */
using Infra;
using Infra.Testing;
using System;
using System.Collections.Generic;
using System.Data;
using static Server.GlobalVariables;

namespace Server
{
    public partial class RsAPI : RobotAPI
    {
        /// <summary>
        /// Finds the BIT entry for the RS robot with this bit_id in DataStore.BITList, keeps it in
        /// Current_bit, and sends it as an ApiMessageId.Bit packet. A normal BIT also carries its
        /// input parameters, with any caller overrides patched in. bit_id must match an RS entry,
        /// because Find returns null when nothing matches and the entry is used right away. Returns
        /// false only when wait_for_ack is set and no acknowledge arrives within max_waiting_time
        /// milliseconds.
        /// </summary>
        public override bool RobotSendBIT(Byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            var data = new List<byte>();

            if (bit_type == (int)BitType.normal)
            {
                // Current_bit is state shared across the class, so after this call it points at
                // the BIT most recently sent.
                Current_bit = DataStore.BITList.Find(bit => bit.Robot == RobotType.RS && bit.Bitid == bit_id);
                // Clear runs before Params_to_change is assigned below, so whatever Clear resets
                // cannot wipe the new overrides.
                Current_bit.Clear();

                // Payload header: the BIT type byte, then the BIT number cut to one byte. A normal
                // BIT adds a count byte after these, so the header is three bytes.
                data.Add(bit_type);
                data.Add((byte)Current_bit.Bitnumber);
                // Overrides replace the entry's dictionary only when the caller passes one. With
                // null, the entry keeps whatever Params_to_change it already had, and no patching
                // happens below.
                if (params_to_change != null)
                    Current_bit.Params_to_change = params_to_change;

                // With no input parameters, a single 0 count byte follows the header, so the
                // payload is three bytes in all.
                if (Current_bit.Actual_input_parameters.Count > 0)
                {
                    // The count is cast to one byte, so the value list that follows must stay
                    // within what one byte can count.
                    data.Add((byte)Current_bit.Actual_input_parameters.Count);
                    foreach (var value in Current_bit.Actual_input_parameters)
                    {
                        // Each parameter is cast to short and split into two bytes by
                        // Convert_short_value_to_byte_array. Both bytes are appended in the order
                        // that helper returns them, so every parameter takes exactly two bytes.
                        var value_in_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)value.Value);
                        data.Add(value_in_bytes[0]);
                        data.Add(value_in_bytes[1]);
                    }

                    // Overrides are written over the bytes already appended, not added to the end.
                    // Each key is a zero-based parameter index. The three header bytes come first,
                    // so parameter k lives at data[3 + 2k] and data[4 + 2k]. For example, key 0
                    // patches indices 3 and 4, and key 2 patches indices 7 and 8. A key at or
                    // beyond the parameter count points past the list and throws
                    // ArgumentOutOfRangeException.
                    if (params_to_change != null)
                        foreach (var change in Current_bit.Params_to_change)
                        {
                            var value_in_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)change.Value);
                            data[change.Key * 2 + 3] = value_in_bytes[0];
                            data[change.Key * 2 + 4] = value_in_bytes[1];
                        }
                }
                else
                    data.Add(0);
            }
            else
            {
                // Any other BIT type sends only the type and number bytes. The entry is neither
                // cleared nor given parameters.
                Current_bit = DataStore.BITList.Find(bit => bit.Robot == RobotType.RS && bit.Bitid == bit_id);
                data.Add(bit_type);
                data.Add((byte)Current_bit.Bitnumber);
            }

            // The two 80 byte arguments and the 5 passed to RobotPacketSend are fixed for every
            // BIT packet sent here.
            RobotPacketSend(
               RobotPreparePacketToSend(
                   (int)ApiMessageId.Bit,
                   (byte)80,
                   (byte)80,
                   data), 5);

            if (wait_for_ack)
            {
                // Reset clears any earlier signal, so WaitOne waits for a fresh Set of the shared
                // event. WaitOne returns false when max_waiting_time milliseconds pass without
                // one.
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            // Without wait_for_ack this returns true as soon as the packet has been handed to
            // RobotPacketSend, with no sign that the robot received it.
            return true;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
        /// BitNormalType member. A string of digits also parses, and gives that number back.
        /// </summary>
        public override int Get_bit_test_id(string test_name)
        {
            return (int)Enum.Parse(typeof(BitNormalType), test_name);
        }

        /// <summary>
        /// The param_id argument is ignored. The base call always gets the DEBUG_MISC_BITMAP
        /// parameter id, whatever the caller passes.
        /// </summary>
        public override bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return base.Robot_get_debug_misc_bitmap((int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP, wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Like the getter above, the parameter_id argument is replaced by the DEBUG_MISC_BITMAP id
        /// before the base class is called.
        /// </summary>
        public override bool Robot_set_debug_misc_bitmap(uint param_value, int parameter_id = 0)
        {
            return base.Robot_set_debug_misc_bitmap(param_value, (int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP);
        }

        /// <summary>
        /// Sends a six-byte Mow_motor payload: time as two bytes, then left PWM, right PWM, left
        /// direction and right direction. Acknowledge handling is the same as in RobotSendBIT:
        /// false only on a timed-out wait.
        /// </summary>
        public override bool RobotSendMowMotorsEnable(UInt16 time, Byte left_pwm, Byte right_pwm, Byte left_direction, Byte right_direction, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            var data = new List<byte>();
            // The UInt16 time is reinterpreted as short before it is split. Values above 32767
            // become negative, but the 16 bits stay the same: 40000 goes out with the same two
            // bytes as -25536.
            var time_in_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)time);

            data.Add(time_in_bytes[0]);
            data.Add(time_in_bytes[1]);
            data.Add(left_pwm);
            data.Add(right_pwm);
            data.Add(left_direction);
            data.Add(right_direction);

            // The two header arguments that RobotSendBIT fills with 80 are null here, so
            // RobotPreparePacketToSend gets no values for them.
            RobotPacketSend(
                 RobotPreparePacketToSend(
                     (int)ApiMessageId.Mow_motor,
                     null,
                     null,
                     data), 5);

            if (wait_for_ack)
            {
                // Same reset-then-wait pattern: a signal left over from an earlier command cannot
                // end this wait early.
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Sends a four-byte drive_motor payload. The bytes are grouped per side (left direction,
        /// left PWM, right direction, right PWM), which is not the order of the parameters. Nothing
        /// is sent for stop_button_respond.
        /// </summary>
        public override bool RobotSendDriveMotorsEnable(Byte left_direction, Byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
           // The byte order must stay per side. Swapping the entries to match the parameter list
           // would send PWM values where direction values are expected.
           var  data = new List<byte>
            {
                left_direction,
                left_pwm,
                right_direction,
                right_pwm
            };

            RobotPacketSend(
                RobotPreparePacketToSend(
                    (int)ApiMessageId.drive_motor,
                    null,
                    null,
                    data), 5);

            // Waits at most 500 ms by default, a shorter default than the mow and BIT commands
            // use.
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each EepromStringId number to its member name for display. Enum.GetValues lists
        /// aliased members separately, so two members with the same number make Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public override Dictionary<int, string> Get_eeprom_string_names()
        {
            var eeprom_string_names = new Dictionary<int, string>();

            foreach (EepromStringId value in Enum.GetValues(typeof(EepromStringId)))
            {
                eeprom_string_names.Add((int)value, value.ToString());
            }

            return eeprom_string_names;
        }

        /// <summary>
        /// Same number-to-name mapping for MiscellaneousType, with the same duplicate-value rule.
        /// </summary>
        public override Dictionary<int, string> Get_miscellaneous_names()
        {
            var miscellaneous_names = new Dictionary<int, string>();

            foreach (MiscellaneousType value in Enum.GetValues(typeof(MiscellaneousType)))
            {
                miscellaneous_names.Add((int)value, value.ToString());
            }

            return miscellaneous_names;
        }

        /// <summary>
        /// Same mapping for ApiMessageId, so message numbers can be shown by name.
        /// </summary>
        public override Dictionary<int, string> Get_api_messages_names()
        {
            var msg_ids = new Dictionary<int, string >();
            foreach (ApiMessageId value in Enum.GetValues(typeof(ApiMessageId)))
            {
                msg_ids.Add((int)value, value.ToString());
            }

            return msg_ids;
        }

        /// <summary>
        /// Writes a LawnOptionsInfo to EEPROM. program_enable is always written. Every other field
        /// is first compared with the held value and written only when it differs, so unchanged
        /// settings cost no write. isSuccessfull is combined with &amp;=, which does not
        /// short-circuit, so every needed write is still tried after an earlier one fails. The
        /// result is true only if all of them succeeded.
        /// </summary>
        public override bool Send_lawn_options_info(LawnOptionsInfo lawn_options_info)
        {
            bool isSuccessfull = true;
            // Written on every call, to parameter 278, with no comparison first. true becomes 1
            // and false becomes 0.
            isSuccessfull &= Update_eeprom(278, Convert.ToUInt32(lawn_options_info.program_enable));

            int inactive_days_value = 0;
            // Packs seven day flags into one value. Index 0 goes to bit 6 (0b1000000) and indices
            // 1 to 6 go to bits 0 to 5. For example, days 0 and 2 set gives 0b1000000 | 0b0000010
            // = 66. Get_lawn_options_info reads the days back with the same masks.
            inactive_days_value |= lawn_options_info.inactive_days[0] ? 0b1000000 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[1] ? 0b0000001 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[2] ? 0b0000010 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[3] ? 0b0000100 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[4] ? 0b0001000 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[5] ? 0b0010000 : 0;
            inactive_days_value |= lawn_options_info.inactive_days[6] ? 0b0100000 : 0;

            // Compared as long with the held INACTIVE_DAYS value. A write happens only when the
            // mask differs.
            if (inactive_days_value != (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, (uint)inactive_days_value);
            }


            // Convert.ToInt64 turns the bool into 1 or 0 before it is compared with the held
            // value, which is also cast to long.
            if (Convert.ToInt64(lawn_options_info.incative_time1_enable) != (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_ENABLE, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_ENABLE, Convert.ToUInt32(lawn_options_info.incative_time1_enable));
            }
            if (Convert.ToInt64(lawn_options_info.incative_time2_enable) != (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_ENABLE, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_ENABLE, Convert.ToUInt32(lawn_options_info.incative_time2_enable));
            }
            // Times are stored as minutes from the start of the day: 07:30 is 450. TotalMinutes is
            // a double and is compared with the held value in double. Convert.ToUInt32 rounds a
            // fractional minute to the nearest whole number before it is written.
            if (lawn_options_info.inactive_hour_from_1.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_FROM, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_FROM, Convert.ToUInt32(lawn_options_info.inactive_hour_from_1.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_to_1.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_TO, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_TO, Convert.ToUInt32(lawn_options_info.inactive_hour_to_1.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_from_2.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_FROM, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_FROM, Convert.ToUInt32(lawn_options_info.inactive_hour_from_2.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_to_2.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_TO, RobotResponse.EepromParameter, false))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_TO, Convert.ToUInt32(lawn_options_info.inactive_hour_to_2.TotalMinutes));
            }
            // A nonzero held value counts as enabled. The write happens only when that differs
            // from the requested flag, and true is written as 1 and false as 0.
            if (lawn_options_info.program_zones_enabled[0] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE1_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE1_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[0]));
            }
            if (lawn_options_info.program_zones_enabled[1] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE2_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE2_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[1]));
            }
            if (lawn_options_info.program_zones_enabled[2] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE3_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE3_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[2]));
            }
            if (lawn_options_info.program_zones_enabled[3] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE4_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE4_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[3]));
            }
            if (lawn_options_info.program_zones_enabled[4] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE5_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE5_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[4]));
            }
            if (lawn_options_info.program_zones_enabled[5] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE6_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE6_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[5]));
            }
            if (lawn_options_info.program_zones_enabled[6] != ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE7_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true))
            {
                isSuccessfull &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE7_ENABLED, Convert.ToUInt32(lawn_options_info.program_zones_enabled[6]));
            }

            // False if any Update_eeprom call above reported failure. Values that were already
            // written stay written.
            return isSuccessfull;
        }

        /// <summary>
        /// Builds a LawnOptionsInfo entirely from the held EEPROM values, without asking the robot.
        /// It only reflects what RobotResponse.EepromParameter holds at the time of the call. Each
        /// flag is true when the stored value is nonzero.
        /// </summary>
        public override LawnOptionsInfo Get_lawn_options_info()
        {
            var lawn_options_info = new LawnOptionsInfo();

            // program_enable is read from the SHOW_ENABLE parameter.
            lawn_options_info.program_enable = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SHOW_ENABLE, RobotResponse.EepromParameter, false) == 0 ? false : true;
            // show_program_enable is fixed at true and does not come from EEPROM.
            lawn_options_info.show_program_enable = true;
            // Each day flag tests one bit of the same INACTIVE_DAYS value, using the masks
            // Send_lawn_options_info packs with. A stored 66 gives days 0 and 2 as true and the
            // rest false.
            lawn_options_info.inactive_days[0] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b1000000) == 0b1000000 ? true : false;
            lawn_options_info.inactive_days[1] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0000001) == 0b0000001 ? true : false;
            lawn_options_info.inactive_days[2] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0000010) == 0b0000010 ? true : false;
            lawn_options_info.inactive_days[3] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0000100) == 0b0000100 ? true : false;
            lawn_options_info.inactive_days[4] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0001000) == 0b0001000 ? true : false;
            lawn_options_info.inactive_days[5] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0010000) == 0b0010000 ? true : false;
            lawn_options_info.inactive_days[6] = ((long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_DAYS, RobotResponse.EepromParameter, false) & 0b0100000) == 0b0100000 ? true : false;
            lawn_options_info.incative_time1_enable = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_ENABLE, RobotResponse.EepromParameter, false) == 0 ? false : true;
            lawn_options_info.incative_time2_enable = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_ENABLE, RobotResponse.EepromParameter, false) == 0 ? false : true;
            // Stored minutes become a TimeSpan. TimeSpan normalizes minutes above 59, so a stored
            // 450 becomes 07:30:00.
            lawn_options_info.inactive_hour_from_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_FROM, RobotResponse.EepromParameter, false), 0);
            lawn_options_info.inactive_hour_to_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME1_TO, RobotResponse.EepromParameter, false), 0);
            lawn_options_info.inactive_hour_from_2 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_FROM, RobotResponse.EepromParameter, false), 0);
            lawn_options_info.inactive_hour_to_2 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_INACTIVE_TIME2_TO, RobotResponse.EepromParameter, false), 0);

            // Zone 1 depends only on its own flag. Zones 2 to 7 below are also reported as off
            // when a second id, read from the same store, gives -1.
            lawn_options_info.program_zones_enabled[0] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE1_ENABLED, RobotResponse.EepromParameter, false) == 0 ? false : true;
            lawn_options_info.program_zones_enabled[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE2_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id(6, RobotResponse.EepromParameter, false) == -1 ? false : true;
            lawn_options_info.program_zones_enabled[2] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE3_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id(7, RobotResponse.EepromParameter, false) == -1 ? false : true;
            lawn_options_info.program_zones_enabled[3] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE4_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id((int)API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION, RobotResponse.EepromParameter, false) == -1 ? false : true;
            lawn_options_info.program_zones_enabled[4] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE5_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id((int)API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID, RobotResponse.EepromParameter, false) == -1 ? false : true;
            lawn_options_info.program_zones_enabled[5] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE6_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id(16, RobotResponse.EepromParameter, false) == -1 ? false : true;
            lawn_options_info.program_zones_enabled[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE7_ENABLED, RobotResponse.EepromParameter, false) == 0 || (long)GlobalFunctions.Get_eeprom_value_by_id((int)API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID, RobotResponse.EepromParameter, false) == -1 ? false : true;

            return lawn_options_info;
        }

        /// <summary>
        /// Builds a display table with one row per zone, Zone1 to Zone7 in order. Each cell is
        /// filled by position, so the indices 0 to 8 must line up with Lawn_options_table_columns.
        /// Flags become "Active"/"Inactive", "Yes"/"No" or "Enable"/"Disable" according to whether
        /// the held value is nonzero.
        /// </summary>
        public override DataTable Get_lawn_options_table()
        {
            // The column set and order come from Lawn_options_table_columns, and each row[n] below
            // writes by that position.
            var table = GlobalFunctions.Get_table_with_columns(Lawn_options_table_columns);
            DataRow row = table.NewRow();

            row[0] = Zone_name[(int)Zones.Zone1];
            // Zone state: a nonzero held value shows as "Active".
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_1_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            // Convert_area_robot_to_pc turns the held raw value into the form shown in the area
            // column.
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_1_ENABLE, RobotResponse.EepromParameter, false));
            // The held percentage is shown with a percent sign, so a stored 40 displays as "40%".
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_1_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            // The raw interval goes through Convert_mow_cycle_interval_robot_to_pc and is stored
            // in the cell as that helper returns it.
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_1_INTERVAL, RobotResponse.EepromParameter, false));
            row[5] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_EXCLUSIVE_MOW_REQUEST_ALLOW, RobotResponse.EepromParameter, false) != 0 ? "Yes" : "No";
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_1_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            // Priority is shown one higher than stored, so a stored 0 displays as "1".
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_1_PRIORITY, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_1_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone2];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_2_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_2_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_2_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_2_INTERVAL, RobotResponse.EepromParameter, false));
            // Zones 2 and 3 read column 5 from parameters 280 and 281 directly. Zone 1 reads it
            // through the EXCLUSIVE_MOW_REQUEST_ALLOW id.
            row[5] = (long)GlobalFunctions.Get_eeprom_value_by_id(280, RobotResponse.EepromParameter, false) != 0 ? "Yes" : "No";
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_2_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_2_PRIORITY, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_2_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone3];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_3_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_3_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_3_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_3_INTERVAL, RobotResponse.EepromParameter, false));
            row[5] = (long)GlobalFunctions.Get_eeprom_value_by_id(281, RobotResponse.EepromParameter, false) != 0 ? "Yes" : "No";
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_3_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_3_PRIORITY, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_3_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone4];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_4_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_4_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_4_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            // From zone 4 on, columns 4 and 5 are not set, so those cells stay DBNull.Value.
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_4_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_4_PRIORITY, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_4_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone5];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_5_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_5_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_5_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_5_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            // From zone 5 on, the priority plus one is put in the cell as a number, not as a
            // string.
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_5_PRIORITY, RobotResponse.EepromParameter, false) + 1);
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_5_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone6];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_6_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_6_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_6_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_6_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_6_PRIORITY, RobotResponse.EepromParameter, false) + 1);
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_6_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            row = table.NewRow();
            row[0] = Zone_name[(int)Zones.Zone7];
            row[1] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_7_ENABLE, RobotResponse.EepromParameter, false) != 0 ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_7_ENABLE, RobotResponse.EepromParameter, false));
            row[3] = string.Format("{0}%", GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_7_PERCENT_FROM_TOTAL_MOW_PERCENTAGE, RobotResponse.EepromParameter, false).ToString());
            row[6] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_7_OPERATION_START_REQUEST, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ZONE_7_PRIORITY, RobotResponse.EepromParameter, false) + 1);
            row[8] = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_MOW_ZONE_7_OPERATION_BORDER_LAST_LAYER_OVERLAPPING, RobotResponse.EepromParameter, false) != 0 ? "Enable" : "Disable";
            table.Rows.Add(row);

            return table;
        }

        /// <summary>
        /// Turns the ten operation-log slots held in EEPROM into a table. Each slot's fields are at
        /// consecutive ids after their _1 parameter. Rows are then sorted by date and time, and
        /// column 0 is renumbered 1 to 10 in sorted order. Any exception is logged and null is
        /// returned, so callers must handle a null table.
        /// </summary>
        public override DataTable Get_operation_events_log_table()
        {
            try
            {
                var table = GlobalFunctions.Get_table_with_columns(Operation_events_log_table_columns);

                // Slot i reads id base + i for each field, so the ids for slots 1 to 10 must be
                // contiguous for every field.
                for (int i = 0; i < 10; i++)
                {
                    DataRow row = table.NewRow();

                    var date = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_DATE_1 + i, RobotResponse.EepromParameter, false);
                    var time = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_TIME_1 + i, RobotResponse.EepromParameter, false);
                    var battery_vol = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_BATTERY_VOLTAGE_5_1 + i, RobotResponse.EepromParameter, false);
                    var zone = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_ZONE_1 + i, RobotResponse.EepromParameter, false);
                    var stop_reason_type = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_TYPE_1 + i, RobotResponse.EepromParameter, false);
                    var stop_reason_zone = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_ZONE_1 + i, RobotResponse.EepromParameter, false);

                    // Sentinels mark empty slots: -1 for the date, 65535 (ushort.MaxValue) for
                    // time and voltage, and 255 (byte.MaxValue) for the zone. These are the values
                    // Erase_operation_log writes, so an erased slot shows as blank or "Not Set".
                    row[1] = date != -1 ? GlobalFunctions.Convert_date_robot_to_pc(date) : "";
                    row[2] = time != ushort.MaxValue ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time).ToString() : "";
                    row[3] = battery_vol != ushort.MaxValue ? battery_vol.ToString() : "Not Set";
                    row[4] = zone != byte.MaxValue ? zone.ToString() : "Not Set";
                    // A stop reason type at or above the length of Operation_stop_reason_type_name
                    // shows as blank. A negative value would fail the array index and end in the
                    // catch block.
                    row[5] = stop_reason_type < Operation_stop_reason_type_name.Length ? Operation_stop_reason_type_name[stop_reason_type] : "";
                    // 255 means no zone and shows "None". Any lower value indexes Zone_name, and
                    // one beyond the array throws into the catch block.
                    row[6] = stop_reason_zone < byte.MaxValue ? Zone_name[stop_reason_zone] : "None";

                    table.Rows.Add(row);
                }
                // The sort uses the names of columns 1 and 2, so rows are ordered by date, then by
                // time. How they compare follows those columns' data types.
                var dv = new DataView(table);
                var col1 = table.Columns[1].ColumnName;
                var col2 = table.Columns[2].ColumnName;
                dv.Sort = col1 + "," + col2;
                // ToTable copies the rows into a new table in the view's order, which is why
                // numbering has to wait until after this line.
                table = dv.ToTable();
                var i2 = 0;
                foreach (DataRow row in table.Rows)
                {
                    // Numbers follow the sorted order, so column 0 gives display position, not the
                    // EEPROM slot number.
                    row[0] = ++i2;
                }
                return table;
            }
            catch (Exception eR)
            {
                // Any failure while reading or formatting, such as a bad index, is logged through
                // DebugExceptionCategory.Bug. The method then gives back null instead of a partial
                // table.
                DebugExceptionCategory.Bug(Logger.Log, "Bad news", eR);
                return null;
            }

        }

        /// <summary>
        /// Formats the ten battery-discharge slots, read from consecutive ids after each _1
        /// parameter, into a table in slot order with no sorting. Column 0 is the slot number from
        /// 1 to 10. Missing values show as "Not Set". There is no try/catch, so exceptions reach
        /// the caller.
        /// </summary>
        public override DataTable Get_battery_run_time_log_table()
        {
            var table = GlobalFunctions.Get_table_with_columns(Battery_run_time_log_table_columns);

            for (int i = 0; i < 10; i++)
            {
                DataRow row = table.NewRow();

                var date = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_LAST_BATTERY_DISCHARGE_DATE_1 + i, RobotResponse.EepromParameter, false);
                var time = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_LAST_BATTERY_DISCHARGE_TIME_1 + i, RobotResponse.EepromParameter, false);
                var temperature = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_TEMPERATURE_FROM_LAST_DISCHARGE_1 + i, RobotResponse.EepromParameter, false);
                var charging_current = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_CHARGING_CURRENT_FROM_LAST_DISCHARGE_1 + i, RobotResponse.EepromParameter, false);
                var discharge_time = (long)GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_LAST_DISCHARGE_TIME_1 + i, RobotResponse.EepromParameter, false);

                row[0] = i + 1;
                // A date of -1 means an empty slot, the same sentinel the operation log uses.
                row[1] = date != -1 ? GlobalFunctions.Convert_date_robot_to_pc(date) : "Not Set";
                // Unlike the operation log, the converted time goes into the cell without
                // ToString, so the cell holds whatever Convert_time_minutes_robot_to_pc returns.
                row[2] = time != ushort.MaxValue ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time) : "Not Set";
                row[3] = temperature != ushort.MaxValue ? temperature.ToString() : "Not Set";
                row[4] = charging_current != ushort.MaxValue ? charging_current.ToString() : "Not Set";
                // Discharge time goes through the same minutes conversion as the time of day.
                // 65535 means not set.
                row[5] = discharge_time != ushort.MaxValue ? GlobalFunctions.Convert_time_minutes_robot_to_pc(discharge_time) : "Not Set";

                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Marks all ten operation-log slots as empty by writing the sentinels that
        /// Get_operation_events_log_table treats as missing: -1 for the date, 65535 for time and
        /// voltage, and 255 for zone and both stop-reason fields. The result of each Update_eeprom
        /// call is ignored, so a failed write goes unreported.
        /// </summary>
        public override void Erase_operation_log()
        {
            for (int i = 0; i < 10; i++)
            {
                // -1L is the value the log reader compares the date against, so this slot's date
                // then shows blank.
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_DATE_1 + i, -1L);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_TIME_1 + i, ushort.MaxValue);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_BATTERY_VOLTAGE_5_1 + i, ushort.MaxValue);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_ZONE_1 + i, byte.MaxValue);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_TYPE_1 + i, byte.MaxValue);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_ZONE_1 + i, byte.MaxValue);
            }
        }
    }
}
