namespace Server
{
    public partial class RcAPI : RobotAPI
    {
        /// <summary>
        /// EEPROM parameter ids of the RC robot that these files name. DEBUG_MISC_BITMAP has the
        /// id it has for RK and RX. The ids of the run-time log blocks are not in these files: they
        /// sit from 520 on, past the literal ids the lawn options use, ten ids a block for the ten
        /// log slots.
        /// </summary>
        public enum EepromParameterId
        {
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP = 55,
            battery_usage_log_date_fix = 520,
            battery_usage_log_operation_time_min_fix = 530,
            battery_usage_log_battery_counter_fix = 540,
            robot_cumulative_operation_time_fix = 550,
            battery_usage_log_battery_capacity_fix = 560,
            battery_usage_log_operation_time_fix = 570,
        }

        /// <summary>
        /// EEPROM string ids, in the positions the RS robot keeps them.
        /// </summary>
        public enum EepromStringId
        {
            board_name = 0,
            robot_serial_number,
            mainboard_serial_number,
        }

        /// <summary>
        /// Miscellaneous message types, numbered as the RX and RK robots number the same types.
        /// The coprocessor types take the numbers of the wire settings, wire version and wire
        /// history types there.
        /// </summary>
        public enum MiscellaneousType
        {
            Ds_near_by = 1,
            eeprom_param_id_number = 3,
            mainboard_current_consumption,
            battery_current_calibration,
            mow_configuration,
            drive_configuration,
            robot_state = 11,
            weekly_program = 13,
            bluetooth_mainboard_serial_number = 15,
            bluetooth_device_name,
            bluetooth_test,
            Zones_information,
            marker_information,
            bluetooth_final_test = 21,
            battery_current,
            bluetooth_robot_mac_address = 27,
            eeprom_params_check_default = 29,
            rom_memory_partition_crc = 32,
            menu_place_id_get,
            inactive_time_set,
            coprocessor_get_settings = 42,
            coprocessor_get_version,
            coprocessor_get_wire_history_frequencies_table = 54,
            reset_sleep_counter = 72,
        }

        /// <summary>
        /// Telemetry slots in the order AnalyzeIncomingTelemetryMessage fills them, each named after
        /// the field it reads.
        /// </summary>
        public enum TelemetryIndex
        {
            error = 0,
            indications,
            timestamp,
            model_id,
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
            mow_pwm,
            mow_speed,
            mow_current,
            mow_temperature,
            mow_overcurrent,
            accelerometer_x,
            accelerometer_y,
            accelerometer_z,
            wire_state,
            wire_left_amplitude,
            wire_right_amplitude,
            wire_filter_gain,
            wire_uart_rx_gain,
            wire_signal_detect,
            wire_left_in_out_count,
            wire_right_in_out_count,
            drive_odo_robot_heading_direction,
            drive_odo_accumulate_distance,
            drive_odo_left_ticks,
            drive_odo_right_ticks,
            humidity_reading,
            front_wheel_odo_ticks,
            battery_capacity_max,
            battery_volt,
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
            bumper_state,
            drive_left_direction,
            drive_right_direction,
            mow_direction,
            system_switch_voltage,
            system_time,
            wire_left_relative_amplitude,
            wire_right_relative_amplitude,
            mow_odometer_ticks,
            battery_current_charge,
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
            battery_cell_1_absolute_volt,
            battery_cell_2_absolute_volt,
            battery_cell_3_absolute_volt,
            battery_cell_4_absolute_volt,
            battery_cell_5_absolute_volt,
            battery_cell_6_absolute_volt,
            battery_cell_7_absolute_volt,
            battery_cell_8_absolute_volt,
        }

        /// <summary>
        /// The EEPROM parameters that are user settings; these files name none for the RC robot.
        /// </summary>
        public enum UserSettingEepromNames
        {
        }

        /// <summary>
        /// ROM memory check values; the main application CRC is the first.
        /// </summary>
        public enum RMCheckType
        {
            main_app_software_crc,
        }

        /// <summary>
        /// The zones in the order of GlobalVariables.Zone_name.
        /// </summary>
        public enum Zones
        {
            Zone_0,
            Zone_1,
            Zone_2,
            Zone_3,
            Zone_4,
            Zone_5,
            Zone_6,
        }
    }
}
