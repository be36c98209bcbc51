/*
 * Names the numbers the RS robot's messages use: EEPROM parameter and string ids, miscellaneous
 * message types, telemetry slot positions and zones. All of them are nested in the partial RsAPI
 * class, so RsAPI members in other files can use them without qualification. A member without an
 * explicit value is one more than the member before it, so where a member sits in its enum decides
 * its wire number or index. AnalyzeIncomingMiscellaneousMessage casts the word at packet offset 6
 * to MiscellaneousType and also uses that word as an index into the types table, so each member's
 * number must fit inside that table. An explicit value restarts the count, which keeps later
 * members from shifting when members are added earlier in the list.
 */
namespace Server
{
    public partial class RsAPI : RobotAPI
    {
        /// <summary>
        /// EEPROM parameter ids of the RS robot that these files name. DEBUG_MISC_BITMAP has the
        /// id it has for RK and RX. The five run-time log blocks take the ids that
        /// Erase_battery_run_time_log writes, in the order Get_battery_run_time_log_table reads
        /// them (date 32, time 117, temperature 107, charging current 131, discharge time 97).
        /// SHOW_ENABLE is the program enable that Send_lawn_options_info writes as id 278, and the
        /// exclusive-mow id is the zone 1 base-station flag before the raw ids 280 and 281 of zones
        /// 2 and 3. The robot's ids of the other members are not in these files: they sit from 282
        /// on, and each "_1" block keeps ten ids for its ten log slots.
        /// </summary>
        public enum EepromParameterId
        {
            /// <summary>
            /// These run-time log ids are each set explicitly, so reordering members inside this
            /// group changes no value; only the numbers matter to the readers named in the summary.
            /// </summary>
            API_EEPROM_PARAM_ID_LAST_BATTERY_DISCHARGE_DATE_1 = 32,
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP = 55,
            API_EEPROM_PARAM_ID_LAST_DISCHARGE_TIME_1 = 97,
            API_EEPROM_PARAM_ID_BATTERY_TEMPERATURE_FROM_LAST_DISCHARGE_1 = 107,
            API_EEPROM_PARAM_ID_LAST_BATTERY_DISCHARGE_TIME_1 = 117,
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_CURRENT_FROM_LAST_DISCHARGE_1 = 131,
            /// <summary>
            /// SHOW_ENABLE and the exclusive-mow flag are consecutive explicit ids, 278 and 279.
            /// The raw ids 280 and 281 for zones 2 and 3 have no member here, so 282 is set
            /// explicitly instead of following on from 279.
            /// </summary>
            API_EEPROM_PARAM_ID_SHOW_ENABLE = 278,
            API_EEPROM_PARAM_ID_MOW_ZONE_EXCLUSIVE_MOW_REQUEST_ALLOW = 279,
            /// <summary>
            /// From here each member is one more than the last, up to 333. The two inactive windows
            /// take 283 to 288, as enable, from and to for window 1 and then the same three for
            /// window 2.
            /// </summary>
            API_EEPROM_PARAM_ID_INACTIVE_DAYS = 282,
            API_EEPROM_PARAM_ID_INACTIVE_TIME1_ENABLE,
            API_EEPROM_PARAM_ID_INACTIVE_TIME1_FROM,
            API_EEPROM_PARAM_ID_INACTIVE_TIME1_TO,
            API_EEPROM_PARAM_ID_INACTIVE_TIME2_ENABLE,
            API_EEPROM_PARAM_ID_INACTIVE_TIME2_FROM,
            API_EEPROM_PARAM_ID_INACTIVE_TIME2_TO,
            /// <summary>
            /// The seven zone enables take 289 to 295, so ZONE_n_ENABLE is 288 plus n; zone 4, for
            /// example, is 292.
            /// </summary>
            API_EEPROM_PARAM_ID_ZONE_1_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_2_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_3_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_4_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_5_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_6_ENABLE,
            API_EEPROM_PARAM_ID_ZONE_7_ENABLE,
            /// <summary>
            /// Priorities follow at 296 to 302, so ZONE_n_PRIORITY is 295 plus n.
            /// </summary>
            API_EEPROM_PARAM_ID_ZONE_1_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_2_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_3_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_4_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_5_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_6_PRIORITY,
            API_EEPROM_PARAM_ID_ZONE_7_PRIORITY,
            /// <summary>
            /// The program-enable flags of zones 1 to 7 take 303 to 309.
            /// </summary>
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE1_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE2_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE3_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE4_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE5_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE6_ENABLED,
            API_EEPROM_PARAM_ID_ZONE_PROGRAM_ZONE7_ENABLED,
            /// <summary>
            /// Only three interval ids exist, 310 to 312, so the percentage block starts at 313.
            /// Adding an interval for zone 4 would move every id below it up by one.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_ZONE_1_INTERVAL,
            API_EEPROM_PARAM_ID_MOW_ZONE_2_INTERVAL,
            API_EEPROM_PARAM_ID_MOW_ZONE_3_INTERVAL,
            /// <summary>
            /// Percentages of zones 1 to 7 take 313 to 319, and the start requests that follow take
            /// 320 to 326.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_ZONE_1_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_2_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_3_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_4_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_5_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_6_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_7_PERCENT_FROM_TOTAL_MOW_PERCENTAGE,
            API_EEPROM_PARAM_ID_MOW_ZONE_1_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_2_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_3_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_4_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_5_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_6_OPERATION_START_REQUEST,
            API_EEPROM_PARAM_ID_MOW_ZONE_7_OPERATION_START_REQUEST,
            /// <summary>
            /// The border overlap flags take 327 to 333, the last implicit id. Seven more members
            /// anywhere in this run would push the last one to 340, and C# accepts that without
            /// error as a second name for OPERATION_DATE_1.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_ZONE_1_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_2_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_3_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_4_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_5_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_6_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            API_EEPROM_PARAM_ID_MOW_ZONE_7_OPERATION_BORDER_LAST_LAYER_OVERLAPPING,
            /// <summary>
            /// From here each log kind is set explicitly in steps of ten. Slot k of the date log is
            /// 339 plus k, so slot 3 is 342, and the stop-reason zone block ends at 399.
            /// </summary>
            API_EEPROM_PARAM_ID_OPERATION_DATE_1 = 340,
            API_EEPROM_PARAM_ID_OPERATION_TIME_1 = 350,
            API_EEPROM_PARAM_ID_OPERATION_BATTERY_VOLTAGE_5_1 = 360,
            API_EEPROM_PARAM_ID_OPERATION_ZONE_1 = 370,
            API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_TYPE_1 = 380,
            API_EEPROM_PARAM_ID_OPERATION_STOP_REASON_ZONE_1 = 390,
        }

        /// <summary>
        /// EEPROM string ids, in the positions AnalyzeIncomingEepromStringGetMessage reads.
        /// </summary>
        public enum EepromStringId
        {
            /// <summary>
            /// The three string ids are 0, 1 and 2. AnalyzeIncomingEepromStringGetMessage reads
            /// Values[0], [1] and [2] by literal index rather than through these members, so
            /// renumbering them would not change which slot it copies into the robot info.
            /// </summary>
            API_EEPROM_STRING_ID_MAINBOARD_VERSION_NAME = 0,
            API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER,
            API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER,
        }

        /// <summary>
        /// Miscellaneous message types, numbered as the RX and RK robots number the same types.
        /// The coprocessor types take the numbers of the wire settings, wire version and wire
        /// history types there.
        /// </summary>
        public enum MiscellaneousType
        {
            /// <summary>
            /// Numbering starts at 1 and counts up: Vb_on_off is 2, robot_state 11, weekly_program
            /// 13, zones_information 18, and coprocessor_get_version 43. A type of 0 from the robot
            /// has no member, so the decoder sets that entry's Type and then matches no case.
            /// </summary>
            Ds_near_by = 1,
            Vb_on_off,
            eeprom_param_id_number,
            mainboard_current_consumption,
            battery_current_calibration,
            mow_configuration,
            drive_configuration,
            anti_theft_password_reset,
            bluetooth_operation_mode_set,
            zone_remove,
            robot_state,
            anti_theft_lock_deactivate,
            weekly_program,
            user_message_clear,
            bluetooth_mainboard_serial_number,
            bluetooth_device_name,
            bluetooth_test,
            zones_information,
            marker_information,
            uart_1_rx_source_connector,
            bluetooth_final_test,
            battery_current,
            menu_main_menu_display,
            floater_state,
            spare,
            bluetooth_robot_device_info,
            bluetooth_robot_mac_address,
            connector_communication_keep_alive,
            eeprom_params_check_default,
            charge_disable,
            set_battery_capacity,
            rom_memory_partition_crc,
            menu_place_id_get,
            inactive_time_set,
            inactive_time_set_default,
            charge_test,
            bumper_fake_event,
            gsm_on_off,
            misc_information,
            /// <summary>
            /// Inserting a member anywhere above here shifts every later implicit type by one and
            /// so changes the number exchanged with the robot. The explicit 54 and 72 stay where
            /// they are.
            /// </summary>
            coprocessor_set_baud_rate,
            coprocessor_set_settings,
            coprocessor_get_settings,
            coprocessor_get_version,
            /// <summary>
            /// This value is set explicitly because the implicit run ends at 43. The decoder stores
            /// this reply only when the types table holds at least 55 entries, because larger
            /// indexes are dropped.
            /// </summary>
            coprocessor_get_wire_history_frequencies_table = 54,
            /// <summary>
            /// Robot_reset_sleep_counter sends 72 with an empty payload, and the miscellaneous
            /// decoder has no case for this type.
            /// </summary>
            reset_sleep_counter = 72,
        }

        /// <summary>
        /// Telemetry slots in the order AnalyzeIncomingTelemetryMessage fills them, each named after
        /// the field it reads.
        /// </summary>
        public enum TelemetryIndex
        {
            /// <summary>
            /// Slots run from 0 here to 106 at accelerometer_vertical_raw, one per member in list
            /// order, so battery_volt is 48 and system_time is 79. Inserting or removing a member
            /// moves every slot after it.
            /// </summary>
            bumper_state = 0,
            bumper_left_reading,
            bumper_right_reading,
            front_wheel_dropoff_state,
            front_wheel_dropoff_reading,
            remote_control_buttons,
            robot_buttons,
            software_version,
            software_version_release_id,
            hardware_version_id,
            drive_left_pwm,
            drive_right_pwm,
            drive_left_current,
            drive_right_current,
            drive_left_speed,
            drive_right_speed,
            drive_left_overcurrent,
            drive_right_overcurrent,
            mow_left_pwm,
            mow_right_pwm,
            mow_left_speed,
            mow_right_speed,
            mow_left_current,
            mow_right_current,
            mow_left_temperature,
            mow_right_temperature,
            mow_left_overcurrent,
            mow_right_overcurrent,
            accelerometer_x,
            accelerometer_y,
            accelerometer_z,
            wire_state,
            wire_left_amplitude,
            wire_right_amplitude,
            wire_left_gain,
            wire_right_gain,
            wire_signal_detect,
            wire_left_in_out_count,
            wire_right_in_out_count,
            drive_odo_robot_heading_direction,
            drive_odo_accumulate_distance,
            drive_odo_left_ticks,
            drive_odo_right_ticks,
            humidity_reading,
            front_wheel_odo_ticks,
            handle_state,
            handle_reading,
            battery_capacity_max,
            battery_volt,
            /// <summary>
            /// The eight cell voltages take the consecutive slots 49 to 56, so cell n is at 48 plus
            /// n.
            /// </summary>
            battery_cell_1_volt,
            battery_cell_2_volt,
            battery_cell_3_volt,
            battery_cell_4_volt,
            battery_cell_5_volt,
            battery_cell_6_volt,
            battery_cell_7_volt,
            battery_cell_8_volt,
            battery_temperature,
            battery_capacity,
            battery_current,
            battery_state,
            charge_volt,
            charge_current,
            charge_pwm,
            charge_stage,
            charge_source,
            tilt_state,
            tilt_angle_vertical,
            tilt_angle_horizontal,
            slope_state,
            system_switch_state,
            mainboard_temperature,
            ir_sensor_front,
            ir_sensor_rear,
            drive_left_direction,
            drive_right_direction,
            mow_left_direction,
            mow_right_direction,
            system_switch_voltage,
            system_time,
            wire_left_relative_amplitude,
            wire_right_relative_amplitude,
            mow_left_odometer_ticks,
            mow_right_odometer_ticks,
            battery_capacity_charge,
            charge_battery_cell_volt_balance,
            software_version_test_id,
            wire_left_linear_amplitude,
            wire_right_linear_amplitude,
            wire_left_frequency_magnitude,
            wire_right_frequency_magnitude,
            wire_left_double_frequency_magnitude,
            wire_right_double_frequency_magnitude,
            wire_left_phase_shift,
            wire_right_phase_shift,
            wire_left_sensor_gain,
            wire_right_sensor_gain,
            /// <summary>
            /// The absolute cell voltages take slots 97 to 104, so cell n is at 96 plus n.
            /// </summary>
            battery_cell_1_absolute_volt,
            battery_cell_2_absolute_volt,
            battery_cell_3_absolute_volt,
            battery_cell_4_absolute_volt,
            battery_cell_5_absolute_volt,
            battery_cell_6_absolute_volt,
            battery_cell_7_absolute_volt,
            battery_cell_8_absolute_volt,
            accelerometer_horizontal_raw,
            /// <summary>
            /// The last slot is 106, which makes 107 slots in all.
            /// </summary>
            accelerometer_vertical_raw,
        }

        /// <summary>
        /// The EEPROM parameters that are user settings; these files name none for the RS robot.
        /// </summary>
        public enum UserSettingEepromNames
        {
        }

        /// <summary>
        /// The zones in the order of GlobalVariables.Zone_name.
        /// </summary>
        public enum Zones
        {
            /// <summary>
            /// Zone1 is 0, so each member is one less than the number in its name, with Zone7 at 6.
            /// The EEPROM zone ids follow the names' numbers instead, as ZONE_1_ENABLE does at 289.
            /// </summary>
            Zone1,
            Zone2,
            Zone3,
            Zone4,
            Zone5,
            Zone6,
            Zone7,
        }
    }
}
