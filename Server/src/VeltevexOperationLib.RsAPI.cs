/*
 * Part of the RS robot API class: it defines the numeric codes used in RS robot messages and their
 * parameters, and a few operations built on the shared packet and EEPROM helpers. get_bit_command
 * turns the data store's RS BIT entries into command descriptions. The debug switch and the ROM
 * test send single packets. Log erasing is a run of EEPROM writes. The ROM test can also wait on a
 * response event in RobotResponse, which it resets before sending.
 */
using Infra;
using Infra.Interfaces;
using Infra.General_Classes;
using System;
using System.Collections.Generic;
using Infra.Testing;
using System.Linq;
using System.Threading;
using log4net;
using System.Runtime.InteropServices;
using System.Data;

namespace Server
{
    public partial class RsAPI : RobotAPI
    {
        private static readonly object lockObj = new object();


        /// <summary>
        /// Members before eeprom_string_set take implicit values A2d = 1 through Miscellaneous =
        /// 22, so the explicit run from 23 follows on without a gap. Inserting a member anywhere
        /// above eeprom_string_set shifts the codes after it, and Miscellaneous would then collide
        /// with 23.
        /// </summary>
        public enum ApiMessageId
        {
            A2d = 1, // this value must be first in list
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
            eeprom_string_set = 23,
            drive_motor = 24,
            eeprom_params_get = 25,  //read many parameters
            remote_control = 26,
            user_message = 27,
            special_information = 28,
            external_data = 29,
            eeprom_default_params_get = 30,
            eeprom_params_set = 31, //set many parameters
            eeprom_params_get_1 = 32, //read many parameters
            robot_operation_information_get = 33,
            rom_memory_test = 34,
        }

        /// <summary>
        /// Values run 0 to 7 in declaration order, with stop as 0, so reordering members changes
        /// the codes.
        /// </summary>
        public enum AutomaticOperationModeParameters
        {
            automatic_operation_stop = 0,
            automatic_operation_edge,
            automatic_operation_scan,
            automatic_operation_go_to_base,
            automatic_operation_learn_subzone_entry_point,
            automatic_operation_learn_zone_edge_distance,
            automatic_operation_edge_terminate_test,
            automatic_operation_follow_wire_near_wire_test,
        }
        // add 2020.08.16
        public enum AutomaticOperationType
        {
            Automatic_operation_mode = 0,
            Automatic_operation_zone, //1
        }
        // add 2020.06.15
        public enum AutomaticOperationZoneParameters
        {
            automatic_operation_zone_main = 0,
            automatic_operation_zone_a,
            automatic_operation_zone_b,
            automatic_operation_zone_main_subzone_1,
            automatic_operation_zone_main_subzone_2,
            automatic_operation_zone_main_subzone_3,
            automatic_operation_zone_main_subzone_4,
            /// <summary>
            /// 255 is set apart from the 0 to 6 run of specific zones, so adding zones above it
            /// cannot reach it.
            /// </summary>
            automatic_operation_zone_current = 255,
        };

        /// <summary>
        /// Indices 0 to 29 follow declaration order, so inserting a member renumbers every reading
        /// after it. all_parameters at 255 stays outside that run.
        /// </summary>
        public enum A2dIndex
        {
            humidity = 0,
            mainboard_temperature,
            battery_cell_1_voltage, // mV
            battery_cell_1_2_voltage,
            battery_cell_1_3_voltage,
            battery_cell_1_4_voltage,
            battery_cell_1_5_voltage,
            battery_cell_1_6_voltage,
            battery_cell_1_7_voltage,
            battery_cell_1_8_voltage,
            handle_state,
            bumper_left,
            bumper_right,
            front_wheel_dropoff,
            charge_voltage, //mV
            wire_amplitude,
            mow_left_current, //mA
            drive_left_current, //mA
            drive_right_current, //mA
            mow_right_current, //mA
            mow_right_temperature, //C
            mow_left_temperature, //C
            mainboard_version,
            battery_temperature, // C
            system_switch_voltage,
            multiplexer_4,
            multiplexer_5,
            battery_high_current, // positive charging/negative discharging (mA)
            front_wheel_odometer, // ticks per second
            battery_low_current,  // positive charging/negative discharging (mA)
            all_parameters = 255,
        }

        /// <summary>
        /// Column positions 0 to 5 follow declaration order.
        /// </summary>
        public enum BatteryRunTimeLogColumns
        {
            index,
            date,
            time,
            battery_voltage,
            battery_capacity,
            operation_time_minutes
        }

        /// <summary>
        /// Codes start at 1, so 0 is not a valid type here.
        /// </summary>
        public enum BitType
        {
            normal = 1,
            failure,
            final_test,
        }

        public enum BitNormalType
        {
            none,
            calibrate_wire,
            calibrate_front_wheel,
            calibrate_bumper,
            calibrate_battery_voltage,
            calibrate_tilt,
            test_drive,
            test_mow,
            test_bumper,
            test_front_wheel_dropoff,
            test_tilt,
            test_humidity,
            test_ir,
            test_wire_on,
            test_wire_off,
            test_button,
            test_battery,
            test_gsm_email,
            test_ui,
            test_gsm_http,
            calibration_wire_maximal_signal,
            test_bluetooth,
            calibration_battery_current_1,
            calibration_battery_current_2,
            test_floater,
            gsm_activate,
        }

        public enum BitFailureType
        {
            none,
            system,
            tilt,
            front_wheel,
            bumper,
            wire,
            drive,
            mow,
            battery,
            lift,
        }

        /// <summary>
        /// cpu is 0 and ram_memory is 2, so no member has the value 1.
        /// </summary>
        public enum BitFinalTestType
        {
            cpu,
            ram_memory = 2,
        }

        public enum ChargeExitParameters
        {
            charge_postpone_time_menu = 1,
            charge_postpone_time_charge_volt,
        }

        /// <summary>
        /// Codes 1 to 4 follow declaration order.
        /// </summary>
        public enum DriveNavigation
        {
            command_id = 1,
            speed,
            distance,
            radius
        }

        /// <summary>
        /// Codes 1 to 6 follow declaration order, with stop as 1.
        /// </summary>
        public enum DriveCommandIdType
        {
            drive_command_id_stop = 1,
            drive_command_id_forward,
            drive_command_id_backward,
            drive_command_id_left,
            drive_command_id_right,
            drive_command_id_curve
        }

        public enum DriveMotorParameters
        {
            Left_direction = 1,
            Right_direction,
            Left_pwm,
            Right_pwm,
        }

        /// <summary>
        /// from is 0 and to is 1, by declaration order.
        /// </summary>
        public enum EepromDefaultParamsGetParameters
        {
            eeprom_params_id_from,
            eeprom_params_id_to,
        }

        public enum EepromParamGetDefaultParameters
        {
            EepromParameterId = 1
        }

        public enum EepromParamIdNumberIndex
        {
            Number_of_eeprom_parameter_id,
            Number_of_eeprom_string_id
        }

        public enum Bluetooth_operation_mode
        {
            communication_mode = 0x00,
            marker_detect_mode = 0x01,
            automatic_mode = 0x02,
            /// <summary>
            /// 0xff is set apart from the mode values 0x00 to 0x02.
            /// </summary>
            not_set = 0xff
        }

        /// <summary>
        /// Builds one command per RS BIT entry. Each command has the name and code of
        /// BITType.Normal and a single Short, table-style parameter. That parameter's option names
        /// and values come from the entry's Actual_input_parameters, kept in matching order. With
        /// no RS entries the result is an empty list.
        /// </summary>
        public List<GlobalVariables.ApiMessageCommandType> get_bit_command()
        {
            var cmd_list = new List<GlobalVariables.ApiMessageCommandType>();

            // Only entries whose Robot is RobotType.RS are kept, so entries for other robot types
            // give no commands.
            foreach (var bit in DataStore.BITList.FindAll(bit => bit.Robot == RobotType.RS))
            {
                // An exception while building one entry is swallowed. That entry is left out and
                // the loop goes on to the next, so the list can be shorter than the filtered BIT
                // list.
                try
                {
                    // GetHashCode on an enum yields its underlying integer, so this passes the
                    // numeric code of BITType.Normal.
                    cmd_list.Add(new GlobalVariables.ApiMessageCommandType(
                        BITType.Normal.ToString(),
                        BITType.Normal.GetHashCode(),
                        null,
                        new List<GlobalVariables.ApiMessageParameterType>()
                        {
                            new GlobalVariables.ApiMessageParameterType(
                                BITType.Normal.ToString(),
                                GlobalVariables.ApiMessageParameterType.ParameterType.Short,
                                GlobalVariables.ApiMessageParameterType.ParameterOptions.Table,
                                bit.Actual_input_parameters.Select(param => param.Name).ToList(),
                                bit.Actual_input_parameters.Select(param => param.Value).ToList())
                        }));
                }
                catch
                {

                }
            }

            return cmd_list;
        }

        public override void debug_enable_disable(bool enable)
        {
            var parameters = new List<byte>();

            // Convert.ToByte(bool) gives 1 for true and 0 for false, so the single parameter byte
            // carries the switch state.
            parameters.Add(Convert.ToByte(enable));

            RobotSendMiscellaneous(API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_RIGHT_TICKS, parameters);
        }

        public override void Erase_battery_run_time_log()
        {
            // Ten passes, i from 0 to 9, write five EEPROM slots each, one at base + i for each
            // base. For example, i = 0 writes slots 32, 131 and 97 plus the first slot of each
            // constant base. The first range is filled with -1 and the other four with 0xffff.
            for (int i = 0; i < 10; i++)
            {
                Update_eeprom(32 + i, -1);  // 32 ~ 41
                Update_eeprom(API_MSG_TYPE_RS_TELEMETRY_MAINBOARD_TEMPERATURE + i, 0xffff);  // 117 ~ 126
                Update_eeprom(API_MSG_TYPE_RS_TELEMETRY_CHARGE_PWM + i, 0xffff);        // 107 ~ 116
                Update_eeprom(131 + i, 0xffff); // 131 ~ 140
                Update_eeprom(97 + i, 0xffff); // 97 ~ 106
            }
        }
        /// <summary>
        /// The body is empty, so calling this override sends nothing and changes no state.
        /// </summary>
        public override void Get_sd_card_files_name()
        {

        } // In RS robot, it's not used.

        /// <summary>
        /// Sends message id 34 with no payload. The result is false only when wait_for_ack is set
        /// and no response arrives within max_waiting_time milliseconds (500 by default). Without
        /// waiting, it returns true right after sending, with no sign of a reply.
        /// </summary>
        public override bool RobotSendRomMemoryTest(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The reset comes before the send, so a signal left over from an earlier response
            // cannot satisfy the wait below. Only a response that arrives after this point
            // releases it.
            if (wait_for_ack)
                RobotResponse.RomMemory.AutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend((byte)(ApiMessageId.rom_memory_test)), 5, false);
            if (wait_for_ack)
            {
                // WaitOne returns false on timeout, and that result is passed straight back to the
                // caller.
                if (!RobotResponse.RomMemory.AutoResetEvent.WaitOne(max_waiting_time)) return false;
            }
            return true;
        }
    }
}
