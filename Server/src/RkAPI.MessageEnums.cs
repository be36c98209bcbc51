/*
 * Holds the numeric codes nested in the partial RkAPI class: message identifiers, operation modes
 * and zones, test kinds, drive commands and index positions. Every enum is int-based, so a member
 * casts directly to and from a plain integer. Most values come from member order, so reordering or
 * inserting members changes the numbers that later members carry.
 */
using Infra.RobotObjects;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Implicit values run from 0 to 17 in declaration order, so battery_current is 0 and
        /// system_current is 17.
        /// </summary>
        public enum A2dIndex : int
        {
            battery_current, mainboard_version, drive_motor_r_current, drive_motor_l_current, drive_motor_temperature_out, lift_rear_left, lift_rear_right, mow_motor_l_current, mow_motor_r_current,
            lift_front_l, lift_front_r, mow_motor_temperature_l, mow_motor_temperature_r, slippage, temperature_ambient, charge_volt, battery_volt, system_current,
        }
        /// <summary>
        /// Values count up from A2d = 1, so rom_memory_test is 34. The explicit switch_to_boot_mode
        /// = 36 leaves 35 without a member. Inserting a member anywhere above rom_memory_test
        /// shifts every implicit value after it.
        /// </summary>
        public enum ApiMessageId : int {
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
            /// <summary>
            /// From here on, values are explicit and do not depend on the members above.
            /// </summary>
            switch_to_boot_mode = 36,
            send_string_command_to_gsm_jalvemex = 37,
            set_settings = 38,
        };
        /// <summary>
        /// Starts at stop = 0, so each shared name has the same number here as in
        /// AutomaticOperationMode, for example scan = 2 in both.
        /// </summary>
        public enum AutomaticOperationModeParameters : int {
            automatic_operation_stop = 0,
            automatic_operation_edge,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point,
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test,
        };
        /// <summary>
        /// Begins at 1 because it has no stop member, which keeps its values equal to the matching
        /// names in AutomaticOperationModeParameters.
        /// </summary>
        public enum AutomaticOperationMode : int {
            automatic_operation_edge = 1,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point,
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test,
        };
        /// <summary>
        /// main through main_subzone_4 take 0 to 6, and current = 0xFF (255) sits well outside that
        /// run.
        /// </summary>
        public enum AutomaticOperationZone : int {
            automatic_operation_zone_main,
            automatic_operation_zone_a,
            automatic_operation_zone_b,
            automatic_operation_zone_main_subzone_1,
            automatic_operation_zone_main_subzone_2,
            automatic_operation_zone_main_subzone_3,
            automatic_operation_zone_main_subzone_4,
            automatic_operation_zone_current = 0xFF,
        };
        /// <summary>
        /// Zero-based positions from index = 0 to operation_time_minutes = 5.
        /// </summary>
        public enum BatteryRunTimeLogColumns : int
        {
            index = 0,
            date,
            day_count,
            time,
            battery_voltage,
            operation_time_minutes,
        }
        /// <summary>
        /// Numbered from 1, so no member has the value 0.
        /// </summary>
        public enum BitFailureType : int
        {
            system = 1,
            tilt,
            front_wheel,
            bumper,
            wire,
            drive,
            mow,
            battery,
            litf,
        }

        /// <summary>
        /// Only 0 and 2 are defined, so no member has the value 1.
        /// </summary>
        public enum BitFinalTestType : int
        {
            cpu = 0,
            ram_memory = 2,
        }
        /// <summary>
        /// Runs from none = 0 to test_battery = 22.
        /// </summary>
        public enum BitNormalType : int
        {
            none = 0,
            calibrate_wire,
            calibrate_bumper,
            calibrate_tilt,
            test_drive,
            test_mow,
            test_wire,
            test_lift_and_load,
            test_tilt,
            test_front_wheel,
            test_load,
            test_ui,
            test_gsm,
            test_bluetooth,
            test_docking_station,
            test_charge,
            test_bumper,
            test_eeprom,
            test_sensors,
            mowing_deck_height_calibration,
            test_shunt,
            test_gsm_teilt,
            test_battery,
        }
        /// <summary>
        /// not_set = 0xFF is kept apart from the three modes at 0 to 2.
        /// </summary>
        public enum Bluetooth_operation_mode : int { communication_mode = 0x00, marker_detect_mode = 0x01, automatic_mode = 0x02, not_set = 0xFF };
        /// <summary>
        /// Numbered from stop = 1 to curve = 6.
        /// </summary>
        public enum DriveCommandIdType : int { drive_command_id_stop = 0x01, drive_command_id_forward, drive_command_id_backward, drive_command_id_left, drive_command_id_right, drive_command_id_curve };
        /// <summary>
        /// Has no explicit base type, so it is int by default, with values 0 and 1.
        /// </summary>
        public enum EepromParamIdNumberIndex { Number_of_eeprom_parameter_id, Number_of_eeprom_string_id };
    }
}
