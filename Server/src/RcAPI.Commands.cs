/*
 * Reads and writes remote-control robot settings and sends it motor and built-in-test commands.
 * Every command method builds a byte list, wraps it with RobotPreparePacketToSend, and sends it
 * with RobotPacketSend. It can then wait on the shared RobotResponse acknowledge event. The
 * lawn-options and event-log methods read settings from the cached RobotResponse.EepromParameter
 * collection through GlobalFunctions.Get_eeprom_value_by_id and turn them into display tables or a
 * LawnOptionsInfo. Send_lawn_options_info goes the other way and writes each changed field back
 * with Update_eeprom. RobotSendBIT leaves the chosen test in Current_bit until BitClear resets it
 * to null.
 */
using Infra;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Server
{
    public partial class RcAPI : RobotAPI
    {
        /// <summary>
        /// Sends a four-byte payload: the two bytes of time, then left_pwm, then left_direction.
        /// The cast of time to short keeps its 16 bits, so 40000 is sent as the bit pattern of
        /// -25536. When wait_for_ack is set, the method clears the acknowledge event and then
        /// blocks for up to max_waiting_time milliseconds. It returns false only if no acknowledge
        /// arrives in that time; otherwise it returns true.
        /// </summary>
        public override bool RobotSendMowMotorsEnable(UInt16 time, byte left_pwm, byte right_pwm, byte left_direction, byte right_direction, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            List<byte> dataToSend = new List<byte>();

            // Byte order on the wire is whatever order Convert_short_value_to_byte_array returns;
            // the method copies index 0 then index 1.
            byte[] res_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)time);
            dataToSend.Add(res_bytes[0]);
            dataToSend.Add(res_bytes[1]);
            dataToSend.Add(left_pwm);
            dataToSend.Add(left_direction);

            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.Mow_motor, null, null, dataToSend, 0, 0, API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT), 5, false);

            if (wait_for_ack)
            {
                // Reset drops any signal left over from an earlier command, so the WaitOne below
                // only returns early on a fresh acknowledge.
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Maps each MiscellaneousType value to its member name. For an int-based enum, GetHashCode
        /// returns the underlying number. If two names share one value, Enum.GetValues lists that
        /// value twice and Add throws on the duplicate key.
        /// </summary>
        public override Dictionary<int, string> Get_miscellaneous_names()
        {
            Dictionary<int, string> miscellaneous_names = new Dictionary<int, string>();

            foreach (MiscellaneousType misc_type in Enum.GetValues(typeof(MiscellaneousType)))
            {
                miscellaneous_names.Add(misc_type.GetHashCode(), misc_type.ToString());
            }

            return miscellaneous_names;
        }
        /// <summary>
        /// Builds a number-to-name map of every ApiMessageId member, the same way as
        /// Get_miscellaneous_names. Callers can use it to turn a received message id into readable
        /// text.
        /// </summary>
        public override Dictionary<int, string> Get_api_messages_names()
        {
            Dictionary<int, string> api_messages_info = new Dictionary<int, string>();

            foreach (ApiMessageId msg_type in Enum.GetValues(typeof(ApiMessageId)))
            {
                api_messages_info.Add(msg_type.GetHashCode(), msg_type.ToString());
            }

            return api_messages_info;
        }
        /// <summary>
        /// Always returns a new, empty dictionary, so callers get no calibration entries for this
        /// robot type.
        /// </summary>
        public override Dictionary<int, bool> Get_calibrations_state()
        {
            Dictionary<int, bool> calibrations_states_list = new Dictionary<int, bool>();
            return calibrations_states_list;
        }
        /// <summary>
        /// Drops the test selected by the last RobotSendBIT call. Code that reads Current_bit
        /// afterwards must handle null.
        /// </summary>
        public override void BitClear()
        {
            Current_bit = null;
        }
        /// <summary>
        /// Looks up the test name in BitNormalType and forwards the member's numeric value to the
        /// int overload. A name that is not a member makes Enum.Parse throw before anything is
        /// sent.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            return RobotSendBIT(bit_type, (int)Enum.Parse(typeof(BitNormalType), bit_name), params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }
        /// <summary>
        /// Picks the RC entry with this Bitid from DataStore.BITList and stores it in Current_bit.
        /// It then sends a payload that starts with bit_type and the entry's Bitnumber. Only when
        /// bit_type is 1 does it clear the entry and append the parameter block. If no entry
        /// matches, Find yields null and the next member access on Current_bit throws.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            List<byte> dataToSend = new List<byte>();
            byte[] res_bytes;

            //create data
            if (bit_type == 1)
            {
                // Find returns the first match only, so if there are duplicate RC entries with the
                // same Bitid, the later ones are never used.
                Current_bit = DataStore.BITList.Find(bit => (bit.Robot == RobotType.RC && bit.Bitid == bit_id));
                // The entry is cleared before new parameters are attached, so values from a
                // previous run of the same test do not carry over.
                Current_bit.Clear();
                dataToSend.Add(bit_type);
                dataToSend.Add((byte)Current_bit.Bitnumber);

                if (params_to_change != null)
                    Current_bit.Params_to_change = params_to_change;

                // The parameter block is a count byte followed by two bytes per parameter. The
                // cast to byte keeps only the low eight bits of the count.
                if (Current_bit.Actual_input_parameters.Count > 0)
                {
                    dataToSend.Add((byte)Current_bit.Actual_input_parameters.Count);
                    foreach (Infra.General_Classes.NameValue name_value in Current_bit.Actual_input_parameters)
                    {
                        res_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)name_value.Value);
                        dataToSend.Add(res_bytes[0]);
                        dataToSend.Add(res_bytes[1]);
                    }

                    // Overwrites chosen parameters in place. Parameter k sits at payload indices
                    // 2k+3 and 2k+4, because bit_type, Bitnumber and the count byte take indices 0
                    // to 2. For example, key 0 lands at 3 and 4, and key 2 at 7 and 8. A key not
                    // below the parameter count makes the List indexer throw.
                    if (params_to_change != null)
                    {
                        foreach (KeyValuePair<int, int> param in Current_bit.Params_to_change)
                        {
                            res_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)param.Value);
                            dataToSend[(param.Key * 2) + 3] = res_bytes[0];
                            dataToSend[(param.Key * 2) + 4] = res_bytes[1];
                        }
                    }
                }
            }
            else
            {
                // For any bit_type other than 1, the entry is not cleared and only the two header
                // bytes are sent, with no parameter block.
                Current_bit = DataStore.BITList.Find(bit => (bit.Robot == RobotType.RC && bit.Bitid == bit_id));
                dataToSend.Add(bit_type);
                dataToSend.Add((byte)Current_bit.Bitnumber);
            }

            //send packet using RobotPreparePacketToSend
            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.Bit, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT,
                                                     API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT, dataToSend, 0, 0, API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT), 5, false);

            // Same acknowledge wait as the motor commands: reset the event, then time out to
            // false.
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Payload order is left_direction, left_pwm, right_direction, right_pwm. This differs from
        /// the parameter order, so keep the list order if the signature changes. The default wait
        /// of 500 ms is shorter than in the other senders.
        /// </summary>
        public override bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<byte> dataToSend = new List<byte>{ left_direction, left_pwm, right_direction, right_pwm };

            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.drive_motor, null, null, dataToSend, 0, 0, API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Builds one row per zone, Zone_0 to Zone_6, from the cached EEPROM values. Columns hold:
        /// the name, the Active state, the converted area, a value offset by 100, the mow-cycle
        /// interval, and several flags shown as Yes/No or Enable/Disable. Two columns hold ids
        /// shown one-based. Zones 3 to 6 never set columns 4 and 5, and zones 4 to 6 also leave
        /// column 10 unset. Those cells stay DBNull.
        /// </summary>
        public override DataTable Get_lawn_options_table()
        {
            DataTable ret_lawn_options_table = GlobalFunctions.Get_table_with_columns(Lawn_options_table_columns);

            //Zone 0
            DataRow row = ret_lawn_options_table.NewRow();
            // The Zones member's numeric value, taken through GetHashCode, indexes
            // GlobalVariables.Zone_name.
            row[0] = GlobalVariables.Zone_name[Zones.Zone_0.GetHashCode()];
            // A zone counts as Active when the same EEPROM value used for its area in the next
            // column is non-zero.
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(199, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(199, RobotResponse.EepromParameter, false));
            // The displayed number is the stored value plus 100, so a stored 20 is shown as 120.
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(226, RobotResponse.EepromParameter, false) + 100;
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id(147, RobotResponse.EepromParameter, false));
            row[5] = (GlobalFunctions.Get_eeprom_value_by_id(291, RobotResponse.EepromParameter, false) != 0) ? "Yes" : "No";
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(305, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            // Stored values are zero-based and shown one-based, so a stored 0 is displayed as "1".
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(272, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(484, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(295, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[10] = (GlobalFunctions.Get_eeprom_value_by_id(478, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 1
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_1.GetHashCode()];
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(200, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(200, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(227, RobotResponse.EepromParameter, false) + 100;
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT, RobotResponse.EepromParameter, false));
            row[5] = (GlobalFunctions.Get_eeprom_value_by_id(292, RobotResponse.EepromParameter, false) != 0) ? "Yes" : "No";
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(306, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(408, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(485, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(296, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[10] = (GlobalFunctions.Get_eeprom_value_by_id(479, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 2
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_2.GetHashCode()];
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(201, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(201, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(228, RobotResponse.EepromParameter, false) + 100;
            row[4] = GlobalFunctions.Convert_mow_cycle_interval_robot_to_pc((int)GlobalFunctions.Get_eeprom_value_by_id(149, RobotResponse.EepromParameter, false));
            row[5] = (GlobalFunctions.Get_eeprom_value_by_id(293, RobotResponse.EepromParameter, false) != 0) ? "Yes" : "No";
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(307, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(409, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(486, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(297, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[10] = (GlobalFunctions.Get_eeprom_value_by_id(480, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 3
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_3.GetHashCode()];
            // From zone 3 on, Active also needs a second, zone-specific EEPROM value to be
            // non-zero. A zone with a non-zero area can therefore still show Inactive.
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(202, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(202, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(229, RobotResponse.EepromParameter, false) + 100;
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(449, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(410, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(487, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(298, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[10] = (GlobalFunctions.Get_eeprom_value_by_id(481, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 4
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_4.GetHashCode()];
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(203, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(203, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(230, RobotResponse.EepromParameter, false) + 100;
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(450, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(411, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(488, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(299, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 5
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_5.GetHashCode()];
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(204, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(204, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(231, RobotResponse.EepromParameter, false) + 100;
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(451, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(412, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(489, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(300, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            //Zone 6
            row = ret_lawn_options_table.NewRow();
            row[0] = GlobalVariables.Zone_name[Zones.Zone_6.GetHashCode()];
            row[1] = (GlobalFunctions.Get_eeprom_value_by_id(205, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT, RobotResponse.EepromParameter, false) != 0) ? "Active" : "Inactive";
            row[2] = Convert_area_robot_to_pc(GlobalFunctions.Get_eeprom_value_by_id(205, RobotResponse.EepromParameter, false));
            row[3] = GlobalFunctions.Get_eeprom_value_by_id(232, RobotResponse.EepromParameter, false) + 100;
            row[6] = (GlobalFunctions.Get_eeprom_value_by_id(452, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            row[7] = (GlobalFunctions.Get_eeprom_value_by_id(413, RobotResponse.EepromParameter, false) + 1).ToString();
            row[8] = (GlobalFunctions.Get_eeprom_value_by_id(490, RobotResponse.EepromParameter, false) + 1).ToString();
            row[9] = (GlobalFunctions.Get_eeprom_value_by_id(301, RobotResponse.EepromParameter, false) != 0) ? "Enable" : "Disable";
            ret_lawn_options_table.Rows.Add(row);

            return ret_lawn_options_table;
        }
        /// <summary>
        /// Unpacks the schedule settings from the cached EEPROM values into a new LawnOptionsInfo.
        /// Send_lawn_options_info uses the same ids and encodings, so a change to one method must
        /// be mirrored in the other.
        /// </summary>
        public override GlobalVariables.LawnOptionsInfo Get_lawn_options_info()
        {
            GlobalVariables.LawnOptionsInfo ret = new GlobalVariables.LawnOptionsInfo();

            ret.program_enable = (GlobalFunctions.Get_eeprom_value_by_id(290, RobotResponse.EepromParameter, false) != 0);
            // The program-enable option is always marked as shown for this robot.
            ret.show_program_enable = true;

            // EEPROM value 233 is a bit mask with bit i standing for day index i. For example, a
            // stored 0x05 marks days 0 and 2 inactive.
            ret.inactive_days[0] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x01) == 0x01;
            ret.inactive_days[1] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x02) == 0x02;
            ret.inactive_days[2] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x04) == 0x04;
            ret.inactive_days[3] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x08) == 0x08;
            ret.inactive_days[4] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x10) == 0x10;
            ret.inactive_days[5] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x20) == 0x20;
            ret.inactive_days[6] = (GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false) & 0x40) == 0x40;

            ret.incative_time1_enable = GlobalFunctions.Get_eeprom_value_by_id(311, RobotResponse.EepromParameter, false) != 0;
            ret.incative_time2_enable = GlobalFunctions.Get_eeprom_value_by_id(312, RobotResponse.EepromParameter, false) != 0;
            // Times are stored as minutes and become TimeSpans; a stored 90 becomes 01:30:00.
            ret.inactive_hour_from_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id(79, RobotResponse.EepromParameter, false), 0);
            ret.inactive_hour_to_1 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id(81, RobotResponse.EepromParameter, false), 0);
            ret.inactive_hour_from_2 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT, RobotResponse.EepromParameter, false), 0);
            ret.inactive_hour_to_2 = new TimeSpan(0, (int)GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT, RobotResponse.EepromParameter, false), 0);

            // Zone 0 is enabled from its flag alone. Zones 1 to 6 also need a second,
            // zone-specific value that is not -1.
            ret.program_zones_enabled[0] = GlobalFunctions.Get_eeprom_value_by_id(509, RobotResponse.EepromParameter, false) != 0;
            ret.program_zones_enabled[1] = GlobalFunctions.Get_eeprom_value_by_id(510, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(6, RobotResponse.EepromParameter, false) != -1;
            ret.program_zones_enabled[2] = GlobalFunctions.Get_eeprom_value_by_id(511, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(7, RobotResponse.EepromParameter, false) != -1;
            ret.program_zones_enabled[3] = GlobalFunctions.Get_eeprom_value_by_id(512, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID, RobotResponse.EepromParameter, false) != -1;
            ret.program_zones_enabled[4] = GlobalFunctions.Get_eeprom_value_by_id(513, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM, RobotResponse.EepromParameter, false) != -1;
            ret.program_zones_enabled[5] = GlobalFunctions.Get_eeprom_value_by_id(514, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM, RobotResponse.EepromParameter, false) != -1;
            ret.program_zones_enabled[6] = GlobalFunctions.Get_eeprom_value_by_id(515, RobotResponse.EepromParameter, false) != 0 && GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT, RobotResponse.EepromParameter, false) != -1;

            return ret;
        }
        /// <summary>
        /// Writes back only the fields whose value differs from the cached EEPROM copy, so
        /// unchanged settings cause no traffic. The comparison is against
        /// RobotResponse.EepromParameter, not a fresh read from the robot, so the result depends on
        /// how current that cache is. The return value is true only if every attempted
        /// Update_eeprom returned true. It is also true when nothing needed writing.
        /// </summary>
        public override bool Send_lawn_options_info(GlobalVariables.LawnOptionsInfo lawn_options_info)
        {
            bool is_send_ok = true;

            // Convert.ToInt64 turns the bool into 1 or 0, so it can be compared with the stored
            // number.
            if (Convert.ToInt64(lawn_options_info.program_enable) != GlobalFunctions.Get_eeprom_value_by_id(290, RobotResponse.EepromParameter, false))
            {
                // &= on bools uses the non-short-circuit &, so Update_eeprom still runs after an
                // earlier failure. One failure does not stop the remaining writes.
                is_send_ok &= Update_eeprom(290, Convert.ToUInt32(lawn_options_info.program_enable));
            }

            // Packs the seven day flags into the same bit mask that Get_lawn_options_info unpacks.
            // For example, days 0 and 2 give 0x005.
            int inactive_days_value = 0;
            inactive_days_value |= lawn_options_info.inactive_days[0] ? 0x001 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[1] ? 0x002 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[2] ? 0x004 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[3] ? 0x008 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[4] ? 0x010 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[5] ? 0x020 : 0x000;
            inactive_days_value |= lawn_options_info.inactive_days[6] ? 0x040 : 0x000;
            if (inactive_days_value != GlobalFunctions.Get_eeprom_value_by_id(233, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(233, (uint)inactive_days_value);
            }

            if (Convert.ToInt64(lawn_options_info.incative_time1_enable) != GlobalFunctions.Get_eeprom_value_by_id(311, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(311, Convert.ToUInt32(lawn_options_info.incative_time1_enable));
            }
            if (Convert.ToInt64(lawn_options_info.incative_time2_enable) != GlobalFunctions.Get_eeprom_value_by_id(312, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(312, Convert.ToUInt32(lawn_options_info.incative_time2_enable));
            }
            // TotalMinutes is a double, so a TimeSpan with leftover seconds never equals the
            // stored whole minutes and is always written. Convert.ToUInt32 then rounds to the
            // nearest whole minute, and a negative TimeSpan makes it throw.
            if (lawn_options_info.inactive_hour_from_1.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id(79, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(79, Convert.ToUInt32(lawn_options_info.inactive_hour_from_1.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_to_1.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id(81, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(81, Convert.ToUInt32(lawn_options_info.inactive_hour_to_1.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_from_2.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT, Convert.ToUInt32(lawn_options_info.inactive_hour_from_2.TotalMinutes));
            }
            if (lawn_options_info.inactive_hour_to_2.TotalMinutes != (int)GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT, RobotResponse.EepromParameter, false))
            {
                is_send_ok &= Update_eeprom(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT, Convert.ToUInt32(lawn_options_info.inactive_hour_to_2.TotalMinutes));
            }

            // Zone flags are compared only with their own stored flag. The extra -1 check that
            // Get_lawn_options_info applies to zones 1 to 6 plays no part in deciding whether to
            // write.
            if (lawn_options_info.program_zones_enabled[0] != (GlobalFunctions.Get_eeprom_value_by_id(509, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(509, Convert.ToUInt32(lawn_options_info.program_zones_enabled[0]));
            }
            if (lawn_options_info.program_zones_enabled[1] != (GlobalFunctions.Get_eeprom_value_by_id(510, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(510, Convert.ToUInt32(lawn_options_info.program_zones_enabled[1]));
            }
            if (lawn_options_info.program_zones_enabled[2] != (GlobalFunctions.Get_eeprom_value_by_id(511, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(511, Convert.ToUInt32(lawn_options_info.program_zones_enabled[2]));
            }
            if (lawn_options_info.program_zones_enabled[3] != (GlobalFunctions.Get_eeprom_value_by_id(512, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(512, Convert.ToUInt32(lawn_options_info.program_zones_enabled[3]));
            }
            if (lawn_options_info.program_zones_enabled[4] != (GlobalFunctions.Get_eeprom_value_by_id(513, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(513, Convert.ToUInt32(lawn_options_info.program_zones_enabled[4]));
            }
            if (lawn_options_info.program_zones_enabled[5] != (GlobalFunctions.Get_eeprom_value_by_id(514, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(514, Convert.ToUInt32(lawn_options_info.program_zones_enabled[5]));
            }
            if (lawn_options_info.program_zones_enabled[6] != (GlobalFunctions.Get_eeprom_value_by_id(515, RobotResponse.EepromParameter, false) != 0))
            {
                is_send_ok &= Update_eeprom(515, Convert.ToUInt32(lawn_options_info.program_zones_enabled[6]));
            }

            return is_send_ok;
        }
        /// <summary>
        /// Builds a ten-row log from slot index 0 to 9. Each field is read from its own base id
        /// plus the slot index. Rows are then sorted by the date column and then by column 3, which
        /// holds the duration, before being numbered.
        /// </summary>
        public override DataTable Get_operation_events_log_table()
        {
            DataTable ret_operation_events_log_table = GlobalFunctions.Get_table_with_columns(Operation_events_log_table_columns);
            for (int index = 0; index < 10; index++)
            {
                DataRow row = ret_operation_events_log_table.NewRow();

                // Each field's values are laid out as ten consecutive EEPROM ids starting at its
                // base, so slot 3 reads base+3 for every field.
                long dateRobot = GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED + index, RobotResponse.EepromParameter, false);
                long energy_used = GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT + index, RobotResponse.EepromParameter, false);
                long time_duration = GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_CHARGE_STAGE + index, RobotResponse.EepromParameter, false);
                long bumpers_count = GlobalFunctions.Get_eeprom_value_by_id(API_MSG_TYPE_RC_TELEMETRY_BUMPER_STATE + index, RobotResponse.EepromParameter, false);
                long battery_level = GlobalFunctions.Get_eeprom_value_by_id(238 + index, RobotResponse.EepromParameter, false);
                long termination_reason = GlobalFunctions.Get_eeprom_value_by_id(248 + index, RobotResponse.EepromParameter, false);
                long zone = GlobalFunctions.Get_eeprom_value_by_id(258 + index, RobotResponse.EepromParameter, false);

                // Each field has its own "empty" marker: -1 for date and energy, 65535 for
                // duration and bump count, and 255 for battery level. Those values are shown as
                // "Not Set" or a blank instead of being converted.
                row[1] = (dateRobot != -1) ? GlobalFunctions.Convert_date_robot_to_pc(dateRobot) : "Not Set";
                row[2] = (energy_used != -1) ? energy_used.ToString() : "";
                row[3] = (time_duration != 65535) ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time_duration).ToString() : "";
                row[4] = (bumpers_count != 65535) ? bumpers_count.ToString() : "Not Set";
                row[5] = (battery_level != 255) ? battery_level.ToString() : "Not Set";
                // A termination reason at or above the length of the name array shows blank. A
                // zone of 255 or more shows "None".
                row[6] = (termination_reason < GlobalVariables.Operation_stop_reason_type_name.Length) ? GlobalVariables.Operation_stop_reason_type_name[termination_reason] : "";
                row[7] = (zone < 255) ? GlobalVariables.Zone_name[zone] : "None";

                ret_operation_events_log_table.Rows.Add(row);
            }

            string col_date_name = ret_operation_events_log_table.Columns[1].ColumnName;
            string col_time_name = ret_operation_events_log_table.Columns[3].ColumnName;
            DataView dv = new DataView(ret_operation_events_log_table);
            // DataView sorts ascending by date and then by duration column. ToTable returns a new
            // sorted table, which replaces the unsorted one.
            dv.Sort = col_date_name + "," + col_time_name;
            ret_operation_events_log_table = dv.ToTable();

            // The sequence numbers are assigned after sorting, so column 0 runs from 1 to 10 in
            // the displayed order rather than in slot order.
            int index_num_col = 0;
            foreach (DataRow row in ret_operation_events_log_table.Rows)
            {
                row[0] = ++index_num_col;
            }

            return ret_operation_events_log_table;
        }
    }
}
