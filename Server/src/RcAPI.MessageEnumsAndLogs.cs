/*
 * Holds the numeric codes used to talk to the robot: sensor indexes, message IDs, built-in test
 * types, automatic-operation modes and zones, drive commands and battery-log column positions. It
 * also turns the battery run-time log into a table, using EEPROM values already cached in
 * RobotResponse.EepromParameter. Erasing that log writes the same "empty" markers that the reader
 * shows as "Not Set". Other methods send a ROM memory test request, with an optional wait for its
 * reply, and switch debug on or off through a Miscellaneous message.
 */
using System;
using System.Collections.Generic;

namespace Server
{
    public partial class RcAPI : RobotAPI
    {
        #region enums
        //-------------------------------------------------------------------------------------
        // API_MSG_TYPE_RC_TELEMETRY -> wrapped from object
        public enum A2dIndex
        {
            /// <summary>
            /// Values count up from humidity = 0, so each member's code is its position in the
            /// list: mainboard_temperature is 1, battery_cell_1_voltage is 2, front_wheel_dropoff
            /// is 10 and robot_button_setting is 26. Inserting a member in the middle shifts every
            /// code after it.
            /// </summary>
            humidity = 0,

            mainboard_temperature,

            battery_cell_1_voltage,
            battery_cell_1_2_voltage,
            battery_cell_1_3_voltage,
            battery_cell_1_4_voltage,
            battery_cell_1_5_voltage,
            battery_cell_1_6_voltage,
            battery_cell_1_7_voltage,
            battery_cell_1_8_voltage,

            front_wheel_dropoff,

            charge_voltage,

            wire_amplitude,

            mow_current,
            drive_left_current,
            drive_right_current,
            
            mow_temperature,

            mainboard_version,
            
            battery_temperature,
            system_switch_voltage,

            battery_high_current,
            battery_low_current,
            
            robot_button_stop_disconnect,
            
            drive_motor_left_version,
	        drive_motor_right_version,
            front_wheel_odometer,
            
            robot_button_setting,
            
            /// <summary>
            /// Fixed at 0xFF, outside the sequential range, so adding sensors at the end cannot
            /// collide with it.
            /// </summary>
            all_parameters = 0xFF,
        };

        // CMT_SDT_API_MSG_ID
        public enum ApiMessageId
        {
            /// <summary>
            /// IDs are sequential from A2d = 1, so rom_memory_test ends up as 34. Adding or
            /// reordering members changes the ID sent for every later message.
            /// </summary>
            A2d = 1,
            Telemetry,
            Bit,
            Acknowledge,

            Dummy,
            Eeprom_param_get,
            Eeprom_param_set,
            Factory_default,
            Eeprom_string_get,
            Menu_place_set,
            Fake_button_press,
            Eeprom_param_get_default,
            Final_test_enable,
            Reset,
            Robot_configuration,
            Sleep,
            Charge_prepare,
            Charge_exit,
            Mow_motor,
            Drive_navigation,
            Automatic_operation,
            Miscellaneous,
            eeprom_string_set,
            drive_motor,
            user_message,
            remote_control,
            special_information,
            external_data,
            eeprom_params_get,
            eeprom_default_params_get,
            eeprom_params_set,
            eeprom_params_get_1,
            robot_operation_information_get,
            rom_memory_test,

        };

        // API_MSG_TYPE_RC_BIT
        public enum BitFailureType
        {
            /// <summary>
            /// No explicit values, so these start at 0 (system = 0, button = 7).
            /// </summary>
            system,
            wire,
            front_wheel,
            mow,
            drive,
            tilt,
            battery,
            button
        };

        // API_MSG_TYPE_RC_BIT
        public enum BitNormalType
        {
            /// <summary>
            /// none is 0, so a zero value maps to no test.
            /// </summary>
            none,
            calibrate_wire,
            calibrate_front_wheel,
            calibrate_battery_voltage,
            calibrate_tilt,
            test_drive,
            test_mow,
            test_front_wheel_dropoff,
            test_tilt,
            test_humidity,
            test_wire_on,
            test_wire_off,
            test_button,
            test_battery,
            test_gsm_email,
            test_ui,
            test_bluetooth,
            test_gsm_http,
            calibration_wire_maximal_signal,
            calibration_battery_current_1,
            calibration_battery_current_2,
            gsm_activate,
        };

        // API_MSG_TYPE_AUTOMATIC_OPERATION
        public enum AutomaticOperationMode
        {
            /// <summary>
            /// Starts at 1, so 0 is not a valid mode.
            /// </summary>
            automatic_operation_edge = 1,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point,
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test
        };

        public enum AutomaticOperationZone
        {
            /// <summary>
            /// main is 0 and the subzones follow up to 6. current is set apart at 0xFF.
            /// </summary>
            automatic_operation_zone_main = 0,
            automatic_operation_zone_a,
            automatic_operation_zone_b,
            automatic_operation_zone_main_subzone_1,
            automatic_operation_zone_main_subzone_2,
            automatic_operation_zone_main_subzone_3,
            automatic_operation_zone_main_subzone_4,
            automatic_operation_zone_current = 0xFF
        };

        public enum DriveCommandIdType
        {
            /// <summary>
            /// Codes run from stop = 1 to curve = 6.
            /// </summary>
            drive_command_id_stop = 1,
            drive_command_id_forward,
            drive_command_id_backward,
            drive_command_id_left,
            drive_command_id_right,
            drive_command_id_curve
        }

        public enum BatteryRunTimeLogColumns
        {
            /// <summary>
            /// Each member's value is the position of the DataRow column it fills in
            /// Get_battery_run_time_log_table, from index = 0 to operation_time_minutes = 6.
            /// </summary>
            index,
            date,
            day_count,
            time,
            battery_voltage,
            battery_capacity,
            operation_time_minutes,
        }

        #endregion
        //-------------------------------------------------------------------------------------

        public override System.Data.DataTable Get_battery_run_time_log_table()
        {
            // The table gets its columns from Battery_run_time_log_table_columns, and rows below
            // are filled by column position.
            System.Data.DataTable battery_run_time_log_table =
                GlobalFunctions.Get_table_with_columns(Battery_run_time_log_table_columns);

            // The log has ten slots. For slot i, every field is read from that field's base
            // parameter ID plus i, so i = 3 reads base + 3 and shows index 4.
            for (int i = 0; i < 10; i++)
            {
                System.Data.DataRow dr = battery_run_time_log_table.NewRow();

                // Date and day count treat -1 as empty. The other four fields treat 0xFFFF as
                // empty, which matches the values Erase_battery_run_time_log writes.
                long value_date = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.battery_usage_log_date_fix + i,
                    RobotResponse.EepromParameter);

                long value_totat_time = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.battery_usage_log_operation_time_min_fix + i,
                    RobotResponse.EepromParameter);

                long value_day_count = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.battery_usage_log_battery_counter_fix + i,
                    RobotResponse.EepromParameter);

                long value_time_ = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.robot_cumulative_operation_time_fix + i,
                    RobotResponse.EepromParameter);

                long value_battery_capacity = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.battery_usage_log_battery_capacity_fix + i,
                    RobotResponse.EepromParameter);

                long value_operation_time_minutes = GlobalFunctions.Get_eeprom_value_by_id(
                    (int)EepromParameterId.battery_usage_log_operation_time_fix + i,
                    RobotResponse.EepromParameter);

                // Slot numbers are shown starting at 1, not 0.
                dr[(int)BatteryRunTimeLogColumns.index] = i + 1;

                // The date is converted only when set. An empty slot becomes the text "Not Set",
                // so column values can be either strings or numbers.
                dr[(int)BatteryRunTimeLogColumns.date] =
                     (value_date == -1) ?
                        "Not Set" :
                        GlobalFunctions.Convert_date_robot_to_pc(value_date);

                dr[(int)BatteryRunTimeLogColumns.day_count] =
                     (value_day_count == -1) ?
                        "Not Set" :
                        value_day_count.ToString();

                // The time column comes from the battery_usage_log_operation_time_min_fix
                // parameter, converted to PC form only when it is not 0xFFFF.
                dr[(int)BatteryRunTimeLogColumns.time] =
                     (value_totat_time == 0xFFFF) ?
                        "Not Set" :
                        GlobalFunctions.Convert_time_minutes_robot_to_pc(value_totat_time).ToString();

                dr[(int)BatteryRunTimeLogColumns.battery_capacity] =
                     (value_battery_capacity == 0xFFFF) ?
                        "Not Set" :
                        value_battery_capacity.ToString();

                // The battery_voltage column shows the raw value read from the
                // robot_cumulative_operation_time_fix parameter.
                dr[(int)BatteryRunTimeLogColumns.battery_voltage] =
                     (value_time_ == 0xFFFF) ?
                        "Not Set" :
                        value_time_.ToString();

                dr[(int)BatteryRunTimeLogColumns.operation_time_minutes] =
                     (value_operation_time_minutes == 0xFFFF) ?
                        "Not Set" :
                        GlobalFunctions.Convert_time_minutes_robot_to_pc(value_operation_time_minutes).ToString();

                battery_run_time_log_table.Rows.Add(dr);
            }

            return battery_run_time_log_table;
        }

        public override void Erase_operation_log()
        {
        }

        public override void Erase_battery_run_time_log()
        {
            // Clears the same ten slots the reader reads, at base + i for each field.
            for (int i = 0; i < 10; i++)
            {
                // Date and battery counter are set to -1, and the other four fields to 0xFFFF, so
                // Get_battery_run_time_log_table shows every field of a cleared slot as "Not Set".
                Update_eeprom(
                    (int)EepromParameterId.battery_usage_log_date_fix + i,
                    (int)-1);

                Update_eeprom(
                    (int)EepromParameterId.battery_usage_log_operation_time_min_fix + i,
                    0xFFFF);

                Update_eeprom(
                    (int)EepromParameterId.battery_usage_log_battery_counter_fix + i,
                    -1);

                Update_eeprom(
                    (int)EepromParameterId.robot_cumulative_operation_time_fix + i,
                    0xFFFF);

                Update_eeprom(
                    (int)EepromParameterId.battery_usage_log_operation_time_fix + i,
                    0xFFFF);

                Update_eeprom(
                    (int)EepromParameterId.battery_usage_log_battery_capacity_fix + i,
                    0xFFFF);
            }
        }

        public override bool RobotSendRomMemoryTest(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            if (wait_for_ack)
            {
                // Reset before sending so that an event left signalled by an earlier reply cannot
                // let the wait below pass at once.
                RobotResponse.RomMemory.AutoResetEvent.Reset();
            }

            // The request carries only the rom_memory_test ID, with no payload.
            RobotPacketSend(
                RobotPreparePacketToSend(
                        (int)ApiMessageId.rom_memory_test, null, null, null),
                        5);

            //this is needed if we want to wait for acknowledge. By default we don't wait.
            if (wait_for_ack)
            {
                // Waits up to max_waiting_time milliseconds (500 by default). Because it is an
                // AutoResetEvent, a successful wait also clears the signal for the next call.
                if (!RobotResponse.RomMemory.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    return false;
                }
            }
            // Returns true whenever no wait was requested, whether or not the robot replied.
            return true;
        }

        public override void debug_enable_disable(bool enable)
        {
            List<Byte> data_to_send = new List<Byte>();
            // Convert.ToByte gives 1 for true and 0 for false, so the payload is that single byte.
            data_to_send.Add(Convert.ToByte(enable));
            // Sent as a Miscellaneous message, with API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX
            // as its first argument.
            RobotSendMiscellaneous(API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX, data_to_send);
        }

        public override void Get_sd_card_files_name()
        {
        }

    }
}
