/*
 * Sends command packets to the robot through RobotPacketSend and turns cached robot data into
 * tables and name maps for the caller. Most senders build a byte parameter list and wrap it with
 * RobotPreparePacketToSend under a message id. That id comes from an enum's numeric value or is
 * looked up by name through Manager. When asked, a sender resets the matching RobotResponse event
 * and blocks on it for an ack. Settings and calibration queries first set RobotResponse slots to
 * -1, so a slot still at -1 afterwards means no reply filled it; the log tables read ten
 * consecutive EEPROM ids from RobotResponse.EepromParameter, and the erase methods write back the
 * same empty markers the readers skip.
 */
using Infra;
using Infra.RobotObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Server.GlobalVariables;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Shared by every RkAPI instance. It starts at 0xff, which no branch of
        /// RobotSendRemoteControl assigns, so the first call with a key held sees a changed
        /// direction and forces a send.
        /// </summary>
        private static byte direction = 0xff; //not fully joystick state
        /// <summary>
        /// Holds the direction of the previous RobotSendRemoteControl call. It is compared with
        /// direction to force a send whenever the joystick turns.
        /// </summary>
        private static byte last_direction = 0xff; //not fully joystick state

        public async Task SetSettingsTimeFormat(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Marks the reply slot as unset, so Success can end true only if a set_settings reply
            // writes 1 into it before the final check.
            RobotResponse.SetUserSettings.Values[0].Value = -1;
            // The first parameter byte selects the setting: 0x02 here for time format and 0x01 in
            // SetSettingsLanguage. The second byte is the enum's numeric value.
            List<byte> parameters = new List<byte>() { 0x02, (byte)userSettings.TimeFormat.TimeFormat.GetHashCode() };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters), 5, false);

            if (wait_for_ack)
            {
                // The event is reset after the packet has been sent, then waited on for up to
                // max_waiting_time ms.
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.TimeFormat.Success = false;
            }
            // Success is decided here from the reply slot after waitDelay ms, whatever the ack
            // wait above gave. For example, a reply of 1 arriving within the delay gives true,
            // while any other value or no reply (slot still -1) gives false.
            await Task.Delay(waitDelay);
            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.TimeFormat.Success = true;
            else
                userSettings.TimeFormat.Success = false;
        }

        public async Task SetSettingsLanguage(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Follows the same flow as SetSettingsTimeFormat, with setting selector 0x01 and the
            // language enum value as payload.
            RobotResponse.SetUserSettings.Values[0].Value = -1;
            List<byte> parameters = new List<byte>() { 0x01, (byte)userSettings.Language.Language.GetHashCode() };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();
                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.Language.Success = false;
            }
            await Task.Delay(waitDelay);
            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.Language.Success = true;
            else
                userSettings.Language.Success = false;
        }

        public override bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Sends the reset_sleep_counter miscellaneous request with a fixed two-byte payload
            // and returns RobotSendMiscellaneous's result.
            return RobotSendMiscellaneous(MiscellaneousType.reset_sleep_counter.GetHashCode(), new List<byte>() { 0x02, 88 }, wait_for_ack, max_waiting_time);
        }

        public override int Get_bit_test_id(string test_name)
        {
            // Maps a BitNormalType member name to its numeric id. Enum.Parse is case-sensitive
            // here and throws ArgumentException for a name that is not a member.
            return (int)Enum.Parse(typeof(RkAPI.BitNormalType), test_name);
        }

        public override bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Disregards param_id and always passes the DEBUG_MISC_BITMAP EEPROM id to the base
            // implementation.
            return base.Robot_get_debug_misc_bitmap((int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP.GetHashCode(), wait_for_ack, max_waiting_time);
        }

        public override bool Robot_set_debug_misc_bitmap(UInt32 param_value, int parameter_id = 0)
        {
            // Disregards parameter_id in the same way and always writes the DEBUG_MISC_BITMAP
            // EEPROM id.
            return base.Robot_set_debug_misc_bitmap(param_value, (int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP.GetHashCode());
        }

        /// <summary>
        /// This function set turn left/right mow motors after X msec. 
        /// </summary>
        /// <param name="time">time to wait before turn motors</param>
        /// <param name="left_pwm">left mow motor pwm</param>
        /// <param name="right_pwm">Right mow motor pwm</param>
        /// <param name="left_direction">left motor direction</param>
        /// <param name="right_direction">right motor direction</param>
        /// <param name="stop_button_respond">Is motor response to stop event, 1 - respond 0 - ignore</param>
        /// <param name="wait_for_ack">true- wait for response from robot</param>
        /// <param name="max_waiting_time">The max waiting time(Miliseconds)</param>
        public override bool RobotSendMowMotorsEnable(UInt16 time, byte left_pwm, byte right_pwm, byte left_direction, byte right_direction, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            // Builds a nine-byte payload. For each motor, left first, it adds the two delay bytes,
            // the direction and the PWM, then ends with one stop-button flag byte.
            List<byte> parameters = new List<byte>();
            byte stop_button = stop_button_respond ? (byte)1 : (byte)0;
            // The UInt16-to-short cast keeps the 16-bit pattern, so a delay of 40000 still sends
            // the same two bytes. Their order is set by Convert_short_value_to_byte_array.
            byte[] time_to_send = GlobalFunctions.Convert_short_value_to_byte_array((short)time);

            parameters.Add(time_to_send[0]);
            parameters.Add(time_to_send[1]);
            parameters.Add(left_direction);
            parameters.Add(left_pwm);

            // The same delay bytes are repeated for the right motor, so both motors share one
            // start delay.
            parameters.Add(time_to_send[0]);
            parameters.Add(time_to_send[1]);
            parameters.Add(right_direction);
            parameters.Add((byte)Math.Abs((short)right_pwm));

            parameters.Add(stop_button);
           
            // Without wait_for_ack the method returns true as soon as the packet is handed to
            // RobotPacketSend, regardless of any reply.
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.Mow_motor.GetHashCode(), null, null, parameters), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.MowMotors.AutoResetEvent.Reset();
                // Returns false only when no MowMotors ack arrives within max_waiting_time ms,
                // which defaults to 3000 here rather than 500.
                if (!RobotResponse.MowMotors.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// This function gets the robot eeprom parameters names.
        /// </summary>
        public override Dictionary<int, string> Get_eeprom_param_names()
        {
            try
            {
                Dictionary<int, string> eeprom_params_ids = new Dictionary<int, string>();
                foreach (EepromParameterId eeprom_param_id in Enum.GetValues(typeof(EepromParameterId)))
                {
                    // Enum members that share a numeric value would make Dictionary.Add throw, so
                    // only the first name met for each value is kept.
                    if (eeprom_params_ids.ContainsKey(eeprom_param_id.GetHashCode()))
                        continue;
                    eeprom_params_ids.Add(eeprom_param_id.GetHashCode(), eeprom_param_id.ToString());
                }

                return eeprom_params_ids;
            }
            catch (Exception)
            {
                // Any exception yields null instead of a partial map, so callers must handle null.
                return null;
            }
        }

        public override Dictionary<int, string> Get_eeprom_string_names()
        {
            Dictionary<int, string> eeprom_string_ids = new Dictionary<int, string>();
            foreach (EepromStringId eeprom_string_id in Enum.GetValues(typeof(EepromStringId)))
            {
                // There is no duplicate check here, so every EepromStringId member needs a
                // distinct value. Otherwise Add throws ArgumentException out of this method.
                eeprom_string_ids.Add(eeprom_string_id.GetHashCode(), eeprom_string_id.ToString());
            }

            return eeprom_string_ids;
        }
        public override Dictionary<int, string> Get_miscellaneous_names()
        {
            Dictionary<int, string> miscellaneous_type_ids = new Dictionary<int, string>();
            foreach (MiscellaneousType miscellaneous_type_id in Enum.GetValues(typeof(MiscellaneousType)))
            {
                // The same rule as Get_eeprom_string_names applies: a repeated MiscellaneousType
                // value throws from Add.
                miscellaneous_type_ids.Add(miscellaneous_type_id.GetHashCode() , miscellaneous_type_id.ToString());
            }

            return miscellaneous_type_ids;
        }

        /// <summary>
        /// This function gets the api messages names.
        /// </summary>
        public override Dictionary<int, string> Get_api_messages_names()
        {
            Dictionary<int, string> api_messages_ids = new Dictionary<int, string>();
            foreach (ApiMessageId api_message_id in Enum.GetValues(typeof(ApiMessageId)))
            {
                // The same rule applies: a repeated ApiMessageId value throws from Add.
                api_messages_ids.Add(api_message_id.GetHashCode(), api_message_id.ToString());
            }

            return api_messages_ids;
        }

        /// <summary>
        /// Tis function gets the robot calibrations states
        /// </summary>
        public override Dictionary<int, bool> Get_calibrations_state()
        {
            // Replaces the shared calibrations_state field on every call, so the earlier result is
            // dropped even when this call ends with null.
            calibrations_state = new Dictionary<int, bool>();

            try
            {
                // Slots 0 to 4 of the get_cal_state reply are set to -1 once, before the loop, so
                // a fresh reply can be told from stale data. They are not cleared again between
                // calibrations.
                RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[0] = -1;
                RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[1] = -1;
                RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[2] = -1;
                RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[3] = -1;
                RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[4] = -1;

                foreach (RkAPI.RobotCalibration robot_calibration in Enum.GetValues(typeof(RkAPI.RobotCalibration)))
                {
                    // Queries one calibration by its id through Manager.Robot_api, waiting up to
                    // 1000 ms for the ack. A failed send ends the whole call with null.
                    if (Manager.Robot_api.RobotSendMiscellaneous((int)MiscellaneousType.get_cal_state.GetHashCode(), new List<byte>() { (byte)robot_calibration.GetHashCode() }, true, 1000))
                    {
                        // A filled slot 1 means the reply carried all four states at once, in
                        // slots 1 to 4. The map is then built from it and returned without
                        // querying the remaining calibrations.
                        if (RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[1] != -1)
                        {
                            List<int> response = RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values;
                            // For example, a reply of [x, 1, 0, 1, 1] gives Wire true, Bumper
                            // false, Tilt true and Mowing_deck_height true. Any value other than 1
                            // counts as false.
                            calibrations_state.Add(RkAPI.RobotCalibration.Wire.GetHashCode(), response[1] == 1);
                            calibrations_state.Add(RkAPI.RobotCalibration.Bumper.GetHashCode(), response[2] == 1);
                            calibrations_state.Add(RkAPI.RobotCalibration.Tilt.GetHashCode(), response[3] == 1);
                            calibrations_state.Add(RkAPI.RobotCalibration.Mowing_deck_height.GetHashCode(), response[4] == 1);
                            return calibrations_state;
                        }
                        else
                        {
                            // Gives the reply 100 ms more to land, then reads this calibration's
                            // state from slot 0. A value of 1 gives true, 2 gives false, and
                            // anything else, such as a slot still at -1, returns null.
                            Thread.Sleep(100);
                            if (RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[0] == 1)
                            {
                                calibrations_state.Add(robot_calibration.GetHashCode(), true);
                            }
                            else if (RobotResponse.Miscellaneous.Types[MiscellaneousType.get_cal_state.GetHashCode()].Values[0] == 2)
                            {
                                calibrations_state.Add(robot_calibration.GetHashCode(), false);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    else
                        return null;
                }
            }
            catch (Exception)
            {
            }
            // Reached after every calibration has answered one by one, or after an exception, in
            // which case the entries gathered so far are returned.
            return calibrations_state;
        }

        /// <summary>
        /// The signature fits a System.Timers.Timer Elapsed handler. Each tick sends the
        /// get_gsm_parameters request without waiting for an ack.
        /// </summary>
        public void Robot_get_gsm_jalvemex_all_parameters(object sender, System.Timers.ElapsedEventArgs e)
        {
            RobotSendMiscellaneous(RkAPI.MiscellaneousType.get_gsm_parameters.GetHashCode(), new List<byte>(), false, 500);
        }

        public override bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            byte stop_button = stop_button_respond ? (byte)1 : (byte)0;

            // The payload order here is left direction, left PWM, right direction, right PWM, stop
            // flag, which differs from the mow motor layout.
            List<byte> parameters = new List<byte>() { left_direction, left_pwm, right_direction, right_pwm, stop_button };
            /* the robot cannot turn the motors by request a second one in a row
             * there should be a delay between the first and second.
             * because of that we send the command twice
             */
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.drive_motor.GetHashCode(), null, null, parameters), 5, false);
            // Puts the 100 ms gap required by the comment above between the two identical packets;
            // the calling thread is blocked for it.
            System.Threading.Thread.Sleep(100);
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.drive_motor.GetHashCode(), null, null, parameters), 5, false);
            if (wait_for_ack)
            {
                // The ack wait starts only after both packets are out, and the method returns
                // false on timeout.
                RobotResponse.DriveMotors.AutoResetEvent.Reset();
                if (!RobotResponse.DriveMotors.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendDriveNavigation(byte command_id, byte speed, byte distance, byte radius, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The four bytes are sent as given (command id, speed, distance, radius), with no
            // range checks here.
            List<byte> parameters = new List<byte>() { command_id, speed, distance, radius};
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.Drive_navigation.GetHashCode(), null, null, parameters), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.DriveNavigation.AutoResetEvent.Reset();
                if (!RobotResponse.DriveNavigation.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendExternalData(List<byte> parameters, int parameter_id, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The message id is resolved by name through Manager rather than taken from
            // ApiMessageId. parameter_id goes to RobotPreparePacketToSend along with the payload.
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("external_data", DeviceType.Robot), null, null, parameters , parameter_id), 5, false);
            if (wait_for_ack)
            {
                RobotResponse.ExternalData.AutoResetEvent.Reset();
                if (!RobotResponse.ExternalData.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendGetGSMData(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Sends the same request as the timer handler above, but the caller can choose to wait
            // for the ack.
            return RobotSendMiscellaneous(RkAPI.MiscellaneousType.get_gsm_parameters.GetHashCode(), new List<byte>(), wait_for_ack, max_waiting_time);
        }

        public override LawnOptionsAlternativeInfo Get_lawn_options_alternative_info()
        {
            LawnOptionsAlternativeInfo lawn_options_alternative_info = new LawnOptionsAlternativeInfo();
            return lawn_options_alternative_info;
        }

        public override bool Send_lawn_options_info(LawnOptionsAlternativeInfo lawn_options_alternative_info)
        {
            bool result = true;
            return result;
        }

        public override DataTable Get_operation_events_log_table()
        {
            // The column layout comes from Operation_events_log_table_columns. Column 0 holds the
            // row number filled at the end, and columns 1 to 7 hold the slot fields.
            DataTable operation_log_table = GlobalFunctions.Get_table_with_columns(this.Operation_events_log_table_columns);

            int row_count = 0;
            // There are ten log slots, each stored under consecutive EEPROM ids. Slot i reads id
            // X_1 + i from the cached RobotResponse.EepromParameter, not from the robot.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    DataRow row = operation_log_table.NewRow();
                    // Local names do not follow the ids they read: distance_traveled holds
                    // DAY_COUNT, time_to_exe TIME, area NUMBER, max_cell_voltage COUNT and
                    // stop_reason TYPE.
                    long date = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1 + i), this.RobotResponse.EepromParameter, false);
                    long distance_traveled = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1 + i), this.RobotResponse.EepromParameter, false);
                    long time_to_exe = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1 + i), this.RobotResponse.EepromParameter, false);
                    long area = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1 + i), this.RobotResponse.EepromParameter, false);
                    long max_cell_voltage = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1 + i), this.RobotResponse.EepromParameter, false);
                    long stop_reason = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1 + i), this.RobotResponse.EepromParameter, false);
                    long zone = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1 + i), this.RobotResponse.EepromParameter, false);

                    // A slot is shown only when both its date and its zone differ from -1, the
                    // value Erase_operation_log writes for date.
                    if ((date != -1) && (zone != -1))
                    {
                        row_count++;
                        row[1] = date != -1 ? GlobalFunctions.Convert_date_robot_to_pc(date) : "Not Set";
                        row[2] = distance_traveled != -1 ? distance_traveled.ToString() : "";
                        // 65535 and 255 are the empty markers that Erase_operation_log writes for
                        // these fields, and they turn into blank or "Not Set" cells.
                        row[3] = time_to_exe != 65535 ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time_to_exe).ToString() : "";
                        row[4] = area != 65535 ? area.ToString() : "Not Set";
                        row[5] = max_cell_voltage != 255 ? max_cell_voltage.ToString() : "Not Set";
                        // stop_reason indexes the name table only when it is inside the table's
                        // length; otherwise the cell is left blank.
                        row[6] = stop_reason < GlobalVariables.Operation_stop_reason_type_name.Length ? GlobalVariables.Operation_stop_reason_type_name[stop_reason] : "";
                        // A zone below 255 is used as an index into Zone_name. An index past its
                        // end throws, and the catch below drops that slot.
                        row[7] = zone < 255 ? GlobalVariables.Zone_name[zone] : "None";
                        operation_log_table.Rows.Add(row);
                    }
                }
                catch (Exception)
                {
                }

            }

            //sort the table by date
            String sortBy = operation_log_table.Columns[1].ColumnName;
            String columnOfTime = operation_log_table.Columns[3].ColumnName;

            DataView dv = new DataView(operation_log_table);
            // Sorts by the date column in descending order, breaking ties by the time column in
            // ascending order. Placeholders are appended after sorting, so they always come last.
            dv.Sort = sortBy + " DESC ," + columnOfTime;
            operation_log_table = dv.ToTable();

            // Pads the table up to ten rows. For example, 3 shown slots give 3 sorted rows
            // followed by 7 placeholder rows.
            for (int i = 0; i < 10 - row_count; i++)
            {
                DataRow row = operation_log_table.NewRow();
                row[1] = "Not Set";
                row[2] = "";
                row[3] = "";
                row[4] = "Not Set";
                row[5] = "Not Set";
                row[6] = "";
                row[7] = "None";

                operation_log_table.Rows.Add(row);
            }

            int num = 0;
            // Numbers the rows 1, 2, 3 and so on in their final order, after sorting and padding.
            foreach (DataRow row in operation_log_table.Rows)
            {
                row[0] = ++num;
            }

            return operation_log_table;
        }
        public override DataTable Get_battery_run_time_log_table()
        {
            DataTable battery_operation_log_table = null;

            // Uses the same structure as Get_operation_events_log_table, but with five fields per
            // slot and no per-slot exception handling, so an error from a read or conversion
            // leaves the method.
            battery_operation_log_table = GlobalFunctions.Get_table_with_columns(this.Battery_run_time_log_table_columns);

            int row_count = 0;
            for (int i = 0; i < 10; i++)
            {
                DataRow row = battery_operation_log_table.NewRow();
                long date = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1 + i), this.RobotResponse.EepromParameter, false);
                long time_to_exe = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1 + i), this.RobotResponse.EepromParameter, false);
                // Names again differ from the ids they read: reason holds DAY_COUNT,
                // distance_traveled holds VOLT and area holds MINUTES. Columns 3 and 5 are both
                // formatted as minutes.
                long reason = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1 + i), this.RobotResponse.EepromParameter, false);
                long distance_traveled = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1 + i), this.RobotResponse.EepromParameter, false);
                long area = GlobalFunctions.Get_eeprom_value_by_id(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1 + i), this.RobotResponse.EepromParameter, false);

                // Only the date decides whether a slot is shown. Each other field falls back to
                // "Not Set" on its own empty marker.
                if ((date != -1))
                {
                    row_count++;
                    row[1] = date != -1 ? GlobalFunctions.Convert_date_robot_to_pc(date) : "Not Set";//Date
                    row[2] = reason != -1 ? reason.ToString() : "Not Set";
                    row[3] = time_to_exe != 65535 ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time_to_exe) : "Not Set";
                    row[4] = distance_traveled != 65535 ? distance_traveled.ToString() : "Not Set";
                    row[5] = area != 65535 ? GlobalFunctions.Convert_time_minutes_robot_to_pc(area) : "Not Set";
                    battery_operation_log_table.Rows.Add(row);
                }
            }

            //sort the table by date
            String sortBy = battery_operation_log_table.Columns[1].ColumnName;
            String columnOfTime = battery_operation_log_table.Columns[3].ColumnName;

            DataView dv = new DataView(battery_operation_log_table);
            // Applies the same ordering as the operation log: newest date first, then time
            // ascending.
            dv.Sort = sortBy + " DESC ," + columnOfTime;
            battery_operation_log_table = dv.ToTable();

            // Adds placeholder rows until there are ten, after the sort, so they stay at the end.
            for (int i = 0; i < 10 - row_count; i++)
            {
                DataRow row = battery_operation_log_table.NewRow();
                row[1] = "Not Set";//Date
                row[2] = "Not Set";
                row[3] = "Not Set";
                row[4] = "Not Set";
                row[5] = "Not Set";

                battery_operation_log_table.Rows.Add(row);
            }

            int num = 0;
            foreach (DataRow row in battery_operation_log_table.Rows)
            {
                row[0] = ++num;
            }

            return battery_operation_log_table;
        }
        public override void Erase_operation_log()
        {
            for (int i = 0; i < 10; i++)
            {
                // Writes, for each of the ten slots, the values that
                // Get_operation_events_log_table treats as unset: -1 for date and day count, 65535
                // for the 16-bit fields and 255 for the 8-bit ones.
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1 + i), -1 );
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1 + i), -1);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1 + i), 65535);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1 + i), 65535);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1 + i), 255);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1 + i), 255);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1 + i), 255);
            }
        }

        public override void Erase_battery_run_time_log()
        {
            for (int i = 0; i < 10; i++)
            {
                // Does the same for the battery log; a date of -1 alone is enough for
                // Get_battery_run_time_log_table to skip the slot.
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1 + i), -1);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1 + i), 65535);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1 + i), -1);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1 + i), 65535);
                Update_eeprom(((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1 + i), 65535);
            }
        }

        public override void Get_sd_card_files_name()
        {
            // Sd_card_command is set before sending, and its numeric value becomes the only
            // payload byte.
            Sd_card_command = SdCardCommand.Get_files_name;
            // Starts a fresh, empty shared file list. The request is sent without waiting for an
            // ack, and nothing in this method fills the list.
            GlobalVariables.Sd_files = new List<SdFileType>();
            //false for not getting response from robot
            RobotSendMiscellaneous((int)MiscellaneousType.sd_card_manage.GetHashCode(), new List<byte>() { (byte)Sd_card_command.GetHashCode() }, false, 500);
        }

        public override void Get_sd_card_files_content(List<string> files_name)
        {
            stop_watch.Start();
            // Restart zeroes and starts the shared stop_watch, so the Start before it has no
            // separate effect.
            stop_watch.Restart();
            Sd_card_command = SdCardCommand.Get_file_content;
            // Reset once before the loop; inside each file's loop it is reset again after every
            // signal.
            Sd_card_auto_reset_event.Reset();
            foreach (string file_name in files_name)
            {
                Selected_file_name = file_name;
                // Cleared for each file so that an end flag left from the previous file cannot end
                // this file's wait.
                Sd_card_proccess_end = false;
                // The payload is the command byte, the file name as UTF-8 bytes, then a 0
                // terminator. For example, "a.txt" gives 1 + 5 + 1 = 7 bytes.
                List<byte> parameters = new List<byte>() { (byte)Sd_card_command.GetHashCode() };

                UTF8Encoding UTF8 = new UTF8Encoding();
                parameters.AddRange(UTF8.GetBytes(Selected_file_name));
                parameters.Add(0x00);

                RobotSendMiscellaneous((int)MiscellaneousType.sd_card_manage.GetHashCode(), parameters, false, 500);
                // Keeps waiting as long as each signal arrives within 4000 ms of the last. A file
                // is done when Sd_card_proccess_end is set or 4000 ms pass with no signal, and the
                // next file then starts.
                while (Sd_card_auto_reset_event.WaitOne(4000))
                {
                    Sd_card_auto_reset_event.Reset();
                    if (Sd_card_proccess_end)
                    {
                        break;
                    }
                }
            }
        }

        public override void Delete_sd_card_file(List<string> files_name)
        {
            stop_watch.Start();
            stop_watch.Restart();
            // Deletes one file at a time, using the same payload layout as
            // Get_sd_card_files_content.
            Sd_card_command = SdCardCommand.Delete_file;
            foreach (string file_name in files_name)
            {
                Selected_file_name = file_name;
                List<byte> parameters = new List<byte>() { (byte)Sd_card_command.GetHashCode() };

                UTF8Encoding UTF8 = new UTF8Encoding();
                parameters.AddRange(UTF8.GetBytes(file_name));
                parameters.Add(0x00);

                RobotSendMiscellaneous((int)MiscellaneousType.sd_card_manage.GetHashCode(), parameters, false, 500);
                // The event is reset after sending, then waited on for one signal or 4000 ms. The
                // outcome is not checked, so the next file is sent either way.
                Sd_card_auto_reset_event.Reset();
                Sd_card_auto_reset_event.WaitOne(4000);
            }
        }

        public override void debug_enable_disable(bool enable)
        {
            List<byte> parameters = new List<byte>();
            // The first byte is 1 to enable and 0 to disable.
            parameters.Add(Convert.ToByte(enable));
            // The second byte depends on the robot connection: 0 for Http_client and 6 for BLE or
            // Serial_port. Any other connection type sends a one-byte payload.
            if (Manager.Get_connection_type(DeviceType.Robot) == ConnectionType.Http_client)
                parameters.Add(Convert.ToByte(0));
            else if (Manager.Get_connection_type(DeviceType.Robot) == ConnectionType.BLE || Manager.Get_connection_type(DeviceType.Robot) == ConnectionType.Serial_port)
                parameters.Add(Convert.ToByte(6));
            Logger.Log.Info(String.Format("Enable robot debugs {0}", enable));
            // Miscellaneous type 66 is given as a raw number rather than through
            // MiscellaneousType, and no ack is awaited.
            RobotSendMiscellaneous(66, parameters, false, 500);
        }
        /// <summary>
        /// This function send remote control commands to the robot.
        /// </summary>
        /// <param name="mow_enable">enable the mow motors</param>
        /// <param name="down_enable">control down</param>
        /// <param name="up_enable">control up</param>
        /// <param name="right_enable">control right</param>
        /// <param name="left_enable">control left</param>
        public override void RobotSendRemoteControl(bool mow_enable, bool down_enable, bool up_enable, bool right_enable, bool left_enable)
        {
            // Remote_control_is_on is true only while this call runs and is cleared at its end.
            Remote_control_is_on = true;
            // Counts calls. With keys held and no direction change, a packet goes out only on
            // calls where this counter is a multiple of 3.
            remote_control_interval++;
            byte speed = 100;
            bool Force_send = false;
            // Diagonals are tested first, so up plus right gives 13 rather than 0. With only
            // opposing keys, up plus down takes the up branch and right plus left takes the right
            // branch.
            if (up_enable && right_enable)
                direction = 13;

            else if (up_enable && left_enable)
                direction = 157;

            else if (down_enable && right_enable)
                direction = 67;

            else if (down_enable && left_enable)
                direction = 113;

            else if (up_enable)
                direction = 0;

            else if (right_enable)
                direction = 45;

            else if (left_enable)
                direction = 135;

            else if (down_enable)
                direction = 90;

            // With no key held, direction keeps its previous value, so the stop packet carries the
            // last direction with speed 0 and is always sent.
            if (!down_enable && !up_enable && !right_enable && !left_enable)
            {
                speed = 0;
                Force_send = true;
            }
            // A direction change is sent at once instead of waiting for the next multiple-of-3
            // call.
            if (direction != last_direction)
                Force_send = true;

            last_direction = direction;

            // For example, holding one key steadily after its first packet gives one packet per
            // three calls, because the counter returns to 0 after each such send.
            if (((remote_control_interval % 3 == 0) || (remote_control_interval == 0)) || Force_send)
            {
                int command = 1;
                byte a_pack_of_commands = 0;
                byte mow = mow_enable ? (byte)0x01 : (byte)0x00;
                
                // Bit 0 stays clear, bit 1 is the mow flag, bit 2 the command value 1, and bits 3
                // and up the safety counter. For example, mow on with counter 5 gives 2 + 4 + 40 =
                // 46.
                a_pack_of_commands = (byte)(a_pack_of_commands | (mow << 1));
                a_pack_of_commands = (byte)(a_pack_of_commands | (command << 2));
                a_pack_of_commands = (byte)(a_pack_of_commands | (RobotAPI.Remote_control_safety_counter << 3));

                // The payload is the packed flags, the direction, the speed (100, or 0 with no
                // key), then two zero bytes.
                List<byte> parameters = new List<byte>() { a_pack_of_commands, direction, speed, 0x00, 0x00 };
                if (Force_send)
                {
                    // A forced packet is sent four times. The list is built once, so all four
                    // carry the same counter value even though the counter advances after each
                    // send.
                    for (int i = 0; i < 4; i++)
                    {
                        RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("remote_control", DeviceType.Robot), null, null, parameters), 7, true);
                        Remote_control_safety_counter++;
                        if (Remote_control_safety_counter >= 15)
                            Remote_control_safety_counter = 0;
                    }
                }
                else
                {
                    RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("remote_control", DeviceType.Robot), null, null, parameters), 7, true);
                }
                // The counter moves once more after any send and wraps from 15 to 0, so it stays
                // between 0 and 14. 14 << 3 plus the other bits still fits in one byte.
                Remote_control_safety_counter++;
                if (Remote_control_safety_counter >= 15)
                    Remote_control_safety_counter = 0;
                // Resets the interval to 0 only when the send happened on a multiple of 3; a
                // forced send at any other count leaves the interval running.
                if (remote_control_interval % 3 == 0)
                    remote_control_interval = 0;
            }
            Remote_control_is_on = false;
        }
    }
}
