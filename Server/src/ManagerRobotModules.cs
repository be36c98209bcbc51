/*
 * Drives the robot's hardware and reads its state for QCT and debug screens. Commands go through
 * Robot_api with a time limit in milliseconds. Readouts come either from Get_telemetry_result,
 * looked up by a TelemetryIndex name, or from the cached Robot_info. Single-field motor setters
 * fill the fields they don't change with 255. The mow direction setters stop the motors, wait a
 * second and restart them at the speeds read beforehand. Analayze_navigation_debug stores the
 * latest navigation values in RobotState.
 */
using Infra;
using Server.Events;
using Infra.RobotObjects;
using static Server.GlobalVariables;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Server
{
    public static partial class Manager
    {
        public static void Enable_ble_debug(bool enable)
        {
            // Sent only over BLE and only for RK robots; other robots are left as
            // they are.
            if (Get_connection_type(DeviceType.Robot) == ConnectionType.BLE)
            {
                // Convert.ToByte turns enable into 1 or 0, sent as the single parameter of
                // miscellaneous type 66.
                if (Robot_info.RobotType == RobotType.RK)
                    Robot_api.RobotSendMiscellaneous(66, new List<Byte>() { Convert.ToByte(enable) }, false, 500);
            }
        }

        /// <summary>
        /// Replaces RobotState.Robot_sensors_state with a new map from keys 0 to 14 to the first 15
        /// values of robot_state; later values are ignored. The dictionary is assigned before it is
        /// filled, so a shorter list throws part-way and leaves a partly filled map in RobotState.
        /// </summary>
        public static void Analayze_navigation_debug(List<Double> robot_state)
        {
            RobotState.Robot_sensors_state = new Dictionary<int, Double>();
            RobotState.Robot_sensors_state.Add(0, robot_state[0]);
            RobotState.Robot_sensors_state.Add(1, robot_state[1]);
            RobotState.Robot_sensors_state.Add(2, robot_state[2]);
            RobotState.Robot_sensors_state.Add(3, robot_state[3]);
            RobotState.Robot_sensors_state.Add(4, robot_state[4]);
            RobotState.Robot_sensors_state.Add(5, robot_state[5]);
            RobotState.Robot_sensors_state.Add(6, robot_state[6]);
            RobotState.Robot_sensors_state.Add(7, robot_state[7]);
            RobotState.Robot_sensors_state.Add(8, robot_state[8]);
            RobotState.Robot_sensors_state.Add(9, robot_state[9]);
            RobotState.Robot_sensors_state.Add(10, robot_state[10]);
            RobotState.Robot_sensors_state.Add(11, robot_state[11]);
            RobotState.Robot_sensors_state.Add(12, robot_state[12]);
            RobotState.Robot_sensors_state.Add(13, robot_state[13]);
            RobotState.Robot_sensors_state.Add(14, robot_state[14]);
        }

        #region QCT

        /// <summary>
        ///  QCT test - check communication
        /// </summary>
        public static bool Robot_dummy(int max_waiting_time = 500)
        {
            // Robot_reset calls this with a 3000 ms limit as a wake-up probe.
            return Robot_api.RobotSendDummy(true, max_waiting_time);
        }

        /// <summary>
        ///  QCT test - sends a miscellaneous command.
        /// </summary>
        public static bool Robot_miscellaneous(String miscellaneous_type,List<Byte> parameters, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The name is looked up in MiscellaneousType first, where -1 means no match; then a
            // numeric string such as "66" is used as the number. Text that is neither is sent as
            // -1.
            int miscellaneous_type_as_number = Get_index_of_enum_value("MiscellaneousType", miscellaneous_type);

            int number;
            if (miscellaneous_type_as_number == -1 && Int32.TryParse(miscellaneous_type, out number))
                miscellaneous_type_as_number = number;

            return Robot_api.RobotSendMiscellaneous(miscellaneous_type_as_number, parameters,wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// QCT test - resets the robot, optionally waiting for it to wake up.
        /// </summary>
        public static bool Robot_reset(bool wait_for_wake_up, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The returned value reflects only the reset send; the wake-up wait below does not
            // change it.
            bool okay = Robot_api.RobotSendReset(wait_for_ack, max_waiting_time);

            if (wait_for_wake_up)
            {
                // Waits 500 ms, then sends a dummy with a 3000 ms limit to give the robot time to
                // come back; the dummy's result is discarded.
                Thread.Sleep(500);
                Robot_dummy(3000);
            }

            return okay;
        }

        public static void Final_test_enable()
        {
            Robot_api.RobotSendFinalTestEnable(false, 500);
        }

        /// <summary>
        ///  QCT test - returns the robot type.
        /// </summary>
        public static RobotType Robot_get_type(bool wait_for_ack = false, int max_waiting_time = 500)
        {
           return Robot_api.RobotSendRobotConfiguration(wait_for_ack, max_waiting_time);
        }

        public static bool Robot_fake_button_press(byte button_index)
        {
            bool button_pressed = false;

            // Waits up to 3000 ms; a false result is logged with the button index and returned as
            // false.
            if (Robot_api.RobotFakeButtonPress(button_index, true, 3000))
                button_pressed = true;
            else
                Logger.Log.InfoFormat("Fake button Not recived - index = {0}", button_index);

            return button_pressed;
        }

        /// <summary>
        /// QCT test - enables mow motors
        /// </summary>
        public static void Robot_mow_motors_enable(UInt16 time, Byte left_pwm, Byte right_pwm, Byte left_direction, Byte right_direction, bool stop_button_respond)
        {
            Robot_api.RobotSendMowMotorsEnable(time, left_pwm, right_pwm, left_direction, right_direction, stop_button_respond, false, 3000);
        }

        public static void RobotLeftMowPWMSet(int PWM)
        {
            // 65535, the largest UInt16, is sent as run time for a non-zero PWM, and PWM 0 sends
            // time 0. The byte cast keeps only the low 8 bits, so 300 becomes 44. The other three
            // fields get 255.
            UInt16 time = 65535;

            if (PWM == 0)
                time = 0;

            Robot_api.RobotSendMowMotorsEnable(time, (byte)PWM, 255, 255, 255, true, false, 3000);
        }

        public static void RobotRightMowPWMSet(int PWM)
        {
            // Same as the left setter, with the PWM in the right slot.
            UInt16 time = 65535;

            if (PWM == 0)
                time = 0;

            Robot_api.RobotSendMowMotorsEnable(time, 255, (byte)PWM, 255, 255, true, false, 3000);
        }

        public static async void RobotLeftMowDirectionSet(int direction)
        {
            // Both PWMs are read from telemetry before the stop so the restart can return to them;
            // the right one comes from "mow_pwm".
            byte currentLeftPWM = (byte)Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_left_pwm"));
            byte currentRightPWM = (byte)Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_pwm"));


            // Stops both mow motors with time 0 and PWM 0 while setting the new left direction,
            // waits a second, then restarts for 65535 with the saved PWMs. Being async void, the
            // method returns to its caller at the await, so the restart runs about a second later,
            // and its exceptions cannot be awaited or caught by the caller.
            Robot_api.RobotSendMowMotorsEnable(0, 0, 0, (byte)direction, 255, true, false, 3000);
           await Task.Delay(1000);
            Robot_api.RobotSendMowMotorsEnable(65535, currentLeftPWM, currentRightPWM, (byte)direction, 255, true, false, 3000);
        }

        public static async void RobotRightMowDirectionSet(int direction)
        {
            // Mirror of RobotLeftMowDirectionSet, with the new direction in the right slot.
            byte currentLeftPWM = (byte)Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_left_pwm"));
            byte currentRightPWM = (byte)Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_pwm"));


            Robot_api.RobotSendMowMotorsEnable(0, 0, 0, 255, (byte)direction, true, false, 3000);
            await Task.Delay(1000);
            Robot_api.RobotSendMowMotorsEnable(65535, currentLeftPWM, currentRightPWM, 255, (byte)direction, true, false, 3000);
        }
        /// <summary>
        /// QCT test - enables drive motor
        /// </summary>
        public static void Robot_drive_motors_enable(Byte left_direction, Byte right_direction, Byte left_pwm, Byte right_pwm, bool stop_button_respond)
        {
            // Unlike the mow call, the drive call takes both directions before both PWMs and has
            // no run time.
            Robot_api.RobotSendDriveMotorsEnable(left_direction, right_direction, left_pwm, right_pwm, stop_button_respond, false,500);
        }

        public static void RobotLeftDrivePWMSet(int PWM)
        {
            // Each single-field drive setter sends 255 in the other three fields and waits up to
            // 500 ms; the byte cast keeps only the low 8 bits of the int.
            Robot_api.RobotSendDriveMotorsEnable(255, 255, (byte)PWM, 255, true, false, 500);
        }

        public static void RobotRightDrivePWMSet(int PWM)
        {
            Robot_api.RobotSendDriveMotorsEnable(255, 255, 255, (byte)PWM, true, false, 500);
        }

        public static void RobotLeftDriveDirectionSet(int direction)
        {
            Robot_api.RobotSendDriveMotorsEnable((byte)direction, 255, 255, 255, true, false, 500);
        }

        public static void RobotRightDriveDirectionSet(int direction)
        {
            Robot_api.RobotSendDriveMotorsEnable(255, (byte)direction, 255, 255, true, false, 500);
        }

        public static String GetDriveLeftDirection()
        {
            long result = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "drive_left_direction"));

            // Telemetry value 0 reads as "Forward"; any other value reads as "Backword".
            return result == 0 ? "Forward" : "Backword";
        }

        public static String GetDriveRightDirection()
        {
            long result = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "drive_right_direction"));

            return result == 0 ? "Forward" : "Backword";
        }

        public static String GetMowLeftDirection()
        {
            long result = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_left_direction"));

            // Telemetry value 0 reads as "CCW"; any other value reads as "CW".
            return result == 0 ? "CCW" : "CW";
        }

        public static String GetMowRightDirection()
        {
            long result = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "mow_right_direction"));

            return result == 0 ? "CCW" : "CW";
        }

        public static String GetRobotSerial()
        {
            return Robot_info.RobotSerialNumber;
        }

        public static String GetMainboardSerial()
        {
            return Robot_info.MainboardSerialNumber;
        }

        public static String GetRobotConfiguration()
        {
            return Robot_info.Robot_configuration.ToString();
        }

        public static String GetRobotModel()
        {

            return Robot_info.RobotModel;
        }

        public static String GetRobotDateTime()
        {
            // The date telemetry is a count of days and the time a count of seconds, both added to
            // the fixed base date built below.
            double date = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "get_robot_current_date"));
            double time = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "get_robot_current_rtc_time"));

            try
            {
                // For example, date 1 and time 3660 give the day after the base date, "01:01", and
                // that day's three-letter name. The '/' in the format is the current culture's
                // date separator. If AddDays or AddSeconds rejects a value, an empty string is
                // returned.
                DateTime robot_date1 = new DateTime(2000, 1, 1);
                robot_date1 = robot_date1.AddDays(date);
                string robot_date = robot_date1.ToString("dd/MM/yy");
                robot_date1 = new DateTime(2000, 1, 1);
                robot_date1 = robot_date1.AddDays(date);
                string robot_day = robot_date1.DayOfWeek.ToString().Remove(3);
                robot_date1 = new DateTime(2000, 1, 1);
                robot_date1 = robot_date1.AddDays(date);
                // Seconds are added only for the time text; the date text uses days alone, so time
                // 90000 shows "01:00" on the same date.
                robot_date1 = robot_date1.AddSeconds(time);
                string robot_time = robot_date1.ToString("HH:mm");

                return robot_date + System.Environment.NewLine + robot_time + " " + robot_day;
            }
            catch { }

            return "";
        }

        public static String GetRobotSoftwareVersion()
        {
            double main_version = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "software_version_id"));
            // The test ID is read only when its lookup returns above 0, so index 0 also counts as
            // missing. In that case -1 is shown: main 5 gives "5.-1", while test 3 would give
            // "5.3".
            int index = Get_index_of_enum_value("TelemetryIndex", "software_version_test_id_short");
            double test_version = -1;
            if (index > 0)
                test_version = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "software_version_test_id_short"));

            return String.Format("{0}.{1}", main_version, test_version);
        }

        public static String GetRobotMonitorVersion()
        {
            // Unlike the software version, both parts are read without checking that their
            // TelemetryIndex names resolve.
            double main_version = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "coprocessor_software_version"));
            double test_version = Get_telemetry_result(DeviceType.Robot, Get_index_of_enum_value("TelemetryIndex", "coprocessor_software_version_test_id_short"));

            return main_version.ToString() + "." + test_version.ToString();
        }

        public static String GetRobotUIVersion()
        {
            return Robot_info.UI_software_id.ToString();
        }

        public static String GetRobotBLEVersion()
        {
            return Robot_info.BLE_software_id.ToString();
        }

        #endregion
    }
}
