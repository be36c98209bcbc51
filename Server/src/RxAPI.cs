/*
 * Specialises the shared robot API for the RX robot type. Its enums give the numeric ids used on
 * the wire and the slot indexes in RobotResponse. The constructor builds every response list sized
 * to those enums and rebuilds the shared GlobalVariables lookup dictionaries. The Analyze methods
 * decode incoming packets at fixed byte offsets into those slots and copy a few values into
 * GlobalVariables.Robot_info, while the send methods build byte payloads, pass them through
 * RobotPreparePacketToSend and RobotPacketSend, and can wait on an AutoResetEvent for the reply.
 * The schedule and log methods read EEPROM values already cached in RobotResponse.EepromParameter
 * by adding day or slot offsets to enum members, and write changes back through Update_eeprom; a
 * BIT reply is only handled after RobotSendBIT has set Current_bit.
 */
using Infra;
using Infra.General_Classes;
using Infra.RobotObjects;
using Infra.Testing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Server
{
    /// <summary>
    /// Keeps no decoded data in fields of its own. RobotResponse, Current_bit, Update_eeprom and
    /// the packet helpers are inherited, and this class supplies only the RX-specific ids, offsets,
    /// payload layouts and decoding rules that fill them.
    /// </summary>
    public class RxAPI : RobotAPI
    {
        /// <summary>
        /// all_parameters = 0xFF makes Init_parameters build 256 A2D slots. Indexes 14 to 254 get
        /// empty names.
        /// </summary>
        public enum A2dIndex
        {
            /// <summary>
            /// Members run from 0 to 13 in declaration order. Each value is both the slot in
            /// RobotResponse.A2D.Values and the number stored under the member's name in
            /// Analog_data_dictionary.
            /// </summary>
            mainboard_version,
            drive_motor_2_current,
            mainboard_temperature,
            mow_motor_current,
            system_disable_device,
            lift,
            wire_amplitude,
            system_current_low,
            charge_current,
            robot_button_stop,
            battery_volt,
            wire_gain,
            drive_motor_1_current,
            charge_volt,
            /// <summary>
            /// Because this member is defined, Init_parameters names slot 255 "all_parameters" and
            /// adds it to Analog_data_dictionary with value 255, unlike the unnamed slots just
            /// before it.
            /// </summary>
            all_parameters = 0xFF
        }

        /// <summary>
        /// Message ids passed to RobotPreparePacketToSend. This class sends Bit, Mow_motor and
        /// drive_motor itself, and Get_api_messages_names turns the whole set into an id-to-name
        /// map. The values run without gaps from 1 to 0x22 (34), so the lower-case members are ids
        /// in exactly the same way as the capitalised ones.
        /// </summary>
        public enum ApiMessageId
        {
            A2d = 1,
            Telemetry = 2,
            Bit = 3,
            Acknowledge = 4,
            Dummy = 5,
            Eeprom_param_get = 6,
            Eeprom_param_set = 7,
            Factory_default = 8,
            Eeprom_string_get = 9,
            Menu_place_set = 0x0A,
            Fake_button_press = 0x0B,
            Eeprom_param_get_default = 0x0C,
            Final_test_enable = 0x0D,
            Reset = 0x0E,
            Robot_configuration = 0x0F,
            Sleep = 0x10,
            Charge_prepare = 0x11,
            Charge_exit = 0x12,
            Mow_motor = 0x13,
            Drive_navigation = 0x14,
            Automatic_operation = 0x15,
            Miscellaneous = 0x16,
            eeprom_string_set = 0x17,
            drive_motor = 0x18,
            eeprom_params_get = 0x19,
            remote_control = 0x1A,
            user_message = 0x1B,
            special_information = 0x1C,
            external_data = 0x1D,
            eeprom_default_params_get = 0x1E,
            eeprom_params_set = 0x1F,
            eeprom_params_get_1 = 0x20,
            robot_operation_information_get = 0x21,
            rom_memory_test = 0x22
        }
        
        public enum AutomaticOperationMode
        {
            automatic_operation_edge = 1,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point,
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test
        }

        public enum AutomaticOperationZone
        {
            automatic_operation_zone_main,
            automatic_operation_zone_a,
            automatic_operation_zone_b,
            automatic_operation_zone_main_subzone_1,
            automatic_operation_zone_main_subzone_2,
            automatic_operation_zone_main_subzone_3,
            automatic_operation_zone_main_subzone_4,
            automatic_operation_zone_current = 0xFF
        }

        /// <summary>
        /// Positions are column indexes into the table built from
        /// battery_run_time_log_table_columns. Get_battery_run_time_log_table writes each cell by
        /// these indexes, so the six members must stay in the same order as those six names.
        /// </summary>
        public enum BatteryRunTimeLogColumns
        {
            index,
            date,
            day_count,
            time,
            battery_voltage,
            operation_time_minutes
        }

        public enum BitFailureType
        {
            system,
            wire,
            lift,
            bumper,
            mow,
            drive,
            tilt,
            battery
        }

        /// <summary>
        /// Values 0 to 23 are the BIT ids matched against Bitid in DataStore.BITList, and the
        /// member names are what Get_bit_test_id and the string overload of RobotSendBIT parse.
        /// Renaming a member breaks callers that pass the old name, and renumbering one makes the
        /// same name select a different test.
        /// </summary>
        public enum BitNormalType
        {
            none,         
            calibrate_wire,
            calibrate_lift,
            calibrate_bumper,
            calibrate_battery_volt,
            calibrate_tilt,
            test_drive,
            test_mow,
            test_bumper,
            test_tilt,
            test_lift,
            test_cover_closed,
            test_wire,
            test_general,
            test_button,
            test_battery,
            test_gsm_email,
            test_ui,
            test_gsm_http,
            test_bluetooth,
            gsm_activate,
            test_wire_analyzer,
            test_charge,
            calibrate_drive
        }
        /// <summary>
        /// Only normal (1) makes RobotSendBIT clear the stored test and send a parameter count with
        /// parameter words. failure and final_test send just the type byte and the test number.
        /// </summary>
        public enum BitType
        {
            normal = 1,
            failure,
            final_test
        }

        public enum DriveCommandIdType
        {
            drive_command_id_stop = 1,
            drive_command_id_forward,
            drive_command_id_backward,
            drive_command_id_left,
            drive_command_id_right,
            drive_command_id_curve
        }

        /// <summary>
        /// Members have no explicit values, so each member's position is its parameter id on the
        /// robot. Inserting, removing or reordering a member shifts every id after it. The log
        /// readers and the schedule code also add day or slot offsets to the _1 and _SUNDAY
        /// members, so each numbered block must stay contiguous and in order.
        /// </summary>
        public enum EepromParameterId
        {
            /// <summary>
            /// Id 0. The members run without gaps up to API_EEPROM_PARAM_ID_ENABLE_CFP_DETECTION at
            /// 387, so the list Init_parameters builds has 388 entries, and every entry gets a real
            /// member name.
            /// </summary>
            API_EEPROM_PARAM_ID_DUMMY,
            API_EEPROM_PARAM_ID_ON_OFF_1,
            API_EEPROM_PARAM_ID_DRIVE_CONFIGURATION,
            API_EEPROM_PARAM_ID_ENABLE_SD_CARD,
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_X,
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Y,
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Z,
            API_EEPROM_PARAM_ID_ENABLE_BLUETOOTH,
            API_EEPROM_PARAM_ID_BUMPER_FRONT_DETECT_DRIVE_MOTOR_CURRENT,
            API_EEPROM_PARAM_ID_BUMPER_SIDE_DETECT_DRIVE_MOTOR_CURRENT,
            API_EEPROM_PARAM_ID_BUMPER_DETECT_TIME,
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_METER_ZONE_MAIN,
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_FEET_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_USER_ZONE_MAIN,
            API_EEPROM_PARAM_ID_DS_SEARCH_BATTERY_VOLT_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ZONE_ACTIVE,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ON_OFF_2,
            API_EEPROM_PARAM_ID_ON_OFF_3,
            API_EEPROM_PARAM_ID_ON_OFF_4,
            API_EEPROM_PARAM_ID_CHARGER_CURRENT_SUPPLY_ZONE_MAIN,
            API_EEPROM_PARAM_ID_EDGE_TERMINATE_TYPE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_LEFT,
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_RIGHT,
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_LEARN_ZONE_MAIN,
            API_EEPROM_PARAM_ID_WIRE_AMPLITUDE_VALID_MIN,
            API_EEPROM_PARAM_ID_WIRE_AMPLITUDE_VALID_MAX,
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_LEFT,
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_RIGHT,
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MAX,
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MIN,
            API_EEPROM_PARAM_ID_WIRE_GAIN_OFFSET,
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_GAIN,
            /// <summary>
            /// Id 55. Both debug-bitmap overrides always use this id, whatever parameter id the
            /// caller passes.
            /// </summary>
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP,
            API_EEPROM_PARAM_ID_MOW_OFF_CURRENT,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_AMPLITUDE_MAX,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_EXTERNAL_DS_PASSAGE_DISTANCE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_DS_SIGNAL_DETECT_DISTANCE,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ACQUISITION_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_WIRE_ACQUISITION_CLIFF_FALL_PROTECT,
            API_EEPROM_PARAM_ID_BUMPER_DETECT_DRIVE_MOTOR_CURRENT_CHANGE_CURRENT,
            API_EEPROM_PARAM_ID_BUMPER_DETECT_DRIVE_MOTOR_CURRENT_CHANGE_TIME,
            API_EEPROM_PARAM_ID_USER_MSG_ID,
            API_EEPROM_PARAM_ID_SYSTEM_FAILURE_ID,
            /// <summary>
            /// Five blocks of ten follow here, in the order date, day count, minutes, volt and
            /// time. The log reader and the eraser add the slot number 0 to 9 to each block's _1
            /// member, so every block must stay ten contiguous ids in this order.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_2,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_3,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_4,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_5,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_6,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_7,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_8,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_9,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_10,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_2,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_3,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_4,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_5,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_6,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_7,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_8,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_9,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_10,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_2,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_3,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_4,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_5,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_6,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_7,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_8,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_9,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_10,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_2,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_3,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_4,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_5,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_6,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_7,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_8,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_9,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_10,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_2,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_3,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_4,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_5,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_6,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_7,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_8,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_9,
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_10,
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_ROBOT_OPERATION,
            API_EEPROM_PARAM_ID_ROBOT_OPERATION_CYCLE_ID,
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_CURRENT,
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_TIME,
            API_EEPROM_PARAM_ID_MOW_CONFIGURATION,
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_CURRENT,
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_TIME,
            API_EEPROM_PARAM_ID_MOW_MOTOR_STOP_TIME_SAFETY_SENSOR,
            API_EEPROM_PARAM_ID_ENABLE_MOW,
            /// <summary>
            /// Id 140, the schedule on/off flag. Get_lawn_options_alternative_info reads it as a
            /// bool, and Send_lawn_options_info writes it only when it differs from the cache.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM,
            /// <summary>
            /// Three weekly blocks start here, each Sunday first: departure times at 141 to 147,
            /// time required at 148 to 154, and active zone at 155 to 161. With Wednesday as day 3,
            /// the schedule code reads ids 144, 151 and 158.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SUNDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_INACTIVE_HOUR_1,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_INACTIVE_HOUR_2,
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_HOUR_1_FROM,
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_HOUR_2_FROM,
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_HOUR_1_TO,
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_HOUR_2_TO,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_REAL_TIME_CLOCK,
            API_EEPROM_PARAM_ID_FIRST_OPERATION_DATE,
            API_EEPROM_PARAM_ID_DATE,
            API_EEPROM_PARAM_ID_DAY_COUNT,
            API_EEPROM_PARAM_ID_LIFT_DETECT_TIME,
            API_EEPROM_PARAM_ID_LIFT_DETECT_TRESHOLD,
            API_EEPROM_PARAM_ID_MOBILE_DEVICE_APP_IN_USE,
            API_EEPROM_PARAM_ID_PROGRAM_DS_DEPART_TEMPERATURE_MIN,
            API_EEPROM_PARAM_ID_ENABLE_DS_DEPART_TEMPERATURE_MIN,
            API_EEPROM_PARAM_ID_ROBOT_WORK_TIME_TOTAL,
            API_EEPROM_PARAM_ID_BATTERY_CYCLE_NUMBER,
            API_EEPROM_PARAM_ID_ENABLE_DEMO,
            API_EEPROM_PARAM_ID_ENABLE_AUDIO,
            API_EEPROM_PARAM_ID_SOFTWARE_VERSION,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TURBO_ENABLE,
            API_EEPROM_PARAM_ID_BATTERY_VOLT_CALIBRATION,
            API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT,
            API_EEPROM_PARAM_ID_ANTI_THEFT_DETECT,
            API_EEPROM_PARAM_ID_ANTI_THEFT_SECURITY_LEVEL,
            API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK,
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_TEST_PERFORM,
            /// <summary>
            /// The stop-event blocks start here. The id of each block's _1 member comes only from
            /// its position, so adding a member anywhere above this point shifts all seven blocks
            /// together with the ids the log reader adds its slot numbers to.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_10,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_2,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_3,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_4,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_5,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_6,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_7,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_8,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_9,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_10,
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_MAX,
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_SCAN_MOW_OVERCURRENT_FORWARD_MOVEMENT_SPEED,
            API_EEPROM_PARAM_ID_ENABLE_EXTERNAL_DS_ZONE_MAIN,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_THRESHOLD,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_TIME,
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_BOARD_CONNECTOR_OK_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_SCAN_BACK_FROM_WIRE,
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ENABLE_SCAN_NARROW_PASSAGE,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4,
            API_EEPROM_PARAM_ID_ENABLE_MOVEMENT_SPEED_SLOW_NEAR_WIRE,
            API_EEPROM_PARAM_ID_ENABLE_SCAN_IN_MOTION_TURN,
            API_EEPROM_PARAM_ID_ENABLE_EDGE_RESCUE_STUCK_ON_WIRE,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID,
            API_EEPROM_PARAM_ID_WIRE_PHASE_DETECTION_WIDTH,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_SEARCH_RANGE,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_1_PHASE_SHIFT,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_2_PHASE_SHIFT,
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_3_PHASE_SHIFT,
            API_EEPROM_PARAM_ID_LIFT_CONFIGURATION,
            API_EEPROM_PARAM_ID_ENABLE_TILT_SENSOR,
            /// <summary>
            /// Id 295. The per-day enable flags at 295 to 301 are the fourth block that the
            /// schedule code offsets by day, so Wednesday as 3 reads id 298.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SUNDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_MONDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_TUESDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_WEDNESDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_THURSDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_FRIDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SATURDAY,
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_NUMBER,
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_WAIT_TIME,
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE,
            API_EEPROM_PARAM_ID_ENABLE_GSM,
            API_EEPROM_PARAM_ID_GSM_MSG_ROBOT_OPERATION_DATA_MODE,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE,
            API_EEPROM_PARAM_ID_ENABLE_GSM_SERVICE_EMAIL,
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_TIME_SAFETY_SENSOR,
            API_EEPROM_PARAM_ID_ENABLE_SLIPPAGE,
            API_EEPROM_PARAM_ID_ENABLE_BUMPER,
            API_EEPROM_PARAM_ID_ENABLE_WIRE,
            API_EEPROM_PARAM_ID_Z_SLIPPAGE_THRESHOLD,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_STDEV_FILTER,
            API_EEPROM_PARAM_ID_Y_SLIPPAGE_THRESHOLD,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_DIFF_FILTER,
            API_EEPROM_PARAM_ID_SLIPPAGE_ACCELEROMETER_FILTER,
            API_EEPROM_PARAM_ID_SLIPPAGE_ACCELEROMETER_REFERENCE_TIME,
            API_EEPROM_PARAM_ID_ENABLE_LIFT_SENSOR,
            API_EEPROM_PARAM_ID_LIFT_SENSOR_1_CALIBRATION,
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_VALID_AMPLITUDE,
            API_EEPROM_PARAM_ID_ENABE_SCAN_IN_BOTH_DIRECTIONS,
            API_EEPROM_PARAM_ID_FORWARD_MOVEMENT_SPEED,
            API_EEPROM_PARAM_ID_ROBOT_DIRECTION_MODE_2_FORWARD_MOVEMENT_SPEED,
            API_EEPROM_PARAM_ID_ACCELEROMETER_WAKEUP_FROM_SLEEP_THRESHOLD,
            API_EEPROM_PARAM_ID_ENABLE_TEST_ALT,
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_AFTER_LEFT_TURN_TIME,
            API_EEPROM_PARAM_ID_LIFT_BIT_RANGE_MIN,
            API_EEPROM_PARAM_ID_NOT_IN_USE_1,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_DIFF_SLOW_THRESHOLD,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_DIFF_FAST_THRESHOLD,
            API_EEPROM_PARAM_ID_ANTI_THEFT_LOCK_ACTIVATE_TIME,
            API_EEPROM_PARAM_ID_DRIVE_TILT_COMPENSATION_INTENSITY_DIRECTION_MODE_1,
            API_EEPROM_PARAM_ID_DRIVE_TILT_COMPENSATION_INTENSITY_DIRECTION_MODE_2,
            API_EEPROM_PARAM_ID_NEAR_WIRE_LINEAR_AMPLITUDE,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_STDEV_RESET_THRESHOLD,
            API_EEPROM_PARAM_ID_SLIPPAGE_CURRENT_STDEV_DETECT_THRESHOLD,
            API_EEPROM_PARAM_ID_SCAN_IN_BOTH_DIRECTION_LEG_DISTANCE_MIN,
            API_EEPROM_PARAM_ID_SCAN_ROBOT_RESCUE_END_LEG_DISTANCE_MIN,
            API_EEPROM_PARAM_ID_SCAN_LEG_DISTANCE_SMALL_AREA_COUNT_EDGE_RESCUE,
            API_EEPROM_PARAM_ID_ROBOT_MODEL_ID,
            API_EEPROM_PARAM_ID_CHARGE_VOLTAGE_DETECT_TIME,
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_IN_CIRCUIT_TEST_PERFORM,
            API_EEPROM_PARAM_ID_BATTERY_PERCENTAGE_FULLY_CHARGED_VOLT_THRESHOLD,
            API_EEPROM_PARAM_ID_BATTERY_PERCENTAGE_TWO_THIRDS_CHARGED_VOLT_THRESHOLD,
            API_EEPROM_PARAM_ID_MOW_MOTOR_VOLT,
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_OFFSET,
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_CURRENT_OFFSET,
            API_EEPROM_PARAM_ID_BATTERY_TYPE,
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_MAXIMUM_VALUE,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_RESET_THRESHOLD,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_DETECT_THRESHOLD,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_DETECT_FILTER,
            API_EEPROM_PARAM_ID_LIFT_DETECT_DRIVE_CURRENT_ACCELERATE_FILTER_THRESHOLD,
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_OFF_CURRENT,
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_LEFT_CURRENT_NO_LOAD,
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_RIGHT_CURRENT_NO_LOAD,
            API_EEPROM_PARAM_ID_BUMPER_SLOPE_COMPENSATION_HORIZONTAL_ANGLE_THRESHOLD,
            API_EEPROM_PARAM_ID_BUMPER_SLOPE_COMPENSATION_DRIVE_CURRENT,
            API_EEPROM_PARAM_ID_DS_EXIT_CURVE_DISTANCE_ACCUMULATE_THRESHOLD,
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE_2,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_START_MESSAGE,
            API_EEPROM_PARAM_ID_WARMING_UP_GSM_ALERT_TIME,
            API_EEPROM_PARAM_ID_DEVELOPMENT_1,
            API_EEPROM_PARAM_ID_DEVELOPMENT_2,
            API_EEPROM_PARAM_ID_DEVELOPMENT_3,
            API_EEPROM_PARAM_ID_DEVELOPMENT_4,
            API_EEPROM_PARAM_ID_DEVELOPMENT_5,
            API_EEPROM_PARAM_ID_DEVELOPMENT_6,
            API_EEPROM_PARAM_ID_DEVELOPMENT_7,
            API_EEPROM_PARAM_ID_DEVELOPMENT_8,
            API_EEPROM_PARAM_ID_DEVELOPMENT_9,
            API_EEPROM_PARAM_ID_DEVELOPMENT_10,
            API_EEPROM_PARAM_ID_ENABLE_ROBOT_BEHAVIOR_SAFE_MODE,
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_COUNT_INVALID_COUNT_MAX,
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_ECONOMIC_MODE,
            API_EEPROM_PARAM_ID_DEMO_AUTOMATIC_OPERATION_SCAN_TIME,
            API_EEPROM_PARAM_ID_DEMO_CHARGE_TIME,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_1,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_2,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_3,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_4,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_5,
            API_EEPROM_PARAM_ID_ENABLE_ACCELEROMETER_INTERRUPT,
            API_EEPROM_PARAM_ID_ACCELEROMETER_THRESHOLD_6,
            /// <summary>
            /// Last member, id 387. Init_parameters sizes the list from the largest value, so a
            /// member added after this one grows EepromParameter.Values by one entry.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_CFP_DETECTION
        }

        public enum EepromStringId
        {
            /// <summary>
            /// Ids 0 to 14 with no gaps, so every string slot is named. After every string reply,
            /// AnalyzeIncomingEepromStringGetMessage reads ids 1, 2 and 3 (version name, robot
            /// serial and mainboard serial).
            /// </summary>
            API_EEPROM_STRING_ID_DUMMY,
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
            API_EEPROM_STRING_ID_GSM_SIM_CARD_ID
        }

        public enum ExternalDataType
        {
            none,
            current_date_and_time,
            multimeter_current
        }

        public enum FakeButtonPressType
        {
            button_ok,
            button_stop
        }

        public enum MarkerId
        {
            DS_zone_main,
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

        public enum MenuPlaceId
        { 
            none,
        }

        public enum MenuPlaceIdType
        {
            fixed_id = 0xFE,
            id = 0xFF
        }

        public enum MiscDebugType
        {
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
            slipppage,
            gsm,
            follow_wire,
            ir,
            histogram,
            coprocessor,
            mobile_device_app
        }

        /// <summary>
        /// Values 1 to 4 index the battery_current slot's Values. The decoder fills them in packet
        /// order high-filtered, low-filtered, high, low from offsets 8, 10, 12 and 14, which
        /// differs from the member order here, so read them by name and not by packet position.
        /// </summary>
        public enum MiscellaneousBatteryCurrent
        {
            battery_low_current_filtered = 1,
            battery_high_current_filtered,
            battery_low_current,
            battery_high_current
        }

        /// <summary>
        /// The low calibration value comes from offsets 8 and 9 and the high one from 10 and 11.
        /// Both are read as signed 16-bit words.
        /// </summary>
        public enum MiscellaneousBatteryCurrentCalibration
        {
            battery_low_current_calibration = 1,
            battery_high_current_calibration
        }

        /// <summary>
        /// This index and the single members of the final-test and mainboard-number enums each name
        /// index 1 of their misc slot. The decoder fills that index from the single byte at offset
        /// 8.
        /// </summary>
        public enum MiscellaneousBluetoothDeviceNameParameters
        {
            device_name_set = 1
        }

        public enum MiscellaneousBluetoothFinalTestParameters
        {
            final_test = 1
        }

        /// <summary>
        /// mac_address is 0, but it indexes ValuesString, not Values, so it does not overlap any
        /// numeric slot of the same misc type.
        /// </summary>
        public enum MiscellaneousBluetoothRobotMacAddress
        {
            mac_address
        }

        public enum MiscellaneousBluetoothRobotMainboardNumberParameters
        {
            robot_mainboard_number_set = 1
        }

        /// <summary>
        /// Both members are 1. This holds up because marker_detect indexes Values while
        /// marker_mac_address indexes ValuesString.
        /// </summary>
        public enum MiscellaneousBluetoothTest
        {
            marker_detect = 1,
            marker_mac_address = 1
        }

        /// <summary>
        /// gear_ratio comes from offsets 8 and 9, motor_rpm_max from 10 and 11 and wheel_radius
        /// from 13 and 14, each as a signed 16-bit word. wheel_type is the single byte at 12
        /// between them.
        /// </summary>
        public enum MiscellaneousDriveConfigurationParameters
        {
            gear_ratio = 1,
            motor_rpm_max,
            wheel_type,
            wheel_radius
        }

        public enum MiscellaneousDsNearbyParameters
        {
            ds_ir_detect = 1
        }

        /// <summary>
        /// eeprom_param_number is read from offsets 8 and 9 and eeprom_string_number from 10 and
        /// 11. Both are unsigned 16-bit words.
        /// </summary>
        public enum MiscellaneousEepromParameterType
        {
            eeprom_param_number = 1,
            eeprom_string_number
        }

        public enum MiscellaneousEepromParamsCheckDefault
        {
            result = 1
        }

        public enum MiscellaneousInactiveTimeSetParameters
        {
            incative_time_legal = 1,

        }

        public enum MiscellaneousMainboardCurrentConsumption
        {
            mainboard_current_consumption = 1
        }

        public enum MiscellaneousMarkerInformationParameters
        {
            mac_address = 1,
            function_1_enable,
            function_2_enable,
            function_3_enable,
            function_ds_signal_sensitivity,
            function_subzone_passage_enter_sensitivity,
            function_subzone_passage_exit_sensitivity,
        }

        public enum MiscellaneousMenuPlaceIdGet
        {
            menu_place_id = 1
        }

        /// <summary>
        /// motor_type is the byte at 8, motor_rpm_max the signed word at 9 and 10, and
        /// odometer_pole_number the byte at 11.
        /// </summary>
        public enum MiscellaneousMowConfigurationParameters
        {
            motor_type = 1,
            motor_rpm_max,
            odometer_pole_number
        }

        public enum MiscellaneousRobotStateParameters
        {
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
        /// crc_result is read from offsets 8 and 9 and partition_index from 10 and 11. The decoder
        /// also copies crc_result into RomMemory.Values[0].
        /// </summary>
        public enum MiscellaneousRomMemoryPartitionCrc
        {
            crc_result = 1,
            partition_index
        }

        /// <summary>
        /// Values run without gaps from 1 to 73 and are the misc type ids on the wire.
        /// Init_parameters builds 74 slots, 0 to 73, so the decoder drops any reply whose type is
        /// 74 or more. A member added at the end grows the slot list automatically.
        /// </summary>
        public enum MiscellaneousType
        {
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
            /// <summary>
            /// Value 32. RobotSendRomMemoryTest sends this type with an empty payload and waits on
            /// the Miscellaneous event for the reply that carries it.
            /// </summary>
            rom_memory_partition_crc,         
            menu_place_id_get,
            inactive_time_set,
            inactive_time_set_default,
            charge_test,
            bumper_fake_event,
            gsm_on_off,
            misc_information,
            set_baud_rate,
            set_wire_settings,
            get_wire_settings,
            get_wire_version,
            set_wire_debug_mode,
            set_wire_signal_type,
            set_active_wire_signal_type,
            set_periodic_wire_data_message,
            get_short_wire_data,
            get_all_wire_data,
            bluetooth_learn_remote_control,
            send_free_text,
            bit_stop_test,
            get_status,
            get_wire_history_frequencies_table,
            accelerometer_init,
            coprocessor_wire_get_short_wire_data,
            power_suply_2_on_off,
            accelerometer_self_test,
            audio_test,
            spiral_scan_mode,
            weekly_program_set,
            bit_dump_output_array,
            perform_kill_switch,
            turn_on_buzzer,
            gsm_uart_test,
            mobile_app_remote_com_enable,
            get_last_operation_data,
            system_economic_mode,
            robozone_set_signal_type,
            robozone_get_parameters,
            set_accelerometer_bumper_sensitivity,
            reset_sleep_counter,
            enable_disable_debug
        }

        public enum MiscellaneousWeeklyProgramParameterId
        {
            program_enable = 1,
            program_disable_reason,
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
        /// get_wire_settings fills members 1 to 6 from fields of mixed width. get_wire_version
        /// reuses indexes 1 and 2 for a 16-bit value and a byte, so in that slot these names do not
        /// describe the data.
        /// </summary>
        public enum MiscellaneousWireGetConfiguration
        {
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

        public enum MiscellaneousZonesInformationParameters
        {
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
        /// Eight positions that index the eight names in operation_events_log_table_columns.
        /// Get_operation_events_log_table writes cells and picks its sort columns by these
        /// positions.
        /// </summary>
        public enum OperationEventsLogColumns
        {
            index,
            operation_date,
            operation_day_count,
            operation_time,
            operation_stop_reason,
            operation_count,
            operation_type,
            operation_zone
        }

        public enum SleepType
        {
            normal,
            deep_sleep,
        }
        
        /// <summary>
        /// Member order is the index into RobotResponse.Telemetry.Values.
        /// AnalyzeIncomingTelemetryMessage writes by these indexes, so keep the order in step with
        /// the slots it fills.
        /// </summary>
        public enum TelemetryIndex
        {
            lift_state,
            lift_reading,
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
            robot_drive_distance,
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
        }

        public enum UserMessageParameters
        {
            text_message_type,
            text_message_id,
            system_operation_stop_reason,
            system_failure_id
        }

        /// <summary>
        /// The values are single bits, so one text_message_type value can carry several at once.
        /// For example, 6 sets both failure_message and operation_stop_reason.
        /// </summary>
        public enum UserMessageTextMessageTypeBitmap
        {
            text_message = 1,
            failure_message = 2,
            operation_stop_reason = 4
        }

        /// <summary>
        /// These values are cast straight to EepromParameterId in Init_parameters. Each number must
        /// equal the position of the member of the same name in EepromParameterId, or the setting
        /// is stored under another parameter's id.
        /// </summary>
        public enum UserSettingEepromNames
        {
            /// <summary>
            /// EDGE_DISTANCE_METER_ZONE_MAIN is the twelfth member of EepromParameterId, after
            /// DUMMY, ON_OFF_1 and nine others. That makes its position 11, the same parameter this
            /// value names.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_METER_ZONE_MAIN =  11,
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_FEET_ZONE_MAIN = 12,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1 = 13,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2 = 14,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3 = 15,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4 = 16,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1 = 17,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2 = 18,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3 = 19,
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4 = 20,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM = 140,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SUNDAY = 141,
            /// <summary>
            /// Members without a value continue from the one before. This one is 142, and the run
            /// ends with the Saturday active-zone member at 161, matching positions 142 to 161 in
            /// EepromParameterId.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SATURDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY,
            API_EEPROM_PARAM_ID_FIRST_OPERATION_DATE = 170,
            API_EEPROM_PARAM_ID_DAY_COUNT = 172,
            API_EEPROM_PARAM_ID_MOBILE_DEVICE_APP_IN_USE = 175,
            API_EEPROM_PARAM_ID_ROBOT_WORK_TIME_TOTAL = 178,
            /// <summary>
            /// Continues from 178, giving 179, 180 and 181. These match BATTERY_CYCLE_NUMBER,
            /// ENABLE_DEMO and ENABLE_AUDIO in EepromParameterId.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_CYCLE_NUMBER,
            API_EEPROM_PARAM_ID_ENABLE_DEMO,
            API_EEPROM_PARAM_ID_ENABLE_AUDIO,
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TURBO_ENABLE = 183,
            API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT = 185,
            API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK = 188,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SUNDAY = 295,
            /// <summary>
            /// Monday to Saturday continue as 296 to 301, the same positions the per-day enable
            /// flags hold in EepromParameterId.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_MONDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_TUESDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_WEDNESDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_THURSDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_FRIDAY,
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SATURDAY,
            API_EEPROM_PARAM_ID_ENABLE_GSM = 305,
            /// <summary>
            /// The three GSM members after ENABLE_GSM take 306, 307 and 308 in order, matching
            /// their positions in EepromParameterId.
            /// </summary>
            API_EEPROM_PARAM_ID_GSM_MSG_ROBOT_OPERATION_DATA_MODE,
            API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE,            
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE,
            API_EEPROM_PARAM_ID_ENABE_SCAN_IN_BOTH_DIRECTIONS = 323,
            /// <summary>
            /// 363 matches the position of ENABLE_GSM_ROBOT_OPERATION_START_MESSAGE in
            /// EepromParameterId. This is the largest user-setting id.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_START_MESSAGE = 363

        }

        public enum UserSpecialDisplayType
        {
            none,
            debug,
            battery,
            temperature,
            mow,
            drive,
            behavior,
            charge,
            wire,
            bumper,
            lift,
            tilt,
            bluetooth,
            robot_state,
            marker
        }

        /// <summary>
        /// Static, so every RxAPI instance shares it.
        /// </summary>
        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages;

        /// <summary>
        /// These are byte offsets in the incoming telemetry packet. The gap to the next offset
        /// shows the field width. For example, DRIVE_LEFT_CURRENT at 17 is followed by
        /// DRIVE_RIGHT_CURRENT at 19, so it is a two-byte value.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_LIFT_STATE = 4;
        private const int API_MSG_TYPE_RX_TELEMETRY_LIFT_READING = 5;
        /// <summary>
        /// ROBOT_BUTTONS at 10 leaves offsets 6 to 9 for the remote-control buttons, which the
        /// decoder reads as one four-byte value.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_REMOTE_CONTROL_BUTTONS = 6;
        private const int API_MSG_TYPE_RX_TELEMETRY_ROBOT_BUTTONS = 10;
        private const int API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_CONFIGURATION = 11;
        private const int API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID = 12;
        private const int API_MSG_TYPE_RX_TELEMETRY_HARDWARE_VERSION_ID = 14;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_PWM = 15;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_PWM = 16;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_CURRENT = 17;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_CURRENT = 19;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_SPEED = 21;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_SPEED = 22;
        /// <summary>
        /// A single byte at 23 carries both drive overcurrent flags. The decoder separates them by
        /// mask.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_OVERCURRENT = 23;
        private const int API_MSG_TYPE_RX_TELEMETRY_MOW_PWM = 24;
        private const int API_MSG_TYPE_RX_TELEMETRY_MOW_CURRENT = 25;
        private const int API_MSG_TYPE_RX_TELEMETRY_MOW_OVERCURRENT = 27;
        private const int API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_X = 28;
        private const int API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Y = 30;
        private const int API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Z = 32;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_STATE = 34;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AMPLITUDE = 35;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AMPLITUDE = 36;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_LEFT = 38;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_RIGHT = 40;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_SIGNAL_DETECT = 42;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT = 43;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT = 45;
        /// <summary>
        /// Heading takes offsets 47 and 48. The accumulated distance and the two tick counts are
        /// four bytes each, starting at 49, 53 and 57.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION = 47;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE = 49;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS = 53;
        private const int API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS = 57;
        private const int API_MSG_TYPE_RX_TELEMETRY_BATTERY_VOLT = 61;
        private const int API_MSG_TYPE_RX_TELEMETRY_BATTERY_CURRENT = 63;
        private const int API_MSG_TYPE_RX_TELEMETRY_BATTERY_STATE = 65;
        private const int API_MSG_TYPE_RX_TELEMETRY_CHARGE_VOLT = 66;
        private const int API_MSG_TYPE_RX_TELEMETRY_CHARGE_CURRENT = 68;
        private const int API_MSG_TYPE_RX_TELEMETRY_CHARGE_PWM = 70;
        private const int API_MSG_TYPE_RX_TELEMETRY_CHARGE_STAGE = 71;
        private const int API_MSG_TYPE_RX_TELEMETRY_TILT_STATE = 72;
        private const int API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_VERTICAL = 73;
        private const int API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_HORIZONTAL = 75;
        private const int API_MSG_TYPE_RX_TELEMETRY_SLOPE_STATE = 77;
        private const int API_MSG_TYPE_RX_TELEMETRY_SYSTEM_SWITCH_STATE = 78;
        private const int API_MSG_TYPE_RX_TELEMETRY_MAINBOARD_TEMPERATURE = 79;
        private const int API_MSG_TYPE_RX_TELEMETRY_BUMPER_STATE = 80;
        /// <summary>
        /// A single byte at 81 carries both motor directions, bit 0 for left and bit 1 for right.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_MOTORS_DIRECTION = 81;
        private const int API_MSG_TYPE_RX_TELEMETRY_SYSTEM_SWITCH_VOLTAGE = 82;
        private const int API_MSG_TYPE_RX_TELEMETRY_SYSTEM_TIME = 84;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE = 85;
        private const int API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE = 86;
        private const int API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_TEST_ID = 87;
        private const int API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION = 88;
        private const int API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID = 89;
        /// <summary>
        /// The RTC time and the date are four bytes each, at 90 to 93 and 94 to 97. The model id
        /// then follows at 98.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_RTC_TIME = 90;
        private const int API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_DATE = 94;
        private const int API_MSG_TYPE_RX_TELEMETRY_ROBOT_MODEL_ID = 98;
        private const int API_MSG_TYPE_RX_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION = 99;
        /// <summary>
        /// DATA_SIZE also sets how many SpecialInformation slots Init_parameters creates.
        /// </summary>
        private const int API_MSG_TYPE_RX_TELEMETRY_DATA_SIZE = 100;
        private const int API_MSG_TYPE_RX_TELEMETRY_MSG_SIZE = 101;

        /// <summary>
        /// Eight names, one per OperationEventsLogColumns member and in the same order.
        /// Get_table_with_columns turns them into the table's columns, and the date and time names
        /// are read back from the table to build the sort string.
        /// </summary>
        private string[] operation_events_log_table_columns = new string[] { "Index", "Operation date", "Operation day Count", "Operation time", "Operation stop reason", "Operation stop count", "Operation type", "Operation zone" };
        /// <summary>
        /// Six names lined up with the six BatteryRunTimeLogColumns members, which index the cells
        /// by position.
        /// </summary>
        private string[] battery_run_time_log_table_columns = new string[] { "Index", "Date", "Day Count", "Time", "Battery Voltage", "Operation Time" };
        /// <summary>
        /// These overrides expose the arrays to the base class. The log methods below pass them to
        /// Get_table_with_columns, so the column count always equals the array length.
        /// </summary>
        public override string[] Operation_events_log_table_columns { get { return operation_events_log_table_columns; } }
        public override string[] Battery_run_time_log_table_columns { get{ return battery_run_time_log_table_columns; } }

        /// <summary>
        /// Init_parameters must run before any Analyze method, because those methods index into the
        /// lists it creates.
        /// </summary>
        public RxAPI(ConnectionType connection_type, string com_port = null) : base(connection_type, DeviceType.Robot, RobotType.RX, com_port)
        {
            // C# runs the base constructor before this body, so RobotAPI's own setup for the
            // connection type and port has finished before the response lists are rebuilt.
            Init_parameters();
        }
        /// <summary>
        /// Builds every response list sized to its enum so incoming messages can write by id
        /// without growing a list. It also replaces the shared GlobalVariables dictionaries, so
        /// creating a second instance resets them.
        /// </summary>
        private void Init_parameters()
        {
            // Replaces the whole RobotResponse object. Every list below hangs from this new
            // instance, so any list it held before is dropped.
            RobotResponse = new RobotResponse();

            // Both branches of the loop below add exactly one entry per id, which keeps Values[id]
            // aligned. The bound is the enum's largest value, 387, so the loop runs 388 times.
            RobotResponse.EepromParameter.Values = new List<RobotResponse.EEpromResponse.EEpromParameter>();
            // The list is filled so that Values[id] is the entry for parameter id. Ids with no
            // enum member get an empty name, so a lookup by raw id never lands on the wrong slot.
            for (int i = 0; i <= Enum.GetValues(typeof(EepromParameterId)).Cast<int>().Max(); i++) 
            {
                if (Enum.IsDefined(typeof(EepromParameterId), i)) RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter((int)i, ((EepromParameterId)i).ToString()));
                else RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter((int)i, ""));
            }
                       
            RobotResponse.A2D.Values = new List<IDNameValue>();
            // A new dictionary replaces the shared one. Dictionary.Add throws on a repeated key,
            // but enum member names are unique, so each named A2D index is added once.
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();
            // The loop runs to the largest defined value, 0xFF, so the list index equals the A2D
            // index. Only named members enter Analog_data_dictionary, so that dictionary holds no
            // empty keys.
            for (int i = 0; i <= Enum.GetValues(typeof(A2dIndex)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(A2dIndex), i))
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(i, ((A2dIndex)i).ToString()));
                    GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)i).ToString(), i);
                }
                else
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(i, ""));
                } 
            }

            // TelemetryIndex runs from 0 to 67 with no gaps, so all 68 slots are named and
            // Telemetry_data_dictionary gets 68 keys. The keys use the member names exactly as
            // written, including "Wire_state".
            RobotResponse.Telemetry.Values = new List<IDNameValue>();
            GlobalVariables.Telemetry_data_dictionary = new Dictionary<string, int>();
            for (int i = 0; i <= Enum.GetValues(typeof(TelemetryIndex)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(TelemetryIndex), i))
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i, ((TelemetryIndex)i).ToString()));
                    GlobalVariables.Telemetry_data_dictionary.Add(((TelemetryIndex)i).ToString(), i);
                }
                else
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i, ""));
                }
            }

            // One empty BIT per defined BitNormalType value. These are placeholders; the test
            // being run is held in Current_bit.
            RobotResponse.BIT.Values = new List<BIT>();
            // BitNormalType has no gaps from 0 to 23, so this adds 24 entries and BIT.Values[id]
            // lines up with the BIT id.
            for (int i = 0; i <= Enum.GetValues(typeof(BitNormalType)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(BitNormalType), i)) RobotResponse.BIT.Values.Add(new BIT());
            }

            // One slot per MiscellaneousType value, including 0, which has no member, so
            // Types[type] matches the type id. Each slot is built with capacity 100, and that
            // capacity bounds the loops in AnalyzeIncomingMiscellaneousMessage.
            RobotResponse.Miscellaneous.Types = new List<RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();
            // MiscellaneousType tops out at 73, so 74 slots are built. That count is what the
            // decoder's range check uses, accepting types 0 to 73.
            for (int i = 0; i <= Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max(); i++)
            {
                RobotResponse.Miscellaneous.Types.Add(new RobotResponse.MiscellaneousResponse.MiscellaneousParameter(100));
                // Type is set here as well as on receipt, so a slot never filled by the robot
                // still reports its own id.
                RobotResponse.Miscellaneous.Types.Last().Type = i;
            }

            RobotResponse.SpecialInformation.Types = new List<RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();
            // Builds 100 slots, 0 to 99, each with the same constructor argument of 100 that the
            // misc slots receive.
            for (int i = 0; i < API_MSG_TYPE_RX_TELEMETRY_DATA_SIZE; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new RobotResponse.SpecialInformationResponse.SpecialInformationParameter(100));
            }

            // Values[id] matches the string id here too. Robot_info reads serial numbers by these
            // indexes after each string reply.
            RobotResponse.EepromString.Values = new List<IDNameStringValue>();
            // A new string dictionary replaces the shared one. EepromStringId has 15 contiguous
            // ids, so each gets a named slot starting with an empty value and one dictionary key.
            GlobalVariables.Eeprom_string_dictionary = new Dictionary<string, int>();         
            for (int i = 0; i <= Enum.GetValues(typeof(EepromStringId)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(EepromStringId), i))
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i, ((EepromStringId)i).ToString(),""));
                    GlobalVariables.Eeprom_string_dictionary.Add(((EepromStringId)i).ToString(), i);
                }
                else
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i, "",""));
                }
            }

            RobotResponse.RobotConfiguration.Values = new List<IDNameValue>();
            // RobotConfigurationParameters is declared on RobotAPI, so its largest value sets the
            // list size. Gaps in its values get unnamed slots, as in the loops above.
            for (int i = 0; i <= Enum.GetValues(typeof(RobotAPI.RobotConfigurationParameters)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(RobotAPI.RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i, ((RobotAPI.RobotConfigurationParameters)i).ToString()));
                }
                else
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i, ""));
                    
                }
            }

            // One entry per UserSettingEepromNames member, 55 in all, each starting with the value
            // 0.
            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();  
            // Each value is read as an EepromParameterId, so the name stored is the
            // EepromParameterId name at that number. GetHashCode on an enum returns its underlying
            // integer, which is the parameter id.
            foreach (EepromParameterId en in Enum.GetValues(typeof(UserSettingEepromNames)))
            {
                GlobalVariables.User_settings_dictionary.Add(new UserSettingType(en.GetHashCode(), en.ToString(), 0));
            }
        }

        /// <summary>
        /// Decodes one telemetry packet into the Telemetry value slots. A field beyond the packet's
        /// data length is set to 0 rather than read, so a shorter packet leaves the later fields at
        /// zero, not at their previous values.
        /// </summary>
        public override void AnalyzeIncomingTelemetryMessage(Byte[] incoming_packet, int message_size, int packet_type, int message_id,
                                                        int indication_byte_1, int indication_byte_2)
        {
            // Byte 1 holds the length. One is subtracted before the per-field checks against each
            // offset. For example, packet[1] = 50 gives data_Size 49, so battery voltage at offset
            // 61 reads as 0.
            int data_Size = incoming_packet[1] - 0x01;

            // Single-byte fields like this one are copied as they arrive, 0 to 255.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.lift_state].Value                    = (data_Size > API_MSG_TYPE_RX_TELEMETRY_LIFT_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_LIFT_STATE]) : 0;
            // The 4-byte value is turned into a signed value before the cast, so negative readings
            // keep their sign.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.lift_reading].Value                  = (data_Size > API_MSG_TYPE_RX_TELEMETRY_LIFT_READING) ? (int)GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_LIFT_READING)) : 0;
            // Read as four bytes, offsets 6 to 9, and cast to int without the signed conversion
            // that lift_reading goes through.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.remote_control_buttons].Value        = (data_Size > API_MSG_TYPE_RX_TELEMETRY_REMOTE_CONTROL_BUTTONS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_REMOTE_CONTROL_BUTTONS) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.robot_buttons].Value                 = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ROBOT_BUTTONS) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_ROBOT_BUTTONS]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.software_configuration].Value        = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_CONFIGURATION) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_CONFIGURATION]) : 0;
            // Read from two bytes, offsets 12 and 13. The value becomes
            // Robot_info.Software_release_id at the end of the method.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.software_version_id].Value           = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.hardware_version_id].Value           = (data_Size > API_MSG_TYPE_RX_TELEMETRY_HARDWARE_VERSION_ID) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_HARDWARE_VERSION_ID]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_pwm].Value                = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_PWM) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_PWM]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_pwm].Value               = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_PWM) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_PWM]) : 0;
            // Both drive currents are unsigned 16-bit words, left at 17 and 18 and right at 19 and
            // 20, so they never read as negative.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_current].Value            = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_CURRENT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_CURRENT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_current].Value           = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_CURRENT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_CURRENT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_speed].Value              = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_SPEED) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_LEFT_SPEED]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_speed].Value             = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_SPEED) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_RIGHT_SPEED]) : 0;
            // Bit 0 of the shared overcurrent byte holds the left flag (0 or 1).
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_overcurrent].Value        = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_OVERCURRENT]) & (0x01) : 0;
            // Masked without a shift, so the right flag reads as 0 or 2, not 0 or 1.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_overcurrent].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_DRIVE_OVERCURRENT]) & (0x02) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.mow_pwm].Value                       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MOW_PWM) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_MOW_PWM]) : 0;
            // Mow current is an unsigned word at offsets 25 and 26. The overcurrent flag that
            // follows is a single byte at 27.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.mow_current].Value                   = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MOW_CURRENT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_MOW_CURRENT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.mow_overcurrent].Value               = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MOW_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_MOW_OVERCURRENT]) : 0;
            // Accelerometer axes are signed 16-bit; 0xFFFF decodes as -1, not 65535.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.accelerometer_x_reading].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_X) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_X))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.accelerometer_y_reading].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Y) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Y))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.accelerometer_z_reading].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Z) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_ACCELEROMETER_Z))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.Wire_state].Value                    = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_STATE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_left_amplitude].Value           = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AMPLITUDE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AMPLITUDE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_right_amplitude].Value          = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AMPLITUDE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AMPLITUDE]) : 0;
            // Wire gains are read as signed 16-bit words at offsets 38 and 40, so they can come
            // out negative.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_left_gain].Value                = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_LEFT) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_LEFT))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_right_gain].Value               = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_RIGHT) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_RIGHT))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_signal_detect].Value            = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_SIGNAL_DETECT) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_SIGNAL_DETECT]) : 0;
            // Both in/out counts are unsigned 16-bit words, at 43 and at 45.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_left_in_out_count].Value        = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_right_in_out_count].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT)) : 0;
            // Heading is an unsigned word at offsets 47 and 48.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.robot_heading_direction].Value       = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION)) : 0;
            // The distance and the two tick counts below are four-byte unsigned values cast to
            // int. Together they cover offsets 49 to 60.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.robot_drive_distance].Value          = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE) ? ((int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_odometer_ticks].Value     = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS) ? ((int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_odometer_ticks].Value    = (data_Size > API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS) ? ((int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS)) : 0;
            // An unsigned word at 61 and 62. The value is copied to Robot_info.Battery_voltage
            // after all fields are decoded.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.battery_voltage].Value               = (data_Size > API_MSG_TYPE_RX_TELEMETRY_BATTERY_VOLT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_BATTERY_VOLT)) : 0;
            // Goes through the same unsigned-to-signed conversion as lift_reading, so a negative
            // current keeps its sign.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.battery_current].Value               = (data_Size > API_MSG_TYPE_RX_TELEMETRY_BATTERY_CURRENT) ? (int)GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_BATTERY_CURRENT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.battery_state].Value                 = (data_Size > API_MSG_TYPE_RX_TELEMETRY_BATTERY_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_BATTERY_STATE]) : 0;
            // Charge voltage and charge current are unsigned words at 66 and 68. The PWM and stage
            // bytes that follow are at 70 and 71.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.charge_voltage].Value                = (data_Size > API_MSG_TYPE_RX_TELEMETRY_CHARGE_VOLT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_CHARGE_VOLT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.charge_current].Value                = (data_Size > API_MSG_TYPE_RX_TELEMETRY_CHARGE_CURRENT) ? (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_CHARGE_CURRENT)) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.charge_pwm].Value                    = (data_Size > API_MSG_TYPE_RX_TELEMETRY_CHARGE_PWM) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_CHARGE_PWM]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.charge_stage].Value                  = (data_Size > API_MSG_TYPE_RX_TELEMETRY_CHARGE_STAGE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_CHARGE_STAGE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.tilt_state].Value                    = (data_Size > API_MSG_TYPE_RX_TELEMETRY_TILT_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_TILT_STATE]) : 0;
            // Both tilt angles are signed 16-bit words, at 73 and 75, so either can read negative.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.tilt_angle_vertical].Value           = (data_Size > API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_VERTICAL) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_VERTICAL))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.tilt_angle_horizontal].Value         = (data_Size > API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_HORIZONTAL) ? (GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_TILT_ANGLE_HORIZONTAL))) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.slope_state].Value                   = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SLOPE_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_SLOPE_STATE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.system_switch_on_off].Value          = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SYSTEM_SWITCH_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_SYSTEM_SWITCH_STATE]) : 0;
            // Temperature is a signed byte, so 0xFB gives -5.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.mainboard_temperature].Value         = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MAINBOARD_TEMPERATURE) ? (GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RX_TELEMETRY_MAINBOARD_TEMPERATURE])) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.bumper_state].Value                  = (data_Size > API_MSG_TYPE_RX_TELEMETRY_BUMPER_STATE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_BUMPER_STATE]) : 0;
            // Bit 0 is left and bit 1 is right. The right value is shifted down first, so both
            // read as 0 or 1.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_left_direction].Value          = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MOTORS_DIRECTION) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_MOTORS_DIRECTION]) & (0x01) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.drive_right_direction].Value         = (data_Size > API_MSG_TYPE_RX_TELEMETRY_MOTORS_DIRECTION) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_MOTORS_DIRECTION] >> 1) & (0x01) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.system_time].Value                   = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SYSTEM_TIME) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_SYSTEM_TIME]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_left_agc_voltage].Value         = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.wire_right_agc_voltage].Value        = (data_Size > API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.software_version_test_id].Value      = (data_Size > API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_TEST_ID) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_SOFTWARE_VERSION_TEST_ID]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.coprocessor_software_version].Value  = (data_Size > API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.coprocessor_software_version_test_id].Value = (data_Size > API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID]) : 0;
            // The RTC time and the date are each four bytes, cast to int without signed
            // conversion.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.get_robot_current_rtc_time].Value          = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_RTC_TIME) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_RTC_TIME) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.get_robot_current_date].Value              = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_DATE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RX_TELEMETRY_ROBOT_CURRENT_DATE) : 0;
            // The model id is the byte at 98. It is copied into Robot_info.ModelID below.
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.model_id].Value                      = (data_Size > API_MSG_TYPE_RX_TELEMETRY_ROBOT_MODEL_ID) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_ROBOT_MODEL_ID]) : 0;
            RobotResponse.Telemetry.Values[(int)TelemetryIndex.robot_bluetooth_software_version].Value = (data_Size > API_MSG_TYPE_RX_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION) ? (incoming_packet[API_MSG_TYPE_RX_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION]) : 0;

            // Robot_info is copied from the freshly decoded slots. A short packet therefore also
            // sets these fields to 0.
            GlobalVariables.Robot_info.Battery_voltage = RobotResponse.Telemetry.Values[(int)TelemetryIndex.battery_voltage].Value;
            GlobalVariables.Robot_info.Software_release_id = RobotResponse.Telemetry.Values[(int)TelemetryIndex.software_version_id].Value;
            GlobalVariables.Robot_info.Software_test_id = RobotResponse.Telemetry.Values[(int)TelemetryIndex.software_version_test_id].Value;
            GlobalVariables.Robot_info.ModelID =  RobotResponse.Telemetry.Values[(int)TelemetryIndex.model_id].Value;
        }

        /// <summary>
        /// Completes the pending BIT. Error id 0 means the test passed. Output parameters follow as
        /// signed 16-bit words from offset 14. Current_bit must already be set by RobotSendBIT.
        /// </summary>
        public override void AnalyzeIncomingBITMessage(Byte[] incoming_packet, int message_size, int packet_type, int message_id,
                                                 int indication_byte_1, int indication_byte_2)
        {
            // A reply with no pending test, because none was sent or BitClear has run, is dropped
            // without calling the result handler.
            if (Current_bit == null)
            {
                return;
            }
            int data_size = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            // The error id is the word at offsets 12 and 13. Any nonzero value marks the test as
            // failed.
            Current_bit.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 12);
            Current_bit.TestPassed = (Current_bit.RecivedErrorID == 0x00);
            // When the stored test has no output list, the outputs are skipped, but the handler
            // below still runs.
            if (Current_bit.OutputParametersList != null)
            {
                // Any exception thrown while reading outputs ends the loop and is discarded.
                // Outputs already read keep their new values, the rest are left as they were, and
                // the handler still runs.
                try
                {
                    // Output i is read from offsets 14+2i and 15+2i. For example, the third output
                    // is at bytes 18 and 19.
                    for (int i = 0; i < Current_bit.OutputParametersList.Count; i++)
                    {
                        Current_bit.OutputParametersList[i].Value = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 14 + (i * 2)));
                    }
                }
                catch
                {
                }
            }

            // Reached on every BIT reply for a pending test, with or without outputs, so the
            // handler always gets a result.
            Manager.Test_result_handler(Current_bit);
        }

        /// <summary>
        /// The base method decodes the string first. The three Robot_info fields are then refreshed
        /// from their fixed slots after every string reply, whichever string it carried.
        /// </summary>
        public override bool AnalyzeIncomingEepromStringGetMessage(Byte[] incoming_packet, int message_size, int packet_type, 
                                                          int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The base call runs first, so the slots read below already hold the string from this
            // reply. Its result is returned unchanged.
            bool retVal = base.AnalyzeIncomingEepromStringGetMessage(incoming_packet, message_size, packet_type, message_id,
                                                         indication_byte_1, indication_byte_2);

            GlobalVariables.Robot_info.RobotSerialNumber = RobotResponse.EepromString.Values[(int)EepromStringId.API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER].Value;
            GlobalVariables.Robot_info.MainboardSerialNumber = RobotResponse.EepromString.Values[(int)EepromStringId.API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER].Value;
            GlobalVariables.Robot_info.MainboardVersionName = RobotResponse.EepromString.Values[(int)EepromStringId.API_EEPROM_STRING_ID_MAINBOARD_VERSION_NAME].Value;

            return retVal;
        }

        /// <summary>
        /// The 16-bit type at offset 6 selects the slot. A type outside the slots built in
        /// Init_parameters is dropped before anything is written. Types with no case below only
        /// have their Type field updated.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(Byte[] incoming_packet, int message_size, int packet_type, 
                                                          int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The type is the word at offsets 6 and 7. Every case below reads its data from offset
            // 8 onward.
            int misc_type = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            // For example, with 74 slots a reply of type 73 (enable_disable_debug) is kept, while
            // type 74 returns at once and leaves every slot unchanged.
            if (misc_type < 0 || misc_type >= RobotResponse.Miscellaneous.Types.Count)
            {
                return;
            }
            MiscellaneousType misc_type_enum = (MiscellaneousType)misc_type;
            RobotResponse.Miscellaneous.Types[misc_type].Type = misc_type;
            // The capacity of each slot bounds the variable-length loops below, so an oversized
            // reply cannot write past the end.
            int values_count = RobotResponse.Miscellaneous.Types[misc_type].Values.Count();
            switch (misc_type_enum)            
            {
                case MiscellaneousType.eeprom_param_id_number:
                    // Two unsigned counts: the parameter count from offsets 8 and 9 into
                    // Values[1], and the string count from 10 and 11 into Values[2].
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousEepromParameterType.eeprom_param_number] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousEepromParameterType.eeprom_string_number] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                    break;
                case MiscellaneousType.mainboard_current_consumption:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousMainboardCurrentConsumption.mainboard_current_consumption] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    break;
                case MiscellaneousType.battery_current_calibration:
                    // Both words are read as signed 16-bit, so raw values above 0x7FFF come out
                    // negative.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrentCalibration.battery_low_current_calibration] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrentCalibration.battery_high_current_calibration] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    break;
                case MiscellaneousType.bluetooth_mainboard_serial_number:
                    // Only the byte at offset 8 is kept, in Values[1]. The same holds for the
                    // device-name and final-test cases.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBluetoothRobotMainboardNumberParameters.robot_mainboard_number_set] = incoming_packet[8];
                    break;
                case MiscellaneousType.bluetooth_device_name:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBluetoothDeviceNameParameters.device_name_set] = incoming_packet[8];
                    break;
                // One status byte at 8, then a 12-character ASCII MAC from 9 to 20, one character
                // per byte.
                case MiscellaneousType.bluetooth_test:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBluetoothTest.marker_detect] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[(int)MiscellaneousBluetoothTest.marker_mac_address] = string.Empty;
                    for (int i = 0; i < 12; i++)
                    {
                        // Convert.ToChar turns each byte into the character with that code. The
                        // string is always exactly 12 characters, with nothing trimmed or checked.
                        RobotResponse.Miscellaneous.Types[misc_type].ValuesString[(int)MiscellaneousBluetoothTest.marker_mac_address] += Convert.ToChar(incoming_packet[9 + i]);
                    }
                    break;
                case MiscellaneousType.mow_configuration:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousMowConfigurationParameters.motor_type] = incoming_packet[8];
                    // The RPM word spans offsets 9 and 10, between the single-byte fields at 8 and
                    // 11.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousMowConfigurationParameters.motor_rpm_max] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousMowConfigurationParameters.odometer_pole_number] = incoming_packet[11];
                    break;
                case MiscellaneousType.drive_configuration:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousDriveConfigurationParameters.gear_ratio] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousDriveConfigurationParameters.motor_rpm_max] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousDriveConfigurationParameters.wheel_type] = incoming_packet[12];
                    // Because wheel_type is the single byte at 12, the radius word starts at the
                    // odd offset 13.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousDriveConfigurationParameters.wheel_radius] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13));
                    break;
                case MiscellaneousType.bluetooth_final_test:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBluetoothFinalTestParameters.final_test] = incoming_packet[8];
                    break;
                case MiscellaneousType.battery_current:
                    // Packet order is high-filtered, low-filtered, high, low at offsets 8, 10, 12
                    // and 14, all signed 16-bit. This differs from the enum's member order.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrent.battery_high_current_filtered] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrent.battery_low_current_filtered] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrent.battery_high_current] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 12));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousBatteryCurrent.battery_low_current] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 14));
                    break;
                case MiscellaneousType.bluetooth_robot_mac_address:
                    // Same 12-character layout as bluetooth_test, but starting at offset 8 with no
                    // status byte.
                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[(int)MiscellaneousBluetoothRobotMacAddress.mac_address] = string.Empty;
                    for (int i = 0; i < 12; i++)
                    {
                        // This type's ValuesString[0] is rebuilt from empty on every reply, so an
                        // earlier address never leaves characters behind.
                        RobotResponse.Miscellaneous.Types[misc_type].ValuesString[(int)MiscellaneousBluetoothRobotMacAddress.mac_address] += Convert.ToChar(incoming_packet[8 + i]);
                    }
                    break;
                case MiscellaneousType.eeprom_params_check_default:
                    // A single unsigned result word at offsets 8 and 9, stored in Values[1].
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousEepromParamsCheckDefault.result] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8); 
                    break;
                case MiscellaneousType.rom_memory_partition_crc:
                    // The CRC is the word at 8 and 9 and the partition index the word at 10 and
                    // 11, both unsigned.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousRomMemoryPartitionCrc.crc_result] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8); 
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousRomMemoryPartitionCrc.partition_index] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                    // The CRC result is also copied into RomMemory slot 0, which is where the ROM
                    // test result is read.
                    RobotResponse.RomMemory.Values[0].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    break;
                case MiscellaneousType.send_free_text:
                    // Text length is derived from byte 1. The loop takes one more character than
                    // that and also stops at the end of the packet. For example, packet[1] = 0x0F
                    // gives 5, so up to 6 characters are read from offset 8.
                    int data_Size_Free_Text = incoming_packet[1] - 0x0A;
                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[0] = string.Empty;
                    // The second condition stops before 8 + i passes the array end, so a length
                    // byte larger than the packet cannot overrun it. A length byte below 10 gives
                    // a negative size, and the string stays empty.
                    for (int i = 0; i < data_Size_Free_Text + 1 && 8 + i < incoming_packet.Length; i++)
                    {
                        RobotResponse.Miscellaneous.Types[misc_type].ValuesString[0] += Convert.ToChar(incoming_packet[8 + i]); 
                    }
                    break;
                case MiscellaneousType.get_wire_history_frequencies_table:
                    // Only packets whose length byte exceeds 40 are decoded. Shorter replies leave
                    // the old table in place.
                    if (incoming_packet[1] > API_MSG_TYPE_RX_TELEMETRY_WIRE_GAIN_RIGHT)
                    {
                        // Signed 16-bit entries are read from offset 8 in steps of two into
                        // Values[1], Values[2], and so on. Values[0] is not written. The loop
                        // stops at the slot capacity or the end of the packet, whichever comes
                        // first.
                        for (int i = incoming_packet[1] - 9, j = 0; j < i + 1 && (j / 2) + 1 < values_count && 9 + j < incoming_packet.Length; j += 2)
                        {
                            RobotResponse.Miscellaneous.Types[misc_type].Values[(j / 2) + 1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8 + j));
                        }
                    }
                    break;
                case MiscellaneousType.get_wire_settings:
                    // The mode is the byte at 8. The two peak counts are unsigned words at 9 and
                    // 11, and the next three are signed words at 13, 15 and 17. Only the first six
                    // members of MiscellaneousWireGetConfiguration are filled.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_analyzer_mode] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_peak_time_count_min] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_peak_time_count_max] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_in_time_count_min] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_in_time_count_max] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_zero_time_count_min] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 17));
                    break;
                case MiscellaneousType.get_wire_version:
                    // Reuses indexes 1 and 2 with other meanings: a 16-bit value from 8 and 9,
                    // then a byte from offset 10.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_analyzer_mode] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)MiscellaneousWireGetConfiguration.wire_peak_time_count_min] = incoming_packet[10];
                    break;
                case MiscellaneousType.bit_dump_output_array:
                    // Values[0] holds the misc type, Values[1] the count byte at offset 8, and
                    // Values[2] onward the signed words starting at offset 9.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[0] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    // The count byte limits the loop, and so do the slot capacity and the packet
                    // length. A count larger than the data received yields only what fits.
                    for (int i = incoming_packet[8], j = 0; j < i && j + 2 < values_count && 10 + (j * 2) < incoming_packet.Length; j++)
                    {
                        RobotResponse.Miscellaneous.Types[misc_type].Values[j + 2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + (j * 2)));
                    }
                    break;
                case MiscellaneousType.gsm_uart_test:
                    // Same layout as bit_dump_output_array, but Values[0] is not written.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    // Uses the same three stop conditions as bit_dump_output_array: the count
                    // byte, the slot capacity and the packet length.
                    for (int i = incoming_packet[8], j = 0; j < i && j + 2 < values_count && 10 + (j * 2) < incoming_packet.Length; j++)
                    {
                        RobotResponse.Miscellaneous.Types[misc_type].Values[j + 2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + (j * 2)));
                    }
                    break;
                // Types with no case, such as Ds_near_by or robot_state, arrive here and keep
                // whatever values their slot held before.
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends an empty payload; only the misc type matters.
        /// </summary>
        public override bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The wait flag and timeout are passed straight to RobotSendMiscellaneous, so any
            // acknowledge handling is done by that base method.
            return RobotSendMiscellaneous((int)MiscellaneousType.reset_sleep_counter, new List<Byte>(), wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Enum.Parse throws ArgumentException for a name that is not a BitNormalType member.
        /// Matching is case-sensitive.
        /// </summary>
        public override int Get_bit_test_id(string test_name)
        {
            // For example, "test_mow" returns 7 and "none" returns 0.
            return (int)Enum.Parse(typeof(RxAPI.BitNormalType), test_name);
        }

        /// <summary>
        /// The param_id argument is ignored. This robot always uses the DEBUG_MISC_BITMAP
        /// parameter.
        /// </summary>
        public override bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The base read always receives id 55, whatever the caller passed.
            return base.Robot_get_debug_misc_bitmap((int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP, wait_for_ack, max_waiting_time); 
        }

        public override bool Robot_set_debug_misc_bitmap(uint param_value, int parameter_id = 0)
        {
            // The write also always uses id 55. parameter_id has no effect.
            return base.Robot_set_debug_misc_bitmap(param_value, (int)EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP); 
        }

        /// <summary>
        /// The payload is the time as two bytes from a short cast, then left_pwm and
        /// left_direction. A time above 32767 keeps its bit pattern through the cast.
        /// </summary>
        public override bool RobotSendMowMotorsEnable(UInt16 time, byte left_pwm, byte right_pwm,byte left_direction, byte right_direction, bool stop_button_respond, 
                                                      bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            List<Byte> packet = new List<byte>();
            var time_bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)time);

            packet.Add(time_bytes[0]);
            packet.Add(time_bytes[1]);
            packet.Add(left_pwm);
            packet.Add(left_direction);

            // The result of the send is not checked, so the value returned reflects only the
            // acknowledge wait below.
            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.Mow_motor, null, null, packet), 5, false);

            // With wait_for_ack, returns false if no acknowledge arrives within max_waiting_time
            // milliseconds. Without it, always returns true once sent.
            if (wait_for_ack) 
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                // WaitOne returns false when the timeout passes without the event being set. An
                // AutoResetEvent also returns to unsignalled after it releases this wait.
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    return false;
                }
            }

            return true; 
        }

        /// <summary>
        /// GetHashCode on an enum returns its integer value, so the keys are the string ids.
        /// Dictionary.Add would throw on two members with the same value.
        /// </summary>
        public override Dictionary<int, string> Get_eeprom_string_names()
        {
            Dictionary<int, string> ret_val = new Dictionary<int, string>();

            foreach (EepromStringId ep_val in Enum.GetValues(typeof(EepromStringId)))
            {
                // For example, API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER becomes key 2 and
                // API_EEPROM_STRING_ID_DUMMY becomes key 0.
                ret_val.Add(ep_val.GetHashCode(), ep_val.ToString());                
            }

            return ret_val;
        }

        public override Dictionary<int, string> Get_miscellaneous_names()
        {
            Dictionary<int, string> ret_val = new Dictionary<int, string>();

            foreach (MiscellaneousType ep_val in Enum.GetValues(typeof(MiscellaneousType)))
            {
                // Keys run from 1 to 73. There is no key 0, since MiscellaneousType has no member
                // there.
                ret_val.Add(ep_val.GetHashCode(), ep_val.ToString());
            }

            return ret_val;
        }

        /// <summary>
        /// Keys are message ids, in the same way as Get_eeprom_string_names.
        /// </summary>
        public override Dictionary<int, string> Get_api_messages_names()
        {
            Dictionary<int, string> ret_val = new Dictionary<int, string>();

            foreach (ApiMessageId ep_val in Enum.GetValues(typeof(ApiMessageId)))
            {
                // Keys run from 1 to 34 (0x22), one per member.
                ret_val.Add(ep_val.GetHashCode(), ep_val.ToString());
            }

            return ret_val;
        }

        /// <summary>
        /// This robot reports no calibration states, so the dictionary is always empty.
        /// </summary>
        public override Dictionary<int, bool> Get_calibrations_state()
        {
            Dictionary<int, bool> ret_val = new Dictionary<int, bool>();

            return ret_val;
        }

        /// <summary>
        /// Discards the running test. A BIT reply that arrives after this call finds Current_bit
        /// null.
        /// </summary>
        public override void BitClear() 
        { 
            Current_bit = null; 
        }

        /// <summary>
        /// The name is resolved to its BitNormalType value, then the id overload does the work.
        /// Note that the default max_retry here is 3, while the id overload's default is 10.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, 
                                   bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            // An unknown name throws ArgumentException from Enum.Parse before anything is looked
            // up or sent.
            return RobotSendBIT(bit_type, (int)Enum.Parse(typeof(BitNormalType), bit_name), params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }

        /// <summary>
        /// Current_bit is looked up by id among the Indoor BIT definitions. The id must exist
        /// there, because Find returns null and the next line then throws. For a normal test the
        /// payload is type, test number, parameter count and one 16-bit word per parameter. Other
        /// types send only type and test number.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null,
                                   bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            List<Byte> packet = new List<Byte>();
            if (bit_type == (byte)BitType.normal)
            {
                // Find returns the first match in list order, so if several RX definitions share
                // an id, the earliest one is used.
                Current_bit = DataStore.BITList.Find(x => x.Robot == RobotType.RX && x.Bitid == bit_id);
                // The stored test is reset before reuse, so no earlier result or output remains.
                Current_bit.Clear();
                packet.Add(bit_type);
                // The test number sent comes from the stored definition's Bitnumber, not from
                // bit_id.
                packet.Add((byte)Current_bit.Bitnumber);

                // When the argument is null, Params_to_change keeps whatever Current_bit already
                // holds. The override block below is still skipped, because it tests the argument,
                // not the property.
                if (params_to_change != null)
                    Current_bit.Params_to_change = params_to_change;

                if (Current_bit.Actual_input_parameters.Count > 0)
                {
                    // The count byte comes from the stored definition's own list, so
                    // params_to_change can alter values but never how many are sent.
                    packet.Add((byte)Current_bit.Actual_input_parameters.Count);

                    foreach (NameValue param in Current_bit.Actual_input_parameters)
                    {
                        // Each value is cast to short, which in the default unchecked context
                        // keeps only the low 16 bits. For example, 70000 is sent as 4464.
                        var bid = GlobalFunctions.Convert_short_value_to_byte_array((short)param.Value);
                        packet.Add(bid[0]);
                        packet.Add(bid[1]);
                    }

                    // Overrides are applied after the defaults are written. Parameter k occupies
                    // payload bytes 3+2k and 4+2k, behind type, number and count. For example, key
                    // 1 rewrites bytes 5 and 6. A key at or beyond the parameter count throws
                    // ArgumentOutOfRangeException.
                    if (params_to_change != null)
                    {
                        // Loops over the property just set from the argument, so these are exactly
                        // the caller's overrides.
                        foreach (KeyValuePair<int, int> pair in Current_bit.Params_to_change)
                        {
                            var bid = GlobalFunctions.Convert_short_value_to_byte_array((short)pair.Value);
                            packet[(pair.Key * 2) + 3] = bid[0];
                            packet[(pair.Key * 2) + 4] = bid[1];
                        }
                    }
                }
                else
                {
                    // A zero count is still sent when the test has no input parameters.
                    packet.Add((byte)0);
                }
            }
            else
            {
                // Non-normal tests skip Clear and send no parameter count, so any earlier result
                // stays on the stored definition until the reply overwrites it.
                Current_bit = DataStore.BITList.Find(x => x.Robot == RobotType.RX && x.Bitid == bit_id);
                packet.Add(bit_type);
                packet.Add((byte)Current_bit.Bitnumber);
            }

            // Both indication bytes are passed as 0x50 here, while the motor commands in this
            // class pass null. The result of the send is not checked.
            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.Bit, (byte)0x50, (byte)0x50, packet), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The payload order is direction then PWM for the left motor, then for the right.
        /// stop_button_respond is not sent.
        /// </summary>
        public override bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm,
                                                        bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<Byte> packet = new List<byte>() { left_direction, left_pwm, right_direction, right_pwm};

            // Sent under the lower-case drive_motor id, 0x18. As in the other sends, the result of
            // the send is not checked.
            RobotPacketSend(RobotPreparePacketToSend((int)ApiMessageId.drive_motor, null, null, packet), 5, false);

            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the weekly schedule from the cached EEPROM values, not from the robot. Each day's
        /// parameter is the _SUNDAY member plus the day's value, so Days must count from Sunday as
        /// 0.
        /// </summary>
        public override GlobalVariables.LawnOptionsAlternativeInfo Get_lawn_options_alternative_info()
        {
            GlobalVariables.LawnOptionsAlternativeInfo lawnOptionsAlternativeInfo = new GlobalVariables.LawnOptionsAlternativeInfo();
            // Convert.ToBoolean treats any nonzero cached value as enabled.
            lawnOptionsAlternativeInfo.program_schedule_on_off = Convert.ToBoolean(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM, RobotResponse.EepromParameter));
            foreach (GlobalVariables.Days days in Enum.GetValues(typeof(GlobalVariables.Days)))
            {
                long departure_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SUNDAY + (int)days, RobotResponse.EepromParameter);
                // Kept as the text of the cached number. Send_lawn_options_info compares it as
                // text in the same way.
                string mow_time_required = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY + (int)days, RobotResponse.EepromParameter).ToString();
                long active_zones = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY + (int)days, RobotResponse.EepromParameter);
                bool active_days = Convert.ToBoolean(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SUNDAY + (int)days, RobotResponse.EepromParameter));

                // 0xFFFF marks an unset departure time; that day keeps the default TimeSpan. Other
                // values are taken modulo 1440 minutes. For example, 1500 becomes 60, which is
                // 01:00.
                if(departure_time != 0xFFFF)
                {
                    departure_time = departure_time % 1440;
                    // TimeSpan(0, minutes, 0) normalises the minutes, so 60 becomes 01:00:00 and
                    // 1439 becomes 23:59:00.
                    lawnOptionsAlternativeInfo.departure_time[(int)days] = new TimeSpan(0, (int)departure_time,0);
                }
                lawnOptionsAlternativeInfo.mow_time_required[(int)days] = mow_time_required;
                // Stored 0xFF is shown as zone choice 3. Send_lawn_options_info maps 3 back to
                // 0xFF.
                lawnOptionsAlternativeInfo.active_zones[(int)days] = ((int)active_zones == 0xFF) ? 3 : (int)active_zones;
                lawnOptionsAlternativeInfo.active_days[(int)days] = active_days;
            }
            return lawnOptionsAlternativeInfo;
        }

        /// <summary>
        /// Writes only the values that differ from the cached EEPROM, with two exceptions: an unset
        /// departure time is always written, and zone choice 3 is always written as 0xFF. The
        /// result is true only if every write succeeded.
        /// </summary>
        public override bool Send_lawn_options_info(GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alternative_info)
        {
            // &= on bool always evaluates its right side, so every later write is still attempted
            // after one fails. The result is false if any write returned false.
            bool return_value = true;

            // Convert.ToInt64 turns the bool into 1 or 0, so a cached 2 does not equal true and is
            // rewritten as 1.
            if (Convert.ToInt64(lawn_options_alternative_info.program_schedule_on_off) != GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM, RobotResponse.EepromParameter))
            {
                return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM, Convert.ToUInt32(lawn_options_alternative_info.program_schedule_on_off));
            }
            foreach (GlobalVariables.Days days in Enum.GetValues(typeof(GlobalVariables.Days)))
            {
                // Each day reads the same four cached ids as Get_lawn_options_alternative_info, so
                // both methods agree on which parameter holds each field.
                long departure_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SUNDAY + (int)days, RobotResponse.EepromParameter);
                string mow_time_required = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY + (int)days, RobotResponse.EepromParameter).ToString();
                long active_zones = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY + (int)days, RobotResponse.EepromParameter);
                bool active_days = Convert.ToBoolean(GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SUNDAY + (int)days, RobotResponse.EepromParameter));

                // The comparison is against the stored time modulo 1440, so a stored 1500 and an
                // entered 01:00 count as equal and are not rewritten.
                if (departure_time == 0xFFFF || departure_time % 1440 != lawn_options_alternative_info.departure_time[(int)days].TotalMinutes)
                {
                    // Convert.ToUInt32 on the double TotalMinutes rounds to the nearest whole
                    // minute.
                    return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_DEPARTURE_TIME_SUNDAY + (int)days, Convert.ToUInt32(lawn_options_alternative_info.departure_time[(int)days].TotalMinutes));
                }
                // Required time is compared as text. Convert.ToUInt32 throws FormatException for a
                // non-numeric entry.
                if (mow_time_required != lawn_options_alternative_info.mow_time_required[(int)days])
                {
                    return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_REQUIRED_SUNDAY + (int)days, Convert.ToUInt32(lawn_options_alternative_info.mow_time_required[(int)days]));
                }
                // Zone choice 3 writes 0xFF even when the cache already holds 0xFF, so this write
                // happens on every call for such a day.
                if (lawn_options_alternative_info.active_zones[(int)days] == 3)
                {
                    return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY + (int)days, Convert.ToUInt32(0xFF));
                }
                else if (lawn_options_alternative_info.active_zones[(int)days] != active_zones)
                {
                    return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY + (int)days, Convert.ToUInt32(lawn_options_alternative_info.active_zones[(int)days]));
                }
                if (lawn_options_alternative_info.active_days[(int)days] != active_days)
                {
                    // Convert.ToUInt32 writes 1 for true and 0 for false.
                    return_value &= Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_SUNDAY + (int)days, Convert.ToUInt32(lawn_options_alternative_info.active_days[(int)days]));
                }
            }
            return return_value;
        }

        /// <summary>
        /// Builds ten rows from the cached stop-event slots. Unset slots show "Not Set" or blank.
        /// Rows are sorted by date then time, and the Index column is numbered after the sort.
        /// </summary>
        public override DataTable Get_operation_events_log_table()
        {
            //api_eeprom_param_id_system_operation_stop_event_date_1                  = 190    uint32
            //api_eeprom_param_id_system_operation_stop_event_time_1                  = 200    uint32 
            //api_eeprom_param_id_system_operation_stop_event_number_1                = 210    uint32
            //api_eeprom_param_id_system_operation_stop_event_count_1                 = 220    uint32
            //api_eeprom_param_id_system_operation_stop_event_type_1                  = 230    uint32
            //api_eeprom_param_id_system_operation_stop_event_zone_1                  = 240    uint32
            //api_eeprom_param_id_system_operation_stop_event_day_count_1             = 250    uint32

            DataTable ret_val = GlobalFunctions.Get_table_with_columns(Operation_events_log_table_columns);
            // One row per log slot, 0 to 9. Adding i to each block's _1 member addresses the same
            // event across all seven blocks.
            for (int i = 0; i < 10; i++)
            {
                DataRow report_row = ret_val.NewRow();
                long date = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1 + i, RobotResponse.EepromParameter);
                long day_count = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1 + i, RobotResponse.EepromParameter);
                long time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1 + i, RobotResponse.EepromParameter);
                // The locals do not follow the slot names: count reads the NUMBER slot, type the
                // COUNT slot and reason the TYPE slot. The columns below are filled from these
                // locals.
                long count = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1 + i, RobotResponse.EepromParameter);
                long type = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1 + i, RobotResponse.EepromParameter);
                long reason = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1 + i, RobotResponse.EepromParameter);
                long zone = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1 + i, RobotResponse.EepromParameter);

                // -1 is the unset marker for date and day count, as written by
                // Erase_operation_log.
                report_row[(int)OperationEventsLogColumns.operation_date] = (date != -1) ? GlobalFunctions.Convert_date_robot_to_pc(date) : "Not Set";
                report_row[(int)OperationEventsLogColumns.operation_day_count] = (day_count != -1) ? day_count.ToString() : "";
                // 65535 is the 16-bit unset marker that Erase_operation_log writes. Any other
                // value goes through Convert_time_minutes_robot_to_pc.
                report_row[(int)OperationEventsLogColumns.operation_time] = (time != 65535) ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time).ToString() : "";
                // The NUMBER slot fills the stop-reason column and is tested against the 16-bit
                // marker. The COUNT slot below is tested against the byte marker 255.
                report_row[(int)OperationEventsLogColumns.operation_stop_reason] = (count != 65535) ? count.ToString() : "Not Set";
                report_row[(int)OperationEventsLogColumns.operation_count] = (type != 255) ? type.ToString() : "Not Set";
                // Reason values outside the name table show blank rather than throwing.
                report_row[(int)OperationEventsLogColumns.operation_type] = (reason < GlobalVariables.Operation_stop_reason_type_name.Length) ? GlobalVariables.Operation_stop_reason_type_name[reason] : "";
                // 255 and above show "None". Below 255 the value indexes Zone_name directly.
                report_row[(int)OperationEventsLogColumns.operation_zone] = (zone < 255) ? GlobalVariables.Zone_name[zone] : "None";
                ret_val.Rows.Add(report_row);
            }

            // These resolve to "Operation date" and "Operation time" from the column-name array,
            // and the sort string is built from them.
            string firstColName = ret_val.Columns[(int)OperationEventsLogColumns.operation_date].ColumnName;
            string secondColName = ret_val.Columns[(int)OperationEventsLogColumns.operation_time].ColumnName;
            DataView dv = new DataView(ret_val);
            // The sort compares the formatted cell text, not the raw robot values.
            dv.Sort = firstColName + "," + secondColName;
            
            // ToTable builds a new table in sorted order. Index values are assigned to that copy,
            // so the first row is always 1.
            ret_val = dv.ToTable();
            int index = 0;
            foreach (DataRow dr in ret_val.Rows)
            {
                dr[(int)OperationEventsLogColumns.index] = ++index;
            }

            return ret_val;
        }

        /// <summary>
        /// Builds ten rows in slot order, with no sorting. Each field uses the same unset markers
        /// that Erase_battery_run_time_log writes.
        /// </summary>
        public override DataTable Get_battery_run_time_log_table()
        {
            DataTable ret_val = null;
            //api_eeprom_param_id_battery_run_time_date_1                             = 81     uint32
            //api_eeprom_param_id_battery_run_time_volt_1                             = 111    uint32 
            //api_eeprom_param_id_battery_run_time_time_1                             = 121    uint32
            //api_eeprom_param_id_battery_run_time_day_count_1                        = 91     uint32
            //api_eeprom_param_id_battery_run_time_minutes_1                          = 101    uint32

            ret_val = GlobalFunctions.Get_table_with_columns(Battery_run_time_log_table_columns);
            for (int i = 0; i < 10; i++)
            {
                DataRow report_row = ret_val.NewRow();
                long date = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1 + i, RobotResponse.EepromParameter);
                long day_count = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1 + i, RobotResponse.EepromParameter);
                long time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1 + i, RobotResponse.EepromParameter);
                long voltage = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1 + i, RobotResponse.EepromParameter);
                long operation_time = GlobalFunctions.Get_eeprom_value_by_id((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1 + i, RobotResponse.EepromParameter);

                // The index is the slot number plus 1, so row 1 is always slot 0.
                report_row[(int)BatteryRunTimeLogColumns.index] = i + 1;
                // A stored -1, the value Erase_battery_run_time_log writes, shows as "Not Set".
                // Any other value is converted with Convert_date_robot_to_pc.
                report_row[(int)BatteryRunTimeLogColumns.date] = (date != -1) ? GlobalFunctions.Convert_date_robot_to_pc(date) : "Not Set";
                report_row[(int)BatteryRunTimeLogColumns.day_count] = (day_count != -1) ? day_count.ToString() : "Not Set";
                // Unlike the operation log, an unset time here shows "Not Set" rather than blank.
                report_row[(int)BatteryRunTimeLogColumns.time] = (time != 65535) ? GlobalFunctions.Convert_time_minutes_robot_to_pc(time).ToString() : "Not Set";
                report_row[(int)BatteryRunTimeLogColumns.battery_voltage] = (voltage != 65535) ? voltage.ToString() : "Not Set";
                // Operation minutes pass through the same minutes-to-time conversion as the time
                // of day.
                report_row[(int)BatteryRunTimeLogColumns.operation_time_minutes] = (operation_time != 65535)? GlobalFunctions.Convert_time_minutes_robot_to_pc(operation_time).ToString() : "Not Set";
                ret_val.Rows.Add(report_row);
            }

            return ret_val;
        }

        /// <summary>
        /// Writes the unset markers to all ten slots: -1 for date and day count, 0xFFFF for 16-bit
        /// fields, 0xFF for byte fields. Get_operation_events_log_table reads these markers as "Not
        /// Set" or blank. Each write's result is ignored, so a failed write leaves that slot with
        /// its old value.
        /// </summary>
        public override void Erase_operation_log()
        {
            for (int i = 0; i < 10; i++)
            {
                // Date and day count take -1, so the readers' != -1 tests treat them as unset.
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1 + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1 + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1 + i, 0X0000FFFF);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1 + i, 0X0000FFFF);
                // COUNT, TYPE and ZONE take 255. The reader then shows "Not Set" for the count,
                // "None" for the zone, and for the type a name only if the name table has more
                // than 255 entries, otherwise blank.
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1 + i, 0X000000FF);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1 + i, 0X000000FF);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1 + i, 0X000000FF);
            }
        }

        /// <summary>
        /// Markers match those tested in Get_battery_run_time_log_table. Write results are ignored
        /// here as well.
        /// </summary>
        public override void Erase_battery_run_time_log()
        {
            for (int i = 0; i < 10; i++)
            {
                // Each field gets the marker its reader tests: -1 for date and day count, 0xFFFF
                // for time, volt and minutes.
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1 + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1 + i, 0X0000FFFF);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1 + i, -1);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1 + i, 0X0000FFFF);
                Update_eeprom((int)EepromParameterId.API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1 + i, 0X0000FFFF);
            }
        }

        /// <summary>
        /// Completion is signalled by the Miscellaneous event, which the CRC reply sets, not by the
        /// acknowledge event. The result is then read from RomMemory slot 0.
        /// </summary>
        public override bool RobotSendRomMemoryTest(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The event is reset before the request goes out, so a reply that arrives at once
            // still leaves it signalled for the wait below.
            if (wait_for_ack)
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
            // The helper's own acknowledge wait is turned off, because the wait here uses the
            // Miscellaneous event instead.
            RobotSendMiscellaneous((int)MiscellaneousType.rom_memory_partition_crc, new List<Byte>(), false);
            if (wait_for_ack)
            {
                // Returns false after max_waiting_time milliseconds without that reply. On success
                // the CRC is in RomMemory.Values[0].
                if (!RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The payload is one byte: 1 to enable, 0 to disable.
        /// </summary>
        public override void debug_enable_disable(bool enable)
        {
            List<Byte> packet = new List<Byte>();

            // Convert.ToByte gives 1 for true and 0 for false.
            packet.Add(Convert.ToByte(enable));

            // Called with the base method's default wait settings, so whether to wait for an
            // acknowledge is up to RobotSendMiscellaneous.
            RobotSendMiscellaneous((int)MiscellaneousType.enable_disable_debug, packet);
        }

        /// <summary>
        /// This robot has no SD card file listing, so the method does nothing.
        /// </summary>
        public override void Get_sd_card_files_name()
        {

        }
    }
}
