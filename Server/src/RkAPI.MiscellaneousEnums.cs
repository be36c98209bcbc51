/*
 * Declares the named integer codes that RkAPI works with: EEPROM string ids, marker ids, debug
 * areas, the miscellaneous operation types with the parameter and index positions that go with
 * them, calibration kinds, configuration fields and telemetry slots. Every enum is nested in the
 * partial RkAPI class, so other code refers to them as RkAPI.MiscellaneousType and so on. Nothing
 * here holds state or runs. Each value comes either from an explicit initializer or from counting
 * up by one from the member before it, so inserting or reordering a member silently renumbers
 * everything after it in that implicit run. Several ...Index and ...Parameters pairs share member
 * names, but not always the same numbers. The using directive exists only for the Description
 * attribute on one telemetry member.
 */
using System.ComponentModel;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// API_EEPROM_STRING_ID
        /// </summary>
        public enum EepromStringId
        {
            /// <summary>
            /// The zero value is named DUMMY. The other nineteen members take 1 through 19 in
            /// declaration order, so MAINBOARD_VERSION_NAME is 1 and HTTP_SERVER_DOMAIN_URL is 19.
            /// Inserting a member anywhere but the end shifts every later id by one.
            /// </summary>
            API_EEPROM_STRING_ID_DUMMY = 0,
            API_EEPROM_STRING_ID_MAINBOARD_VERSION_NAME,
            API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER,
            API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER,
            API_EEPROM_STRING_ID_GSM_EMAIL_SERVER_ADDRESS,
            API_EEPROM_STRING_ID_GSM_EMAIL_USER_ADDRESS,
            API_EEPROM_STRING_ID_GSM_EMAIL_USER_NAME,
            API_EEPROM_STRING_ID_GSM_EMAIL_USER_PASSWORD,
            API_EEPROM_STRING_ID_GSM_EMAIL_CLIENT_ADDRESS,
            API_EEPROM_STRING_ID_GSM_GPRS_APN,
            API_EEPROM_STRING_ID_GSM_GPRS_LOGIN_USER,
            API_EEPROM_STRING_ID_GSM_GPRS_LOGIN_PASSWORD,
            API_EEPROM_STRING_ID_GSM_HTTP_SERVER_ADDRESS,
            API_EEPROM_STRING_ID_GSM_EMAIL_PORT_NUMBER,
            API_EEPROM_STRING_ID_GSM_SIM_CARD_ID,
            API_EEPROM_STRING_ID_MARKER_DS_MAC_ADDRESS,
            API_EEPROM_STRING_ID_GSM_IMEI,
            API_EEPROM_STRING_ID_BLUETOOTH_DEVICE_NAME,
            API_EEPROM_STRING_ID_GSM_SERVER_DOMAIN_URL,
            API_EEPROM_STRING_ID_HTTP_SERVER_DOMAIN_URL,
        }
        /// <summary>
        /// API_EXTERNAL_DATA_TYPE
        /// </summary>
        public enum ExternalDataType
        {
            /// <summary>
            /// All three values are written out, so reordering the members leaves their numbers
            /// unchanged. none is 0, which is also what default(ExternalDataType) yields.
            /// </summary>
            none = 0,
            current_date_and_time = 1,
            multimeter_current = 2
        }
        /// <summary>
        /// API_FAKE_BUTTON_PRESS_TYPE
        /// </summary>
        public enum FakeButtonPressType
        {
            /// <summary>
            /// button_ok is 0 and button_stop counts on to 1, so a zero-initialized variable of
            /// this type reads as button_ok.
            /// </summary>
            button_ok = 0,
            button_stop
        }
        /// <summary>
        /// API_MARKER_ID
        /// </summary>
        public enum MarkerId
        {
            /// <summary>
            /// Numbered from 0: DS_zone_main is 0, DS_zone_a 1, DS_zone_b 2, then misc_1 through
            /// misc_10 take 3 through 12, so misc_n equals n + 2.
            /// </summary>
            DS_zone_main = 0,
            DS_zone_a,
            DS_zone_b,
            misc_1,
            misc_2,
            misc_3,
            misc_4,
            misc_5,
            misc_6,
            misc_7,
            misc_8,
            misc_9,
            misc_10
        }
        /// <summary>
        /// API_MENU_PLACE_ID
        /// </summary>
        public enum MenuPlaceId
        {
            /// <summary>
            /// Only the zero value has a name. C# still allows any other integer to be cast into
            /// this type; such a value prints as its number and fails Enum.IsDefined.
            /// </summary>
            none = 0,
        }
        /// <summary>
        /// API_MENU_PLACE_ID_TYPE
        /// </summary>
        public enum MenuPlaceIdType
        {
            /// <summary>
            /// Both values are explicit and declared in descending order. 0, the default of the
            /// type, has no name here, so an unset field of this type matches neither member.
            /// </summary>
            id = 255,
            fixed_id = 254
        }
        /// <summary>
        /// RK_MISC_DEBUG_TYPE
        /// </summary>
        public enum MiscDebugType
        {
            /// <summary>
            /// Starts at 1, so the default value 0 has no member. The run counts up without gaps to
            /// Final_test at 24; for example robot_behavior is 10 and gsm is 14.
            /// </summary>
            wire = 1,
            battery_and_charge,
            program,
            drive,
            mow,
            bumper,
            lift_sensor,
            tilt,
            bluetooth,
            robot_behavior,
            a2d,
            robot_navigation,
            front_wheel,
            gsm,
            follow_wire,
            ui,
            histogram,
            coprocessor,
            mobile_device_app,
            system,
            bit,
            coprocessor_2,
            child_foot_prob,
            Final_test
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BATTERY_CURRENT
        /// </summary>
        public enum MiscellaneousBatteryCurrent
        {
            /// <summary>
            /// Values run 1 to 4 with low before high. MiscellaneousBatteryCurrentIndex orders the
            /// same four names differently and starts at 0, so only battery_low_current_filtered (1
            /// in both) keeps its number across the two types; battery_high_current is 4 here but 2
            /// there.
            /// </summary>
            battery_low_current_filtered = 1,
            battery_high_current_filtered,
            battery_low_current,
            battery_high_current
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BATTERY_CURRENT_CALIBRATION
        /// </summary>
        public enum MiscellaneousBatteryCurrentCalibration
        {
            /// <summary>
            /// Same names and numbers (1 and 2) as MiscellaneousBatteryCurrentCalibrationIndex, so
            /// a numeric cast between the two keeps the member name.
            /// </summary>
            battery_low_current_calibration = 1,
            battery_high_current_calibration
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BATTERY_CURRENT_CALIBRATION_INDEX
        /// </summary>
        public enum MiscellaneousBatteryCurrentCalibrationIndex
        {
            battery_low_current_calibration = 1,
            battery_high_current_calibration
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BATTERY_CURRENT_INDEX
        /// </summary>
        public enum MiscellaneousBatteryCurrentIndex
        {
            /// <summary>
            /// Zero-based and high-first: high_filtered 0, low_filtered 1, high 2, low 3. A numeric
            /// cast from MiscellaneousBatteryCurrent yields a different name for three of the four
            /// members, so mapping between the two types by name is what keeps the meaning.
            /// </summary>
            battery_high_current_filtered = 0,
            battery_low_current_filtered,
            battery_high_current,
            battery_low_current
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_DEVICE_NAME_INDEX
        /// </summary>
        public enum MiscellaneousBluetoothDeviceNameIndex
        {
            /// <summary>
            /// A single member at 1; the default 0 of this type has no name.
            /// </summary>
            Operation_succeeded = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_DEVICE_NAME_PARAMETERS
        /// </summary>
        public enum MiscellaneousBluetoothDeviceNameParameters
        {
            /// <summary>
            /// Like the other one-member enums that follow, its only value is 1, and 0 stays
            /// unnamed.
            /// </summary>
            device_name_set = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_FINAL_TEST_PARAMETERS
        /// </summary>
        public enum MiscellaneousBluetoothFinalTestParameters
        {
            final_test = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_GET_PARAMETERS
        /// </summary>
        public enum MiscellaneousBluetoothGetParameters
        {
            /// <summary>
            /// Values 0 through 8 are written out. The last three members have no initializer and
            /// count on from device_near_by_rssi: bluetooth_communication_stuck_count is 9,
            /// bluetooth_communication_stuck_monitor_recovery_number is 10 and
            /// Marker_device_docking_station_mac_address is 11.
            /// </summary>
            Bluetooth_software_version = 0,
            Bluetooth_enable = 1,
            DS_pairing_complete = 2,
            Marker_device_docking_station_detect = 3,
            Marker_device_nearby_detect = 4,
            Bluetooth_operation_mode = 5,
            Bluetooth_service_mode_enable = 6,
            device_docking_station_rssi = 7,
            device_near_by_rssi = 8,
            bluetooth_communication_stuck_count,
            bluetooth_communication_stuck_monitor_recovery_number,
            Marker_device_docking_station_mac_address
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_ROBOT_MAC_ADDRESS
        /// </summary>
        public enum MiscellaneousBluetoothRobotMacAddress
        {
            /// <summary>
            /// No initializer, so mac_address is 0 and is also the default of the type, unlike the
            /// neighboring one-member enums, which start at 1.
            /// </summary>
            mac_address
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_ROBOT_MAINBOARD_NUMBER_PARAMETERS
        /// </summary>
        public enum MiscellaneousBluetoothRobotMainboardNumberParameters
        {
            robot_mainboard_number_set = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_ROBOT_MAINBOARD_SERIAL_NUMBER_INDEX
        /// </summary>
        public enum MiscellaneousBluetoothRobotMainboardSerialNumberIndex
        {
            /// <summary>
            /// 1 and 2 are named, but the default 0 matches neither, so an unset value of this type
            /// is neither success nor failure.
            /// </summary>
            Operation_succeeded = 1,
            Operation_failed = 2
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_TEST
        /// </summary>
        public enum MiscellaneousBluetoothTest
        {
            marker_detect = 1,
            marker_mac_address = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BLUETOOTH_TEST_INDEX
        /// </summary>
        public enum MiscellaneousBluetoothTestIndex
        {
            marker_detect = 1,
            marker_mac_address = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_BUMPER_FAKE_EVENT_PARAMETERS
        /// </summary>
        public enum MiscellaneousBumperFakeEventParameters
        {
            sensor_state = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_DRIVE_CONFIGURATION_INDEX
        /// </summary>
        public enum MiscellaneousDriveConfigurationIndex
        {
            /// <summary>
            /// The index and parameter forms of drive configuration share names and values:
            /// gear_ratio 1, motor_rpm_max 2, wheel_type 3, wheel_radius 4.
            /// </summary>
            gear_ratio = 1,
            motor_rpm_max,
            wheel_type,
            wheel_radius
        }
        /// <summary>
        /// RK_MISCELLANEOUS_DRIVE_CONFIGURATION_PARAMETERS
        /// </summary>
        public enum MiscellaneousDriveConfigurationParameters
        {
            gear_ratio = 1,
            motor_rpm_max,
            wheel_type,
            wheel_radius
        }
        /// <summary>
        /// RK_MISCELLANEOUS_DS_NEARBY_TYPE
        /// </summary>
        public enum MiscellaneousDsNearbyType
        {
            ds_ir_detect = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_EEPROM_PARAMETER_TYPE
        /// </summary>
        public enum MiscellaneousEepromParameterType
        {
            /// <summary>
            /// eeprom_param_number is 1 and eeprom_string_number counts on to 2.
            /// </summary>
            eeprom_param_number = 1,
            eeprom_string_number
        }
        /// <summary>
        /// RK_MISCELLANEOUS_EEPROM_PARAMS_CHECK_DEFAULT
        /// </summary>
        public enum MiscellaneousEepromParamsCheckDefault
        {
            result = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_GET_LAST_OPERATION_DATA_INDEX
        /// </summary>
        public enum MiscellaneousGetLastOperationDataIndex
        {
            /// <summary>
            /// Zero-based positions: start date 0, start time 1, stop time 2, stop reason 3.
            /// </summary>
            automatic_operation_start_date = 0,
            automatic_operation_start_time,
            automatic_operation_stop_time,
            automatic_operation_stop_reason
        }
        /// <summary>
        /// RK_MISCELLANEOUS_INACTIVE_TIME_SET_DEFAULT_PARAMETERS
        /// </summary>
        public enum MiscellaneousInactiveTimeSetDefaultParameters
        {
            /// <summary>
            /// all is declared first with 255, but the next member is explicitly 1, so counting
            /// restarts there. Inactive_day_default_type is 1 and Inactive_time_default_type counts
            /// on to 2, leaving all far above both.
            /// </summary>
            all = 255,
            Inactive_day_default_type = 1,
            Inactive_time_default_type
        }
        /// <summary>
        /// RK_MISCELLANEOUS_INACTIVE_TIME_SET_PARAMETERS
        /// </summary>
        public enum MiscellaneousInactiveTimeSetParameters
        {
            /// <summary>
            /// Inactive_day_bitmap is 1. Each of the two slots then takes three consecutive values
            /// in the order enable, from, to: slot 1 uses 2 to 4 and slot 2 uses 5 to 7, so the
            /// enable value of slot n is 3n - 1.
            /// </summary>
            Inactive_day_bitmap = 1,
            Inactive_hour_enable_slot_1,
            Inactive_hour_from_slot_1,
            Inactive_hour_to_slot_1,
            Inactive_hour_enable_slot_2,
            Inactive_hour_from_slot_2,
            Inactive_hour_to_slot_2
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MAINBOARD_CURRENT_CONSUMPTION
        /// </summary>
        public enum MiscellaneousMainboardCurrentConsumption
        {
            mainboard_current_consumption = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MARKER_INFORMATION_INDEX
        /// </summary>
        public enum MiscellaneousMarkerInformationIndex
        {
            /// <summary>
            /// Index positions start at 0 with the MAC address, while
            /// MiscellaneousMarkerInformationParameters gives its mac_address the value 1, so the
            /// two types use different numbers for the address.
            /// </summary>
            Marker_mac_address = 0,
            Marker_function_bitmap,
            Function_1_signal_intensity,
            Function_2_signal_intensity,
            Function_3_signal_intensity
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MARKER_INFORMATION_PARAMETERS
        /// </summary>
        public enum MiscellaneousMarkerInformationParameters
        {
            /// <summary>
            /// Values 1 to 7: the address at 1, three function enables at 2 to 4, then three
            /// sensitivity settings at 5 to 7.
            /// </summary>
            mac_address = 1,
            function_1_enable,
            function_2_enable,
            function_3_enable,
            function_ds_signal_sensitivity,
            function_subzone_passage_enter_sensitivity,
            function_subzone_passage_exit_sensitivity
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MENU_PLACE_ID_GET
        /// </summary>
        public enum MiscellaneousMenuPlaceIdGet
        {
            menu_place_id = 1
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MISC_INFORMATION_INDEX
        /// </summary>
        public enum MiscellaneousMiscInformationIndex
        {
            Charge_stage = 1,
            Automatic_operation_start_automatically,
            Zone_get_next_active_zone,
            Zone_active_ZONE_TYPE_ALL,
            Program_next_active_time,
            Program_mow_time_required_ZONE_MAIN_FALSE,
            Program_mow_time_required_ZONE_A_FALSE,
            Program_mow_time_required_ZONE_B_FALSE,
            Program_mow_time_required_ZONE_MAIN_SUBZONE_1_FALSE,
            Program_mow_time_required_ZONE_MAIN_SUBZONE_2_FALSE,
            Program_mow_time_required_ZONE_MAIN_SUBZONE_3_FALSE,
            Program_mow_time_required_ZONE_MAIN_SUBZONE_4_FALSE,
            Zone_mow_time_zone_MAIN, Zone_mow_time_zone_A = 13,
            Zone_mow_time_zone_B,
            Zone_mow_time_zone_main_subzone_1,
            Zone_mow_time_zone_main_subzone_2,
            Zone_mow_time_zone_main_subzone_3,
            Zone_mow_time_zone_main_subzone_4,
            /// <summary>
            /// No initializer, so this counts on from Zone_mow_time_zone_A = 13, past the B zone
            /// and the four subzone entries, to 19.
            /// </summary>
            Automatic_operation_stop_reason
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MOW_CONFIGURATION_INDEX
        /// </summary>
        public enum MiscellaneousMowConfigurationIndex
        {
            /// <summary>
            /// The index and parameter forms give the same values 1 to 3 to their three members,
            /// but the spellings differ (Motor_RPM_max versus motor_rpm_max, Odometer_poles_number
            /// versus odometer_pole_number). A match by string name therefore fails even where the
            /// numbers line up.
            /// </summary>
            Motor_type = 1,
            Motor_RPM_max,
            Odometer_poles_number
        }
        /// <summary>
        /// RK_MISCELLANEOUS_MOW_CONFIGURATION_PARAMETERS
        /// </summary>
        public enum MiscellaneousMowConfigurationParameters
        {
            motor_type = 1,
            motor_rpm_max,
            odometer_pole_number
        }
        /// <summary>
        /// RK_MISCELLANEOUS_ROBOT_STATE_PARAMETERS
        /// </summary>
        public enum MiscellaneousRobotStateParameters
        {
            /// <summary>
            /// Thirteen members numbered 1 to 13 in order; for example system_mode is 9 and
            /// automatic_operation_time is 13.
            /// </summary>
            charge_source = 1,
            automatic_operation_during_edge,
            automatic_operation_during_scan,
            automatic_operation_during_ds_search,
            mow_motor_active,
            program_enable,
            anti_theft_enable,
            anti_theft_active,
            system_mode,
            one_time_setup_stage,
            battery_capacity_percent,
            program_next_depart_time,
            automatic_operation_time
        }
        /// <summary>
        /// RK_MISCELLANEOUS_ROM_MEMORY_PARTITION_CRC
        /// </summary>
        public enum MiscellaneousRomMemoryPartitionCrc
        {
            /// <summary>
            /// This enum and its ...Index twin are identical: crc_result is 1 and partition_index
            /// is 2.
            /// </summary>
            crc_result = 1,
            partition_index
        }
        /// <summary>
        /// RK_MISCELLANEOUS_ROM_MEMORY_PARTITION_CRC_INDEX
        /// </summary>
        public enum MiscellaneousRomMemoryPartitionCrcIndex
        {
            crc_result = 1,
            partition_index
        }
        /// <summary>
        /// RK_MISCELLANEOUS_TYPE
        /// </summary>
        public enum MiscellaneousType
        {
            /// <summary>
            /// The values are not contiguous, because explicit initializers re-anchor the count and
            /// leave 5, 6, 8, 20, 22, 24, 25, 31, 55, 58, 61 and 122 unnamed. Between anchors each
            /// member is one more than the one before: Ds_near_by = 1 gives Vb_on_off 2 up to
            /// mainboard_current_consumption 4, and zone_remove follows
            /// bluetooth_operation_mode_set = 9 as 10.
            /// </summary>
            Ds_near_by = 1,
            Vb_on_off,
            eeprom_param_id_number,
            mainboard_current_consumption,
            drive_configuration = 7,
            bluetooth_operation_mode_set = 9,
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
            /// <summary>
            /// Explicit 21 after marker_information (19) leaves 20 unnamed; the explicit 23 on the
            /// next line leaves 22 unnamed as well.
            /// </summary>
            bluetooth_final_test = 21,
            menu_main_menu_display = 23,
            bluetooth_robot_device_info = 26,
            bluetooth_robot_mac_address,
            connector_communication_keep_alive,
            eeprom_params_check_default,
            charge_disable,
            /// <summary>
            /// Explicit 32 after charge_disable (30) leaves 31 unnamed. The run that follows
            /// reaches get_wire_history_frequencies_table at 54.
            /// </summary>
            rom_memory_partition_crc = 32,
            menu_place_id_get,
            inactive_time_set,
            inactive_time_set_default,
            charge_test,
            bumper_fake_event,
            gsm_on_off,
            misc_information,
            coprocessor_set_baud_rate,
            coprocessor_set_wire_settings,
            coprocessor_get_wire_settings,
            coprocessor_get_wire_version,
            battery_shutdown_mode_enter,
            coprocessor_set_wire_signal_type,
            coprocessor_signal_type_control_on_off,
            coprocessor_set_periodic_wire_data_message,
            coprocessor_get_short_wire_data,
            coprocessor_get_all_wire_data,
            bluetooth_learn_remote_control,
            send_free_text,
            bit_stop_test,
            get_status,
            get_wire_history_frequencies_table,
            /// <summary>
            /// Explicit 56 skips 55 after get_wire_history_frequencies_table (54);
            /// power_suply_2_on_off then counts on to 57.
            /// </summary>
            coprocessor_wire_get_short_wire_data = 56,
            power_suply_2_on_off,
            /// <summary>
            /// Explicit 59, so 58 is unnamed and spiral_scan_mode becomes 60.
            /// </summary>
            audio_test = 59,
            spiral_scan_mode,
            /// <summary>
            /// Explicit 62 leaves 61 unnamed. The long run after it counts up by one to
            /// clear_calibrations at 121. One inserted member would push clear_calibrations to 122;
            /// two would make it 123, the same value as start_primeter_wire, and C# accepts
            /// duplicate enum values without error.
            /// </summary>
            weekly_program_set = 62,
            perform_kill_switch,
            turn_on_buzzer,
            gsm_uart_test,
            debug_enable,
            get_last_operation_data,
            system_economic_mode,
            robozone_set_signal_type,
            robozone_get_parameters,
            reset_sleep_counter,
            set_subzone_entry_point_distance,
            enable_disable_weekly_scheduler,
            reset_uart,
            development,
            coprocessor_sensors_mode_control,
            sd_card_manage,
            set_zone_area,
            Get_bit_results,
            Clear_ds_pairing_flag,
            battery_precent_back_to_deafult,
            set_intesity_per_zone,
            get_all_zone_area,
            get_ble_device_name,
            get_gsm_communication_time,
            disable_ds_voltage,
            disable_automatic_operation_stops,
            Learn_signal_type_without_charge,
            get_cal_state,
            Bluetooth_hardware_reset,
            bluetooth_get_parameters,
            ui_refresh_data,
            ui_get_flags,
            usb_reset,
            user_message,
            release_mutex,
            get_bit_state,
            end_bit_test,
            disable_ui_user_message,
            ui_update_scheduler,
            battery_change_address,
            battery_bms_reset,
            get_scheduler_data,
            increase_robot_operation_id,
            get_base_position,
            get_geofance_config,
            get_gsm_statistics,
            get_gsm_current_position,
            shunt_sensor_disable,
            get_gsm_parameters,
            get_robot_featuers,
            learn_distance_action,
            learn_distance_stage,
            change_gsm_state,
            connect_one_edge,
            clear_ui_masseges,
            gps_start_sampling,
            gps_jalvemex_reset,
            ds_pairing_perform,
            ui_calibration_data,
            clear_calibrations,
            /// <summary>
            /// Explicit 123 leaves 122 unnamed. gsm_power_on_off and set_gsm_bit follow as 124 and
            /// 125, the highest value in the type.
            /// </summary>
            start_primeter_wire = 123,
            gsm_power_on_off,
            set_gsm_bit
        }
        /// <summary>
        /// RK_MISCELLANEOUS_WEEKLY_PROGRAM_INDEX
        /// </summary>
        public enum MiscellaneousWeeklyProgramIndex
        {
            /// <summary>
            /// Starts at 1 with Program_inactive_day. C# names are case-sensitive, so it is a
            /// separate member from program_inactive_day, which is 5. In this type program_enable
            /// is 2 and program_inactive_legal is 4.
            /// </summary>
            Program_inactive_day = 1,
            program_enable,
            program_disable_reason,
            program_inactive_legal,
            program_inactive_day,
            program_inactive_hours_slot_1_enable,
            program_inactive_hours_slot_2_enable,
            program_inactive_hours_slot_1_from,
            program_inactive_hours_slot_1_to,
            program_inactive_hours_slot_2_from,
            program_inactive_hours_slot_2_to,
            program_mow_cycle_time_zone_main,
            program_mow_cycle_time_zone_a,
            program_mow_cycle_time_zone_b,
            program_zone_intensity_zone_main,
            program_zone_intensity_zone_a,
            program_zone_intensity_zone_b,
            program_zone_intensity_zone_main_subzone_1,
            program_zone_intensity_zone_main_subzone_2,
            program_zone_intensity_zone_main_subzone_3,
            program_zone_intensity_zone_main_subzone_4,
        }
        /// <summary>
        /// RK_MISCELLANEOUS_WEEKLY_PROGRAM_PARAMETER_ID
        /// </summary>
        public enum MiscellaneousWeeklyProgramParameterId
        {
            /// <summary>
            /// Same names as MiscellaneousWeeklyProgramIndex in a different order: program_enable
            /// is 1 and program_inactive_legal comes last at 20. A numeric cast from the index type
            /// therefore lands on another member; index value 2 (program_enable) reads here as
            /// program_disable_reason.
            /// </summary>
            program_enable = 1,
            program_disable_reason,
            /// <summary>
            /// From program_inactive_day onward through the subzone 4 intensity, each entry is
            /// exactly two below its namesake in the index type; for example
            /// program_mow_cycle_time_zone_main is 10 here and 12 there.
            /// </summary>
            program_inactive_day,
            program_inactive_hours_slot_1_enable,
            program_inactive_hours_slot_2_enable,
            program_inactive_hours_slot_1_from,
            program_inactive_hours_slot_1_to,
            program_inactive_hours_slot_2_from,
            program_inactive_hours_slot_2_to,
            program_mow_cycle_time_zone_main,
            program_mow_cycle_time_zone_a,
            program_mow_cycle_time_zone_b,
            program_zone_intensity_zone_main,
            program_zone_intensity_zone_a,
            program_zone_intensity_zone_b,
            program_zone_intensity_zone_main_subzone_1,
            program_zone_intensity_zone_main_subzone_2,
            program_zone_intensity_zone_main_subzone_3,
            program_zone_intensity_zone_main_subzone_4,
            program_inactive_legal,
        }
        /// <summary>
        /// RK_MISCELLANEOUS_WIRE_GET_CONFIGURATION
        /// </summary>
        public enum MiscellaneousWireGetConfiguration
        {
            /// <summary>
            /// Seventeen members numbered 1 to 17 with no gaps, from wire_analyzer_mode at 1 to
            /// watchdog_reset_cause at 17.
            /// </summary>
            wire_analyzer_mode = 1,
            wire_peak_time_count_min,
            wire_peak_time_count_max,
            wire_in_time_count_min,
            wire_in_time_count_max,
            wire_zero_time_count_min,
            wire_zero_time_count_max,
            wire_one_time_count_min,
            wire_one_time_count_max,
            wire_sequence_bit_valid,
            wire_sequence_in_bit_valid,
            wire_in_filter_count_max,
            wire_in_filter_count_valid,
            wire_unknown_count_max,
            wire_unknown_count,
            wire_correlation_score,
            watchdog_reset_cause
        }
        /// <summary>
        /// RK_MISCELLANEOUS_ZONES_INFORMATION_INDEX
        /// </summary>
        public enum MiscellaneousZonesInformationIndex
        {
            /// <summary>
            /// The index and parameter variants list the same 49 names in the same order starting
            /// at 1, so a numeric cast between them keeps the name. Groups follow the order main,
            /// a, b, then subzones 1 to 4: areas are 1 to 7, entrance marker ids 8 to 11, exit
            /// marker ids 12 to 15, ignore flags 16 to 19 and passage lengths 20 to 23.
            /// </summary>
            zone_main_area = 1,
            zone_a_area,
            zone_b_area,
            zone_main_subzone_1_area,
            zone_main_subzone_2_area,
            zone_main_subzone_3_area,
            zone_main_subzone_4_area,
            subzone_1_passage_entrance_marker_id,
            subzone_2_passage_entrance_marker_id,
            subzone_3_passage_entrance_marker_id,
            subzone_4_passage_entrance_marker_id,
            subzone_1_passage_exit_marker_id,
            subzone_2_passage_exit_marker_id,
            subzone_3_passage_exit_marker_id,
            subzone_4_passage_exit_marker_id,
            subzone_1_passage_entrance_marker_ignore,
            subzone_2_passage_entrance_marker_ignore,
            subzone_3_passage_entrance_marker_ignore,
            subzone_4_passage_entrance_marker_ignore,
            subzone_1_passage_length,
            subzone_2_passage_length,
            subzone_3_passage_length,
            subzone_4_passage_length,
            /// <summary>
            /// zone_main_subzone_number_max is 24. After it come seven area maxima (25 to 31),
            /// seven intensity maxima (32 to 38) and seven perimeter-island flags (39 to 45), each
            /// group in main, a, b, subzone 1 to 4 order, then four program and scan entries at 46
            /// to 49.
            /// </summary>
            zone_main_subzone_number_max,
            zone_main_area_max,
            zone_a_area_max,
            zone_b_area_max,
            zone_main_subzone_1_area_max,
            zone_main_subzone_2_area_max,
            zone_main_subzone_3_area_max,
            zone_main_subzone_4_area_max,
            zone_main_intensity_max,
            zone_a_intensity_max,
            zone_b_intensity_max,
            zone_main_subzone_1_intensity_max,
            zone_main_subzone_2_intensity_max,
            zone_main_subzone_3_intensity_max,
            zone_main_subzone_4_intensity_max,
            zone_main_perimeter_island_enable,
            zone_a_perimeter_island_enable,
            zone_b_perimeter_island_enable,
            zone_main_subzone_1_perimeter_island_enable,
            zone_main_subzone_2_perimeter_island_enable,
            zone_main_subzone_3_perimeter_island_enable,
            zone_main_subzone_4_perimeter_island_enable,
            program_interval_every_two_days_zone_area_max,
            program_zones_intensity,
            scan_in_motion_zones_performance,
            scan_in_motion_zones_enable
        }
        /// <summary>
        /// RK_MISCELLANEOUS_ZONES_INFORMATION_PARAMETERS
        /// </summary>
        public enum MiscellaneousZonesInformationParameters
        {
            /// <summary>
            /// Matches the zones-information index enum value for value, ending at
            /// scan_in_motion_zones_enable = 49.
            /// </summary>
            zone_main_area = 1,
            zone_a_area,
            zone_b_area,
            zone_main_subzone_1_area,
            zone_main_subzone_2_area,
            zone_main_subzone_3_area,
            zone_main_subzone_4_area,
            subzone_1_passage_entrance_marker_id,
            subzone_2_passage_entrance_marker_id,
            subzone_3_passage_entrance_marker_id,
            subzone_4_passage_entrance_marker_id,
            subzone_1_passage_exit_marker_id,
            subzone_2_passage_exit_marker_id,
            subzone_3_passage_exit_marker_id,
            subzone_4_passage_exit_marker_id,
            subzone_1_passage_entrance_marker_ignore,
            subzone_2_passage_entrance_marker_ignore,
            subzone_3_passage_entrance_marker_ignore,
            subzone_4_passage_entrance_marker_ignore,
            subzone_1_passage_length,
            subzone_2_passage_length,
            subzone_3_passage_length,
            subzone_4_passage_length,
            zone_main_subzone_number_max,
            zone_main_area_max,
            zone_a_area_max,
            zone_b_area_max,
            zone_main_subzone_1_area_max,
            zone_main_subzone_2_area_max,
            zone_main_subzone_3_area_max,
            zone_main_subzone_4_area_max,
            zone_main_intensity_max,
            zone_a_intensity_max,
            zone_b_intensity_max,
            zone_main_subzone_1_intensity_max,
            zone_main_subzone_2_intensity_max,
            zone_main_subzone_3_intensity_max,
            zone_main_subzone_4_intensity_max,
            zone_main_perimeter_island_enable,
            zone_a_perimeter_island_enable,
            zone_b_perimeter_island_enable,
            zone_main_subzone_1_perimeter_island_enable,
            zone_main_subzone_2_perimeter_island_enable,
            zone_main_subzone_3_perimeter_island_enable,
            zone_main_subzone_4_perimeter_island_enable,
            program_interval_every_two_days_zone_area_max,
            program_zones_intensity,
            scan_in_motion_zones_performance,
            scan_in_motion_zones_enable
        }
        /// <summary>
        /// RK_OPERATION_EVENTS_LOG_COLUMNS
        /// </summary>
        public enum OperationEventsLogColumns
        {
            /// <summary>
            /// Eight zero-based positions, from index at 0 to operation_zone at 7.
            /// </summary>
            index = 0,
            operation_date,
            operation_day_count,
            operation_time,
            operation_stop_reason,
            operation_count,
            operation_type,
            operation_zone
        }
        /// <summary>
        /// RK_ROBOT_CALIBRATION
        /// </summary>
        public enum RobotCalibration
        {
            /// <summary>
            /// Wire, Bumper and Tilt take 1 to 3. Mowing_deck_height jumps to 19, so 0 and 4
            /// through 18 have no name.
            /// </summary>
            Wire = 1,
            Bumper,
            Tilt,
            Mowing_deck_height = 19
        }
        /// <summary>
        /// RK_ROBOT_CONFIGURATION_PARAMETERS
        /// </summary>
        public enum RobotConfigurationParameters
        {
            /// <summary>
            /// The first member has no initializer, so numbering starts at 0: family_type is 0 and
            /// UIHardwareVersion is 12. RobotconfigurationIndex starts at 1 instead, so shared
            /// names differ in value; Software_test_id is 6 here and 5 there.
            /// </summary>
            family_type,
            robot_configuration_id,
            software_version_release_id,
            mainboard_version,
            Model_id,
            Brand_id,
            Software_test_id,
            Monitor_release_id,
            Monitor_test_id,
            BLE_software_id,
            UI_software_id,
            Wire_signal_type,
            UIHardwareVersion
        }
        /// <summary>
        /// RK_ROBOTCONFIGURATION_INDEX
        /// </summary>
        public enum RobotconfigurationIndex
        {
            /// <summary>
            /// Six members at 1 to 6. Mainboard_version is 6 here, while mainboard_version in
            /// RobotConfigurationParameters is 3.
            /// </summary>
            Robot_type = 1,
            Software_configuration_id,
            Robot_configuration,
            Software_release_id,
            Software_test_id,
            Mainboard_version
        }
        /// <summary>
        /// RK_SLEEP_TYPE
        /// </summary>
        public enum SleepType
        {
            /// <summary>
            /// normal is 0 and deep_sleep is 2; 1 has no name.
            /// </summary>
            normal = 0,
            deep_sleep = 2
        }
        /// <summary>
        /// API_SUB_ZONE_PARAMETERS
        /// </summary>
        public enum SubZoneParameters
        {
            /// <summary>
            /// Zero-based although the names count from 1: Zone_subzone_1 is 0 and Zone_subzone_4
            /// is 3, so the value is the subzone number minus one.
            /// </summary>
            Zone_subzone_1 = 0,
            Zone_subzone_2,
            Zone_subzone_3,
            Zone_subzone_4
        }
        /// <summary>
        /// RK_TELEMETRY_INDEX
        /// </summary>
        public enum TelemetryIndex
        {
            /// <summary>
            /// DescriptionAttribute from System.ComponentModel attaches the text "Lift State" to
            /// this member for lookup through reflection. It is the only member in the file with
            /// one, so the same lookup on any other member finds no attribute.
            /// </summary>
            [Description("Lift State")]
            lift_state = 0,
            lift_reading_front_left,
            lift_reading_front_right,
            lift_reading_rear_right,
            remote_control_buttons,
            robot_buttons,
            software_configuration,
            software_version_id,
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
            mow_current,
            mow_overcurrent,
            accelerometer_x_reading,
            accelerometer_y_reading,
            accelerometer_z_reading,
            Wire_state,
            wire_left_amplitude,
            wire_right_amplitude,
            wire_left_gain,
            wire_right_gain,
            wire_signal_detect,
            wire_left_in_out_count,
            wire_right_in_out_count,
            robot_heading_direction,
            /// <summary>
            /// The explicit 32 equals what counting would give after robot_heading_direction (31),
            /// so it fixes the value without leaving a gap. Inserting a member above it would give
            /// two members the value 32, which C# accepts without error.
            /// </summary>
            robot_drive_distance = 32,
            drive_left_odometer_ticks,
            drive_right_odometer_ticks,
            battery_voltage,
            battery_current,
            battery_state,
            charge_voltage,
            charge_current,
            charge_pwm,
            charge_stage,
            tilt_state,
            tilt_angle_vertical,
            tilt_angle_horizontal,
            slope_state,
            system_switch_on_off,
            mainboard_temperature,
            bumper_state,
            drive_left_direction,
            drive_right_direction,
            system_switch_voltage,
            system_time,
            wire_left_agc_voltage,
            wire_right_agc_voltage,
            software_version_test_id,
            coprocessor_software_version,
            coprocessor_software_version_test_id,
            get_robot_current_rtc_time,
            get_robot_current_date,
            model_id,
            robot_bluetooth_software_version,
            wire_left_linear_amplitude,
            wire_right_linear_amplitude,
            wire_left_frequency_magnitude,
            wire_right_frequency_magnitude,
            wire_left_double_frequency_magnitude,
            wire_right_double_frequency_magnitude,
            wire_left_phase_shift,
            wire_right_phase_shift,
            wire_left_unfiltered_gain,
            wire_right_unfiltered_gain,
            bumper_x_reading,
            bumper_y_reading,
            bumper_z_reading,
            rear_wire_state,
            rear_wire_left_amplitude,
            rear_wire_right_amplitude,
            rear_wire_left_linear_amplitude,
            rear_wire_right_linear_amplitude,
            rear_wire_left_gain,
            rear_wire_right_gain,
            rear_wire_signal_detect,
            rear_wire_left_count,
            rear_wire_right_count,
            rear_wire_left_frequency_magnitude,
            rear_wire_right_frequency_magnitude,
            rear_wire_left_double_frequency_magnitude,
            rear_wire_right_double_frequency_magnitude,
            rear_wire_left_phase_shift,
            rear_wire_right_phase_shift,
            mow_left_direction,
            mow_right_direction,
            mow_left_measured_rpm,
            mow_right_measured_rpm,
            front_wheel_odometer_ticks,
            mow_temperature_right,
            mow_right_termistor_disconnected,
            lift_press_state,
            battery_capacity,
            battery_percent,
            /// <summary>
            /// Appended after battery_percent, so the rear-left lift reading is 101, far from the
            /// other three lift readings at 1 to 3. Moving it next to them would renumber every
            /// member in between.
            /// </summary>
            lift_reading_rear_left,
            battery_max_error,
            battery_working_soc,
            battery_working_capacity,
            battery_temperature,
            skill_end_status,
            battery_door_close,
            ui_cover_close,
            bamper_assembled,
            mowing_deck_height,
            ds_rssi_level,
            marker_rssi_level,
            controller_bootloader_version,
            ui_bootloader_version,
            system_disable_device_active,
            total_mow_time,
            battery_cell_1_voltage,
            battery_cell_2_voltage,
            battery_cell_3_voltage,
            battery_cell_4_voltage,
            battery_cell_5_voltage,
            software_version_test_id_short,
            coprocessor_software_version_test_id_short,
            Charge_current_ic,
            Battery_cell_max_diff,
            Battery_operation_status_XSDG,
            Battery_operation_status_XCHG,
            System_mode,
            Wire_sensors_mode,
            Charge_problem_reason,
            mow_left_pwm,
            mow_left_current,
            mow_left_overcurrent,
            mow_left_temp,
            num_of_mow_motor,
            /// <summary>
            /// From here the entries alternate battery 1 then battery 2 for each quantity; for
            /// example battery_1_volt is 136 and battery_2_volt is 137.
            /// </summary>
            battery_1_volt,
            battery_2_volt,
            battery_1_current,
            battery_2_current,
            battery_1_capacity,
            battery_2_capacity,
            battery_1_percent,
            battery_2_percent,
            battery_1_max_error,
            battery_2_max_error,
            battery_1_wsoc,
            battery_2_wsoc,
            battery_1_w_capacity,
            battery_2_w_capacity,
            battery_1_temperature,
            battery_2_temperature,
            battery_2_cell_1_voltage,
            battery_2_cell_2_voltage,
            battery_2_cell_3_voltage,
            battery_2_cell_4_voltage,
            battery_2_cell_5_voltage,
            battery_1_operation_status_xsdg,
            battery_2_operation_status_xsdg,
            battery_1_operation_status_xchg,
            battery_2_operation_status_xchg,
            battery_type,
            battery_type_validation,
            last_sleep_exit_reason,
            ui_hardware_version,
            ui_software_version,
            analog_mowing_deck_height,
            bumper_interlock,
            /// <summary>
            /// Last member, at 168, so the type spans 169 consecutive values from lift_state at 0
            /// with no gaps.
            /// </summary>
            gsm_task_gsm_test_state
        }
        /// <summary>
        /// RK_UART_RX_SOURCE_TYPE
        /// </summary>
        public enum UARTRxSourceType
        {
            /// <summary>
            /// Source_connector is 0, the default of the type, and Bluetooth_connector counts on to
            /// 1.
            /// </summary>
            Source_connector = 0,
            Bluetooth_connector
        }
        /// <summary>
        /// RK_USER_MESSAGE_PARAMETERS
        /// </summary>
        public enum UserMessageParameters
        {
            /// <summary>
            /// Zero-based: text_message_type is 0, up to system_failure_id at 3.
            /// </summary>
            text_message_type = 0,
            text_message_id,
            system_operation_stop_reason,
            system_failure_id
        }
        /// <summary>
        /// RK_USER_MESSAGE_TEXT_MESSAGE_TYPE_BITMAP
        /// </summary>
        public enum UserMessageTextMessageTypeBitmap
        {
            /// <summary>
            /// The values are powers of two (failure_message counts on to 2), so they can be
            /// combined with bitwise OR: text_message | operation_stop_reason is 5. The type has no
            /// Flags attribute, so ToString on a combination such as 3 prints the number rather
            /// than the member names.
            /// </summary>
            text_message = 1,
            failure_message,
            operation_stop_reason = 4
        }
    }
}
