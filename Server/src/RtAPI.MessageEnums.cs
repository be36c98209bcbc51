/*
 * Declares the numeric codes used in messages to the robot controller: message IDs, drive
 * commands, automatic-operation zones and modes, and built-in test kinds and results, plus column
 * positions for a battery run-time log. The values mirror a C header, so each member's number must
 * keep matching its C counterpart.
 */
namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        // Copied from "rt_controller_api.h" "rt_controller_api_id_t"
        public enum ApiMessageId
        {
            /// <summary>
            /// A2d is fixed at 1 and each later member counts up by one, so Telemetry is 2 and
            /// set_settings is 36. Inserting, removing or reordering a member shifts every value
            /// after it.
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
            eeprom_params_get,
            remote_control,
            user_message,
            special_information,
            external_data,
            eeprom_default_params_get,
            eeprom_params_set,
            eeprom_params_get_1,
            robot_operation_information_get,
            rom_memory_test,
            final_test_disable,
            set_settings,
        }

        // Copied from "rt_controller_api.h" "rt_controller_api_drive_command_id_t"
        public enum DriveCommandIdType
        {
            /// <summary>
            /// The values run from 1 for stop to 6 for curve, so 0 names no drive command.
            /// </summary>
            drive_command_id_stop = 1,
            drive_command_id_forward,
            drive_command_id_backward,
            drive_command_id_left,
            drive_command_id_right,
            drive_command_id_curve,
        };

        // Copied from "rt_controller_api.h" "rt_controller_api_automatic_operation_zone_t"
        public enum AutomaticOperationZone
        {
            /// <summary>
            /// Main is 0, a is 1, b is 2, and the four main subzones take 3 to 6.
            /// </summary>
            automatic_operation_zone_main = 0,
            automatic_operation_zone_a,
            automatic_operation_zone_b,
            automatic_operation_zone_main_subzone_1, // Can be only used with mode automatic_operation_learn_subzone_entry_point
            automatic_operation_zone_main_subzone_2, // Can be only used with mode automatic_operation_learn_subzone_entry_point
            automatic_operation_zone_main_subzone_3, // Can be only used with mode automatic_operation_learn_subzone_entry_point
            automatic_operation_zone_main_subzone_4, // Can be only used with mode automatic_operation_learn_subzone_entry_point
            /// <summary>
            /// Set explicitly to 255, the largest byte value, so adding members above it leaves
            /// this value unchanged.
            /// </summary>
            automatic_operation_zone_current = 255,
        }

        // Copied from "rt_controller_api.h" "rt_controller_api_automatic_operation_mode_t"
        public enum AutomaticOperationMode
        {
            /// <summary>
            /// The values run from 1 for edge to 7 for follow_wire_near_wire_test.
            /// learn_subzone_entry_point (4) is the only mode that takes the subzone zones 3 to 6.
            /// </summary>
            automatic_operation_edge = 1,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point, // Can be used after command automatic_operation_go_to_base
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test,
        }

        // Copied from "rt_controller_api.h" "rt_controller_api_bits_normal_t"
        public enum BitNormalType
        {
            /// <summary>
            /// Every member has an explicit value from 0 to 26, so reordering keeps the numbers.
            /// none = 0 is also the value that a field of this type holds before it is assigned.
            /// </summary>
            none = 0,
            calibrate_wire = 1,
            calibrate_lift = 2,
            calibrate_bumper = 3,
            calibrate_battery_volt = 4,
            calibrate_tilt = 5,
            test_drive = 6,
            test_mow = 7,
            test_bumper = 8,
            test_tilt = 9,
            test_lift = 10,
            test_cover_closed = 11,
            test_wire = 12,
            test_general = 13,
            test_button = 14,
            test_battery = 15,
            test_gsm_email = 16,
            test_ui = 17,
            test_gsm_http = 18,
            test_bluetooth = 19,
            gsm_activate = 20,
            test_wire_analyzer = 21,
            test_charge = 22,
            calibrate_drive = 23,
            calibrate_mow = 24,
            gsm_data = 25,
            front_wheel = 26
        }

        // Copied from "rt_controller_api.h" "rt_controller_api_bits_fail_t"
        public enum BitFailureType
        {
            /// <summary>
            /// With no explicit values this enum starts at 0, unlike the others: system is 0 and
            /// battery is 7.
            /// </summary>
            system,
            wire,
            lift,
            bumper,
            mow,
            drive,
            tilt,
            battery
        }

        // Copied from "rt_controller_api.h" "rt_controller_api_bit_type_t"
        public enum BitType
        {
            /// <summary>
            /// The values run from normal = 1 through final_test = 3.
            /// </summary>
            normal = 1,
            failure,
            final_test
        }

        /// <summary>
        /// Implicit values run from index = 0 to operation_time_minutes = 5, so moving a member
        /// changes the number that stands for its column.
        /// </summary>
        public enum BatteryRunTimeLogColumns
        {
            index,
            date,
            day_count,
            time,
            battery_voltage,
            operation_time_minutes,
        }
    }
}
