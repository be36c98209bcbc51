/*
 * Holds the static Manager operations for robot maintenance, the live and recorded System View,
 * and client start-up. Robot requests go through Robot_api, and their results go back to clients
 * as events through Publish; many calls also start, resume or wait on named schedulers in
 * SchedulerManager. The System View tick queries each distinct reflected command method once,
 * writes its results into every active view object bound to that method, and in Recording state
 * also stores timestamped copies in SystemViewRecording. A playback timer later replays those
 * copies at their recorded intervals. Client_up runs the start-up sequence and signals
 * WaitForClientLoaded only after every step has run.
 */
using DTO;
using Infra;
using Infra.Events;
using Infra.Events.General;
using Infra.General_Classes;
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.SystemViem;
using Infra.UserInteractions;
using ViewDataObject = Infra.ViewDataObject;
using Microsoft.Win32;
using DalneRel;
using Server.Events;
using static Server.DatabaseAccessors;
using Server.Scheduler;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Management;
using System.ServiceModel;
using JalteZa;

namespace Server
{
    public static partial class Manager
    {
        /// <summary>
        /// Robot BLE Name Validation
        /// </summary>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static string RobotBLENameValidation(int max_waiting_time = 35000)
        {
            // A non-empty comparison result ends the method right away and is returned unchanged;
            // only an empty string goes on to set the name.
            string message = Compare_robot_eeprom_bluetooth_name();
            if (message != "")
                return message;

            // After the name is written, the 3.5 s pause gives the robot time before anything is
            // checked again.
            Robot_set_ble_name();
            System.Threading.Thread.Sleep(3500);

            // Only RK robots poll for the applied name; every other robot type returns an empty
            // string straight after the set.
            if (GlobalVariables.Robot_info.RobotType == Infra.RobotType.RK)
            {
                int miscellaneous_index = Get_index_of_enum_value("MiscellaneousType", "get_ble_device_name");
                // If this first request cannot be sent, the method gives up and returns an empty
                // string without polling.
                bool miscellaneous_flag = Robot_api.RobotSendMiscellaneous(miscellaneous_index, new List<byte>(), false, 500);
                if (!miscellaneous_flag)
                    return "";

                System.Threading.Thread.Sleep(5000);
                System.Diagnostics.Stopwatch waiting_time = new System.Diagnostics.Stopwatch();

                waiting_time.Start();
                // The loop budget is the caller's total minus a fixed 18500 ms; with the default
                // 35000 the loop runs while less than 16500 ms have passed, so a total of 18500 or
                // less skips polling entirely.
                max_waiting_time -= 18500;
                // Each pass compares the names, asks for the device name again and then sleeps 5
                // s, so the default budget allows about four passes; running out of time returns
                // an empty string.
                while (waiting_time.ElapsedMilliseconds < max_waiting_time)
                {
                    message = Compare_robot_eeprom_bluetooth_name();
                    if (message != "")
                        return message;
                    Robot_api.RobotSendMiscellaneous(miscellaneous_index, new List<byte>(), false, 500);
                    System.Threading.Thread.Sleep(5000);
                }
                waiting_time.Stop();
                return "";
            }
            else
                return "";
        }

        public static bool Bluetooth_hardware_reset()
        {
            // The reset is sent only to RK robots whose software release id is above 1 or whose
            // test id is 222 or more; every other robot counts as a success without any message
            // being sent.
            if (GlobalVariables.Robot_info.RobotType == Infra.RobotType.RK &&
                (GlobalVariables.Robot_info.Software_release_id > 1 || !(GlobalVariables.Robot_info.Software_test_id < 222)))
            {
                int miscellaneous_index = Get_index_of_enum_value("MiscellaneousType", "Bluetooth_hardware_reset");
                return Robot_api.RobotSendMiscellaneous(miscellaneous_index, new List<byte>(), true, 500);
            }
            return true;
        }

        /// <summary>
        /// Set wire signal type (sinusoidal/square)
        /// </summary>
        /// <param name="signal_type"></param>
        public static void Set_signal_type(SignalTypes signal_type)
        {
            // Only Mega3 and RK get a request, and they differ only in payload length; all other
            // types do nothing and leave WireSignalType unchanged.
            switch (GlobalVariables.Robot_info.RobotType)
            {
                case Infra.RobotType.Mega3:
                    {
                        // For an int-based enum, GetHashCode gives the numeric value, which is
                        // then sent as the first payload byte.
                        int signal_type_id = signal_type.GetHashCode();
                        bool flag = Robot_miscellaneous("coprocessor_set_wire_signal_type", new List<byte> { (byte)signal_type_id, 0, 60 });
                        if (flag == true)
                        {
                            // The cached signal type changes only after the robot accepts the
                            // request, and telemetry is read again so clients see the new state.
                            GlobalVariables.Robot_info.WireSignalType = signal_type_id;
                            Get_robot_telemetry();
                        }
                    }
                    break;

                case Infra.RobotType.RK:
                    {
                        int signal_type_id = signal_type.GetHashCode();
                        // RK takes a two-byte payload, without the zero byte that Mega3 gets in
                        // the middle.
                        bool flag = Robot_miscellaneous("coprocessor_set_wire_signal_type", new List<byte> { (byte)signal_type_id, 60 });
                        if (flag == true)
                        {
                            GlobalVariables.Robot_info.WireSignalType = signal_type_id;
                            Get_robot_telemetry();
                        }
                    }
                    break;

                case Infra.RobotType.MK1:
                case Infra.RobotType.Unknown:
                case Infra.RobotType.Mega:
                default:
                    break;
            }
        }

        /// <summary>
        /// Get sd card files name
        /// </summary>
        public static void Get_sd_card_files_name()
        { 
            // Schedulers are resumed before the request goes out; delete does not do this.
            SchedulerManager.ContinueAll();
            Robot_api.Get_sd_card_files_name();
        } 

        /// <summary>
        /// Get sd card files content
        /// </summary>
        public static void Get_sd_card_files_content(string file_name)
        {
            SchedulerManager.ContinueAll();
            List<string> files_name = new List<string> { file_name };
            Robot_api.Get_sd_card_files_content(files_name);
        }

        /// <summary>
        /// Delete sd card files
        /// </summary>
        /// <param name="files_name">files_name</param>
        public static void Delete_sd_card_files(List<string> files_name)
        {
            Robot_api.Delete_sd_card_file(files_name);
        }

        public static async Task<bool> Wait_for_robot_response(bool publish_response = true, int max_waiting_time = 60000, CancellationToken cancellationToken = default)
        {
            // Stays false unless a dummy request succeeds, so a timeout, cancellation or exception
            // all return false.
            bool response = false;
            try
            {
                System.Diagnostics.Stopwatch waiting_time = new System.Diagnostics.Stopwatch();
                waiting_time.Restart();
                // A max_waiting_time of -1 polls until a response or cancellation; any other value
                // is a limit in milliseconds.
                while (!response && (max_waiting_time == -1 || waiting_time.ElapsedMilliseconds < max_waiting_time))
                {
                    // An HTTP client connection is set up again on every pass; other connection
                    // types are reopened only when they are closed.
                    if (Robot_api.Communication_device.ConnectionType == ConnectionType.Http_client)
                    {
                        Robot_api.Communication_device.Connect(Robot_api.Communication_device.Get_port_name());
                    }
                    else if (!Robot_api.Communication_device.Is_open())
                    {
                        Robot_api.Communication_device.Try_open();
                    }

                    // Cancellation throws here, and the catch below takes it like any other error,
                    // so the event is still published and false is returned.
                    cancellationToken.ThrowIfCancellationRequested();
                    response = Robot_dummy();
                    // The 10 ms async delay keeps the poll from spinning and frees the thread
                    // between attempts.
                    await Task.Delay(10);
                }
                waiting_time.Stop();
            }
            catch (Exception ex)
            {
                Logger.Log.Debug("Not valid responce - " + ex.Message);
            }

            // The event is published on success and failure alike, so listeners must read the
            // returned value, not just the event.
            if (publish_response)
                Publish(new RobotResponseEvent());
            return response;
        }

        public static List<SoftwareVersion> Get_software_version_table()
        {
            // Never returns null; callers get an empty list when no versions are loaded.
            if (DataStore.SoftwareVersions != null)
                return DataStore.SoftwareVersions;
            else
                return new List<SoftwareVersion>();
        }
 
        public static void Erase_operation_log_data()
        {
            Robot_api.Erase_operation_log();
            // The settings scheduler is run, and waited on for up to 20 s, so the log tables are
            // read again before they are published; if the wait times out, older table contents
            // may go out.
            SchedulerManager.Start("RobotSettingsScheduler");
            SchedulerManager.WaitForFinish("RobotSettingsScheduler", 20000);
            Publish(new OperationLogResponseEvent(Robot_api.Get_operation_events_log_table(), Robot_api.Get_battery_run_time_log_table()));
        }

        public static void Erase_battery_run_time_log_data()
        {
            Robot_api.Erase_battery_run_time_log();
            SchedulerManager.Start("RobotSettingsScheduler");
            SchedulerManager.WaitForFinish("RobotSettingsScheduler", 20000);
            Publish(new OperationLogResponseEvent(Robot_api.Get_operation_events_log_table(), Robot_api.Get_battery_run_time_log_table()));
        }

        public static void Get_lawn_options_data()
        {
            // Sends the table and both info forms together, so a client gets the whole lawn
            // options state in a single event.
            Publish(new LawnOptionsResponseEvent(Robot_api.Get_lawn_options_table(), Robot_api.Get_lawn_options_info(), Robot_api.Get_lawn_options_alternative_info()));
        }

        public static void Get_operation_log_data()
        {
            Publish(new OperationLogResponseEvent(Robot_api.Get_operation_events_log_table(), Robot_api.Get_battery_run_time_log_table()));
        }

        public static bool Send_lawn_options_data(GlobalVariables.LawnOptionsInfo lawn_options_info)
        {
            return Robot_api.Send_lawn_options_info(lawn_options_info);
        }

        public static bool Send_lawn_options_data(GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alt_info)
        {
            return Robot_api.Send_lawn_options_info(lawn_options_alt_info);
        }

        public static void Complete_user_setting_params()
        {
            // Walks entries 0 to Count-1 and copies in the EEPROM value whose ID matches
            // Param_index; an entry with no matching EEPROM parameter keeps its current value.
            for (int i = 0; i < GlobalVariables.User_settings_dictionary.Count(); i++)
            {
                Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter temp_param = Robot_api.RobotResponse.EepromParameter.Values.Find(eeprom => eeprom.ID == GlobalVariables.User_settings_dictionary[i].Param_index);
                if (temp_param != null)
                    GlobalVariables.User_settings_dictionary[i].Param_value = temp_param.Value;
            }
        }

        public static string Get_testing_param_to_change(int api_message_id, GlobalVariables.ApiMessageCommandType Selected_api_message)
        {
            // Builds one entry per parameter: range1 holds consecutive byte positions in the
            // message and range2 holds the byte values to put there.
            List<GlobalVariables.DBComplexStringParse> d_list = new List<GlobalVariables.DBComplexStringParse>();

            var d = new GlobalVariables.DBComplexStringParse();
            // Running byte offset across all parameters; for example, Byte then Short gives
            // positions {0} and then {1, 2}.
            int param_counter = 0;
            foreach (var param in Selected_api_message.Parameters)
            {
                d = new GlobalVariables.DBComplexStringParse();
                // Parameter types not matched below still add an empty entry to the list.
                switch (param.Type)
                {
                    case GlobalVariables.ApiMessageParameterType.ParameterType.Byte:
                        {
                            d.range1.Add(param_counter);
                            d.range2.Add(param.Calculated_value);
                            param_counter++;
                        }
                        break;

                    case GlobalVariables.ApiMessageParameterType.ParameterType.Short:
                        for (int i = 0; i < 2; i++)
                        {
                            d.range1.Add(param_counter);
                            param_counter++;
                        }
                        // The calculated value is cut down to a short, and its two bytes are added
                        // in the order the helper returns them.
                        byte[] short_value = GlobalFunctions.Convert_short_value_to_byte_array((short)param.Calculated_value);
                        d.range2.Add((int)short_value[0]);
                        d.range2.Add((int)short_value[1]);
                        break;

                    case GlobalVariables.ApiMessageParameterType.ParameterType.Long:
                        for (int i = 0; i < 4; i++)
                        {
                            d.range1.Add(param_counter);
                            param_counter++;
                        }
                        // The calculated value is cast to uint before it is split into bytes.
                        byte[] long_value = GlobalFunctions.Convert_long_value_to_byte_array((uint)param.Calculated_value);
                        d.range2.Add((int)long_value[0]);
                        d.range2.Add((int)long_value[1]);
                        d.range2.Add((int)long_value[2]);
                        d.range2.Add((int)long_value[3]);

                        d.range2.Add((int)long_value[0]);
                        d.range2.Add((int)long_value[1]);
                        break;
                }
                d_list.Add(d);
            }
            return GlobalFunctions.Convert_db_complex_list_to_string(d_list);
        }

        private static void SystemViewHendler()
        {
            // A paused view only wakes the waiting thread and returns without querying the robot;
            // a stopped view does nothing.
            if (SystemViewState == SystemViewState.Paused)
            {
                // Start to get responses as soon as possible
                SystemViewPausedAutoResetEvent.Set();
                return;
            }
            else if (SystemViewState == SystemViewState.Stopped)
            {
                return;
            }

            List<MethodInfo> sv_methods_list = new List<MethodInfo>();

            List<IDNameValue> results = new List<IDNameValue>();
            SystemViewRecordingItem systemViewRecordingItem = new SystemViewRecordingItem();

            // Recording queries the methods of every known parameter so the stored frame is
            // complete; the other states query only the methods of active parameters.
            switch (SystemViewState)
            {
                case SystemViewState.Manual:
                    // Distinct makes each command method run once per tick, however many view
                    // objects share it.
                    sv_methods_list = DataStore.SystemViewActiveParameters.Values.Select(a => a.GetCommandMethodInfo()).Distinct().ToList();
                    break;
                case SystemViewState.Live:
                    sv_methods_list = DataStore.SystemViewActiveParameters.Values.Select(a => a.GetCommandMethodInfo()).Distinct().ToList();
                    break;
                case SystemViewState.Recording:
                    sv_methods_list = DataStore.SystemViewParametersList.Select(a => a.ViewDataObjectBase.GetCommandMethodInfo()).Distinct().ToList();
                    break;
                case SystemViewState.Paused:
                case SystemViewState.Stopped:
                default:
                    sv_methods_list = DataStore.SystemViewActiveParameters.Values.Select(a => a.GetCommandMethodInfo()).Distinct().ToList();
                    break;
            }
            foreach (MethodInfo method in sv_methods_list)
            {
                results = new List<IDNameValue>();
                switch (SystemViewState)
                {
                    case SystemViewState.Manual:
                    case SystemViewState.Live:
                    default:
                        // The command methods are invoked with two null arguments; the fresh
                        // object passed as target is ignored when the method is static.
                        results = (List<IDNameValue>)method.Invoke(new object(), new object[2]);
                        break;
                    case SystemViewState.Recording:
                        results = (List<IDNameValue>)method.Invoke(new object(), new object[2]);
                        // The recording keeps copies of the results, not the list the method
                        // returned.
                        List<IDNameValue> cloneResults = new List<IDNameValue>(results.Count);
                        results.ForEach((item) => { cloneResults.Add(new IDNameValue(item)); });
                        // Results are stored under the method name, which is the key playback
                        // later uses to find them.
                        systemViewRecordingItem.AddItem(System.DateTime.Now, method.Name, cloneResults);
                        break;
                }
                // Empty or null results leave the bound view objects unchanged and publish nothing
                // for this method.
                if (results == null)
                {
                    continue;
                }
                if (results.Count == 0)
                {
                    continue;
                }

                // Every active view object bound to this method is filled from the one shared
                // result list, and then a single event is published for all of them.
                List<IViewDataObjectBase> dataObjects =  DataStore.SystemViewActiveParameters.Values.ToList().FindAll(a => a.GetCommandMethodInfo() == method);
                foreach (IViewDataObjectBase dataObjBase in dataObjects)
                {
                    SetViewDataObjectValue(dataObjBase,results);
                }

                Publish(new SystemViewResultsEvent(method, dataObjects));
            }
            // All methods of one tick go into one timestamped recording item, which is appended
            // only after the whole loop.
            if (SystemViewState == SystemViewState.Recording)
                SystemViewRecording.AddItem(systemViewRecordingItem);
        }

        private static void PlaySystemViewRecordTimerElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Releases any thread waiting on the paused signal on each playback step.
                SystemViewPausedAutoResetEvent.Set();
                TimeSpan? interval = SystemViewRecording.GetInterval();
                // A null interval means there is nothing left to play, so the view switches to
                // Paused and the timer interval stays as it is.
                if (interval == null)
                {
                    SystemViewStateChanged(SystemViewState.Paused);
                    return;
                }
                // The timer is set again to the gap that comes next in the recording, so playback
                // keeps the recorded timing.
                SystemViewRecordingTimer.Interval = interval.Value.TotalMilliseconds;
                List<MethodInfo> sv_methods_list = new List<MethodInfo>();
                List<IDNameValue> results = new List<IDNameValue>();

                sv_methods_list = DataStore.SystemViewActiveParameters.Values.Select(a => a.GetCommandMethodInfo()).Distinct().ToList();

                foreach (MethodInfo method in sv_methods_list)
                {
                    // Results are looked up by method name in the current recording item, so only
                    // methods that were recorded produce output.
                    SystemViewRecordingItem item = SystemViewRecording.GetItem();
                    results = item.RocordingItem.FirstOrDefault(a => a.Key == method.Name).Value;

                    if (results == null || results.Count == 0)
                        continue;

                    List<IViewDataObjectBase> dataObjects = DataStore.SystemViewActiveParameters.Values.ToList().FindAll(a => a.GetCommandMethodInfo() == method);
                    foreach (IViewDataObjectBase dataObjBase in dataObjects)
                    {
                        SetViewDataObjectValue(dataObjBase, results);
                    }
                    // The replayed item is passed with the event so clients can tell playback
                    // results from live ones.
                    Publish(new SystemViewResultsEvent(method, dataObjects, item));
                }
                // The timer stops once the recording cannot move to another item; any exception in
                // a step is swallowed and the timer keeps its state.
                if (!SystemViewRecording.GoNext())
                    SystemViewRecordingTimer.Stop();
            }
            catch { }
        }

        /// <summary>
        /// Picks the conversion by the runtime view object type, using the result at the object's
        /// parameter index; an exception such as an index out of range or a zero division is
        /// swallowed and leaves the object's value as it was.
        /// </summary>
        private static void SetViewDataObjectValue(IViewDataObjectBase dataObjBase, List<IDNameValue> results)
        {

            try
            {
                if (dataObjBase is ViewDataObject.Numeric)
                {
                    // Integer division comes before multiplication, so the remainder is lost: a
                    // value of 1234 with division 10 and multiplication 2 gives 123 * 2 = 246.
                    dataObjBase.SetIntValue(((results[dataObjBase.GetParamIndex()].Value / dataObjBase.GetDivision()) * dataObjBase.GetMultiplication()));
                    return;
                }
                else if (dataObjBase is ViewDataObject.TextValue)
                {
                    dataObjBase.SetValue(results[dataObjBase.GetParamIndex()].StringValue);
                    return;
                }
                else if (dataObjBase is ViewDataObject.Bit)
                {
                    // Reads only the low byte of the value; every bit ID whose bit is set adds its
                    // message, and the messages are joined one per line and trimmed, while no set
                    // bits gives the off text.
                    List<IDMessage> messages = dataObjBase.GetBitIDs().FindAll(a => GlobalFunctions.Get_bit_from_bitmap((byte)results[dataObjBase.GetParamIndex()].Value, (byte)a.ID) != 0);
                    if (messages.Count == 0)
                        dataObjBase.SetValue(dataObjBase.GetOffText());
                    else
                    {
                        string resultsMessage = "";
                        foreach (var msg in messages)
                        {
                            resultsMessage += msg.Message + Environment.NewLine;
                        }
                        resultsMessage = resultsMessage.Trim();
                        dataObjBase.SetValue(resultsMessage);
                    }
                    return;
                }
                else if (dataObjBase is ViewDataObject.Bool)
                {
                    // The off value is checked before the on value; any other value is shown as
                    // its raw number.
                    if (results[dataObjBase.GetParamIndex()].Value == dataObjBase.GetOffValue())
                        dataObjBase.SetValue(dataObjBase.GetOffText());
                    else if (results[dataObjBase.GetParamIndex()].Value == dataObjBase.GetOnValue())
                        dataObjBase.SetValue(dataObjBase.GetOnText());
                    else
                        dataObjBase.SetValue(results[dataObjBase.GetParamIndex()].Value.ToString());
                    return;
                }
                else if (dataObjBase is ViewDataObject.TimeSpanValue)
                {
                    // Division turns the raw value into whole seconds; for example 7265 with
                    // division 1 is 2 h 1 min 5 s, shown through the object's format.
                    int time_in_secs = (results[dataObjBase.GetParamIndex()].Value / dataObjBase.GetDivision());
                    dataObjBase.SetValue(new TimeSpan(0, 0, time_in_secs).ToString(dataObjBase.GetFormat()));
                    return;
                }
                else if (dataObjBase is ViewDataObject.DateTimeValue)
                {
                    int seconds = ((results[dataObjBase.GetParamIndex()].Value / dataObjBase.GetDivision()) * dataObjBase.GetMultiplication());
                    // The seconds are added to the default DateTime (midnight on 1 January of year
                    // 1), so the result reads as a duration shown through date and time format
                    // fields.
                    dataObjBase.SetValue(new System.DateTime().AddSeconds(seconds).ToString(dataObjBase.GetFormat()));
                    return;
                }
                else if (dataObjBase is ViewDataObject.ConfigurationObject)
                {
                    // The action is called once to check for null and, when the result is not
                    // null, called again and that second result's text is stored.
                    var res = dataObjBase.GetAction().DynamicInvoke();
                    if (res != null)
                        dataObjBase.SetValue(dataObjBase.GetAction().DynamicInvoke().ToString());
                    return;
                }
                else if (dataObjBase is ViewDataObject.TextList)
                {
                    // When no key matches, FirstOrDefault gives a default pair whose Value is
                    // null, and that is what selects the default text.
                    KeyValuePair<int, string> temp = dataObjBase.GetTextList().FirstOrDefault(x => x.Key == results[dataObjBase.GetParamIndex()].Value);
                    if (temp.Value != null)
                        dataObjBase.SetValue(temp.Value);
                    else
                        dataObjBase.SetValue(dataObjBase.GetDefaultText());
                    return;
                }
                else if (dataObjBase is ViewDataObject.PWMValue)
                {
                    // The on/off text comes from the object's own delegate, not from the results;
                    // only the number is read from the results.
                    dataObjBase.SetOnOffRecivedValue((string)dataObjBase.GetOnOffRecivedDelegate().DynamicInvoke());
                    dataObjBase.SetIntValue(results[dataObjBase.GetParamIndex()].Value);
                    return;
                }
                else if (dataObjBase is ViewDataObject.Bitmap)
                {
                    // Only the low byte is used, and each bit state is set to whether its indexed
                    // bit in that byte is 1.
                    byte bitmap = (byte)results[dataObjBase.GetParamIndex()].Value;
                    foreach (var bitState in dataObjBase.GetBitsState())
                    {
                        bitState.State = GlobalFunctions.Get_bit_from_bitmap(bitmap, (byte)bitState.Index) == 1;
                    }
                    return;
                }
            }
            catch { }
        }
 
        private static void Install_BLE_Driver()
        {
            // WMI lookup for an installed system driver with the given description; if one exists,
            // nothing else happens.
            SelectQuery query = new SelectQuery("Win32_SystemDriver");
            query.Condition = "Description = 'CSR8510 A10'";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection queryCollection = searcher.Get();
            if (queryCollection.Count == 0)
            {
                // WITHIN 2 has WMI check for new Plug and Play entities every 2 seconds.
                WqlEventQuery insertQuery
                = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent  WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");

                ManagementEventWatcher insertWatcher = new ManagementEventWatcher(insertQuery);

                insertWatcher.EventArrived +=
            new EventArrivedEventHandler((s, e) =>
            {
                try
                {
                    ManagementBaseObject mbo = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                    foreach (PropertyData p in mbo.Properties)
                    {
                        // Any string property equal to the radio name launches the installer
                        // through a hidden cmd.exe, and the property scan stops after the launch.
                        if (p.Type == CimType.String && p.Value != null && p.Value.ToString() == "Generic Bluetooth Radio")
                        {
                            Process process = new Process();
                            process.StartInfo.FileName = "cmd.exe";
                            process.StartInfo.RedirectStandardInput = true;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.UseShellExecute = false;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            process.Start();
                            process.StandardInput.WriteLine("\"" + GlobalVariables.ROBO_APP_LOCAL_FOLDER + "USBdriver.exe");
                            process.StandardInput.Flush();
                            process.StandardInput.Close();
                            process.Close();
                            break;
                        }
                        else if (p.Type == CimType.String && p.Value != null && p.Value.ToString() == "CSR8510 A10")
                        {
                            // Seeing the driver description on a new device stops the watcher, so
                            // no further installs are launched.
                            insertWatcher.Stop();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("BLE issue -  " + ex.Message);
                }
            });

                // The watcher runs until that description is seen; the method returns right after
                // starting it.
                insertWatcher.Start();

            }
        }
  
        public static void WCF_Download_and_Install_new_version(CancellationToken token, NewVersionAvailableEventArgs newVersionArgs)
        {
            string localFileName = "";

            // Downloads go into a subfolder of the user's temp directory, which is created first
            // if it does not exist.
            Infra.DirectoryHelper.CreateDirectoryIfNotExists(System.IO.Path.GetTempPath() + "VELTEVEX");

            string localFolder = System.IO.Path.GetTempPath() + "VELTEVEX\\";
            string ClientType = Infra.GlobalVariables.ClientData.Client.ToString();

            var progress = new ProgressInteraction()
            {
                Minimum = 0,
                Maximum = 100
            };

            var message = new MessageInteraction("New Verion Downloading", $"Downloading new version {newVersionArgs.Version.ToString()}");
            // The progress object shown in the dialog is the one handed to WcfAPI, so download
            // events update the same dialog.
            GlobalVariables.UserIntrcationService.OpenProgressbarDialog(false, message, InteractionTypeEnum.None, progress);


            WcfAPI WCFApi = new WcfAPI(true, progress);

            // One handler takes both events and tells download progress apart from completion by
            // Proces_state.
            WCFApi.OnFileDownloaded += ClientToGetFile_OnFileProgress;
            WCFApi.OnDownloadProgress += ClientToGetFile_OnFileProgress;

            // The server is searched under a folder named after the client type, using only the
            // file name of the setup path.
            string fileToSearch = $"{ClientType}\\{System.IO.Path.GetFileName(newVersionArgs.SetupPath)}";

            var FilesToDownload = WCFApi.GetMTDFiles(fileToSearch, $"C:\\VELTEVEX\\NewVersions");
            // Download goes ahead only on exactly one match; no match or several matches are only
            // logged.
            if (FilesToDownload.Count == 1)
            {
                localFileName = string.Format("{0}{1}", localFolder, FilesToDownload[0].RelativeName);
                localFileName = localFileName.Replace("\\\\", "\\");

                // Any existing local copy is deleted before the download starts.
                if (System.IO.File.Exists(localFileName))
                {
                    System.IO.File.Delete(localFileName);
                }

                WCFApi.DounloadWithProgress(localFolder, FilesToDownload);
            }
            else
            {
                Logger.Log.Error($"New version {newVersionArgs.SetupPath} not found on file server!");
            }

            // The handlers are removed once DounloadWithProgress has returned.
            WCFApi.OnFileDownloaded -= ClientToGetFile_OnFileProgress;
            WCFApi.OnDownloadProgress -= ClientToGetFile_OnFileProgress;
        }

        static void ClientToGetFile_OnFileProgress(Object sender, EventArgs e)
        {
            // This direct cast throws for any event args of another type; the null check only
            // covers e itself being null.
            var progressEvent = (UpdateNewVersionEvent)e;
            if (progressEvent == null) return;

            string message = progressEvent.Message;

            if (progressEvent.Proces_state == GlobalVariables.ProcesState.init)
            {
                progressEvent.ProgressInteraction.Text = "Please wait...";
            }
            else if (progressEvent.Proces_state == GlobalVariables.ProcesState.in_process)
            {
                progressEvent.ProgressInteraction.Text = $"Downloading new version {progressEvent.Message}";
                progressEvent.ProgressInteraction.Value = progressEvent.Status_bar_percent;
                progressEvent.ProgressInteraction.IsProgress = progressEvent.Status_bar_percent>0;
            }
            else if (progressEvent.Proces_state == GlobalVariables.ProcesState.Finish)
            {
                try
                {

                    System.Diagnostics.Process App = new System.Diagnostics.Process();
                    // On Finish, Message holds the path that is started, and the server process
                    // exits with code 0 right after, so the started program runs on by itself.
                    App.StartInfo.FileName = message;
                    App.Start();
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                    Logger.Log.FatalFormat("{0}", $"Install not started! - {ex.Message}");
                }
            }
        }

        public static bool Communicate_with_retryes(RobotType robot_type)
        {
            // Non-RK robots count as reachable without any request being sent.
            if (robot_type != Infra.RobotType.RK) return true;

            // Up to three configuration requests, with 150 ms after each failure, so the worst
            // case sleeps 450 ms before returning false.
            for (int i = 0; i < 3; i++)
            {
                if(Robot_api.RobotSendRobotConfiguration() != Infra.RobotType.Unknown)
                    return true;
                Thread.Sleep(150);
            }
            return false;
        }

        public static  void Client_up_Devtools(ClientType client_type, string app_name, string version)
        {
            // Runs in the background so the caller returns before InitTypes and the version check
            // are done.
            Task.Run(() =>
            {
                InitTypes();
                SchedulerManager.CallOnce("NewVersionCheckScheduler");
            });
        }

        public static void Client_upTestDesigner()
        {
            InitTypes();
            SchedulerManager.CallOnce("NewVersionCheckScheduler");
        }

        /// <summary>
        /// Sends the data already cached in DataStore, so a client that has just connected gets the
        /// current state without querying it.
        /// </summary>
        private static void RaiseDataEvents()
        {
            Publish(new SoftwareVersionEvent(DataStore.SoftwareVersions, null));
            Publish(new CobotCommandEvent(DataStore.CobotCommandList));
            EventManager.TestingEventAggregator.GetEvent<BITPropertiesEvent>().Publish(new BITPropertiesEventArgs(DataStore.BITList, DataStore.BITSuggestedActionsList));
            Publish(new SystemViewObjectsEvent(DataStore.SystemViewParametersList));
            Publish(new SystemViewCategoriesEvent(DataStore.SystemViewCategories));
            Publish(new SystemViewPresetLoadedEvent(DataStore.SystemViewPresets));
            EventManager.AppInfoEventAggregator.GetEvent<DataStatusEvent>().Publish(DataStore.LastDataStatus);
        }

        public static void Client_up()
        {


            // Cached data goes out before InitTypes runs.
            RaiseDataEvents();



            InitTypes();

            // TestDesigner starts the version-check scheduler to keep running; every other client
            // gets a single check.
            if (Infra.GlobalVariables.ClientData.Client == ClientType.TestDesigner)
            {
                SchedulerManager.Start("NewVersionCheckScheduler");
            }
            else
            {
                //else any client should be notified once
                SchedulerManager.CallOnce("NewVersionCheckScheduler");
            }

            Logger.Log.InfoFormat("{0}:{1}  Version - {2}", Infra.GlobalVariables.ClientData.Client.ToString(), Infra.GlobalVariables.ClientData.Client, Infra.GlobalVariables.ClientData.Version);

            if (Infra.GlobalVariables.ClientData.Client == ClientType.TestDesigner)
            {
                // TestDesigner also gets a timer that fires every 120 s.
                CheckNewVersionTimer = new System.Timers.Timer(120000);
                CheckNewVersionTimer.Elapsed += _checkNewWersionTimer_Elapsed;
                CheckNewVersionTimer.Start();
            }

            // Files download scheduler for this client type, given the notification-clearing
            // callback and 1000 as its last argument.
            SchedulerManager.Add("FilesDownloadScheduler", new FilesDownloadScheduler(Infra.GlobalVariables.ClientData.Client, Clear_notification, 1000));
            SchedulerManager.Start("FilesDownloadScheduler");

            // Only these two client types run the testing scheduler, and only once.
            if (Infra.GlobalVariables.ClientData.Client == ClientType.Robotests ||
                Infra.GlobalVariables.ClientData.Client == ClientType.LED)
                SchedulerManager.CallOnce("TestingScheduler");

            Connection_test();

            // Signalled last, so code waiting on WaitForClientLoaded goes on only after the
            // connection test and every step above have run.
            WaitForClientLoaded.Set();
        }

    }
}
