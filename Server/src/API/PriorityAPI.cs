/*
 * Reads and writes robot and part records in an ERP service over HTTP, sending query strings to
 * ROSS_URL through HttpAPI.Get_command_ross and parsing replies made of '&'-separated key=value
 * fields into dictionaries keyed by the ERPRobot or ERPPart enums. The update paths load a record
 * into the shared static Priority_result_dictionary, validate it, overwrite selected fields,
 * serialize it with Build_priority_message_to_send and send it back with SetRobotInfo. That
 * dictionary is one static field that each read replaces, so these steps must run in that order,
 * and two concurrent callers would overwrite each other's record. Many public methods report
 * failure through a returned string, false or null rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;
using Infra.General_Classes;
using Infra.RobotObjects;

namespace Server.API
{
    public static class PriorityAPI
    {
        /// <summary>
        /// Holds the record from the last ERP read. It is replaced as a whole by
        /// Get_robot_parameters_from_priority, Update_priority_parameters and
        /// Update_priority_parameters_detail, then read or edited in place by the validation,
        /// change and response helpers, which assume it holds the record of the robot being
        /// processed.
        /// </summary>
        private static Dictionary<ERPRobot, string> Priority_result_dictionary;
        /// <summary>
        /// Base address for every ERP request. It comes from the ROSS_URL app setting when that key
        /// exists, otherwise from the built-in default, and is read once when the type is
        /// initialized.
        /// </summary>
        private static readonly string ROSS_URL = Infra.Helpers.ConfigurationHelper.AppSettings.TryGetValue("ROSS_URL", out var url) ? url : "http://erp-testers.example/RossTesters/default.aspx";
      
        /// <summary>
        /// Ensures the shared dictionary is non-null before the first read replaces it.
        /// </summary>
        static PriorityAPI()
        {
            Priority_result_dictionary = new Dictionary<ERPRobot, string>();
        }

        #region ERP Connection Functionalyets

        /// <summary>
        /// Returns an empty string when the ERP already holds this mainboard version, or when a
        /// re-read after the update shows it; otherwise returns a message. The result of
        /// Update_priority_parameters is not used; only the second read decides. Example: version
        /// 12 against a stored "11" triggers the update, and a re-read showing "12" gives "".
        /// </summary>
        public static string Update_priority_mainboard_version(string robot_sn, int robot_family_id, string mainboard_serial_number,
            int robot_mainboard_version)
        {
            // Zero is taken as "no version known", so nothing is read or sent.
            if (robot_mainboard_version == 0)
                return "Zero Mainboard Version";

            var connection_response = Get_robot_parameters_from_priority(robot_sn,robot_family_id);
            if (!connection_response)
                return "there is no connection to priority";

            // The comparison is textual, so a stored "011" differs from 11.ToString() ("11") and
            // still causes an update.
            if (Priority_result_dictionary[ERPRobot.MAINBOARD_SW_VERSION] != robot_mainboard_version.ToString())//not the same version
            {
                Update_priority_parameters(robot_sn,robot_family_id ,robot_mainboard_version, mainboard_serial_number,
                    PriorityUpadateParamsProcedure.Update_Software_Version);
                // The re-read replaces Priority_result_dictionary, so the next check sees the
                // ERP's stored state, not the locally changed copy that was sent.
                connection_response = Get_robot_parameters_from_priority(robot_sn, robot_family_id);
                if (Priority_result_dictionary[ERPRobot.MAINBOARD_SW_VERSION] != robot_mainboard_version.ToString())
                {
                    string erp_params = string.Empty;
                    // PRD is looked up inside a try, so a record without PRD still produces the
                    // message, just with an empty suffix.
                    try
                    {
                        erp_params = Priority_result_dictionary[ERPRobot.PRD];
                    }
                    catch
                    {
                    }
                   
                    return
                        "The ZalveFen is unable to update the mainboard version in the ERP (Priority) : " 
                        + erp_params ;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads the robot record into Priority_result_dictionary with a wait of 2000 and reports
        /// whether it is usable. An empty serial gives false. A failed request gives null, which
        /// Parse_priority_robot_info turns into an empty dictionary, so that also gives false.
        /// </summary>
        public static bool Get_robot_parameters_from_priority(string robot_sn, int robot_family_id)
        {
            if (robot_sn != string.Empty)
            {
                var response_all_data = Get_all_robot_data_from_priority(robot_sn, 2000);

                Priority_result_dictionary = Parse_priority_robot_info(response_all_data);
                if (Priority_result_dictionary.Count == 0)
                    return false;

                // Usable means a serial-number entry is present and PRD is not the text "0".
                return (Priority_result_dictionary[ERPRobot.ROBOT_SERIAL_NUMBER] != null && Priority_result_dictionary[ERPRobot.PRD] != "0");
            }
            else
            {
                return false;
            }
        }

        #region Mainboard Replacement
        /// <summary>
        /// Asks the ERP for the stolen-robot flag and returns the raw reply split on '&amp;',
        /// leaving the key=value fields for the caller to parse. Returns null for an empty serial
        /// or a failed request.
        /// </summary>
        public static string[] Check_stolen_robot_flag(string robot_sn)
        {
            if (robot_sn != string.Empty)
            {
                string url = string.Format("{0}", ROSS_URL);
                var result = HttpAPI.Get_command_ross(url, "msgid=GetIsStolenRobot&robot=" + robot_sn);
                if (result.Success)
                    return result.ResultString.Split('&');
            }
            return null;
        }

        /// <summary>
        /// Sends a mainboard replacement record built from part and robot info, and returns true
        /// only when the reply starts with "ErrorNumber=0". It does not touch
        /// Priority_result_dictionary. The caller's erpRobotInfo is changed in place, because
        /// BuildMainboardReplacementData writes into it and returns the same instance.
        /// </summary>
        public static bool PriorityMainboardReplacementUpdate(Dictionary<ERPPart, string> erpPartInfo,
            Dictionary<ERPRobot, string> erpRobotInfo, RobotInfoType robotInfo)
        {
            erpRobotInfo = BuildMainboardReplacementData(erpPartInfo, erpRobotInfo, robotInfo);
            var message_to_send = Build_priority_message_to_send(erpRobotInfo);
            var ppriority_response_string = Send_robot_data_to_priority(message_to_send);
            // The error text that the validation writes into the ref string stays local; callers
            // get only the bool.
            return Check_for_priority_set_data_validation(ref ppriority_response_string);
        }

        /// <summary>
        /// Fills replacement fields into erpRobotInfo and returns that same dictionary. erpPartInfo
        /// must contain Cpu_InPartNum, Cpu_InSerial, Cpu_Mode_Ref, Cpu_Mode_Out_Num,
        /// Cpu_Out_PartNum and Charger_Serial, because the indexer throws for a missing key. Keys
        /// not yet present are added at the end, and Build_priority_message_to_send skips the first
        /// three entries in enumeration order.
        /// </summary>
        public static Dictionary<ERPRobot, string> BuildMainboardReplacementData(
            Dictionary<ERPPart, string> erpPartInfo, Dictionary<ERPRobot, string> erpRobotInfo, RobotInfoType robotInfo)
        {
            erpRobotInfo[ERPRobot.CPU_INPUT_PART_NUMBER] = erpPartInfo[ERPPart.Cpu_InPartNum];
            erpRobotInfo[ERPRobot.CPU_INPUT_SERIAL_NUMBER] = erpPartInfo[ERPPart.Cpu_InSerial];
            erpRobotInfo[ERPRobot.MAINBOARD_SERIAL] = robotInfo.MainboardSerialNumber;
            erpRobotInfo[ERPRobot.MODE_REF] = erpPartInfo[ERPPart.Cpu_Mode_Ref];
            erpRobotInfo[ERPRobot.SOFTWARE_VER_ID] = robotInfo.Software_test_id.ToString();
            erpRobotInfo[ERPRobot.MAINBOARD_SW_VERSION] = robotInfo.Mainboard_version.ToString();
            erpRobotInfo[ERPRobot.USER_NAME] = Environment.UserName;
            // DATE is six digits (day, month, two-digit year) and TIME is four digits in 24-hour
            // form, as in the other update paths.
            erpRobotInfo[ERPRobot.DATE] = DateTime.Now.ToString("ddMMyy");
            erpRobotInfo[ERPRobot.TIME] = DateTime.Now.ToString("HHmm");
            // Clears any error number carried over from the read, so it is not sent back.
            erpRobotInfo[ERPRobot.ERP_ERROR_NUMBER] = "";
            erpRobotInfo[ERPRobot.ROBOTYPE] = robotInfo.RobotType.ToString();
            erpRobotInfo[ERPRobot.PART_NUM_NEW] = erpPartInfo[ERPPart.Cpu_Mode_Out_Num];
            erpRobotInfo[ERPRobot.PART_NUM_OLD] = erpPartInfo[ERPPart.Cpu_Out_PartNum];
            erpRobotInfo[ERPRobot.CLIENT_SW_FOR_PRIORITY] = Infra.GlobalVariables.ClientData.Version.ToString();
            // Writes fixed text here, whereas the other update paths store the procedure's enum
            // name in this field.
            erpRobotInfo[ERPRobot.MAINBOARD_REPLACEMENT] = "Mainboard Replacement";
            erpRobotInfo[ERPRobot.BLE_SOFTWARE_VERSION_ID] = robotInfo.BLE_software_id.ToString();
            erpRobotInfo[ERPRobot.MONITOR_RELEASE_SOFTWARE_ID] = robotInfo.Monitor_release_id.ToString();
            erpRobotInfo[ERPRobot.MONITOR_TEST_SOFTWARE_ID] = robotInfo.Monitor_test_id.ToString();
            erpRobotInfo[ERPRobot.CPU_VERSION_ID] = robotInfo.UIHardwareVersion.ToString();
            erpRobotInfo[ERPRobot.CPU_SWVERSION_ID] = robotInfo.UI_software_id.ToString();
            erpRobotInfo[ERPRobot.CHARGER_SERIAL] = erpPartInfo[ERPPart.Charger_Serial];
            return erpRobotInfo;
        }

        #endregion
        /// <summary>
        /// Fetches the record with the default wait of 1000 and parses it into the shared
        /// dictionary, then validates it. A validation failure stops only the Mainboard_replacement
        /// procedure. The method then changes fields, sends the record and checks the reply. On
        /// success it returns the record's MODE_REF; on failure it returns the server error text.
        /// Any exception is returned as its message.
        /// </summary>
        public static string Update_priority_parameters(string robot_serial_number, int robot_family_id, int mainboard_version,
            string mainboard_serial_number, PriorityUpadateParamsProcedure priority_upadate_params_procedure)
        {
            try
            {
                string update_priority_result = string.Empty;
                string priority_response_string = string.Empty;
                string message_to_send = string.Empty;

                var priority_resonse = Get_all_robot_data_from_priority(robot_serial_number);
                Priority_result_dictionary = Parse_priority_robot_info(priority_resonse);

                if (!Check_for_priority_get_all_data_validation(ref update_priority_result, robot_serial_number, robot_family_id))
                {
                    // For Update_Software_Version a failed validation is ignored and its message
                    // dropped, so the update goes ahead with whatever record was read.
                    if (priority_upadate_params_procedure == PriorityUpadateParamsProcedure.Mainboard_replacement)
                        return update_priority_result;
                }
                
                // procedure.ToString() gives the member name, for example
                // "Update_Software_Version", which is stored under MAINBOARD_REPLACEMENT.
                Change_param_in_priority_result_dictionary(mainboard_version, mainboard_serial_number, priority_upadate_params_procedure.ToString());

                message_to_send = Build_priority_message_to_send(Priority_result_dictionary);

                priority_response_string = Send_robot_data_to_priority(message_to_send);
                if (!Check_for_priority_set_data_validation(ref priority_response_string))
                    return priority_response_string;

                // For a replacement that passed validation, MODE_REF is an integer string below
                // DataStore.RobotModels.Count and not zero.
                return Build_mainboard_replacement_response();
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Follows the same flow as Update_priority_parameters, but reads through
        /// GetRobotInfoDetails with a default wait of 5000 and takes the new field values from
        /// robotInfo. Returns "" when the read request fails.
        /// </summary>
        public static string Update_priority_parameters_detail(string robot_serial_number, RobotInfoType robotInfo, PriorityUpadateParamsProcedure priority_upadate_params_procedure)
        {
            try
            {
                string update_priority_result = string.Empty;
                string priority_response_string = string.Empty;
                string message_to_send = string.Empty;

                Priority_result_dictionary = Get_robot_info_details(robot_serial_number);
                if (Priority_result_dictionary == null)
                    return "";

                if (!Check_for_priority_get_all_data_validation(ref update_priority_result, robot_serial_number, robotInfo.RobotType.GetHashCode()))
                {
                    if (priority_upadate_params_procedure == PriorityUpadateParamsProcedure.Mainboard_replacement)
                        return update_priority_result;
                }

                Change_param_in_priority_result_dictionary(robotInfo, priority_upadate_params_procedure.ToString());

                message_to_send = Build_priority_message_to_send(Priority_result_dictionary);

                priority_response_string = Send_robot_data_to_priority(message_to_send);
                if (!Check_for_priority_set_data_validation(ref priority_response_string))
                    return priority_response_string;

                return Build_mainboard_replacement_response();
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Reads the detailed robot record, with a default wait of 5000, and returns it parsed.
        /// Returns null on a failed request, which lets callers tell a failure from a reply that
        /// only parsed to nothing.
        /// </summary>
        public static Dictionary<ERPRobot, string> Get_robot_info_details(string robot_serial_number, int? timeout = null)
        {
            if(timeout == null)
                timeout = 5000;
            var result = HttpAPI.Get_command_ross(ROSS_URL, "MsgID=GetRobotInfoDetails&" + "Robot=" + robot_serial_number, timeout);
            if (result.Success)
            {
                var priority_result = result.ResultString.Split('&').ToList();
                return Parse_priority_robot_info(priority_result);
            }
            return null;
        }
        /// <summary>
        /// Read, modify, write: fetches the detailed record, overwrites or adds each entry of
        /// parameters, then sends the whole record with SetRobotInfoDetails and a wait of 10000.
        /// Returns the reply fields, or null if either request fails.
        /// </summary>
        public static List<string> Set_robot_info_details(string robot_serial_number, Dictionary<ERPRobot, string> parameters, int? timeout = null)
        {
            if (timeout == null)
                timeout = 5000;

            MethodResult result = new MethodResult();

            Dictionary<ERPRobot, string> priority_robot_detail_dictionary = Get_robot_info_details(robot_serial_number, timeout);
            
            if (priority_robot_detail_dictionary == null)
                return null;

            // Keys the read did not return are appended at the end, so they land after the three
            // leading entries that serialization skips.
            foreach (var param in parameters)
            {
                priority_robot_detail_dictionary[param.Key] = param.Value;
            }
            var message_to_send = Build_priority_message_to_send(priority_robot_detail_dictionary);
            result = HttpAPI.Get_command_ross(ROSS_URL, "MsgID=SetRobotInfoDetails&" + message_to_send, 10000);
            if (result.Success)
                return result.ResultString.Split('&').ToList();

            return null;
        }

        /// <summary>
        /// Reads part info with a default wait of 1000. Returns the positional part map, or null on
        /// a failed request or any exception, and exceptions are logged.
        /// </summary>
        public static Dictionary<ERPPart, string> Get_part_info(string robot_serial_number, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 1000;
            Dictionary<ERPPart, string> part_info = null;
            var result = new MethodResult();
            try
            {
                result = HttpAPI.Get_command_ross(ROSS_URL, "MsgID=GetPartInfo&" + "Robot="+robot_serial_number, max_waiting_time);
                if (result.Success)
                {
                    var priority_result = result.ResultString.Split('&').ToList();
                    // The logged line is a request rebuilt from a fixed address, passed through
                    // HttpAPI.CRC_calculation and followed by the value half of the first reply
                    // field. If that field has no '=', the indexing throws and the catch below
                    // returns null.
                    var log_msg = "http://erp-testers.example/RossTesters/default.aspx?MsgID=GetPartInfo&Robot=" + robot_serial_number;
                    HttpAPI.CRC_calculation(ref log_msg, "&YOUR_CRC_KEY");
                    Logger.Log.DebugFormat("ERP Get part info {0} ", log_msg + priority_result[0].Split('=')[1]);
                    part_info = Parse_priority_part_info(priority_result);
                }
              
            }
            catch (Exception e)
            {
                result.Exception = e;
                Logger.Log.Error("Get part info Failed - " + e.Message);
            }
            
            return part_info;
        }

        /// <summary>
        /// Reads the basic robot record with a default wait of 1000. Returns the raw '&amp;'-split
        /// fields, or null on a failed request.
        /// </summary>
        public static List<string> Get_all_robot_data_from_priority(string robot_serial_number, int? max_waiting_time = null)
        {
            if(max_waiting_time == null)
                max_waiting_time = 1000;
            var result = HttpAPI.Get_command_ross(ROSS_URL, "MsgID=GetRobotInfo&" + "Robot="+robot_serial_number, max_waiting_time);
            if(result.Success)
                return result.ResultString.Split('&').ToList();
            return null;
        }

        /// <summary>
        /// Appends the serialized record to a SetRobotInfo request. A failed request returns "",
        /// which Check_for_priority_set_data_validation reports as "Priority Server Error Number =
        /// " with an empty value.
        /// </summary>
        public static string Send_robot_data_to_priority(string priority_message)
        {
            var result = HttpAPI.Get_command_ross(ROSS_URL, "MsgID=SetRobotInfo&" + priority_message);
            if (result.Success)
                return result.ResultString;
            return "";
        }

        /// <summary>
        /// Reads MODE_REF from the shared dictionary; the indexer throws if the last read had no
        /// such field.
        /// </summary>
        private static string Build_mainboard_replacement_response()
        {
            string result = string.Empty;

            result +=
                Priority_result_dictionary[ERPRobot.MODE_REF];
            return result;
        }

        /// <summary>
        /// Joins entries as Name=value pairs with '&amp;', using the enum member names as keys and
        /// starting from the fourth entry in enumeration order. Example: {A=1, B=2, C=3, D=4, E=5}
        /// gives "D=4&amp;E=5"; three or fewer entries give "". Values are inserted as they are.
        /// </summary>
        public static string Build_priority_message_to_send(Dictionary<ERPRobot, string> result_dictionary)
        {
            string message_to_send = string.Empty;
            for (int i = 3; i < result_dictionary.Count; i++)
            {
                message_to_send += result_dictionary.Keys.ElementAt(i).ToString() + '=' + result_dictionary.Values.ElementAt(i) + '&';
            }
            // Drops the trailing '&' left by the loop.
            if (message_to_send.EndsWith("&"))
                message_to_send = message_to_send.Remove(message_to_send.Length - 1);
            return message_to_send;
        }

        /// <summary>
        /// Turns "key=value" strings into a dictionary, keeping only fields whose key text parses
        /// as an ERPRobot member; a null list gives an empty dictionary. The value is the text
        /// between the first and second '=', so "K=a=b" yields "a". A repeated recognized key makes
        /// Add throw. Enum.TryParse also accepts numeric text, so "3=x" maps to the member whose
        /// value is 3.
        /// </summary>
        public static Dictionary<ERPRobot, string> Parse_priority_robot_info(List<string> priority_result)
        {
            Dictionary<ERPRobot, string> result_dictionary = new Dictionary<ERPRobot, string>();
            if (priority_result == null)
                return result_dictionary;
            for (int i = 0; i < priority_result.Count(); i++)
            {
                ERPRobot erp_enum;
                if (Enum.TryParse(priority_result[i].Split('=')[0], out erp_enum))
                {
                    result_dictionary.Add(erp_enum, priority_result[i].Split('=')[1]);
                }
            }
            return result_dictionary;
        }

        /// <summary>
        /// Maps by position: the i-th field becomes ERPPart value i, and its key text is ignored.
        /// The server's field order must therefore match the enum order, and every field must
        /// contain '='.
        /// </summary>
        public static Dictionary<ERPPart, string> Parse_priority_part_info(List<string> priority_result)
        {
            Dictionary<ERPPart, string> result_dictionary = new Dictionary<ERPPart, string>();
            for (int i = 0; i < priority_result.Count(); i++)
            {
                result_dictionary.Add((ERPPart) i, priority_result[i].Split('=')[1]);
            }
            return result_dictionary;
        }

        /// <summary>
        /// Checks the shared record in a fixed order, and the first failure appends its message
        /// through Handle_mainboard_replacement_result and returns false. The order is: empty
        /// record, PACKET_NUMBER missing or not "0", MODE_REF missing, MODE_REF not an integer,
        /// MODE_REF too large, MODE_REF zero. Example: MODE_REF "7" with five robot models fails as
        /// unrecognized_sw_model.
        /// </summary>
        public static bool Check_for_priority_get_all_data_validation(ref string update_priority_result, string robot_serial_number, int robot_family_id)
        {
            if (Priority_result_dictionary.Count == 0)
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.server_connection_error, robot_family_id);
                return false;
            }
            string packet_number;
            if (!Priority_result_dictionary.TryGetValue(ERPRobot.PACKET_NUMBER, out packet_number) || packet_number != "0")
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.serial_number_read_error, robot_family_id);
                return false;
            }
            string mode_ref;
            if (!Priority_result_dictionary.TryGetValue(ERPRobot.MODE_REF, out mode_ref))
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.parse_error, robot_family_id);
                return false;
            }
            int temp = 0;
            if (!int.TryParse(mode_ref, out temp))
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.invalid_sw_model, robot_family_id);
                return false;
            }
            if (temp >= DataStore.RobotModels.Count) //smaller then last enum (max)
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.unrecognized_sw_model, robot_family_id);
                return false;
            }
            // This test runs after the range check, so a negative MODE_REF such as "-1" passes
            // both and is accepted.
            if (temp == 0)
            {
                Handle_mainboard_replacement_result(ref update_priority_result,
                    PriorityAPI.UpdatePriorityParamState.zero_sw_model, robot_family_id);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the reply only when its first field is exactly "ErrorNumber=0"; otherwise it
        /// rewrites the ref string. Example: "ErrorNumber=17&amp;..." becomes "Priority Server
        /// Error Number = 17". A first field without '=' is quoted whole.
        /// </summary>
        public static bool Check_for_priority_set_data_validation(ref string update_priority_result)
        {
            var priority_result = update_priority_result.Split('&').ToList();
            if (priority_result.Count == 0 || priority_result[0] != "ErrorNumber=0")
            {
                var error_parts = priority_result[0].Split('=');
                update_priority_result = "Priority Server Error Number = " + (error_parts.Length > 1 ? error_parts[1] : priority_result[0]);
                return false;
            }
            // check validation of response -> there should be ErrorNumber=0
            return true;
        }

        /// <summary>
        /// Overwrites only the fields for which robotInfo holds a non-empty string or a non-zero
        /// number, so unknown values keep what the ERP stored. It always stamps the client version,
        /// date and time. Note that PRD is written into CPU_INPUT_SERIAL_NUMBER. The shared
        /// dictionary must be non-null.
        /// </summary>
        public static void Change_param_in_priority_result_dictionary(RobotInfoType robotInfo, string procedure = null)
        {
            if (!string.IsNullOrEmpty(robotInfo.PRD))
                Priority_result_dictionary[ERPRobot.CPU_INPUT_SERIAL_NUMBER] = robotInfo.PRD;

            if (!string.IsNullOrEmpty(robotInfo.MainboardSerialNumber))
                Priority_result_dictionary[ERPRobot.MAINBOARD_SERIAL] = robotInfo.MainboardSerialNumber;

            if (!string.IsNullOrEmpty(robotInfo.BatterySerialNumber))
                Priority_result_dictionary[ERPRobot.BATTERY_MODULE_SERIAL] = robotInfo.BatterySerialNumber;

            if (robotInfo.Software_test_id != 0)
                Priority_result_dictionary[ERPRobot.SOFTWARE_VER_ID] = robotInfo.Software_test_id.ToString();

            if (robotInfo.Mainboard_version != 0)
                Priority_result_dictionary[ERPRobot.MAINBOARD_SW_VERSION] = robotInfo.Mainboard_version.ToString();

            if (robotInfo.BLE_software_id != 0)
                Priority_result_dictionary[ERPRobot.BLE_SOFTWARE_VERSION_ID] = robotInfo.BLE_software_id.ToString();

            if (robotInfo.Monitor_release_id != 0)
                Priority_result_dictionary[ERPRobot.MONITOR_RELEASE_SOFTWARE_ID] = robotInfo.Monitor_release_id.ToString();

            if (robotInfo.Monitor_test_id != 0)
                Priority_result_dictionary[ERPRobot.MONITOR_TEST_SOFTWARE_ID] = robotInfo.Monitor_test_id.ToString();

            if (robotInfo.UI_software_id != 0)
                Priority_result_dictionary[ERPRobot.CPU_SWVERSION_ID] = robotInfo.UI_software_id.ToString();

            if (!string.IsNullOrEmpty(robotInfo.BSSerialNumber))
                Priority_result_dictionary[ERPRobot.BSSN] = robotInfo.BSSerialNumber;

            if (procedure != null)
                Priority_result_dictionary[ERPRobot.MAINBOARD_REPLACEMENT] = procedure;

            Priority_result_dictionary[ERPRobot.CLIENT_SW_FOR_PRIORITY] = Infra.GlobalVariables.ClientData.Version.ToString();
            Priority_result_dictionary[ERPRobot.DATE] = DateTime.Now.ToString("ddMMyy");
            Priority_result_dictionary[ERPRobot.TIME] = DateTime.Now.ToString("HHmm");
        }

        /// <summary>
        /// Always stamps date, time and client version. The version is written only when it is
        /// non-zero. The serial is written whenever it is non-null, so an empty string does replace
        /// the stored serial.
        /// </summary>
        public static void Change_param_in_priority_result_dictionary(int mainboard_version = 0, string mainboard_serial_number = null,
            string procedure = null)
        {
            Priority_result_dictionary[ERPRobot.DATE] = DateTime.Now.ToString("ddMMyy");
            Priority_result_dictionary[ERPRobot.TIME] = DateTime.Now.ToString("HHmm");

            if (mainboard_version != 0)
                Priority_result_dictionary[ERPRobot.MAINBOARD_SW_VERSION] = mainboard_version.ToString();
            if (mainboard_serial_number != null)
                Priority_result_dictionary[ERPRobot.MAINBOARD_SERIAL] = mainboard_serial_number;

            if (procedure != null)
                Priority_result_dictionary[ERPRobot.MAINBOARD_REPLACEMENT] = procedure;

            Priority_result_dictionary[ERPRobot.CLIENT_SW_FOR_PRIORITY] = Infra.GlobalVariables.ClientData.Version.ToString();
        }


        /// <summary>
        /// The member's numeric value becomes the "(error = N)" code in
        /// Handle_mainboard_replacement_result, so reordering members changes the reported codes;
        /// for example, parse_error is reported as 3.
        /// </summary>
        enum UpdatePriorityParamState
        {
            server_connection_error,
            serial_number_read_error,
            set_eeprom_problem,
            parse_error,
            invalid_sw_model,
            get_eeprom_problem,
            unrecognized_sw_model,
            zero_sw_model,
            priority_server_error,
            invlid_error,
            done
        }
      

        /// <summary>
        /// The names match UpdatePriorityParamState, but the leading None shifts every value by
        /// one; for example, parse_error is 4 here and 3 there.
        /// </summary>
        public enum MainboardReplacementErrors
        {
            None,
            server_connection_error,
            serial_number_read_error,
            set_eeprom_problem,
            parse_error,
            invalid_sw_model,
            get_eeprom_problem,
            unrecognized_sw_model,
            zero_sw_model,
            priority_server_error,
            invlid_error
        }

        /// <summary>
        /// Appends the state's text to whatever update_result already holds, then wraps it all in
        /// an "Unsuccessful" header and an error code. Even done is wrapped this way, with no added
        /// text. error_number is used only by priority_server_error.
        /// </summary>
        private static void Handle_mainboard_replacement_result(ref string update_result, UpdatePriorityParamState state, int robot_family_id, int error_number = 0)
        {
            switch (state)
            {
                case UpdatePriorityParamState.server_connection_error:
                    update_result += "server connection problem - Check your network connection";
                    break;
                case UpdatePriorityParamState.serial_number_read_error:
                    update_result += "error was received - Insert robot serial number again(case sensitive)";
                    break;
                case UpdatePriorityParamState.set_eeprom_problem:
                    update_result += "eeprom set problem - Check communication with robot";
                    break;
                case UpdatePriorityParamState.parse_error:
                    update_result += "parser error - Contact Synodor costumer service";
                    break;
                case UpdatePriorityParamState.invalid_sw_model:
                    update_result += "invalid software model received - Contact Synodor costumer service";
                    break;
                case UpdatePriorityParamState.get_eeprom_problem:
                    update_result += "eeprom get problem - Check communication with robot";
                    break;
                case UpdatePriorityParamState.unrecognized_sw_model:
                    update_result += "unrecognized software model - Contact Synodor costumer service";
                    break;
                case UpdatePriorityParamState.zero_sw_model:
                    update_result += "software model zero was received - Contact Synodor costumer service";
                    break;
                case UpdatePriorityParamState.priority_server_error:
                    update_result += "Priority Server Error Number = " + error_number;
                    break;
                case UpdatePriorityParamState.done:
                    break;
                // Reached by invlid_error and by any value outside the named cases.
                default:
                    update_result += "unrecognized error - Contact Synodor costumer services";
                    break;
            }
            // Example: for parse_error on an empty string, the result is the header line, then
            // "parser error - ...", a newline and "(error = 3)".
            update_result = "Replacement procedure was: " + "Unsuccessful" + Environment.NewLine
                            + update_result + Environment.NewLine;
            update_result += "(error = " + state.GetHashCode() + ")";
        }

        /// <summary>
        /// The member name is stored under MAINBOARD_REPLACEMENT. Only Mainboard_replacement makes
        /// a failed validation stop an update.
        /// </summary>
        public enum PriorityUpadateParamsProcedure
        {
            Mainboard_replacement,
            Update_Software_Version
        }

        #endregion

        /// <summary>
        /// Classifies a raw reply by its first field. The result is false for a null list, a
        /// timeout message, a failure to resolve ROSS_URL's host, or a first field containing
        /// "=220" or "=250"; otherwise it is true. The first field, or a short note, is returned as
        /// text. The tests are substring matches, so "ErrorNumber=2500" also matches "=250".
        /// </summary>
        internal static string ReadAndValidate(List<string> priority_resonse, out bool conn_result)
        {
            if (priority_resonse == null)
            {
                conn_result = false;
                return "null data";
            }
            if (priority_resonse[0].Contains("The operation has timed out"))
            {
                conn_result = false;
                return priority_resonse[0];
            }
            if (priority_resonse[0] == "The remote name could not be resolved: '" + Only_site_name(ROSS_URL) + "'")
            {
                conn_result = false;
                return priority_resonse[0];
            }
            if (priority_resonse[0].Contains("=220")) 
            {
                conn_result = false;
                return priority_resonse[0];
            }
            if (priority_resonse[0].Contains("=250"))
            {
                conn_result = false;
                return priority_resonse[0];
            }
            if (priority_resonse.Count > 0)
            {
                conn_result = true;
                return priority_resonse[0];
            }
            conn_result = false;
            return "no data";
        }

        private static string Only_site_name(string rOSS_URL)
        {
            string[] my_url = rOSS_URL.Split('/');
            if (my_url.Length > 3)
                return my_url[2]; //  http://xx/yy  my_url[2] = xx
            else
                return "uncorrect url";
        }
    }
}
