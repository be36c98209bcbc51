namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        /// <summary>
        /// EEPROM parameter ids of the RT robot that these files name, in code or by name in the
        /// user settings. Members that the RX or RK robot also has keep the id they have there. The
        /// ids of the others are not in these files: they sit from 309 on, and each log field
        /// keeps ten ids for its ten log slots.
        /// </summary>
        public enum EepromParameterId
        {
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1 = 13,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP = 55,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM = 140,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY = 148,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY = 155,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1 = 162,
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM = 164,
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO = 166,
            API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT = 185,
            API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK = 188,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID = 287,
            API_EEPROM_PARAM_ID_ENABLE_GSM = 305,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE = 307,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE,
            API_EEPROM_PARAM_ID_PROGRAM_AREA_ID,
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_DAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_CYCLE_NUMBER_REQUIRED_SUNDAY,
            API_EEPROM_PARAM_ID_INACTIVE_ENABLE_1,
            API_EEPROM_PARAM_ID_INACTIVE_FROM_1,
            API_EEPROM_PARAM_ID_INACTIVE_TO_1,
            API_EEPROM_PARAM_ID_TURBO_MODE,
            API_EEPROM_PARAM_ID_PROGRAM_SCHEDULE_ENABLE,
            API_EEPROM_PARAM_ID_MOW_CYCLES_MTWT,
            API_EEPROM_PARAM_ID_MOW_CYCLES_FSSM,
            API_EEPROM_PARAM_ID_MOW_CYCLES_SUN,
            API_EEPROM_PARAM_ID_MOW_CYCLES_MON,
            API_EEPROM_PARAM_ID_MOW_CYCLES_TUE,
            API_EEPROM_PARAM_ID_MOW_CYCLES_WED,
            API_EEPROM_PARAM_ID_MOW_CYCLES_THU,
            API_EEPROM_PARAM_ID_ACTIVE_DAYS,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME_DATE_DAY = 340,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_RUNTIME = 350,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STARTTIME = 360,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_MOWTIME = 370,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ALARM = 380,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_STOP_REASON = 390,
            API_EEPROM_PARAM_ID_OPERATION_EVEN_LOG_ACTIVE_ZONE = 400,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_DATE_DAY = 410,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_RUNTIME = 420,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_TOTAL_RUNTIME = 430,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_STARTTIME = 440,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_LOG_CHARGETIME = 450,
        }

        /// <summary>
        /// EEPROM string ids that AnalyzeIncomingEepromStringGetMessage reads, numbered as the RK
        /// robot numbers them; 15 holds the modem id.
        /// </summary>
        public enum EepromStringId
        {
            API_EEPROM_STRING_ID_DUMMY = 0,
            API_EEPROM_STRING_ID_MAINBOARD_VERSION_NAME,
            API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER,
            API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER,
            API_EEPROM_STRING_ID_GSM_IMEI = 15,
        }

        /// <summary>
        /// Miscellaneous message types, numbered as the RX robot numbers the same types, else as
        /// the RK robot does. The last operations and ROM check requests are answered under the
        /// previous operation buffer and partition CRC types, so each pair shares one number;
        /// rt_telemetry_enable is the debug enable, sent as on the RK robot. The numbers of
        /// set_lawn_options and Program_schedule_enable are not in these files.
        /// </summary>
        public enum MiscellaneousType
        {
            eeprom_param_id_number = 3,
            mainboard_current_consumption,
            battery_current_calibration,
            mow_configuration,
            drive_configuration,
            bluetooth_mainboard_serial_number = 15,
            bluetooth_device_name,
            bluetooth_test,
            bluetooth_final_test = 21,
            battery_current,
            bluetooth_robot_mac_address = 27,
            eeprom_params_check_default = 29,
            rom_memory_partition_crc = 32,
            rom_memory_check = rom_memory_partition_crc,
            get_wire_settings = 42,
            get_wire_version,
            send_free_text = 51,
            get_wire_history_frequencies_table = 54,
            bit_dump_output_array = 62,
            gsm_uart_test = 65,
            rt_telemetry_enable,
            get_last_operations_data,
            get_prev_operation_buffer = get_last_operations_data,
            reset_sleep_counter = 72,
            get_cal_state = 89,
            get_gsm_parameters = 110,
            set_lawn_options = 126,
            Program_schedule_enable,
        }

        /// <summary>
        /// Telemetry slots in the order AnalyzeIncomingTelemetryMessage fills them.
        /// </summary>
        public enum API_MSG_ID_TELEMETRY_INDEX_ENUM
        {
            ACK_CSP_INIT_FLAGS = 0,
            ACK_EXT_INIT_FLAGS,
            ACK_CONFIG_FLAGS,
            ACK_SOFT_VERSION_ID,
            ACK_HW_VERSION_ID,
            ACK_DRIVE_PWM_LEFT,
            ACK_DRIVE_PWM_RIGHT,
            ACK_DRIVE_CURRENT_LEFT,
            ACK_DRIVE_CURRENT_RIGHT,
            ACK_DRIVE_SPEED_LEFT,
            ACK_DRIVE_SPEED_RIGHT,
            ACK_DRIVE_BRAKE_INFO_LEFT,
            ACK_DRIVE_BRAKE_INFO_RIGHT,
            ACK_MOW_PWM,
            ACK_MOW_CURRENT,
            ACK_MOW_OVERLOAD_CURRENT,
            ACK_ACCELEROMETER_X,
            ACK_ACCELEROMETER_Y,
            ACK_ACCELEROMETER_Z,
            ACK_WIRE_STATE,
            ACK_WIRE_LEFT_AMPLITUDE,
            ACK_WIRE_RIGHT_AMPLITUDE,
            ACK_WIRE_GAIN_LEFT,
            ACK_WIRE_GAIN_RIGHT,
            ACK_WIRE_SIGNAL_DETECT,
            ACK_WIRE_LEFT_IN_COUNT,
            ACK_WIRE_RIGHT_IN_COUNT,
            ACK_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION,
            ACK_DRIVE_ODOMETER_WHEEL_CIRCLE,
            ACK_DRIVE_ODOMETER_LEFT_COUNT,
            ACK_DRIVE_ODOMETER_RIGHT_COUNT,
            ACK_BATTERY_VOLT,
            ACK_BATTERY_CURRENT,
            ACK_BATTERY_STATE,
            ACK_CHARGE_VOLT,
            ACK_CHARGE_CURRENT,
            ACK_CHARGE_PWM,
            ACK_CHARGE_STAGE,
            ACK_TILT_STATE,
            ACK_TILT_ANGLE_VERTICAL,
            ACK_TILT_ANGLE_HORIZONTAL,
            ACK_SLOPE_STATE,
            ACK_DOCKING_STATE,
            ACK_MAINBOARD_TEMPERATURE,
            ACK_BUMBER_SENSOR,
            ACK_MOTOR_DIR_LEFT,
            ACK_MOTOR_DIR_RIGHT,
            ACK_SYSTEM_TIME,
            ACK_WIRE_LEFT_LEVEL,
            ACK_WIRE_RIGHT_LEVEL,
            ACK_SOFTWARE_VERSIONE_TEST_ID,
            ACK_STATUS_FLAGS,
            ACK_EVENT_TIME_STAMP,
            ACK_COPROCESSOR_VERSION_ID,
            ACK_COPROCESSOR_SOFTWARE_VERSIONE_TEST_ID,
            ACK_ROBOT_CURRENT_TIME,
            ACK_ROBOT_CURRENT_DATE,
            ACK_ROBOT_MODEL_ID,
            ACK_BLE_SOFT_VERSION_ID,
            ACK_WIRE_LEFT_LINEAR_AMPLITUDE,
            ACK_WIRE_RIGHT_LINEAR_AMPLITUDE,
            ACK_WIRE_LEFT_FREQUENCY_MAGNITUDE,
            ACK_WIRE_RIGHT_FREQUENCY_MAGNITUDE,
            ACK_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE,
            ACK_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE,
            ACK_WIRE_LEFT_PHASE_SHIFT,
            ACK_WIRE_RIGHT_PHASE_SHIFT,
            ACK_ODOMETER_FRONT_TICKS,
            ACK_SKILL_END_STATUS,
            ACK_BATT_PERCENT,
            ACK_SYSTEM_MODE,
            ACK_GSM_RSSI,
            ACK_BRAND_ID,
        }

        /// <summary>
        /// The EEPROM parameters that are user settings; the RT user settings are read by name.
        /// </summary>
        public enum UserSettingEepromNames
        {
        }

        /// <summary>
        /// Calibrations reported by get_cal_state, numbered as on the RK robot.
        /// </summary>
        public enum RobotCalibration
        {
            Wire = 1,
            Tilt = 3,
        }
    }
}
