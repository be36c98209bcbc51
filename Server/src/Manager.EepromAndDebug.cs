/*
 * Partial Manager methods that drive a connected robot through Robot_api and manage the debug
 * tooling around it. Read methods send a request and then read the reply from
 * Robot_api.RobotResponse. Telemetry, analog data and EEPROM strings are published as events, and
 * the robot's serial number and software test id are copied into GlobalVariables.Robot_info. The
 * debug members share RobotAPI.Debug_Raw_data_filter and the two first-time flags:
 * Init_debug_files re-arms the flags, Add_debug_row_to_text_file then points the log appenders at
 * temp files on its next call, and Save_debug_file flushes those files and moves them out. Excel
 * import/export and a stop-line search over a log file finish the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json;
using Prism.Events;
using Server.Events;
using EventManager = Infra.Events.EventManager;
using MessageBox = System.Windows.MessageBox;
using System.Data;
using System.IO.Compression;
using Infra;
using Infra.DatabaseObjects;
using Infra.RobotObjects;
using BLELib;
using JalteZa;
using Server.Properties;
using static Server.GlobalVariables;
using System.Text;
using Button = System.Windows.Controls.Button;
using System.IO.Ports;
using System.Data.SqlClient;
using System.Windows.Documents;


namespace Server
{
    public static partial class Manager
    {
        public static bool Get_robot_eeprom_parameters(bool get_default_params, int last_param_index, Action<int> processUpdate = null)
        {
            // Reads EEPROM parameters 0..last_param_index in batches of at most 36 (first to
            // first+35, clamped to the last index). With last_param_index = 100 the batches are
            // 0-35, 36-71 and 72-100. A negative last index skips the loop and returns true.
            bool result = true;
            int first_param_index = 0;
            // A budget of 20 failed batches for the whole read. It is never reset on success, so
            // failures anywhere in the read add up.
            int error_counter = 20;
            Logger.Log.InfoFormat(String.Format("Start, get default = {0}", get_default_params));
            while ((first_param_index <= last_param_index) && (error_counter != 0))
            {
                // Read more then in ones
                short end_param_index = (short)Math.Min(first_param_index + 35, last_param_index);
                bool ack;
                // The two requests differ only in asking for default or current values. Both wait
                // up to 1000 ms for an ack.
                if (get_default_params)
                    ack = Robot_api.RobotSendEepromParamsGetDefault((short)first_param_index, end_param_index, true, 1000);
                else
                    ack = Robot_api.RobotSendGetEepromParams((short)first_param_index, end_param_index, true, 1000);

                // A batch counts only if it was acked and returned exactly as many values as were
                // asked for. Batch 36-71 must return 36 values. A partial answer is treated as a
                // failure and the same batch is requested again.
                if (ack && Robot_api.RobotResponse.EepromParameter.ValuesRecivedCount == (end_param_index - first_param_index + 1))
                {
                    // Advances the start index by the received count, which equals the batch size
                    // here. processUpdate receives that count so a progress bar can add it.
                    first_param_index += Robot_api.RobotResponse.EepromParameter.ValuesRecivedCount;
                    if (processUpdate != null)
                        processUpdate(Robot_api.RobotResponse.EepromParameter.ValuesRecivedCount);
                }
                else
                {
                    error_counter--;
                }
            }

            // Leftover indices mean the error budget ran out before the range was covered.
            if (first_param_index <= last_param_index)
                result = false;
            Logger.Log.InfoFormat("Get EEprom String -  Param Finish - {0}", result.ToString());
            return result;
        }

        /// <summary>
        /// Sends an A2D request only while connected. On success it publishes the current response
        /// together with the analog name-to-index dictionary. Any exception is swallowed and
        /// reported as false.
        /// </summary>
        static bool Get_robot_analog_data(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            try
            {
                if (GlobalVariables.Robot_info.Connected && Robot_api.RobotSendA2D(wait_for_ack, max_waiting_time))
                {
                    Publish(new AnalogDataResponseEvent(Robot_api.RobotResponse, GlobalVariables.Analog_data_dictionary));
                    return true;
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public static long Get_robot_telemetry_by_index(int index, bool send_new_request_to_robot = false, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Optionally refreshes telemetry before reading. Otherwise the value comes from
            // whatever telemetry response was received last.
            if (send_new_request_to_robot)
            {
                int error_counter = 0;
                // With wait_for_ack false, Get_robot_telemetry reports success even when nothing
                // was sent, so this loop ends at once. With it true, each failure increments the
                // counter.
                while (Get_robot_telemetry(wait_for_ack, max_waiting_time) == false && error_counter < 10)
                {
                    error_counter++;
                }

                // The counter reaches 10 only after ten failed attempts; -1 then signals that no
                // fresh telemetry is available.
                if (error_counter == 10)
                {
                    return -1;
                }
            }

            return Robot_api.RobotResponse.Telemetry.Values[index].Value;
        }

        /// <summary>
        /// Get robot telemetry
        /// </summary>
        /// <returns></returns>
        public static bool Get_robot_telemetry(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Succeeds only while connected and after the send returned true. Otherwise the result
            // follows the rule at the final return.
            if (GlobalVariables.Robot_info.Connected && Robot_api.RobotSendTelemetry(wait_for_ack, max_waiting_time))
            {
                try
                {
                    // Finds the software test id through the telemetry dictionary entry
                    // "software_version_test_id" and stores it on Robot_info before the event is
                    // published. A missing key or slot throws into the catch and returns false.
                    GlobalVariables.Robot_info.Software_test_id = Robot_api.RobotResponse
                        .Telemetry.Values[GlobalVariables.Telemetry_data_dictionary["software_version_test_id"]]
                        .Value;

                    // Publishes on the Infra RobotInfoEventAggregator, not through the local
                    // Publish helper. The robot's wire signal type is passed along with the
                    // response and dictionary.
                    EventManager.RobotInfoEventAggregator
                            .GetEvent<Infra.Events.TelemetryResponseEvent>()
                            .Publish(new Infra.Events.TelemetryResponseEventArgs(Robot_api.RobotResponse, GlobalVariables.Telemetry_data_dictionary, robotWireSignal: GlobalVariables.Robot_info.WireSignalType));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            // When nothing was received, the result is true if the caller did not wait for an ack
            // and false if it did. Fire-and-forget calls therefore always look successful.
            return !(wait_for_ack);
        }

        public static bool GetRobotUserMessage(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Same return rule as Get_robot_telemetry, but there is no connection check and
            // nothing is published.
            if (Robot_api.RobotSendUserMessages(wait_for_ack, max_waiting_time))
            {
                return true;
            }
            return !(wait_for_ack);
        }

        public static bool Disable_Sleep(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Asks the robot to reset its sleep counter. A null Robot_api falls through to the
            // ack-based return, just like a failed send.
            if (Robot_api != null && Robot_api.Robot_reset_sleep_counter(wait_for_ack, max_waiting_time))
            {
                try
                {
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return !(wait_for_ack);
        }

        /// <summary>
        /// Get all the robot strings from EEPROM
        /// </summary>
        /// <param name="first_string_index"></param>
        /// <param name="last_string_index"></param>
        /// <param name="processUpdate"></param>
        /// <returns></returns>
        public static bool GetRobotEepromStrings(int first_string_index = 0, int last_string_index = -1, Action<int> processUpdate = null)
        {
            // Requests EEPROM strings one id at a time, from first_string_index to
            // last_string_index inclusive.
            Logger.Log.InfoFormat($"Start to get strings, first index = {first_string_index}");
            bool result = true;
            // -1 means "up to the highest value of the EepromStringId enum".
            if (last_string_index == -1)
                last_string_index = Get_max_value_of_enum("EepromStringId");

            for (int i = first_string_index; i <= last_string_index; i++)
            {
                int retry_counter = 4;
                try
                {
                    // Each string is requested only while the robot is connected and the device is
                    // open. For a BLE connection the BLE link must also be up. Otherwise the loop
                    // breaks: the remaining ids are not read and result keeps its current value.
                    if (GlobalVariables.Robot_info.Connected && Robot_api.Communication_device.Is_open() && !(Get_connection_type (DeviceType.Robot) == ConnectionType.BLE && !(Robot_api.Communication_device as BLE).Is_Connect()))
                    {

                        var ack = Robot_api.RobotSendEepromStringGet(i, true, 3000);

                        // A reply counts only if it was acked and Received_string_id matches the
                        // requested id. This filters out late answers to earlier requests. Up to 4
                        // more requests are made, 50 ms apart, each waiting 3000 ms.
                        while ((ack == false || Robot_api.Received_string_id != i) && retry_counter > 0)
                        {
                            ack = Robot_api.RobotSendEepromStringGet(i, true, 3000);
                            retry_counter--;
                            Thread.Sleep(50);
                            Logger.Log.Error($"Get EEprom string FAIL on string number {i}, retry {retry_counter},ack {ack}");
                        }

                        // A retry counter that reached zero is treated as a failed string. The
                        // whole result becomes false, but the loop still goes on to the next id.
                        if (retry_counter == 0)
                        {
                            Logger.Log.FatalFormat("Get EEprom string FAIL on string number {0}", i);
                            result = false;
                        }
                        else
                        {
                            // Progress is reported as 1 per string read.
                            if (processUpdate != null)
                                processUpdate(1);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                catch
                {
                    // ignored
                }
            }

            // After the loop, the serial number is read from the string table slot mapped for the
            // serial-number id, and the table is published with the overall result. A lookup
            // failure skips the publish and is only logged.
            try
            {
                GlobalVariables.Robot_info.RobotSerialNumber = Robot_api.RobotResponse.EepromString.Values[GlobalVariables.Eeprom_string_dictionary["API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER"]]
                          .Value;
                Logger.Log.InfoFormat($"Robot Serial is {GlobalVariables.Robot_info.RobotSerialNumber}");
                Logger.Log.DebugFormat("Total {0} responses, {1} ERROM strings will be publised, all strings - {2}",
                   Robot_api.RobotResponse.EepromString.Values.Count(),
                   GlobalVariables.Eeprom_string_dictionary.Count,
                   result);


                Publish(new EepromStringResponseEvent(Robot_api.RobotResponse, GlobalVariables.Eeprom_string_dictionary, result));
            }
            catch (Exception ex)
            {
                Logger.Log.ErrorFormat("Get Robot Serial Failed on {0}", ex.Message);


            }
            Logger.Log.InfoFormat("All EEprom String loaded - {0}", result);
            return result;

        }



        public static RobotInfoType Get_robot_info()
        {
            // Returns null while disconnected, so callers must check for null before using the
            // info.
            if (GlobalVariables.Robot_info.Connected) return GlobalVariables.Robot_info;
            return null;
        }



        public static string Get_robot_model(RobotType robotType, int model_id)
        {
            // Maps a robot type and model id to a display name from DataStore.RobotModels. A null
            // or empty list, or no match, falls back to the id as text, e.g. model 7 becomes "7".
            if (DataStore.RobotModels != null && DataStore.RobotModels.Count > 0)
            {
                var robot_model = DataStore.RobotModels.Find(a => (((RobotModelBase)a).RobotType == robotType && ((RobotModelBase)a).ModelID == model_id));

                if (robot_model != null)
                    return ((RobotModelBase)robot_model).Name;
                else
                    return model_id.ToString();
            }
            else
                return model_id.ToString();

        }

        public static int Get_robot_configuration()
        {
            return GlobalVariables.Robot_info.Robot_configuration;
        }

        public static int GetAPIMessageID(string name, DeviceType device_type = DeviceType.Robot)
        {
            // Builds the nested type name "<device runtime type>+ApiMessageId" ('+' is the
            // reflection separator for nested types) and parses the name into that enum. An
            // unknown name makes Enum.Parse throw.
            return (int)Enum.Parse(Type.GetType(Devices[(int)device_type].GetType().FullName + "+ApiMessageId"), name);
        }

        //Return message enum name
        public static string Get_api_message_id(int value, DeviceType device_type = DeviceType.Robot, RobotType? robotType = null)
        {
            // Reverse lookup from a message value to its name. Without a device instance it
            // resolves the type through Get_api_name_of_device for the given robot type. With
            // neither, it returns an empty string. Enum.GetName returns null for a value the enum
            // does not define.
            if (Devices[(int)device_type] != null)
                return Enum.GetName(Type.GetType(Devices[(int)device_type].GetType().FullName + "+ApiMessageId"), value);
            else if (robotType != null)
                return Enum.GetName(Type.GetType(Get_api_name_of_device(device_type, robotType.Value) + "+ApiMessageId"), value);
            else
                return "";
        }


        /// <summary>
        /// Get dictionary of robot eeprom params
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get_robot_eeprom_param_names()
        {
            return Robot_api.Get_eeprom_param_names();
        }

        /// <summary>
        /// Get dictionary of robot eeprom strings
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get_robot_eeprom_string_names()
        {
            return Robot_api.Get_eeprom_string_names();
        }

        public static void Init_debug_files()
        {
            // Re-arming both flags makes the next Add_debug_row_to_text_file redirect both
            // appenders and write the header again.
            Log_DebugRobotFiltered_firstTime = true;
            Log_DebugRobot_firstTime = true;
        }

        /// <summary>
        /// Get dictionary of robot eeprom miscellaneous
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get_robot_miscellaneous_names()
        {
            return Robot_api.Get_miscellaneous_names();
        }

        /// <summary>
        /// Get dictionary of robot api messages ids
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get_robot_api_messages_names()
        {
            return Robot_api.Get_api_messages_names();
        }


        /// <summary>
        /// Check if debug_enable flag was update with the actual robot debug mode status
        /// </summary>
        /// <returns></returns>
        public static bool Get_robot_debug_enable()
        {
            // Returns the cached flag; the robot is not queried here.
            return Robot_get_debug_enable;
        }

        /// <summary>
        /// Set requested eeprom parameter
        /// </summary>
        /// <param name="param_id"></param>
        /// <param name="param_value"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Set_robot_eeprom_param(int param_id, uint param_value, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            // Unlike most senders here, this one defaults to a 3000 ms ack wait.
            return Robot_api.RobotSendEepromParamSet(param_id, param_value, wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Set requested eeprom string
        /// </summary>
        /// <param name="eeprom_string_id"></param>
        /// <param name="eeprom_string_value"></param>
        /// <returns></returns>
        public static bool Set_robot_eeprom_string(int eeprom_string_id, string eeprom_string_value)
        {
            // After an acked write, only that id is read back through GetRobotEepromStrings. The
            // read-back also republishes the string table and refreshes the serial number, and its
            // result becomes the return value.
            if (Robot_api.RobotSendEepromStringSet(eeprom_string_id, eeprom_string_value, true, 3000))
            {
                return GetRobotEepromStrings(eeprom_string_id, eeprom_string_id);
            }
            return false;
        }


        /// <summary>
        /// Send GSM command string
        /// </summary>
        /// <param name="gsm_command_string_value"></param>
        /// <returns></returns>
        public static bool Send_gsm_jalvemex_command_string(string gsm_command_string_value)
        {
            // Always waits up to 3000 ms for the robot's ack.
            if (Robot_api.RobotSendGsmJalvemexCommand(gsm_command_string_value, true, 3000))
                return true;
            return false;
        }



        /// <summary>
        /// Sete Robot Date Time to system value or to requested value
        /// </summary>
        /// <param name="date_time">if null - currect date time</param>
        public static void Set_robot_date_time(DateTime? date_time = null)
        {
            Robot_api.Set_robot_date_time(date_time);
        }


        /// <summary>
        /// Set debug misc bitmap
        /// </summary>
        /// <param name="param_value"></param>
        /// <returns></returns>
        public static bool Set_robot_debug_misc_bitmap(uint param_value)
        {
            // Returns false when there is no Robot_api instance.
            if (Robot_api != null)
                return Robot_api.Robot_set_debug_misc_bitmap(param_value);

            return false;
        }


        /// <summary>
        /// Set robot and other device debug parameters
        /// </summary>
        /// <param name="start_debug"></param>
        /// <param name="add_debug_timestamp"></param>
        /// <param name="debug_selection_enable"></param>
        /// <param name="debug_graph_enable"></param>
        /// <param name="clear_all"></param>
        public static void Set_debug_parameters(bool? start_debug = null,
          bool? add_debug_timestamp = null,
          bool? debug_selection_enable = null,
          bool? debug_graph_enable = null,
          bool clear_all = false)
        {
            // Each nullable argument is applied only when given; null leaves that setting as it
            // is. start_debug goes through Robot_debug_enable without checking Robot_api here.
            if (start_debug != null) Manager.Robot_debug_enable((bool)start_debug);
            if (Robot_api != null && add_debug_timestamp != null) Robot_api.Add_timestamp = (bool)add_debug_timestamp;
            if (Robot_api != null && debug_selection_enable != null) Robot_api.Debug_selection_enable = (bool)debug_selection_enable;
            if (Robot_api != null && debug_graph_enable != null) Robot_api.Debug_graph_enable = (bool)debug_graph_enable;


            // clear_all hides every shown debug parameter of the current robot type, in every
            // debug list that has one.
            if (clear_all)
            {
                var robot_debug_lists = DataStore.RobotDebugParamList.FindAll(current_debug_type => current_debug_type.RobotType == Robot_info.RobotType && current_debug_type.DebugData.Where(x => x.Show_param == true).Count() != 0);
                foreach (var robot_debugype in robot_debug_lists)
                {
                    foreach (var param_id in robot_debugype.DebugData.FindAll(current_param => current_param.Show_param == true))
                    {
                        param_id.Show_param = false;
                    }
                }
            }

        }

        public static void EnableDebugTimestamp(bool enable)
        {
            Robot_api.EnableDebugTimestamp(enable);
        }

        /// <summary>
        /// Update filter of debug action messages
        /// </summary>
        public static void Update_debug_filter(int debug_type, int row_id, List<bool> params_id)
        {
            // The filter holds one entry per (debug type, row) pair.
            var param_index = RobotAPI.Debug_Raw_data_filter.Parameters.Find(a => a.Debug_type == debug_type &&
                                                            a.Row_number == row_id);

            // params_id is a bool mask turned into the indices of its true entries. For example
            // [false, true, true, false] becomes [1, 2]. An all-false mask stores an empty list.
            var param_indxes = params_id.Select((b, i) => new { Val = b, Index = i })
                .Where(o => o.Val)
                .Select(o => o.Index).ToList();
            // An existing entry has its ids replaced, not merged. Otherwise a new entry is added.
            if (param_index != null)
                param_index.Param_ids = param_indxes;
            else
            {
                param_index = new GlobalVariables.DebugFilter.Param(debug_type, row_id, param_indxes);
                RobotAPI.Debug_Raw_data_filter.Parameters.Add(param_index);
            }



            // Deletes the filtered debug file and re-arms its flag, so the filtered log starts
            // fresh under the new filter on the next row. A failed delete is only logged.
            try
            {
                Logger.DeleteFileOf("RobotDebugFilteredOnlyAppender", Logger.Log.Logger);
                Log_DebugRobotFiltered_firstTime = true;
            }
            catch (Exception e)
            {
                Logger.Log.Error("Debug file not deleted - " + e.Message);
            }
        }

        public static void Remove_debug_filter(int debug_type, int row_id, int param_id)
        {
            // Only the first entry for this type and row that contains param_id is changed.
            // Nothing happens if there is none.
            var param_index = RobotAPI.Debug_Raw_data_filter.Parameters.Find(a => a.Debug_type == debug_type &&
                                                                         a.Row_number == row_id &&
                                                                         a.Param_ids.Contains(param_id));

            if (param_index != null)
            {
                // The last id takes the whole entry with it. Ids [1, 2] minus 2 leave [1];
                // removing 1 then deletes the entry.
                if (param_index.Param_ids.Count == 1)
                    RobotAPI.Debug_Raw_data_filter.Parameters.Remove(param_index);
                else
                    param_index.Param_ids.Remove(param_id);
            }
        }

        public static void Debug_set_show_header_filter(bool show_headers)
        {
            // Sets a flag on the shared filter, which every later debug row is checked against.
            RobotAPI.Debug_Raw_data_filter.Show_header = show_headers;
        }

        public static void Debug_set_show_data_filter(bool show_data)
        {
            RobotAPI.Debug_Raw_data_filter.Show_data = show_data;
        }

        /// <summary>
        /// Clear  filter of debug action messages
        /// </summary>
        public static void Clear_debug_filter()
        {
            // Replaces the shared filter with a new instance, discarding every row entry.
            RobotAPI.Debug_Raw_data_filter = new DebugFilter();
        }

        /// <summary>
        /// Get filter of debug action messages
        /// </summary>
        public static DebugFilter Get_debug_filter()
        {
            return RobotAPI.Debug_Raw_data_filter;
        }


        public static void Set_robot_gebug_parameter_visibility(int debug_type, string param_name, bool is_enable)
        {
            try
            {
                // Looks for the parameter by name among the current robot type's lists for this
                // debug type. If no list holds it, indexing the empty result throws, and the error
                // is logged.
                var robot_debug_lists = DataStore.RobotDebugParamList.FindAll(current_debug_type => current_debug_type.RobotType == Robot_info.RobotType && current_debug_type.DebugType == debug_type);
                var robot_debug_list = robot_debug_lists.Where(current_row => current_row.DebugData.Find(current_param => current_param.Name == param_name) != null).ToList()[0];
                var debug_param = robot_debug_list.DebugData.Find(current_param => current_param.Name == param_name);

                debug_param.Show_param = is_enable;
            }
            catch (Exception e)
            {
                Logger.Log.ErrorFormat("Change visibility problem - {0}", e.Message);
            }
        }

        /// <summary>
        /// Get debug auto-conif bitmap
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static uint Get_debug_bitmap(int timeout = 1000)
        {
            uint debug_bitmap = 0;
            // Finds the position of the debug-misc-bitmap parameter in the EepromParameterId enum,
            // so it can be requested by index.
            int debug_bitmap_index = (int)Get_index_of_enum_value(
                   "EepromParameterId",
                   "API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP");

            if (Robot_api != null && Robot_api.Robot_get_debug_misc_bitmap(debug_bitmap_index, true, timeout))
            {
                // The requested value is read from RobotAPI.Requested_eeprom_param_value after an
                // acked request. It is logged in binary, so a value of 5 is written as 101.
                debug_bitmap = (uint)RobotAPI.Requested_eeprom_param_value;
                Logger.Log.InfoFormat("Configuration bitmap {0} will be used for enabling debug buttons.", Convert.ToString(debug_bitmap, 2));
            }
            else
            {
                Logger.Log.Info("Configuration bitmap not found!");
            }

            // 0 is returned both on failure and when the robot reports no bits set.
            return debug_bitmap;
        }

        public static void Import_from_excel(string file_path, string sheet_name)
        {
            try
            {
                // Reads the sheet into a DataTable and publishes it as a LanguageTableEvent. Any
                // error is logged and nothing is published.
                DataTable dt = new DataTable();
                ExcelAPI EX = new ExcelAPI();
                EX.Create_excel_application();
                dt = EX.Get_sheet_data_to_data_table(file_path, sheet_name);
                EX.Release_excel();

                Manager.Publish(new LanguageTableEvent(dt));
            }
            catch (Exception e)
            {
                Logger.Log.Error("Not imported - " + e.Message);
            }
        }

        public static bool Export_to_excel(DataTable data_table, string sheet_name, string file_path, string file_name, List<KeyValuePair<int, int>> red_cells = null, List<KeyValuePair<int, int>> orange_cells = null)
        {
            try
            {

                // Creates a workbook with the given sheet and adds the table, passing the red and
                // orange (int, int) pairs through unchanged. It then saves and releases Excel. Any
                // exception is logged and returns false.
                ExcelAPI EX = new ExcelAPI();
                EX.Create_excel_application(sheet_name);
                EX.Add_table(data_table, 1, sheet_name, true, 0, red_cells, orange_cells);

                EX.Save_excel(file_path, file_name);
                EX.Release_excel();
            }
            catch (Exception e)
            {
                Logger.Log.Error("Not exported - " + e.Message);
                return false;
            }

            return true;
        }

        public static void Save_debug_file(string file_path, string file_name, bool override_file)
        {
            // Debugging is stopped first, so no more rows are appended while the files are flushed
            // and moved.
            Manager.Set_debug_parameters(start_debug: false);

            System.Text.StringBuilder result = new System.Text.StringBuilder();

            // Flushes both appenders so buffered rows reach the temp files before they are moved.
            Logger.FlushLogData("RobotDebugOnlyAppender", Logger.Log.Logger);
            Logger.FlushLogData("RobotDebugFilteredOnlyAppender", Logger.Log.Logger);

            try
            {
                // The temp file names come from Start_application_date_time and must match the
                // ones chosen in Add_debug_row_to_text_file.
                string text_file_path = Application_local_folder_path + @"Temp\" + Start_application_date_time + ".txt";
                if (File.Exists(text_file_path))
                {
                    Move_File(text_file_path, file_path + @"\" + file_name + ".txt");

                    result.AppendLine("Text File Saved");
                }
                else
                    result.AppendLine("There is no text file to save.");

                // The "filtered_" temp file is saved only when it exists and is not empty.
                var unfiltered_text_file_path = Application_local_folder_path + @"Temp\filtered_" + Start_application_date_time + ".txt";
                var info = new FileInfo(unfiltered_text_file_path);
                // File.Exists is checked before info.Length, because reading Length of a missing
                // file throws.
                if (File.Exists(unfiltered_text_file_path) && info.Length > 0)
                {

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Builds one text line per filter entry, with its debug type, row number and
                    // ids. The lines are appended after the moved file's content, so the saved
                    // file records which filter produced it.
                    foreach (var item in RobotAPI.Debug_Raw_data_filter.Parameters)
                    {
                        sb.Append(string.Format("Debug Type = {0}", item.Debug_type));
                        sb.Append(string.Format(", Row Number = {0}", item.Row_number));
                        sb.Append(string.Format(", Parameters = {0}", item.Row_number));
                        foreach (var param in item.Param_ids)
                        {
                            sb.Append(string.Format(" {0}", param));
                        }
                        sb.Append(Environment.NewLine);
                    }

                    var unfiltered_text_file_to_save_path = file_path + @"\Filtered_" + file_name + ".txt";

                    Move_File(unfiltered_text_file_path, unfiltered_text_file_to_save_path);
                    File.AppendAllText(unfiltered_text_file_to_save_path, sb.ToString());
                    result.AppendLine("Unfiltered text File Saved");
                }
                else
                    result.AppendLine("There is no unfiltered text file to save.");

            }
            catch (Exception e)
            {
                Logger.Log.Error("Debug files not copyed - " + e.Message);
                result.AppendLine("Error, Text File Not Saved - " + e.Message);
            }

            Logger.Log.Debug(string.Format("Debug files copy result  - {0}", result.ToString()));

            // The collected status lines go to listeners as a finished SaveDebugFileEvent. NaN is
            // passed as the progress value.
            Manager.Publish(new SaveDebugFileEvent(ProcesState.Finish, double.NaN, result.ToString()));

        }

        /// <summary>
        /// Get robot debug parameters
        /// </summary>
        /// <param name="debug_type">Debug type id</param>
        /// <returns></returns>
        public static List<RobotDebugParam> Get_robot_all_debug_parameters(int debug_type)
        {
            // A null store gives an empty list, so callers can iterate without a null check.
            if (DataStore.RobotDebugParamList != null)
                return DataStore.RobotDebugParamList.FindAll(selected_debug => selected_debug.RobotType == Robot_info.RobotType &&
                selected_debug.DebugType == debug_type);
            else
                return new List<RobotDebugParam>();
        }

        /// <summary>
        /// Add debug raw data text line to text file
        /// </summary>
        /// <param name="row_data">Unfiltered raw data to add to log file</param>
        /// <param name="filtered_raw_data">Filtered raw data to add to log file</param>
        public static void Add_debug_row_to_text_file(string row_data, string filtered_raw_data)
        {
            // The first row after Init_debug_files points the unfiltered appender at the
            // timestamped temp file. It also writes a header with the robot serial number and the
            // current date.
            if (Log_DebugRobot_firstTime)
            {
                Log_DebugRobot_firstTime = false;
                string unfiltered_text_file_path = Application_local_folder_path + @"Temp\" + Start_application_date_time + ".txt";
                Logger.ChangeNameForAppender("RobotDebugOnlyAppender", unfiltered_text_file_path, Logger.Log.Logger, true);
                RobotDebugCategory.RobotDebug(Logger.Log, "Robot S/N " + GlobalVariables.Robot_info.RobotSerialNumber + Environment.NewLine +
                                              "Date " + DateTime.Now.ToString("d/M/yyyy HH:mm:ss") + Environment.NewLine);
            }
            // The filtered appender is redirected separately because Update_debug_filter re-arms
            // only this flag.
            if (Log_DebugRobotFiltered_firstTime)
            {
                Log_DebugRobotFiltered_firstTime = false;
                string unfiltered_text_file_path = Application_local_folder_path + @"Temp\filtered_" + Start_application_date_time + ".txt";
                Logger.ChangeNameForAppender("RobotDebugFilteredOnlyAppender", unfiltered_text_file_path, Logger.Log.Logger, true);
            }

            // The two log writes run on a thread-pool task. The method returns before the rows are
            // written.
            Task.Run(() =>
            {
                RobotDebugCategory.RobotDebug(Logger.Log, row_data);
                RobotDebugUnFileteredCategory.RobotDebugFiltered(Logger.Log, filtered_raw_data);
            });
        }


        /// <summary>
        /// Set debug window view configuration and publisize it to all windows...
        /// </summary>
        /// <param name="debug_show_params_window"></param>
        /// <param name="debug_show_raw_data_window"></param>
        /// <param name="debug_show_selection_window"></param>
        /// <param name="debug_show_graph_window"></param>
        public static void Set_debug_window_view_configuration(bool debug_show_params_window, bool debug_show_raw_data_window, bool debug_show_selection_window, bool debug_show_graph_window)
        {
            // The four window flags are kept in memory for this session and saved to user
            // settings, so the choice survives a restart.
            Debug_show_params_window = debug_show_params_window;
            Debug_show_raw_data_window = debug_show_raw_data_window;
            Debug_show_selection_window = debug_show_selection_window;
            Debug_show_graph_window = debug_show_graph_window;

            Settings.Default.Debug_window_show_params = debug_show_params_window;
            Settings.Default.Debug_window_show_raw_data = debug_show_raw_data_window;
            Settings.Default.Debug_window_show_selection = debug_show_selection_window;
            Settings.Default.Debug_window_show_graph = debug_show_graph_window;
            Settings.Default.Save();
            Logger.Log.Debug($"Saved debug buttons active(params, raw, selection, graf: {debug_show_params_window},{debug_show_raw_data_window},{debug_show_selection_window},{debug_show_graph_window}");
        }




        public static List<string> Serach_stop_operation(string file_path)
        {
            // Reads the whole file and picks every line containing "auto oper stop 1:". The
            // matched lines and their indices come from the same filter in the same order, so
            // phrase[i] lines up with lineNumbers[i].
            var words = File.ReadAllLines(file_path);
            var phrase = words.Where(l => l.Contains("auto oper stop 1:")).ToList();
            var lineNumbers = words.Select((s, i) => new { Str = s, Index = i }).Where(x => x.Str.Contains("auto oper stop 1:")).Select(x => x.Index).ToList();
            for (int i = 0; i < phrase.Count(); i++)
            {
                // Each match is prefixed with the file name. A line without a "T" also gets the
                // following line's text appended directly, with no separator.
                if (phrase[i].Contains("T"))
                    phrase[i] = Path.GetFileName(file_path) + " " + phrase[i];
                else
                    phrase[i] = Path.GetFileName(file_path) + " " + phrase[i] + words[lineNumbers[i] + 1];
            }
            return phrase;
        }
    }
}
