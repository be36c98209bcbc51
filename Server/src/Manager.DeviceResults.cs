/*
 * Forwards test and diagnostic commands from the server to robot devices, and reads back what the
 * robots answered. Each device call looks up the device object in `Devices` by the test device's
 * type index, casts it to `RobotAPI`, fills in a default timeout when the caller passes null, and
 * forwards the request. The result getters read values out of the same `RobotAPI`'s
 * `RobotResponse`, so they only have meaning after the matching send has filled that response.
 * Polling helpers wait for a device to answer, or to power off and drop its port. The rest keeps
 * persisted user settings with defaults, mirrors them into `ServerSettingsInfo`, deletes a corrupt
 * per-user config, checks user types and sets per-client folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DTO;
using Infra;
using Infra.DatabaseObjects;
using Infra.Dialog;
using Infra.General_Classes;
using Infra.GlobalVariables;
using Infra.Testing;
using Newtonsoft.Json;
using Server.Properties;
using Server.Scheduler;
using static Server.GlobalVariables;

namespace Server
{
    /// <summary>
    /// Description: Manager for functions of the server.
    /// </summary>
    public static partial class Manager
    {
        /// <summary>
        /// to fake a button on the robot indicate its index from the FakeButtonPressType enum
        /// </summary>
        /// <param name="device"></param>
        /// <param name="Fake_button_index"></param>
        /// <returns></returns>
        public static bool Device_fake_button_press(TestDevice device,
            int Fake_button_index,
            bool wait_for_ack = false,
            int? max_waiting_time = null)
        {
            // A null timeout becomes 3000 ms. The index is narrowed to a byte, so in the default
            // unchecked context only its low 8 bits reach the robot.
            if (max_waiting_time == null) max_waiting_time = 3000;
            // The lookup indexes `Devices` by the integer value of `TestDeviceType`. A
            // non-`RobotAPI` entry throws `InvalidCastException` on the cast, and a null entry
            // throws when its member is called.
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotFakeButtonPress((byte)Fake_button_index, wait_for_ack, max_waiting_time.Value);
        }
        /// <summary>
        /// Re open the device's port.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static async Task<bool> Reopen_port(TestDevice device,
            int? max_waiting_time = null)
        {
            if (max_waiting_time == null) max_waiting_time = 5000;
            // Only a USB link is reopened, and its `Try_open` result is returned. Any other
            // communication device is taken as ready and yields true.
            if (((RobotAPI)Devices[(int)device.TestDeviceType]).Communication_device is Usb)
                return ((Usb)((RobotAPI)Devices[(int)device.TestDeviceType]).Communication_device).Try_open();
            else
                return true;
        }
        /// <summary>
        /// wait for response from device
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static async Task<bool> Wait_for_device_response(TestDevice device,
            int? max_waiting_time = 10000,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Null is normalized to 10000 ms. A value of -1 lifts the limit entirely, as the loop
            // condition shows.
            if (max_waiting_time == null) max_waiting_time = 10000;
            Stopwatch waiting_time = new Stopwatch();
            waiting_time.Restart();
            bool robot_responding = false;

            // Each pass can take up to about 500 ms for the probe plus the 100 ms pause. With a
            // 10000 ms limit, the last attempt may therefore finish somewhat past 10 seconds.
            while (max_waiting_time == -1 || waiting_time.ElapsedMilliseconds < max_waiting_time)
            {
                // Cancellation is checked once per attempt and surfaces as an
                // `OperationCanceledException`, not as a false result.
                cancellationToken.ThrowIfCancellationRequested();
                // The port is reopened before every probe, so a USB device that disappeared and
                // came back gets reconnected. The reopen result is ignored; only the probe decides
                // success.
                await Reopen_port(device);
                // The dummy message is sent with true and 500, which match the ack flag and
                // timeout order used by the other send calls in this file. The first acknowledged
                // dummy ends the wait.
                if (((RobotAPI)Devices[(int)device.TestDeviceType]).RobotSendDummy(true, 500))
                {
                    robot_responding = true;
                    break;
                }
                await Task.Delay(100);
            }
            waiting_time.Stop();
            // False here means the time limit ran out without any probe being answered.
            return robot_responding;
        }
        /// <summary>
        /// This function sends a general api message to the specific robot
        /// </summary>
        /// <param name="api_message_id"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static bool Device_send_api_message(TestDevice device, int api_message_id,
            List<byte> parameters, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            // A null timeout becomes 500 ms.
            if (max_waiting_time == null) max_waiting_time = 500;
            var Robot_api = ((RobotAPI)Devices[(int)device.TestDeviceType]);
            // Casting a null entry yields null, so a missing device returns false here instead of
            // throwing. A non-`RobotAPI` entry still throws on the cast above.
            if (Robot_api == null)
                return false;
            // The send result is passed straight through as the method's return value.
            if (Robot_api.Robot_send_api_message(api_message_id, parameters, 0, 0, wait_for_ack: wait_for_ack, max_waiting_time: max_waiting_time.Value))
                return true;
            else
                return false;
        }
        /// <summary>
        /// wait for the device to turn off
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static async Task<bool> Robot_turned_off(TestDevice device,
            int? deviceShutdownTimeout = null,
            int? portDisconnectedTimeout = null)
        {
            // The defaults are 500 ms for the port to vanish and 1000 ms for the robot to stop
            // answering. With these, the worst case is about 1.5 s before false is returned.
            if (portDisconnectedTimeout == null) portDisconnectedTimeout = 500;
            if (deviceShutdownTimeout == null) deviceShutdownTimeout = 1000;
            bool isRobotOff = false;
            try
            {
                Stopwatch waitingStopwatch = new Stopwatch();
                waitingStopwatch.Restart();
                // Phase one polls `Robot_dummy(50)` about every 10 ms. The first probe that gets
                // no answer counts as the robot being off. This probe does not take the device
                // argument.
                while (!isRobotOff && waitingStopwatch.ElapsedMilliseconds < deviceShutdownTimeout)
                {
                    // wait for robot to turn off totally
                    if (!Robot_dummy(50))
                        isRobotOff = true;

                    await Task.Delay(10);
                }
                waitingStopwatch.Stop();

                // if robot didn't shut down
                if (!isRobotOff)
                    return false;

                // wait for the device to be disconnected
                waitingStopwatch.Restart();
                // Phase two restarts the stopwatch and succeeds as soon as the device's own port
                // name is missing from the list of available ports.
                while (waitingStopwatch.ElapsedMilliseconds < portDisconnectedTimeout)
                {
                    if (!((RobotAPI)Devices[(int)device.TestDeviceType]).Communication_device.Get_available_port_names(true).Contains(
                        ((RobotAPI)Devices[(int)device.TestDeviceType]).Communication_device.Get_port_name()))
                    {
                        waitingStopwatch.Stop();
                        return true;
                    }
                    await Task.Delay(10);
                }
                waitingStopwatch.Stop();
            }
            catch (Exception e)
            {
                // Any exception, including a bad cast or a port-listing failure, is logged and
                // ends in false.
                Logger.Log.Error("Robot operation error -  " + e.Message);
            }
            return false;
        }

        public static bool Set_date_time(TestDevice device, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            // A null timeout becomes 500 ms, the same default used by the telemetry and
            // special-information sends below.
            if (max_waiting_time == null) max_waiting_time = 500;
            if (((RobotAPI)Devices[(int)device.TestDeviceType]).Set_robot_date_time(wait_for_ack: wait_for_ack ,max_waiting_time: max_waiting_time.Value))
            {   //true

                // DD Ride on robots need to move to main screen after date time dialog close
                if (GlobalVariables.Robot_info.RobotType == RobotType.DDRideOn)
                {
                    Thread.Sleep(200);
                    // The stop/cancel index is resolved by name from the `FakeButtonPressType`
                    // enum. The press goes through `Robot_fake_button_press`, not through the
                    // device's `Devices` entry.
                    Robot_fake_button_press((byte)Manager.Get_index_of_enum_value("FakeButtonPressType", "button_stop_cancel"));
                }

                return true;
            }
            else
                return false; // false
        }
        public static bool Telemetry_send(TestDevice device, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (max_waiting_time == null) max_waiting_time = 500;
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotSendTelemetry(wait_for_ack, max_waiting_time.Value);
        }
        public static bool Special_information_send(TestDevice device, int type, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (max_waiting_time == null) max_waiting_time = 500;
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotSendSpecialInformation(type, wait_for_ack, max_waiting_time.Value);
        }
        /// <summary>
        /// The BIT sends differ from the other wrappers: they wait for an ack by default, with a
        /// 3000 ms timeout. This overload identifies the test by type and id; the next one passes a
        /// `BIT` object.
        /// </summary>
        public static bool Bit_send(TestDevice device, byte test_type, int test_id, Dictionary<int, int> param_to_change = null, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null) max_waiting_time = 3000;
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotSendBIT(test_type, test_id, param_to_change, wait_for_ack, max_waiting_time.Value);
        }
        public static bool Bit_send(TestDevice device, BIT bit, Dictionary<int, int> param_to_change = null, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null) max_waiting_time = 3000;
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotSendBIT(bit, param_to_change, wait_for_ack, max_waiting_time.Value);
        }
        public static void BitClear(TestDevice device)
        {
          // `BitClear` is the only wrapper that guards its lookup. A null device, an empty slot,
          // or a non-`RobotAPI` entry is skipped silently.
          if(device != null && Devices[(int)device.TestDeviceType] != null && Devices[(int)device.TestDeviceType] is RobotAPI)
                   ((RobotAPI)Devices[(int)device.TestDeviceType]).BitClear();
        }
        public static long Get_telemetry_result(TestDevice device, int index)
        {
            // A negative index yields the sentinel -1 without touching the response.
            if (index < 0)
                return -1;
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.Telemetry.Values[index].Value;
        }
        /// <summary>
        /// This is the same telemetry read, keyed directly by `DeviceType` instead of a
        /// `TestDevice`.
        /// </summary>
        public static long Get_telemetry_result(DeviceType device_type, int index)
        {
            if (index < 0)
                return -1;
            return ((RobotAPI)Devices[(int)device_type]).RobotResponse.Telemetry.Values[index].Value;
        }
        public static long Get_special_information_result(TestDevice device, int type, int index)
        {
            // Special information is stored per type, then per index, so both must exist in the
            // last response. There is no negative-index guard here.
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.SpecialInformation.Types[type].Values[index];
        }
        public static long Get_robot_configuration_result(TestDevice device, int index)
        {
            // This getter and the ones that follow return whatever the last response held for that
            // section and index.
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.RobotConfiguration.Values[index].Value;
        }
        public static long Get_miscellaneous_result(TestDevice device, int type, int index)
        {
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.Miscellaneous.Types[type].Values[index];
        }
        public static long Get_automatic_operation_result(TestDevice device, int index)
        {
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.AutomaticOperation.Values[index].Value;
        }
        public static long Get_A2d_result(TestDevice device, int index)
        {
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.A2D.Values[index].Value;
        }
        public static long Get_eeprom_param_result(TestDevice device, int index)
        {
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.EepromParameter.Values[index].Value;
        }
        public static long Get_default_eeprom_param_result(TestDevice device, int index)
        {
            // This reads the `DefaultValue` of the same EEPROM entry whose current value
            // `Get_eeprom_param_result` returns.
            return ((RobotAPI)Devices[(int)device.TestDeviceType]).RobotResponse.EepromParameter.Values[index].DefaultValue;
        }
        public static long Get_ack_result(TestDevice device, int index)
        {
            return 0;
        }
        public static void User_response_ready(DialogsUserButton user_selected_button, string userInput = "")
        {

        }
        public static void Test_result_handler(BIT bit)
        {
            // A finished BIT is handed to `Testing.BitTestEnd`.
            Testing.BitTestEnd(bit);
        }
        public static List<BIT> Get_bit(RobotType robot_type = RobotType.None, BITType bit_type = BITType.Normal)
        {
            // `RobotType.None` means the robot type currently reported by `Robot_api`.
            if (robot_type == RobotType.None)
                robot_type = Robot_api.Robot_type;
            // This returns every entry in `DataStore.BITList` whose `Robot` matches the robot
            // type.
            return DataStore.BITList.FindAll(bit => bit.Robot == robot_type);
        }
        public static List<BIT> Get_bit(RobotType robot_type = RobotType.None, BITType bit_type = BITType.Normal, int bit_id = 0)
        {
            if (robot_type == RobotType.None)
                robot_type = Robot_api.Robot_type;
            // With `bit_id` 0 the result is an empty list. Otherwise it holds the entries that
            // match both the robot type and `Bitid`.
            if (bit_id != 0)
                return DataStore.BITList.FindAll(bit => bit.Robot == robot_type && bit.Bitid == bit_id);
            return new List<BIT>();
        }
        public static void Cancel_diagnostic_process(bool send_stop_to_robot = true)
        {
            try
            {
                // In software programmer mode, work held by the scheduler is released via
                // `ContinueAll` before the robot is told to stop.
                if (Robot_api.Communication_device.Software_programmer_mode)
                    SchedulerManager.ContinueAll(0, "Cancel_diagnostic_process");
               
                if (send_stop_to_robot)
                {
                    byte message_button_index;
                    // The stop button index depends on the global robot type. Most cases look it
                    // up by enum value name, so the index follows that enum's definition.
                    switch (GlobalVariables.Robot_info.RobotType)
                    {
                        case RobotType.DDRideOn:
                            {
                                message_button_index = (byte)Manager.Get_index_of_enum_value("FakeButtonPressType", "button_stop_cancel");
                                break;
                            }
                        case RobotType.JetXL:
                            {
                                message_button_index = (byte)Manager.Get_index_of_enum_value("MenuButtonsIndex", "button_cancel");
                                break;
                            }
                        case RobotType.InstrumentRack:
                            {
                                // This robot type first gets an `end_bit_test` miscellaneous
                                // message, and is then still sent a press with index 0.
                                message_button_index = 0;
                                Robot_api.RobotSendMiscellaneous((int)RkAPI.MiscellaneousType.end_bit_test, new List<byte>());
                                break;
                            }
                        case RobotType.RK:
                            {
                                message_button_index = (byte)Manager.Get_index_of_enum_value("FakeButtonPressType", "button_stop");
                                break;
                            }
                        case RobotType.Cpop:
                            {
                                message_button_index = (byte)Manager.Get_index_of_enum_value("FakeButtonPressType", "button_stop");
                                break;
                            }
                        default:
                            // Any other robot type uses the fixed index 50.
                            message_button_index = 50;
                            break;
                    }
                    // The fake press is sent for every robot type, including the one that already
                    // received the `end_bit_test` message.
                    Robot_fake_button_press(message_button_index);

                    // RK robots need to be sent an automatic operation after the stop
                    if (GlobalVariables.Robot_info.RobotType == RobotType.RK)
                    {
                        // After 400 ms the robot is sent an automatic operation with a single 0
                        // byte. The sleep blocks the calling thread.
                        Thread.Sleep(400);
                        Robot_api.RobotSendAutomaticOperation(new List<byte> { 0 });
                    }

                }
            }
            catch (Exception e)
            {
                // Failures are only logged as a warning, so the caller cannot tell that the cancel
                // did not complete.
                Logger.Log.Warn("Not canceled? - " + e.Message);
            }
        }
        public static List<IDMessage> Get_bit_error_ids(BIT bit, ulong? error_number = null)
        {
            List<IDMessage> errors_ids = new List<IDMessage>();
            ulong comperator = 1;
            if (bit.TestStoped)
            {
                // A stopped test always reports the single message with ID 1, whatever
                // `error_number` holds.
                return new List<IDMessage> { new IDMessage(1, "Stop button pressed") };
            }
            else if (bit.ErrorMessageList == null)
                return errors_ids;
            else
            {
                // Without a mask, the BIT's own list object is returned rather than a copy, so a
                // caller that changes it changes the BIT.
                if (error_number == null)
                    return bit.ErrorMessageList;
                else
                {
                    // Bit i of `error_number` selects the message whose ID equals i, and only as
                    // many bits as there are messages are tested. Example: mask 5 (binary 101)
                    // with three messages tests i = 0, 1 and 2 and returns the messages with IDs 0
                    // and 2, if present.
                    for (int i = 0; i < bit.ErrorMessageList.Count; i++)
                    {
                        // The nullable value is known to be non-null in this branch, so the lifted
                        // `&` compares a real mask bit.
                        if (((error_number & comperator) != 0))
                        {
                            IDMessage Id_message = bit.ErrorMessageList.Find(new Predicate<IDMessage>(error => error.ID == i));
                            if (Id_message != null)
                                errors_ids.Add(Id_message);
                        }
                        comperator <<= 1;
                    }
                    return errors_ids;
                }
            }
        }
        public static void Check_for_user_setting_exist()
        {
            string last_used_com_ports = string.Empty;
            try
            {
                // Each missing setting is given a default and saved right away, so a failure later
                // in this block keeps the earlier defaults.
                if (Settings.Default.LocalSystemViewPresets == null)
                {
                    Settings.Default.LocalSystemViewPresets = new StringCollection();
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default.update_version_baud_rate == null)
                {
                    Settings.Default.update_version_baud_rate = "19200";
                    Settings.Default.Save();
                }
                if (Settings.Default.Last_used_com_ports == null)
                {
                    Settings.Default.Last_used_com_ports = new StringCollection();
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                // The first remembered port is added to `Search_robot_com_ports`, so a robot
                // search can start with it.
                if (Settings.Default.Last_used_com_ports.Count > 0)
                {
                    last_used_com_ports = Settings.Default.Last_used_com_ports[0];
                    Search_robot_com_ports.Add(last_used_com_ports);
                }
                // An empty port list is seeded with the first port the device reports, or "NONE".
                // This runs after the add above, so the seeded value only reaches
                // `Search_robot_com_ports` on a later call.
                if (Settings.Default.Last_used_com_ports.Count == 0)
                {
                    if (Robot_api.Communication_device.Get_ports_name().Count > 0)
                        Settings.Default.Last_used_com_ports.Add(Robot_api.Communication_device.Get_ports_name()[0].ToString());
                    else
                        Settings.Default.Last_used_com_ports.Add("NONE");
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default.Dealer_logo_image_path == null)
                {
                    Settings.Default.Dealer_logo_image_path = "";
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                // These settings are read through the string indexer, which returns an object, so
                // a missing value can be tested against null.
                if (Settings.Default["Remote_access_session_id"] == null)
                {
                    Settings.Default.Remote_access_session_id = 0;
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Remote_access_staion_name"] == null)
                {
                    Settings.Default.Remote_access_staion_name = "";
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Remote_access_robot_serial_number"] == null)
                {
                    Settings.Default.Remote_access_robot_serial_number = "";
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Debug_window_show_raw_data"] == null)
                {
                    Settings.Default.Debug_window_show_raw_data = true;
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Debug_window_show_selection"] == null)
                {
                    Settings.Default.Debug_window_show_selection = true;
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Debug_window_show_graph"] == null)
                {
                    Settings.Default.Debug_window_show_graph = true;
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                if (Settings.Default["Selected_language"] == null)
                {
                    Settings.Default.Selected_language = (int)LanguagesType.English;
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }

                if (Settings.Default.JalvemexOneEdgeUser == null)
                {
                    Settings.Default.JalvemexOneEdgeUser = "";
                    Settings.Default.Save();
                    Settings.Default.Upgrade();
                }
                // The stored integer is cast to `LanguagesType` to set the global selected
                // language.
                GlobalVariables.Selected_language = (LanguagesType)Settings.Default.Selected_language;

                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings() { Formatting = Formatting.None };
                // The stored user JSON is deserialized into machine info. JSON that cannot be
                // parsed throws and falls into the catch below.
                Infra.Information.MachineInfo.JalvemexOneEdgeUser = JsonConvert.DeserializeObject<JalvemexOneEdgeUser>(Settings.Default.JalvemexOneEdgeUser, jsonSerializerSettings);
            }
            catch (Exception e)
            {
                // Any failure in the block deletes the per-user config and logs a fatal message.
                // The settings dump below still runs afterwards.
                delete_user_config();
                Logger.Log.FatalFormat("Local user settings deleted because of - {0}", e.Message);
            }

            StringBuilder settings = new StringBuilder();
            foreach (System.Configuration.SettingsProperty currentProperty in Settings.Default.Properties)
            {
                // Collection settings print as "name : a, b, " with null items skipped. Every
                // other setting prints as "name: value" on its own line.
                System.Collections.ICollection collection = Settings.Default[currentProperty.Name] as System.Collections.ICollection;
                if (collection != null)
                {
                    settings.AppendFormat("{0} : ", currentProperty.Name);
                    foreach (object item in collection)
                    {
                        if (item != null)
                            settings.AppendFormat("{0}, ", item);
                    }
                    settings.Append(Environment.NewLine);
                }
                else
                {
                    settings.AppendFormat("{0}: {1}{2}", currentProperty.Name, Settings.Default[currentProperty.Name], Environment.NewLine);
                }
            }
            // The dump is written to the debug log only for this client type.
            if (Infra.GlobalVariables.ClientData.Client == ClientType.Robotests)
                Logger.Log.DebugFormat("**************User settings ********************{0}{1}", Environment.NewLine, settings);
        }
        private static ServerSettingsInfo Get_server_settings_info()
        {
            try
            {
                ServerSettingsInfo settings = new ServerSettingsInfo();
                // `StringCollection` is not generic, so it is copied into an array of its exact
                // size and then into a list.
                string[] temp_array = new string[Settings.Default.Last_used_com_ports.Count];
                settings.update_version_baud_rate = Settings.Default.update_version_baud_rate;
                Settings.Default.Last_used_com_ports.CopyTo(temp_array, 0);
                settings.Last_used_com_ports = temp_array.ToList();
                settings.distance_format_feet = Settings.Default.distance_format_feet;
                settings.time_format_twelve_hours = Settings.Default.time_format_twelve_hours;
                return settings;
            }
            catch (Exception e)
            {
                // A read failure deletes the per-user config and returns a default
                // `ServerSettingsInfo` instead of throwing.
                Logger.Log.Error("Problem to read - " + e.Message);
                delete_user_config();
                return new ServerSettingsInfo();
            }
        }

        public static ServerSettingsInfo Get_server_settings()
        {
            // This returns the in-memory copy without re-reading the stored settings.
            // `Set_server_settings` keeps both copies in step.
            return GlobalVariables.Server_settings;
        }

        private static void Set_server_settings_info(ServerSettingsInfo new_settings)
        {
            Settings.Default.update_version_baud_rate = new_settings.update_version_baud_rate;
            StringCollection Last_used_com_ports = new StringCollection();
            // `Last_used_com_ports` must not be null, because `ToArray` is called on it.
            Last_used_com_ports.AddRange(new_settings.Last_used_com_ports.ToArray());
            Settings.Default.Last_used_com_ports = Last_used_com_ports;
            Settings.Default.distance_format_feet = new_settings.distance_format_feet;
            Settings.Default.time_format_twelve_hours = new_settings.time_format_twelve_hours;
            Settings.Default.Dealer_logo_image_path = new_settings.Dealer_logo_image_path;

            // All the fields are written first and then persisted with one `Save`.
            Settings.Default.Save();
        }

        public static void Set_server_settings(ServerSettingsInfo new_settings)
        {
            GlobalVariables.Server_settings = new_settings;
            // The global copy is replaced before it is written to the stored settings.
            Set_server_settings_info(GlobalVariables.Server_settings);
        }
        public static bool Get_debug_mode()
        {
            return Debugger.IsAttached;
        }

        public static void delete_user_config()
        {
            try
            {
                // Opening the per-user configuration raises `ConfigurationErrorsException` when
                // the file cannot be parsed. If the file opens without error, nothing else
                // happens.
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException ex)
            {
                // The file named by the exception is deleted, and after a 100 ms pause the
                // settings are reset to their defaults.
                File.Delete(ex.Filename);
                Thread.Sleep(100);
                Settings.Default.Reset();
            }
        }

        public static bool CheckUserTypeValidation(UserType minValidUserType)
        {
            // For an int-backed enum the hash code equals the numeric value. So the check passes
            // when the current user type's value is at least the minimum.
            if (User_type.GetHashCode() >= minValidUserType.GetHashCode())
                return (true);
            return (false);
        }
        public static UserType GetUserType()
        {
            return (User_type);
        }
        public static bool IsUserTypeCorrect(UserType requiredUserType)
        {
            // This is an exact match, unlike the threshold test in `CheckUserTypeValidation`.
            return (User_type == requiredUserType);
        }
        public static void InitTypes()
        {
            // The server lists and the folder path are reset on every call, so anything previously
            // in them is discarded.
            Http_server_dns_list = new List<HttpParamType>();
            Ftp_server_dns_list = new List<FtpParamType>();
            Sql_server_dns_list = new List<SqlParamType>();
            Application_local_folder_path = string.Empty;
            // Four client kinds share `ROBO_APP_LOCAL_FOLDER`. The translation client also gets a
            // fresh user list and a fixed folder path, and any other client keeps an empty path.
            switch (Infra.GlobalVariables.ClientData.Client)
            {
                case ClientType.Robotests:
                case ClientType.Service:
                case ClientType.Repairs:
                case ClientType.Production:
                    Application_local_folder_path = GlobalVariables.ROBO_APP_LOCAL_FOLDER;
                    break;
                case ClientType.ZalvefenTranslate:
                    Zalvefen_translate_users = new List<ZalvefenTranslateUserTypeBase>();
                    Application_local_folder_path = @"C:\RenbeLio\RndTools\Project\Files\";
                    break;
                default:
                    break;
            }
        }
    }
}
