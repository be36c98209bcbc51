/*
 * Carries out one test step. SendCommand dispatches a TestCommand on its CommandFunction, and then
 * on a procedure id or on the device type and API message name. It sets AckRecived from the
 * matching Manager, ERP, camera, multimeter or cobot call. That work sits inside a retry loop:
 * each pass restarts the response stopwatch and counts the attempt, and after a device
 * disconnection it waits on RecoverDisconnectedDevice before trying again. The method shares
 * static state with the rest of Testing, reading and writing Current_test, ParentTests, the
 * disconnection flags, ResponseTimeoutTimer, ResponseTimeStopwatch, cobotOperationState and the
 * GlobalVariables ERP dictionaries. When no acknowledgment arrives, the command is marked failed
 * and given a reason that depends on the device type and the disconnection state.
 */
using Atlassian.Jira;
using CsvHelper;
using Infra;
using Infra.DatabaseObjects;
using Infra.Events;
using Infra.General_Classes;
using Infra.Global_Functions;
using Infra.Helpers;
using Infra.Information;

using Infra.Testing;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Server.Activities.Robot;
using Server.API;
using Server.Device_Types;
using Server.Events;
using Server.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Interop;



namespace Server
{
    public partial class Testing
    {



        /// <summary>
        /// Does any work only when command.Command_state is Run; any other state returns at once
        /// and changes nothing. show_user_message is read only by the Miscellaneous_procedure and
        /// Device_procedure branches, which open an interaction first when it is true. Results come
        /// back through the command, not a return value: AckRecived, Command_state,
        /// Current_param.TestResult and the timing fields. Two paths return early and skip the
        /// failure marking after the loop: a TimeoutException while retries remain, and a requested
        /// cancellation.
        /// </summary>
        public async static Task SendCommand(TestCommand command,bool show_user_message)
        {
            if (command.Command_state == TestState.Run)
            {
                // Resets the state for this run. The disconnection flags are cleared so a
                // disconnection recorded during an earlier command cannot stop this one.
                // DisconnectionRecoverd starts true so the loop condition can hold on entry, and
                // the retry counter and acknowledgment start at 0 and false.
                IgnorDeviceDisconnection = false;
                DeviceDisconnected = false;
                DisconnectionRecoverd = true;
                command.CommunicationRetry = 0;
                command.AckRecived = false;
            }
            else
                return;

            //if after command fail the device disconnected then perfom dissconection procedure and repeate the command.
            while (!command.AckRecived && DisconnectionRecoverd && (command.MaxCommunicationRetry == -1 || command.CommunicationRetry < command.MaxCommunicationRetry))
            {
                // The stopwatch restarts on every attempt, so the ResponseTimeoutLeft computed
                // later measures only the last attempt. Example: with MaxCommunicationRetry 3 the
                // loop runs with CommunicationRetry 0, 1 and 2, giving at most three attempts. A
                // value of -1 removes the limit, so only an acknowledgment, a failed recovery or
                // cancellation ends the loop.
                ResponseTimeStopwatch.Restart();
                DisconnectionRecoverd = true;


                // The timer is armed only for commands that have a ResponseTimeout and are not
                // internal. After the loop, the timer is disabled whenever IsInternalCommand is
                // false, regardless of ResponseTimeout.
                if (command.ResponseTimeout != null && !IsInternalCommand)
                {
                    ResponseTimeoutTimer.Start();
                }


                // Only TimeoutException is caught here. Any other exception leaves SendCommand,
                // for example a KeyNotFoundException from indexing CmdParamsDic with a key it
                // lacks, or a null dereference after a failed Find. The Picture case is the one
                // exception: it catches errors inside its own block.
                try
                {

                    switch (command.CommandFunction)
                    {

                        // Prepares a nested test and then resumes the parent. The parent is pushed
                        // on ParentTests, the named sub-test is reset to its first command in Run
                        // state, and Current_test is switched back to the parent. The command is
                        // acknowledged before any of this, so one pass of the retry loop is
                        // enough.
                        case CommandFunctions.Miscellaneous_procedure:
                            if (show_user_message)
                                await OpenInteraction(command);
                            command.AckRecived = true;
                            IsSubTest = true;
                            await CheckInternalCommand(command);
                            ParentTests.Add(Current_test);
                            Parrent_test_name = Current_test.Name;
                            // The parent command name is the command name joined to its first
                            // parameter's name. TestCommandParams[0] is indexed directly, so a
                            // command with no parameters throws here.
                            Parrent_command_name = Current_test.Current_command.CommandName + Current_test.Current_command.TestCommandParams[0].ParamName;


                            // The sub-test is the entry in DataStore.TestList whose Name equals
                            // this command's CommandName. When no test matches, Find returns null
                            // and the next line throws.
                            Current_test = DataStore.TestList.Find(a => a.Name == command.CommandName);
                            Current_test.Parrent_test_id = ParentTests.Last().TestId;
                            Current_test.Parrent_command_id = command.CommandId;
                            // FindCommand(1) runs while Current_test points at the sub-test, so
                            // the lookup happens with the sub-test as the current test. The loop
                            // id, cycle index and run time are then reset for a fresh run.
                            Current_test.Current_command = FindCommand(1);
                            Current_test.Test_state = TestState.Run;
                            Current_test.LoopID = 1;
                            Current_test.Cycle_index = 0;
                            Current_test.Test_run_time = new TimeSpan();
                            // Internal_test_result records the sub-test's state, which was just
                            // set to Run, not a finished result.
                            command.Internal_test_result = Current_test.Test_state;
                            // Control returns to the parent, taken from the top of ParentTests,
                            // and the parent's Total_test_time stopwatch is started again.
                            Current_test = ParentTests.Last();
                            Current_test.Total_test_time.Start();

                            // The parent is popped after being restored. IsSubTest goes back to
                            // false only when no enclosing tests remain, so nested sub-tests keep
                            // it true.
                            ParentTests.Remove(ParentTests.Last());

                            if (ParentTests.Count() == 0)

                                IsSubTest = false;


                            break;

                        // All seven functions in this group succeed unconditionally at this point,
                        // so the loop runs once for them. CheckInternalCommand is awaited only
                        // after AckRecived has been set.
                        case CommandFunctions.USBListener_procedure:
                        case CommandFunctions.Miscellaneous_procedure_sub_test_do_not_repeat:
                        // Their work is done in GetCommandResults.
                        case CommandFunctions.UserMessage:
                        case CommandFunctions.UserInteraction:
                        case CommandFunctions.UserInteractionWithImage:
                        case CommandFunctions.TestingHandler:
                        case CommandFunctions.DeviceMessage:
                            command.AckRecived = true;
                            await CheckInternalCommand(command);
                            break;

                        case CommandFunctions.Miscellaneous_procedure_sub_test:
                            // ApimessageId is read as a TestingProcedures value and selects a
                            // host-side procedure. Any case that leaves AckRecived false makes the
                            // outer loop try again, up to MaxCommunicationRetry. An id with no
                            // case reaches the default and stays unacknowledged.
                            var api_message_id = (TestingProcedures)command.ApimessageId;

                            // -----------------------------Procedure API----------------------------//  

                            switch (api_message_id)
                            {
                                case TestingProcedures.UserInput:
                                    // The text typed by the user is stored as the parameter's
                                    // value, and the parameter's own pass rule decides the
                                    // acknowledgment. A null pass result counts as not
                                    // acknowledged.
                                    string a = await OpenInputInteraction(command, true);
                                    command.Current_param.TestResult.SetValue(a);
                                    var d = command.Current_param.TestResult.GetPass();
                                    command.AckRecived = d != null && d.Value;
                                    break;

                                case TestingProcedures.request_OTA_progress:
                                    // A null ResponseTimeout gives 1000 ms; a set value passes
                                    // through unchanged, so 2500 stays 2500. The result of
                                    // Manager.Robot_set_ble_name becomes the acknowledgment.
                                    int time_out = command.ResponseTimeout == null ? 1000 : (int)command.ResponseTimeout;
                                    command.AckRecived = Manager.Robot_set_ble_name(time_out);


                                    break;

                                case TestingProcedures.OTA_progress:
                                    command.AckRecived = true;
                                    break;

                                case TestingProcedures.ERPGetPartInfo:
                                    bool ret = true;
                                    // Only robots get the part-info lookup. For any other device,
                                    // the inner break leaves AckRecived at the false set on entry,
                                    // so the command is not acknowledged and the loop repeats it.
                                    if (((TestDeviceBase)command.TestDevice).DeviceType != DeviceType.Robot) //do not perform Part info for other devices
                                    {
                                        ret = false;
                                        break;
                                    }
                                    // The serial number is upper-cased before the lookup. Any of
                                    // these adds a failure reason and clears ret: a null result,
                                    // an empty result, or an ErrorNumber entry other than "0". The
                                    // ErrorNumber entry is indexed only after the null and empty
                                    // checks pass.
                                    GlobalVariables.ERPPartInfo = PriorityAPI.Get_part_info(Current_test.RobotInfo.RobotSerialNumber.ToUpper(), command.ResponseTimeout);
                                    if (GlobalVariables.ERPPartInfo == null || GlobalVariables.ERPPartInfo.Count == 0 || GlobalVariables.ERPPartInfo[ERPPart.ErrorNumber] != "0")
                                    {
                                        command.Current_param.TestResult.AddFailReason("Failed to communicate with ERP system.");
                                        ret = false;

                                    }
                                    // A failed telemetry activity also clears ret, so the command
                                    // needs both a good ERP reply and a successful telemetry read.
                                    if (!GetTelemetryActivity.Execute(10))
                                        ret = false;

                                    command.AckRecived = ret;
                                    // The event is published on success and on failure alike,
                                    // carrying whatever GlobalVariables.ERPPartInfo now holds,
                                    // which may be null.
                                    Manager.Publish(new ERPPartInfoEvent(GlobalVariables.ERPPartInfo), true);
                                    break;

                                case TestingProcedures.ERPGetRobotDetails:
                                    // Follows the same pattern as ERPGetPartInfo, except that the
                                    // serial number is not upper-cased, there is no device-type or
                                    // telemetry check, and ERPRobotInfo is published. The result
                                    // is stored globally even when it signals an error.
                                    GlobalVariables.ERPRobotInfo = PriorityAPI.Get_robot_info_details(Current_test.RobotInfo.RobotSerialNumber, command.ResponseTimeout);
                                    bool ack = true;
                                    if (GlobalVariables.ERPRobotInfo == null || GlobalVariables.ERPRobotInfo.Count == 0 || GlobalVariables.ERPRobotInfo[ERPRobot.ErrorNumber] != "0")
                                    {
                                        command.Current_param.TestResult.AddFailReason("Failed to communicate with ERP system.");
                                        ack = false;

                                    }

                                    command.AckRecived = ack;
                                    Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                    break;



                                case TestingProcedures.Open_Interaction_Json_Params:
                                    // The interaction's own result decides the acknowledgment.
                                    // This case passes false as the second argument to
                                    // OpenInteraction; StartRobot below passes true.
                                    command.AckRecived = await OpenInteraction(command, false);
                                    break;

                                case TestingProcedures.Set_Date_Time:
                                    // Manager.Set_date_time sets the device clock and its return
                                    // value is the acknowledgment. The raw ResponseTimeout is
                                    // passed, possibly null.
                                    command.AckRecived = Manager.Set_date_time(command.TestDevice,true, command.ResponseTimeout);



                                    break;




                                case TestingProcedures.Perform_regular_turn_off:
                                    // CheckInternalCommand is awaited before any ERP or EEPROM
                                    // work. For this procedure it then runs a second time at the
                                    // end of the group if the write is acknowledged.
                                    await CheckInternalCommand(command);

                                    int regular_res = -1;
                                    // si_cheak is the index of the EEPROM parameter named
                                    // API_EEPROM_PARAM_ID_ENABLE_GSM, looked up by its enum name.
                                    // The same index is used for the write and the read-back.
                                    var si_cheak = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM", "");

                                    // A null ResponseTimeout gives 9000 ms per call; a set value
                                    // is divided by three. Example: 12000 gives 4000, used for
                                    // each ERP attempt, for the EEPROM write and for the
                                    // read-back.
                                    int regular_turnoff_time = command.ResponseTimeout == null ? 9000 : (int)command.ResponseTimeout/3;

                                    // Parameter 0 chooses the value to write: above 1 means take
                                    // it from the ERP GSM field, and 0 or 1 is written as given.
                                    // Without parameter 0, regular_res stays -1, nothing is
                                    // written and AckRecived stays false.
                                    if (command.CmdParamsDic.ContainsKey(0))
                                    {
                                        if (command.CmdParamsDic[0] > 1)
                                        {
                                            // ERP data is fetched again only when no cached
                                            // dictionary exists, it lacks a GSM key, or the GSM
                                            // field is empty. Up to three attempts are made 100 ms
                                            // apart, stopping at the first non-null reply.
                                            if (GlobalVariables.ERPPartInfo == null || !GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.GSM) || GlobalVariables.ERPPartInfo[ERPPart.GSM] == "")
                                            {

                                                for (int i = 0; i < 3; i++)
                                                {
                                                    GlobalVariables.ERPPartInfo = PriorityAPI.Get_part_info(Current_test.RobotInfo.RobotSerialNumber, regular_turnoff_time);

                                                    if (GlobalVariables.ERPPartInfo != null)
                                                        break;
                                                    await Task.Delay(100);
                                                }
                                            }

                                            // When ERP reports ErrorNumber "0", a GSM value of
                                            // "No" gives 0 and any other value, for example "Yes",
                                            // gives 1. Any other outcome records an ERP failure
                                            // reason and leaves regular_res at -1, so nothing is
                                            // written.
                                            if (GlobalVariables.ERPPartInfo != null && GlobalVariables.ERPPartInfo[ERPPart.ErrorNumber] == "0")
                                            {
                                                regular_res = GlobalVariables.ERPPartInfo[ERPPart.GSM] == "No" ? 0 : 1;
                                            }
                                            else
                                            {
                                                command.Current_param.TestResult.AddFailReason("Failed to communicate with ERP system.");
                                            }
                                        }
                                        else
                                        {
                                            regular_res = command.CmdParamsDic[0];
                                        }

                                    }
                                    if (regular_res != -1)
                                    {
                                        // A successful EEPROM write is the only way this procedure
                                        // is acknowledged.
                                        command.AckRecived = Manager.Eeprom_param_set(command.TestDevice, si_cheak, (uint)regular_res, true, regular_turnoff_time);
                                    }

                                    // The read-back and the event run whenever ERP data exists,
                                    // even when nothing was written. The read-back's result does
                                    // not affect AckRecived.
                                    if (GlobalVariables.ERPPartInfo != null)
                                    {
                                        Manager.Eeprom_param_get(command.TestDevice, si_cheak, true, regular_turnoff_time);
                                        Manager.Publish(new ERPPartInfoEvent(GlobalVariables.ERPPartInfo), true);
                                    }


                                    break;



                                case TestingProcedures.Perform_timout_turn_off:
                                    // The device is expected to drop off while powering down, so
                                    // IgnorDeviceDisconnection stops the loop tail from starting a
                                    // recovery. The flag stays set until the next SendCommand
                                    // resets it. Parameter 0 overrides the 7000 ms timeout and
                                    // parameter 1 the 3000 ms interval.
                                    IgnorDeviceDisconnection = true;
                                    int turn_off_timeout = 7000;
                                    int turn_off_interval = 3000;
                                    if (command.CmdParamsDic.ContainsKey(0))
                                        turn_off_timeout = command.CmdParamsDic[0];
                                    if (command.CmdParamsDic.ContainsKey(1))
                                        turn_off_interval = command.CmdParamsDic[1];
                                    command.AckRecived = await Manager.Robot_turned_off(command.TestDevice, turn_off_timeout, turn_off_interval);



                                    break;

                                case TestingProcedures.Grt_ble_id:
                                    // A null ResponseTimeout gives 500 ms here, shorter than the
                                    // 1000 ms default used by request_OTA_progress.
                                    int time_out2 = command.ResponseTimeout == null ? 500 : (int)command.ResponseTimeout;
                                    command.AckRecived = Manager.Robot_get_ble_name(time_out2);





                                    break;

                                case TestingProcedures.Get_RFID:
                                    // Get_RFID, EepromParamDefult and EepromGet are acknowledged
                                    // immediately with no device call here. OTA_progress,
                                    // Picture_from_url and DownloadSoftwareFile behave the same
                                    // way.
                                    command.AckRecived = true;
                                    break;

                                case TestingProcedures.StartRobot:

                                    command.AckRecived = await OpenInteraction(command, true);
                                    break;



                                case TestingProcedures.EepromParamDefult:
                                    command.AckRecived = true;
                                    break;

                                case TestingProcedures.Jalvemex_one_edge_login:
                                    // Robots without GSM skip the login and count as acknowledged.
                                    if (!Current_test.RobotInfo.GSMInfo.HaveGSM)
                                    {
                                        command.AckRecived = true;
                                        break;
                                    }
                                    // SessionID is cleared first so a value left from an earlier
                                    // run cannot make this case pass.
                                    SessionID = "";
                                    Infra.GlobalVariables.JalvemexOneEdgeUser station_user = null;
                                    // The station's user is the list entry whose WorkStationName
                                    // matches this machine's workstation. With an empty or null
                                    // list, station_user stays null and the default-account branch
                                    // below is taken.
                                    if (DataStore.JalvemexOneEdgeUserList != null && DataStore.JalvemexOneEdgeUserList.Count > 0)
                                        station_user = DataStore.JalvemexOneEdgeUserList.Find(u => ((JalvemexOneEdgeUserBase)u).WorkStationName == MachineInfo.WorkStation.WorkStationName);

                                    // The cached session is reused only when all of these hold: a
                                    // station user exists, the machine has a stored user with a
                                    // non-empty SessionID and user name, and the stored
                                    // TokenTimeout is still later than now.
                                    if (station_user != null && MachineInfo.JalvemexOneEdgeUser != null && !string.IsNullOrEmpty(MachineInfo.JalvemexOneEdgeUser.SessionID)
                                        && !string.IsNullOrEmpty(((JalvemexOneEdgeUserBase)MachineInfo.JalvemexOneEdgeUser).JalvemexUserName) && MachineInfo.JalvemexOneEdgeUser.TokenTimeout > DateTime.Now)
                                    {
                                        SessionID = MachineInfo.JalvemexOneEdgeUser.SessionID;
                                        Logger.Log.Info($"Use Local token, user name =  {((JalvemexOneEdgeUserBase)MachineInfo.JalvemexOneEdgeUser).JalvemexUserName}, Token duedate = {MachineInfo.JalvemexOneEdgeUser.TokenTimeout}");
                                    }
                                    else if (station_user != null)
                                    {
                                        MachineInfo.JalvemexOneEdgeUser = station_user;
                                        // Authenticates the station's user name and stores that
                                        // user on MachineInfo first. When the returned session is
                                        // empty, the call is repeated with the fixed default
                                        // account, and that session is not cached.
                                        SessionID = Global.JalvemexOneEdgeAuthenticate(((JalvemexOneEdgeUserBase)MachineInfo.JalvemexOneEdgeUser).JalvemexUserName);
                                        if (string.IsNullOrEmpty(SessionID))
                                        {
                                            Logger.Log.Info("Invalid User, User = " + ((JalvemexOneEdgeUserBase)MachineInfo.JalvemexOneEdgeUser).JalvemexUserName + ",SessionID = " + SessionID + " ");
                                            SessionID = Global.JalvemexOneEdgeAuthenticate("production_user@example.com");
                                        }
                                        else
                                        {
                                            // A new session is treated as valid for 20 hours from
                                            // now. It is saved on MachineInfo and persisted to
                                            // application settings as unindented JSON, so the next
                                            // run can reuse it while it has not expired.
                                            MachineInfo.JalvemexOneEdgeUser.TokenTimeout = DateTime.Now.AddHours(20);
                                            MachineInfo.JalvemexOneEdgeUser.SessionID = SessionID;
                                            var settings = new JsonSerializerSettings();
                                            settings.Formatting = Formatting.None;
                                            Properties.Settings.Default.JalvemexOneEdgeUser = JsonConvert.SerializeObject(MachineInfo.JalvemexOneEdgeUser, typeof(Infra.GlobalVariables.JalvemexOneEdgeUser), settings);
                                            Properties.Settings.Default.Save();
                                            Logger.Log.Info($"Get new Local token, Token duedate = {MachineInfo.JalvemexOneEdgeUser.TokenTimeout}");
                                        }
                                    }
                                    else
                                    {
                                        // With no user configured for this workstation, the fixed
                                        // default account is authenticated and nothing is stored.
                                        SessionID = Global.JalvemexOneEdgeAuthenticate("production_user@example.com");
                                        Logger.Log.Info("generate uniqe token");
                                    }
                                    // The acknowledgment is true whenever SessionID differs from
                                    // the empty string.
                                    command.AckRecived = SessionID != "";
                                    break;

                                case TestingProcedures.EepromGet:
                                    command.AckRecived = true;
                                    break;


                                case TestingProcedures.EepromParamTestGet:
                                    // Parameter 0 chooses the kind of value to read. For Eeprom,
                                    // parameter 1 is the EEPROM id. For SignalType, the id is
                                    // found by its enum name. Without parameter 0, or without
                                    // parameter 1 for Eeprom, AckRecived stays false.
                                    if (command.CmdParamsDic.ContainsKey(0))
                                    {
                                        var param_type = (GlobalVariables.TestingConfigurationParamType)command.CmdParamsDic[0];
                                        switch (param_type)
                                        {
                                            case GlobalVariables.TestingConfigurationParamType.Eeprom:
                                                if (command.CmdParamsDic.ContainsKey(1))
                                                {
                                                    command.AckRecived = Manager.Eeprom_param_get(command.TestDevice, command.CmdParamsDic[1], true, command.ResponseTimeout);
                                                }
                                                break;

                                            case GlobalVariables.TestingConfigurationParamType.SignalType:
                                                int signID = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID", "");


                                                command.AckRecived = Manager.Eeprom_param_get(command.TestDevice, signID, true, command.ResponseTimeout);
                                                break;
                                        }
                                    }

                                    break;



                                case TestingProcedures.EepromParamTestSet:

                                    // Parameter 0 is indexed directly and throws when missing. The
                                    // value to write comes from Configuration_parameters for that
                                    // type; when the type has no entry, the case exits
                                    // unacknowledged.
                                    var type = (GlobalVariables.TestingConfigurationParamType)command.CmdParamsDic[0];
                                    if (!Configuration_parameters.ContainsKey(type))
                                        break;

                                    switch (type)
                                    {
                                        case GlobalVariables.TestingConfigurationParamType.Eeprom:
                                            if (command.CmdParamsDic.ContainsKey(1))
                                            {
                                                // The stored value is converted with ToString and
                                                // parsed as an unsigned 32-bit number. A negative or
                                                // non-numeric value fails the parse and leaves
                                                // AckRecived false.
                                                if (UInt32.TryParse(Configuration_parameters[type].ToString(), out uint parsedValue))
                                                    command.AckRecived = Manager.Eeprom_param_set(command.TestDevice, command.CmdParamsDic[1], parsedValue, true, command.ResponseTimeout);
                                            }
                                            break;

                                        case GlobalVariables.TestingConfigurationParamType.SignalType:
                                            if (UInt32.TryParse(Configuration_parameters[type].ToString(), out uint parsedValue1))
                                            {
                                                // The timeout is split between the write and the
                                                // read-back: ResponseTimeout 4000 gives 2000 for
                                                // each, and null gives 1000 for each.
                                                int time_out1 = command.ResponseTimeout == null ? 1000 : (int)command.ResponseTimeout / 2;
                                                int signID = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID", "");
                                                command.AckRecived = Manager.Eeprom_param_set(command.TestDevice, signID, parsedValue1, true, time_out1);
                                                // The read-back runs only after a successful write,
                                                // and both must succeed for the command to be
                                                // acknowledged.
                                                if (command.AckRecived)
                                                    command.AckRecived = Manager.Eeprom_param_get(command.TestDevice, signID, true, time_out1);
                                            }
                                            break;
                                    }

                                    break;






                                case TestingProcedures.High_Amper_Relay_Control:
                                    AteAPI.HighAmperRelays relay = AteAPI.HighAmperRelays.Relay_1;
                                    AteAPI.HighAmperStates high_amper_state = AteAPI.HighAmperStates.Close;
                                    // The relay and state defaults are never sent. Both parameters
                                    // must be present, parameter 0 giving the relay and parameter
                                    // 1 the state; otherwise no call is made and AckRecived stays
                                    // false.
                                    if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1))
                                    {
                                        relay = (AteAPI.HighAmperRelays)command.CmdParamsDic[0];
                                        high_amper_state = (AteAPI.HighAmperStates)command.CmdParamsDic[1];
                                        command.AckRecived = Manager.ATE_high_power_relay_control(high_amper_state, relay, true, command.ResponseTimeout);
                                    }


                                    break;

                                case TestingProcedures.Traffic_Lights_Control:
                                    // Parameter 0 picks the light pattern, default Off. Parameters
                                    // 1 to 3 override the red, green and yellow relay numbers,
                                    // which default to 1, 2 and 3.
                                    TrafficLightType light = TrafficLightType.Off;
                                    int red = 1, green = 2, yellow = 3;
                                    if (command.CmdParamsDic.ContainsKey(0)) light = (TrafficLightType)command.CmdParamsDic[0];
                                    if (command.CmdParamsDic.ContainsKey(1)) red = command.CmdParamsDic[1];
                                    if (command.CmdParamsDic.ContainsKey(2)) green = command.CmdParamsDic[2];
                                    if (command.CmdParamsDic.ContainsKey(3)) yellow = command.CmdParamsDic[3];
                                    // The red value goes in the last position, the red relay.
                                    command.AckRecived = Manager.ATE_traffic_lights_control(light, yellow, green, red, true, command.ResponseTimeout);
                                    break;

                                case TestingProcedures.Miscellaneous_relay_control_with_state:
                                    // Pulses one high-current relay: it closes, waits, then opens.
                                    // Parameter 0 picks the relay, default Relay_5, and parameter
                                    // 1 the hold time in ms, default 1000. Example: parameters {0:
                                    // 3, 1: 500} close relay value 3 for half a second.
                                    AteAPI.HighAmperRelays high_amp_relay = AteAPI.HighAmperRelays.Relay_5;
                                    int sleep_timeout = 1000;
                                    bool success = true;

                                    if (command.CmdParamsDic.ContainsKey(0))
                                    {
                                        int state = command.CmdParamsDic[0];
                                        // A numeric string parses to the enum value with that
                                        // number even when no named member has it, so the relay
                                        // value passes through as given.
                                        Enum.TryParse(state.ToString(), out high_amp_relay);
                                    }
                                    if (command.CmdParamsDic.ContainsKey(1))
                                        sleep_timeout = command.CmdParamsDic[1];
                                    if (!Manager.ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, high_amp_relay, true, command.ResponseTimeout))
                                        success = false;
                                    await Task.Delay(sleep_timeout);
                                    if (!Manager.ATE_high_power_relay_control(AteAPI.HighAmperStates.Open, high_amp_relay, true, command.ResponseTimeout))
                                        success = false;
                                    command.AckRecived = success;
                                    break;

                                case TestingProcedures.Picture:
                                    {
                                        try
                                        {
                                            // Takes one frame from the secondary camera and splits
                                            // it into halves. The left half is masked with
                                            // LeftMask; the right half is masked with RightMask
                                            // and mirrored horizontally. Both halves go under
                                            // C:\TMP, with names carrying Current_test.LoopID so
                                            // each loop step gets its own pair. A null
                                            // ResponseTimeout gives the camera 10000 ms.
                                            Logger.Log.Info($"Begin to capture picture of step {Current_test.LoopID}");
                                            CameraHelper.InitDevice(MachineInfo.SecondaryCameraName);
                                            int timeout = command.ResponseTimeout == null ? 10000 : (int)command.ResponseTimeout;
                                            Bitmap img = CameraHelper.CaptureFrame(MachineInfo.SecondaryCameraName, timeout);
                                            Bitmap img_Left = ImageHelper.CropImage(img, CaptureOptions.CropLeft);
                                            img_Left = ImageHelper.MaskImage(img_Left, LeftMask);
                                            ImageHelper.SaveImageToPath(img_Left, $"C:\\TMP\\Left\\LFrame{Current_test.LoopID}.jpg", ImageFormat.Jpeg, CaptureOptions.NoCrop);
                                            Bitmap img_right = ImageHelper.CropImage(img, CaptureOptions.CropRight);
                                            img_right = ImageHelper.MaskImage(img_right, RightMask);
                                            img_right = ImageHelper.FlipImageHorizontal(img_right);
                                            ImageHelper.SaveImageToPath(img_right, $"C:\\TMP\\Right\\RFrame{Current_test.LoopID}.jpg", ImageFormat.Jpeg, CaptureOptions.NoCrop);
                                            // Acknowledgment rests only on both image files being
                                            // present at their paths after saving.
                                            command.AckRecived = File.Exists($"C:\\TMP\\Left\\LFrame{Current_test.LoopID}.jpg") && File.Exists($"C:\\TMP\\Right\\RFrame{Current_test.LoopID}.jpg");

                                        }
                                        catch (Exception ex) {


                                            // Capture, crop, mask and save errors are logged here
                                            // and not rethrown. AckRecived stays false and the
                                            // outer loop tries again.
                                            Logger.Log.Error("Picture not taken - "+ex.Message); 
                                                }

                                    }

                                    break;

                                case TestingProcedures.Picture_from_url:
                                case TestingProcedures.DownloadSoftwareFile:
                                    {
                                        command.AckRecived = true;
                                    }
                                    break;

                                default:
                                    break;
                            }
                            // For this group, CheckInternalCommand runs only after an
                            // acknowledgment, so a failed procedure does not reach it.
                            if (command.AckRecived)
                                await CheckInternalCommand(command);
                            break;


                        case CommandFunctions.Device_procedure:

                            // With show_user_message set, the interaction is awaited before the
                            // device call, but its result is not used.
                            if (show_user_message)
                                await OpenInteraction(command);


                            // -----------------------------Device API----------------------------//
                            switch (command.TestDevice.TestDeviceType)
                            {
                                case DeviceType.Robot:
                                case DeviceType.Jig1:

                                    // Robots and Jig1 map the numeric ApimessageId to an API
                                    // message name for their device type, and the string switch
                                    // below selects by that name. An unmatched name goes to the
                                    // default, which sends a generic API message.
                                    string device_api_message_id = Manager.Get_api_message_id(command.ApimessageId,command.TestDevice.TestDeviceType);
                                    // Most cases await CheckInternalCommand before sending.
                                    // Robot_configuration, Sleep and Charge_exit never call it.
                                    // Factory_default calls it after an optional EEPROM read, and
                                    // Bit calls it only after the send.
                                    switch (device_api_message_id)
                                    {
                                        case "Telemetry":

                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Telemetry_send(command.TestDevice, true, command.ResponseTimeout);

                                            break;

                                        case "special_information":
                                            await CheckInternalCommand(command);
                                            // Parameter 0 is indexed directly and is passed as the
                                            // special-information value.
                                            command.AckRecived = Manager.Special_information_send(command.TestDevice, command.CmdParamsDic[0], true, command.ResponseTimeout);

                                            break;

                                        case "Miscellaneous":
                                            await CheckInternalCommand(command);
                                            // ApimessageType and the raw parameter bytes go to the
                                            // device unchanged.
                                            command.AckRecived = Manager.Miscellaneous_send(command.TestDevice, command.ApimessageType, command.CommandParametersByte, true, command.ResponseTimeout);

                                            break;

                                        case "Eeprom_param_get":
                                        case "Eeprom_param_get_default":
                                            await CheckInternalCommand(command);
                                            // Parameter 0 is the EEPROM id. Without it, the reason
                                            // list is replaced so "Invalid Parameters." is the
                                            // only reason, AckRecived stays false and the loop
                                            // tries again.
                                            if (command.CmdParamsDic.ContainsKey(0))
                                                command.AckRecived = Manager.Eeprom_param_get(command.TestDevice, command.CmdParamsDic[0],true, command.ResponseTimeout);
                                            else
                                            {
                                                command.Current_param.TestResult.FailedReason = new List<string>();
                                                command.Current_param.TestResult.AddFailReason("Invalid Parameters.");
                                            }


                                            break;

                                        case "Eeprom_string_get":
                                            await CheckInternalCommand(command);
                                            if (command.CmdParamsDic.ContainsKey(0))
                                                command.AckRecived = Manager.Eeprom_string_get(command.TestDevice, command.CmdParamsDic[0], true, command.ResponseTimeout == null ? 3000 : (int)command.ResponseTimeout);
                                            else
                                            {
                                                command.Current_param.TestResult.FailedReason = new List<string>();
                                                command.Current_param.TestResult.AddFailReason("Invalid Parameters.");
                                            }


                                            break;


                                        case "Factory_default":
                                            // When RestoreDebugsAfterFactoryDefault is set, the
                                            // debug-bitmap parameter is read first with a fixed
                                            // 1000 ms timeout, before the defaults are applied.
                                            // Its result is not checked.
                                            if (MachineInfo.RestoreDebugsAfterFactoryDefault)
                                            {
                                                var sn_id = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP", "");
                                                Manager.Eeprom_param_get(command.TestDevice, sn_id, true, 1000);
                                            }
                                            await CheckInternalCommand(command);
                                            // Parameter 0 is indexed directly and selects the
                                            // factory-default type, which is also written to the
                                            // log with the result.
                                            command.AckRecived = Manager.Factory_default(command.TestDevice, command.CmdParamsDic[0], true, command.ResponseTimeout);
                                            Logger.Log.InfoFormat($"Factory default performed, type {command.CmdParamsDic[0]} , success = {command.AckRecived}");
                                            break;



                                        case "Fake_button_press":
                                            await CheckInternalCommand(command);
                                            int button = 0;
                                            // Parameter 0 is the button, default 0. Parameter 1,
                                            // when present, is a delay in ms before the press.
                                            if (command.CmdParamsDic.ContainsKey(0)) button = command.CmdParamsDic[0];
                                            if (command.CmdParamsDic.ContainsKey(1)) await Task.Delay(command.CmdParamsDic[1]);
                                            command.AckRecived = Manager.Device_fake_button_press(command.TestDevice, button, true, command.ResponseTimeout);
                                            break;



                                        case "Eeprom_param_set":
                                            await CheckInternalCommand(command);
                                            int param_time_out = command.ResponseTimeout == null ? 3000 : (int)command.ResponseTimeout;

                                            // Both parameters are needed: parameter 0 is the
                                            // EEPROM id and parameter 1 the value. A negative
                                            // value becomes a large unsigned number through the
                                            // uint cast.
                                            if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1))
                                                command.AckRecived = Manager.Eeprom_param_set(command.TestDevice, command.CmdParamsDic[0], (uint)command.CmdParamsDic[1],
                                                    true, param_time_out);
                                            else
                                            {
                                                command.Current_param.TestResult.FailedReason = new List<string>();
                                                command.Current_param.TestResult.AddFailReason("Invalid Parameters.");
                                            }


                                            break;

                                        case "eeprom_string_set":
                                            await CheckInternalCommand(command);
                                            // The string to write comes from
                                            // CommandParameterString and the EEPROM id from
                                            // parameter 0. A null ResponseTimeout gives 3000 ms.
                                            string s = command.CommandParameterString;
                                            int time_out = command.ResponseTimeout == null ? 3000 : (int)command.ResponseTimeout;
                                            if (command.CmdParamsDic.ContainsKey(0))
                                                command.AckRecived = Manager.Eeprom_string_set(command.TestDevice, command.CmdParamsDic[0], s, true, time_out);
                                            else
                                            {
                                                command.Current_param.TestResult.FailedReason = new List<string>();
                                                command.Current_param.TestResult.AddFailReason("Invalid Parameters.");
                                            }


                                            break;

                                        case "Robot_configuration":
                                            // Acknowledged when the robot-type query with a fixed
                                            // 500 ms timeout returns any type other than None.
                                            command.AckRecived = (Manager.Robot_get_type(false, 500)==RobotType.None?false:true);


                                            break;

                                        case "Sleep":
                                            // The device is expected to disconnect while sleeping,
                                            // so recovery is suppressed. Parameters 0 and 1 are
                                            // required and parameter 2 is optional, defaulting to
                                            // 0. Without 0 and 1, nothing is sent and AckRecived
                                            // stays false.
                                            IgnorDeviceDisconnection = true;
                                            if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1))
                                            {
                                                if (command.CmdParamsDic.ContainsKey(2))
                                                    command.AckRecived = Manager.Enter_sleep_mode(command.TestDevice, command.CmdParamsDic[0], command.CmdParamsDic[1], true, command.ResponseTimeout, command.CmdParamsDic[2]);
                                                else
                                                    command.AckRecived = Manager.Enter_sleep_mode(command.TestDevice, command.CmdParamsDic[0], command.CmdParamsDic[1], true, command.ResponseTimeout, 0);




                                            }

                                            break;

                                        case "Automatic_operation":
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Automatic_operation_start(command.TestDevice, command.CommandParametersByte, true, command.ResponseTimeout);
                                            break;

                                        case "Drive_navigation":
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Drive_navigation(command.TestDevice, command.CommandParametersByte, true, command.ResponseTimeout);
                                            break;

                                        case "drive_motor":
                                            // Motor commands can drop the connection, so recovery
                                            // is suppressed for this command.
                                            // CommandParametersByte carries the motor settings.
                                            IgnorDeviceDisconnection = true;
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Drive_motors_enable(command.TestDevice, command.CommandParametersByte, true, command.ResponseTimeout);

                                            break;

                                        case "Mow_motor":
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Mow_motors_enable(command.TestDevice, command.CommandParametersByte, true, command.ResponseTimeout);

                                            break;

                                        case "Menu_place_set":
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Robot_menu_set_place(command.TestDevice, command.CommandParametersByte, true, command.ResponseTimeout);

                                            break;

                                        case "Reset":
                                            // Recovery is suppressed because a reset disconnects
                                            // the device. Parameter 0 set to 0 turns off the step
                                            // that disables UI messages for this device after the
                                            // reset; when parameter 0 is missing or non-zero, that
                                            // step runs.
                                            IgnorDeviceDisconnection = true;
                                            await CheckInternalCommand(command);
                                            bool verify_reset = true;
                                            if (command.CmdParamsDic.ContainsKey(0))
                                                verify_reset = command.CmdParamsDic[0] == 0 ? false : true;

                                            command.AckRecived = await Manager.Robot_reset_send(command.TestDevice, true, command.ResponseTimeout);




                                            if (verify_reset)
                                            {
                                                var devices = new List<TestDevice>();
                                                devices.Add(command.TestDevice);
                                                Manager.Robot_disable_ui_messages(devices);
                                            }


                                            break;


                                        case "Charge_exit":

                                            // Parameters 0 and 1 are cast to bytes and sent as a
                                            // two-byte payload. Without both, nothing is sent and
                                            // AckRecived stays false.
                                            if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1))
                                            {
                                                command.AckRecived = await Manager.RobotChargeOutSend(command.TestDevice, new List<byte>()
                                                {
                                                    (byte) command.CmdParamsDic[0],    
                                                    (byte) command.CmdParamsDic[1],

                                                }, true, command.ResponseTimeout);
                                            }

                                            break;

                                        case "Bit":

                                            // Builds a BIT result object from the command's BIT
                                            // definition, with an empty error list. It also marks
                                            // the command as a BIT and clears RecivedBIT so
                                            // answers from an earlier BIT are not read as this
                                            // one's.
                                            BIT Bit_res = new BIT(command.Bit);
                                            Bit_res.RecivedErrors = new List<IDMessage>();
                                            command.Bit_results = Bit_res;
                                            command.IsBIT = true;
                                            RecivedBIT = null;

                                            // GSM adjustments run only for BITs with a GSM type.
                                            // ERP part info is refreshed when the robot serial
                                            // number is not empty; otherwise the cached dictionary
                                            // is used.
                                            if (command.Bit_results.GSMTypeEnum != GSMType.None)
                                            {
                                                if (Current_test.RobotInfo.RobotSerialNumber != "")
                                                {
                                                    GlobalVariables.ERPPartInfo = PriorityAPI.Get_part_info(Current_test.RobotInfo.RobotSerialNumber);

                                                }
                                                // When ERP says the robot has no GSM, the BIT is not
                                                // sent at all. The command is acknowledged and set
                                                // to End, and the break leaves the message switch.
                                                if (GlobalVariables.ERPPartInfo != null && GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.GSM) && GlobalVariables.ERPPartInfo[ERPPart.GSM] == "No")
                                                {
                                                    command.AckRecived = true;
                                                    command.Command_state = TestState.End;
                                                    break;

                                                }

                                                // Parameters are filled from ERP only when ERP
                                                // answered with ErrorNumber "0". Each value replaces
                                                // an existing key or adds a new one, so the BIT
                                                // always gets the ERP-derived value whatever the
                                                // test definition held.
                                                if (command.CmdParamsDic != null && GlobalVariables.ERPPartInfo != null && GlobalVariables.ERPPartInfo[ERPPart.ErrorNumber] == "0")
                                                {
                                                    if (command.Bit_results.GSMTypeEnum == GSMType.Quectel)
                                                    {

                                                        if (GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.NB))
                                                        {
                                                            // NB "Yes" gives 1, and any other value gives 0.
                                                            int nb_and_nb2 = GlobalVariables.ERPPartInfo[ERPPart.NB] == "Yes" ? 1 : 0;
                                                            if (command.CmdParamsDic.ContainsKey((int)BITParam.NB_and_NB2))
                                                                command.CmdParamsDic[(int)BITParam.NB_and_NB2] = nb_and_nb2;
                                                            else
                                                                command.CmdParamsDic.Add((int)BITParam.NB_and_NB2, nb_and_nb2);
                                                        }
                                                        if (GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.Gsm_region))
                                                        {
                                                            // Region "EU" gives 972 and any other region 148,
                                                            // stored under the network_low_high key.
                                                            int High_low = GlobalVariables.ERPPartInfo[ERPPart.Gsm_region] == "EU" ? 972 : 148;
                                                            if (command.CmdParamsDic.ContainsKey((int)BITParam.network_low_high))
                                                                command.CmdParamsDic[(int)BITParam.network_low_high] = High_low;
                                                            else
                                                                command.CmdParamsDic.Add((int)BITParam.network_low_high, High_low);
                                                        }


                                                    }
                                                    else if (command.Bit_results.GSMTypeEnum == GSMType.Jalvemex)
                                                    {
                                                        if (GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.Gsm_region))
                                                        {
                                                            // For the other GSM type, region "EU" gives 8935 and
                                                            // any other region 8901. The value goes to the
                                                            // global_US key only for the US robot type with BIT
                                                            // number 24, and to global_NA otherwise.
                                                            int global_NA = GlobalVariables.ERPPartInfo[ERPPart.Gsm_region] == "EU" ? 8935 : 8901;
                                                            if (GlobalVariables.Robot_info.RobotType == RobotType.LM2500_US && command.Bit_results.Bitnumber == 24)
                                                            {
                                                                if (command.CmdParamsDic.ContainsKey((int)BITParam.global_US))
                                                                    command.CmdParamsDic[(int)BITParam.global_US] = global_NA;
                                                                else
                                                                    command.CmdParamsDic.Add((int)BITParam.global_US, global_NA);
                                                            }
                                                            else
                                                            {
                                                                if (command.CmdParamsDic.ContainsKey((int)BITParam.global_NA))
                                                                    command.CmdParamsDic[(int)BITParam.global_NA] = global_NA;
                                                                else
                                                                    command.CmdParamsDic.Add((int)BITParam.global_NA, global_NA);
                                                            }
                                                        }
                                                    }
                                                }
                                                // An ERP failure adds a reason but does not stop the
                                                // BIT. The send below still runs with the unadjusted
                                                // parameters.
                                                if (GlobalVariables.ERPPartInfo == null || GlobalVariables.ERPPartInfo.Count == 0 || GlobalVariables.ERPPartInfo[ERPPart.ErrorNumber] != "0")
                                                {
                                                    command.Current_param.TestResult.AddFailReason("Failed to communicate with ERP system.");

                                                }

                                            }
                                            // The BIT is sent with the possibly adjusted
                                            // parameters, and CheckInternalCommand runs only after
                                            // the send.
                                            command.AckRecived = Manager.Bit_send(command.TestDevice, command.Bit_results, command.CmdParamsDic, true, command.ResponseTimeout);
                                            await CheckInternalCommand(command);

                                            break;

                                        default:
                                            await CheckInternalCommand(command);
                                            command.AckRecived = Manager.Device_send_api_message(command.TestDevice, command.ApimessageId, command.CommandParametersByte, true, command.ResponseTimeout);

                                            break;
                                    }
                                    break;

                                case DeviceType.Ate:
                                    // -----------------------------ATE API----------------------------//  
                                    await CheckInternalCommand(command);
                                    // For the ATE, CheckInternalCommand runs before the API name
                                    // is resolved; the Bit case awaits it a second time after
                                    // sending.
                                    var ate_api_message = Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.TestDeviceType);
                                    switch (ate_api_message)
                                    {
                                        case "Bit":
                                                // The test definition is matched by number and the
                                                // device's robot type. If nothing matches, Find
                                                // returns null and the next line throws.
                                                command.Bit_results = DataStore.BITList.Find(a => a.Bitnumber == command.ApimessageId && a.Robot == command.TestDevice.DeviceRobotType);
                                                command.IsBIT = true;
                                                command.Bit_results.RecivedErrors = new List<IDMessage>();
                                                RecivedBIT = null;
                                                // This Bit_send overload takes SubApimessageType as
                                                // a byte plus ApimessageType, unlike the robot path,
                                                // which passes the BIT result object.
                                                command.AckRecived = Manager.Bit_send(command.TestDevice,(byte) command.SubApimessageType,command.ApimessageType,command.CmdParamsDic, true, command.ResponseTimeout);
                                               await CheckInternalCommand(command);

                                            break;


                                        case "Miscellaneous":
                                            var miscellaneous_api_type = (AteAPI.MiscellaneousType)command.ApimessageType;
                                            switch (miscellaneous_api_type)
                                            {
                                                // Of the Miscellaneous types, only
                                                // Ate_config_garden, Inverse_garden and
                                                // Switch_pneumatic_pistons call the ATE here. Every
                                                // other type, and any missing parameter, leaves
                                                // AckRecived false, so the loop tries again.
                                                case AteAPI.MiscellaneousType.Set_configuration_port_input_output:

                                                    break;

                                                case AteAPI.MiscellaneousType.Set_port_enable_disable:

                                                    break;

                                                case AteAPI.MiscellaneousType.Ate_config_garden:
                                                    if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1) && command.CmdParamsDic.ContainsKey(2))
                                                    {
                                                        // Parameters 0, 1 and 2 give the garden type, length
                                                        // and wire thickness. All three are required.
                                                        var mode = (ATEGardenType)command.CmdParamsDic[0];
                                                        var length = (ATEGardenLength)command.CmdParamsDic[1];
                                                        var thickness = (ATEWireThickness)command.CmdParamsDic[2];
                                                        command.AckRecived = Manager.Set_garden_parameters(mode, length, thickness, true,  true, command.ResponseTimeout);
                                                    }



                                                    break;

                                                case AteAPI.MiscellaneousType.Close_all_garden:

                                                    break;

                                                case AteAPI.MiscellaneousType.Open_leds:

                                                    break;

                                                case AteAPI.MiscellaneousType.Get_ate_parameters:

                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_garden_type:

                                                    break;

                                                case AteAPI.MiscellaneousType.Inverse_garden:
                                                    if (command.CmdParamsDic.ContainsKey(0))
                                                    {
                                                        // Parameter 0 non-zero turns inverse mode on, and 0
                                                        // turns it off.
                                                        bool mode = command.CmdParamsDic[0] == 0 ? false : true;
                                                        command.AckRecived = Manager.Ate_inverse_garden(mode,true, command.ResponseTimeout);
                                                    }




                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_garden_length:

                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_wire_thickness:

                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_pneumatic_pistons:
                                                    if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1))
                                                    {
                                                        // Parameter 0 picks the piston, and parameter 1
                                                        // non-zero opens the mode flag while 0 clears it.
                                                        var piston = (AteAPI.PneumaticPistons)command.CmdParamsDic[0];
                                                        var mode = command.CmdParamsDic[1] == 0 ? false : true;
                                                        command.AckRecived = Manager.Switch_pneumatic_pistons(command.TestDevice, piston, mode, true, command.ResponseTimeout);
                                                    }



                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_high_amper_relay:

                                                    break;

                                                case AteAPI.MiscellaneousType.Switch_output_relay:

                                                    break;

                                                default:
                                                    break;
                                            }

                                            break;

                                        case "drive_motor":
                                            bool drive_res = false;
                                            // All four parameters 0 to 3 must be present before
                                            // the motor call is made; drive_res records that.
                                            if (command.CmdParamsDic.ContainsKey(0) && command.CmdParamsDic.ContainsKey(1) && command.CmdParamsDic.ContainsKey(2))
                                                drive_res = command.CmdParamsDic.ContainsKey(3) ? true : false;
                                            if (drive_res)
                                            {
                                                var direction = (AteAPI.MotorDirection)command.CmdParamsDic[1];
                                                // Parameter 1 is the direction and parameter 0 the
                                                // mode, both cast to MotorDirection. Parameters 2
                                                // and 3 pass through as integers.
                                                var mode = (AteAPI.MotorDirection)command.CmdParamsDic[0];
                                                command.AckRecived = Manager.Motor_parameters(direction, mode, command.CmdParamsDic[2], command.CmdParamsDic[3], true, command.ResponseTimeout);
                                            }

                                            break;


                                        default:
                                            break;
                                    }



                                    break;

                                case DeviceType.Pt1Cover:
                                    // The cover handles only the Miscellaneous message. Any other
                                    // name leaves AckRecived false.
                                    string cover_api_message = Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.TestDeviceType);
                                    if (cover_api_message == "Miscellaneous")
                                        command.AckRecived = Manager.Miscellaneous_send(command.TestDevice, command.ApimessageType, command.CommandParametersByte, true, command.ResponseTimeout);
                                    break;

                                case DeviceType.USBDevice:
                                    // A USB device needs no call and is acknowledged at once.
                                    command.AckRecived = true;
                                    break;

                                case DeviceType.Mulitimeter:
                                    // -----------------------------Multi meter API----------------------------//  
                                    switch (command.ApimessageId)
                                    {
                                        // For the multimeter, ApimessageId 1 checks an ampere
                                        // reading, and 2 or 3 check a milliampere reading. Any
                                        // other id leaves AckRecived false.
                                        case 1:
                                            command.AckRecived = Manager.Multimeter_api.Measurement_valid_ampere();
                                            break;
                                        case 2:
                                        case 3:
                                            command.AckRecived = Manager.Multimeter_api.Measurement_valid_mampere();
                                            break;
                                    }
                                    break;

                                case DeviceType.Mulitimeter2:
                                    switch (command.ApimessageId)
                                    {
                                        case 1:
                                            command.AckRecived = Manager.Multimeter_api_2.Measurement_valid_ampere();
                                            break;
                                        case 2:
                                        case 3:
                                            command.AckRecived = Manager.Multimeter_api_2.Measurement_valid_mampere();
                                            break;
                                    }
                                    break;

                                case DeviceType.GsmJalvemex:
                                    // The acknowledgment is whatever CheckGsmResponse returns.
                                    command.AckRecived = Manager.Gsm_jalvemex_api.CheckGsmResponse();

                                    break;

                                case DeviceType.BLE5:
                                    // BLE5 does nothing here, so its commands stay unacknowledged
                                    // and are retried until the limit.
                                    break;

                                case DeviceType.Cobot:
                                    // -----------------------------Cobot API----------------------------//  
                                    var api_message_id_cobot = (CobotAPI.ApiMessageId)command.ApimessageId;

                                    switch (api_message_id_cobot)
                                    {

                                        case CobotAPI.ApiMessageId.PerformProgram:
                                            // The program is the cobot command whose ID the
                                            // command carries in parameter 0.
                                            CobotCommand program_to_run = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);


                                            // Tries to start the program up to five times, 200 ms
                                            // apart, while the cobot reports InProcess; any other
                                            // state ends the attempts. A null ResponseTimeout
                                            // gives 5000 ms per start. An unknown program id
                                            // leaves AckRecived false.
                                            if (program_to_run != null)
                                            {
                                                int time_out = command.ResponseTimeout == null ? 5000 : (int)command.ResponseTimeout;
                                                for (int i = 0; i < 5; i++)
                                                {
                                                    // BrandID 2 selects the SeltaLix program name, and
                                                    // any other brand the Synodor one.
                                                    if (GlobalVariables.Robot_info.BrandID == 2)
                                                        cobotOperationState = await Manager.Cobot_api.StartProgram(program_to_run.SeltaLixProgramName, time_out);
                                                    else
                                                        cobotOperationState = await Manager.Cobot_api.StartProgram(program_to_run.SynodorProgramName, time_out);

                                                    if (cobotOperationState != CobotOperationState.InProcess)
                                                        break;
                                                    await Task.Delay(200);
                                                }
                                                // Only OperationFinished counts as success. The
                                                // alarm is reset after the run whatever the outcome.
                                                command.AckRecived = cobotOperationState == CobotOperationState.OperationFinished;
                                                Manager.Cobot_api.ResetAlarm();


                                            }

                                            break;


                                        case CobotAPI.ApiMessageId.PerformProgramASYNC:

                                            // The async variant makes a single start attempt with
                                            // no InProcess retry, and is otherwise the same as
                                            // PerformProgram.
                                            program_to_run = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);


                                            if (program_to_run != null)
                                            {
                                                int time_out = command.ResponseTimeout == null ? 5000 : (int)command.ResponseTimeout;
                                                if (GlobalVariables.Robot_info.BrandID == 2)
                                                    cobotOperationState = await Manager.Cobot_api.StartProgram(program_to_run.SeltaLixProgramName, time_out);
                                                else
                                                    cobotOperationState = await Manager.Cobot_api.StartProgram(program_to_run.SynodorProgramName, time_out);
                                                command.AckRecived = cobotOperationState == CobotOperationState.OperationFinished;
                                                Manager.Cobot_api.ResetAlarm();


                                            }
                                            break;



                                        case CobotAPI.ApiMessageId.CobotProcedure:

                                            // The procedure is the cobot command whose ID the
                                            // command carries in parameter 0; a missing parameter
                                            // 0 throws inside Find.
                                            CobotCommand cobot_procedure_to_run = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);
                                            CobotAPI.CobotProcedures procedure;

                                            // The procedure is picked by parsing ApimessageType's
                                            // text as a CobotProcedures name or number. A failed
                                            // parse or an unknown command id skips the switch and
                                            // leaves AckRecived false.
                                            if (cobot_procedure_to_run != null && Enum.TryParse<CobotAPI.CobotProcedures>(command.ApimessageType.ToString(), out procedure))
                                            {
                                                switch (procedure)
                                                {
                                                    case CobotAPI.CobotProcedures.ReachMaxMowingDeckHight:

                                                        // Drives the mowing deck up until telemetry index
                                                        // 110 reads exactly 100. The program is run at most
                                                        // 21 times, since i goes from 0 through 20.
                                                        // ResponseTimeout bounds each start and
                                                        // SamplingTimeout bounds the wait for completion,
                                                        // each defaulting to 10000 ms.
                                                        int MowingDeckHightVerifyMin = 100;
                                                        int MowingDeckHightVerifySec = 20;
                                                        int MowingDeckHightVerify = 0;


                                                        int time_out1 = command.ResponseTimeout == null ? 10000 : (int)command.ResponseTimeout;
                                                        int time_out2 = command.Current_param.SamplingTimeout == null ? 10000 : (int)command.Current_param.SamplingTimeout;
                                                        string cobotprogram1 = "";

                                                        // Polls telemetry index 166 up to five times until
                                                        // it is non-zero. The value is overwritten by the
                                                        // index 110 reading after the first program run.
                                                        for (int i = 0; i < 5; i++)
                                                        {
                                                            MowingDeckHightVerify = (int)Manager.Get_robot_telemetry_by_index(166, true, true);
                                                            if (MowingDeckHightVerify != 0)
                                                                break;
                                                        }
                                                        for (int i = 0; i <= MowingDeckHightVerifySec; i++)
                                                        {
                                                            if (GlobalVariables.Robot_info.BrandID == 2)
                                                                cobotprogram1 = cobot_procedure_to_run.SeltaLixProgramName;
                                                            else
                                                                cobotprogram1 = cobot_procedure_to_run.SynodorProgramName;

                                                            var cobotProgramState = await Manager.Cobot_api.StartProgram(cobotprogram1, time_out1);
                                                            // A start or finish state other than
                                                            // OperationFinished stops the attempts at once, with
                                                            // AckRecived still false.
                                                            if (cobotProgramState == CobotOperationState.OperationFinished)
                                                            {
                                                                var temp = await Manager.Cobot_api.ProgramFinshed(time_out2);
                                                                if (temp == CobotOperationState.OperationFinished)
                                                                {
                                                                    Manager.Cobot_api.ResetAlarm();
                                                                    MowingDeckHightVerify = (int)Manager.Get_robot_telemetry_by_index(110, true, true);
                                                                    // Only an exact match with the target acknowledges;
                                                                    // a value above or below it leads to another program
                                                                    // run.
                                                                    if (MowingDeckHightVerify == MowingDeckHightVerifyMin)
                                                                    {
                                                                        command.AckRecived = true;
                                                                        break;
                                                                    }
                                                                }
                                                                else break;
                                                            }
                                                            else break;
                                                        }

                                                        break;


                                                    case CobotAPI.CobotProcedures.ReachMinMowingDeckHight:

                                                        // Mirrors ReachMaxMowingDeckHight, but the target
                                                        // reading at index 110 is exactly 15. The reading
                                                        // taken before the loop is replaced after the first
                                                        // run.
                                                        int MowingDeckHightVerifyMax = 15;
                                                        int MowingDeckHightVerifySec2 = 20;
                                                        int MowingDeckHightVerify2 = 0;


                                                        int time_out3 = command.ResponseTimeout == null ? 10000 : (int)command.ResponseTimeout;
                                                        int time_out4 = command.Current_param.SamplingTimeout == null ? 10000 : (int)command.Current_param.SamplingTimeout;
                                                        string cobotprogram2 = "";

                                                        MowingDeckHightVerify2 = (int)Manager.Get_robot_telemetry_by_index(110, true, true);



                                                        for (int i = 0; i <= MowingDeckHightVerifySec2; i++)
                                                        {
                                                            if (GlobalVariables.Robot_info.BrandID == 2)
                                                                cobotprogram2 = cobot_procedure_to_run.SeltaLixProgramName;
                                                            else
                                                                cobotprogram2 = cobot_procedure_to_run.SynodorProgramName;

                                                            var cobotProgramState = await Manager.Cobot_api.StartProgram(cobotprogram2, time_out3);
                                                            if (cobotProgramState == CobotOperationState.OperationFinished)
                                                            {
                                                                var temp = await Manager.Cobot_api.ProgramFinshed(time_out4);
                                                                if (temp == CobotOperationState.OperationFinished)
                                                                {
                                                                    Manager.Cobot_api.ResetAlarm();
                                                                    MowingDeckHightVerify2 = (int)Manager.Get_robot_telemetry_by_index(110, true, true);
                                                                    if (MowingDeckHightVerify2 == MowingDeckHightVerifyMax)
                                                                    {
                                                                        command.AckRecived = true;
                                                                        break;
                                                                    }
                                                                }
                                                                else break;
                                                            }
                                                            else break;
                                                        }

                                                        break;


                                                    case CobotAPI.CobotProcedures.CalibrateMinMowingDeckHight:
                                                        // Steps the deck down while watching telemetry index
                                                        // 166. While the reading is above 1350, the
                                                        // configured program runs; at or below 1350, the
                                                        // fixed EOLMDHCalMin program runs. Each completed
                                                        // run compares the new reading with the previous
                                                        // one.
                                                        int CalibrateMowingDeckHightCounter = 0;
                                                        int CalibrateMowingDeckHightReg355 = 0;
                                                        int CalibrateMowingDeckHightReg355Prev = 0;
                                                        int time_out5 = command.ResponseTimeout == null ? 10000 : (int)command.ResponseTimeout;
                                                        int time_out6 = command.Current_param.SamplingTimeout == null ? 10000 : (int)command.Current_param.SamplingTimeout;
                                                        int MinVal = 1350;
                                                        int MaxJump = 30;

                                                        for (int i = 0; i < 5; i++)
                                                        {
                                                            CalibrateMowingDeckHightReg355 = (int)Manager.Get_robot_telemetry_by_index(166, true, true);
                                                            if (CalibrateMowingDeckHightReg355 != 0)
                                                                break;
                                                        }

                                                        // A zero reading, even after the first five polls,
                                                        // means the loop never runs, and the procedure is
                                                        // not acknowledged.
                                                        while (CalibrateMowingDeckHightReg355 != 0)
                                                        {
                                                            string coboto_calib;
                                                            if (CalibrateMowingDeckHightReg355 > MinVal)
                                                            {
                                                                // The command is looked up again by parameter 0 on
                                                                // each pass, giving the same entry as before the
                                                                // loop.
                                                                cobot_procedure_to_run = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);
                                                                if (GlobalVariables.Robot_info.BrandID == 2)
                                                                    coboto_calib = cobot_procedure_to_run.SeltaLixProgramName;
                                                                else
                                                                    coboto_calib = cobot_procedure_to_run.SynodorProgramName;

                                                            }
                                                            else
                                                                coboto_calib = "EOLMDHCalMin";

                                                            var cobotProgramState = await Manager.Cobot_api.StartProgram(coboto_calib, time_out5);
                                                            if (cobotProgramState == CobotOperationState.OperationFinished)
                                                            {
                                                                var temp = await Manager.Cobot_api.ProgramFinshed(time_out6);
                                                                if (temp == CobotOperationState.OperationFinished)
                                                                {
                                                                    Manager.Cobot_api.ResetAlarm();
                                                                    await Task.Delay(50);
                                                                    CalibrateMowingDeckHightReg355Prev = CalibrateMowingDeckHightReg355;
                                                                    CalibrateMowingDeckHightReg355 = (int)Manager.Get_robot_telemetry_by_index(166, true, true);
                                                                    // The counter is the drop between two readings,
                                                                    // previous minus new. Example: 1400 then 1360 gives
                                                                    // 40.
                                                                    CalibrateMowingDeckHightCounter = (CalibrateMowingDeckHightReg355Prev - CalibrateMowingDeckHightReg355);

                                                                }
                                                                else break;
                                                            }
                                                            else break;

                                                            // The loop stops once the reading is at or below
                                                            // 1350 and the last drop is at most 30. Example:
                                                            // readings 1400, 1360, 1340 give drops of 40 and
                                                            // then 20, so it stops at 1340.
                                                            if (CalibrateMowingDeckHightReg355 <= MinVal && CalibrateMowingDeckHightCounter <= MaxJump)
                                                                break;
                                                        }
                                                        // Acknowledgment needs a non-zero reading below 1350
                                                        // and a last drop below 30. With 1340 and a drop of
                                                        // 20 that holds.
                                                        if ((CalibrateMowingDeckHightReg355 != 0) && (CalibrateMowingDeckHightReg355 < MinVal) && (CalibrateMowingDeckHightCounter < MaxJump))
                                                            command.AckRecived = true;

                                                            break;

                                                    case CobotAPI.CobotProcedures.CalibrateMaxMowingDeckHight:

                                                        // Mirrors the minimum calibration upward. While
                                                        // index 166 reads below 3000, the configured program
                                                        // runs; at or above 3000, the fixed EOLMDHCalMax
                                                        // program runs. The counter is the rise, new minus
                                                        // previous.
                                                        int CalibrateMowingDeckHightCounter2 = 0;
                                                        int CalibrateMowingDeckHightReg3552 = 0;
                                                        int CalibrateMowingDeckHightReg355Prev2 = 0;
                                                        int time_out7 = command.ResponseTimeout == null ? 10000 : (int)command.ResponseTimeout;
                                                        int time_out8 = command.Current_param.SamplingTimeout == null ? 10000 : (int)command.Current_param.SamplingTimeout;
                                                        int MinVal2 = 3000;
                                                        int MaxJump2 = 30;


                                                        for (int i = 0; i < 5; i++)
                                                        {
                                                            CalibrateMowingDeckHightReg3552 = (int)Manager.Get_robot_telemetry_by_index(166, true, true);
                                                            if (CalibrateMowingDeckHightReg3552 != 0)
                                                                break;
                                                        }

                                                        while (CalibrateMowingDeckHightReg3552 != 0)
                                                        {
                                                            string cobotprogram3;
                                                            if (CalibrateMowingDeckHightReg3552 < MinVal2)
                                                            {
                                                                cobot_procedure_to_run = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);

                                                                if (GlobalVariables.Robot_info.BrandID == 2)
                                                                    cobotprogram3 = cobot_procedure_to_run.SeltaLixProgramName;
                                                                else
                                                                    cobotprogram3 = cobot_procedure_to_run.SynodorProgramName;

                                                            }
                                                            else
                                                                cobotprogram3 = "EOLMDHCalMax";

                                                            var cobotProgramState = await Manager.Cobot_api.StartProgram(cobotprogram3, time_out7);
                                                            if (cobotProgramState == CobotOperationState.OperationFinished)
                                                            {
                                                                var temp = await Manager.Cobot_api.ProgramFinshed(time_out8);
                                                                if (temp == CobotOperationState.OperationFinished)
                                                                {
                                                                    Manager.Cobot_api.ResetAlarm();
                                                                    await Task.Delay(50);
                                                                    CalibrateMowingDeckHightReg355Prev2 = CalibrateMowingDeckHightReg3552;
                                                                    CalibrateMowingDeckHightReg3552 = (int)Manager.Get_robot_telemetry_by_index(166, true, true);
                                                                    CalibrateMowingDeckHightCounter2 = (CalibrateMowingDeckHightReg3552 - CalibrateMowingDeckHightReg355Prev2);

                                                                }
                                                                else break;
                                                            }
                                                            else break;

                                                            // The loop stops once the reading is at or above
                                                            // 3000 and the last rise is at most 30. Example:
                                                            // 2950, 2990, 3010 give rises of 40 and then 20, so
                                                            // it stops at 3010.
                                                            if (CalibrateMowingDeckHightReg3552 >= MinVal2 && CalibrateMowingDeckHightCounter2 <= MaxJump2)
                                                                break;
                                                        }
                                                        // Acknowledgment needs a non-zero reading above 3000
                                                        // and a last rise below 30. With 3010 and a rise of
                                                        // 20 that holds.
                                                        if ((CalibrateMowingDeckHightReg3552 != 0) && (CalibrateMowingDeckHightReg3552 > MinVal2) && (CalibrateMowingDeckHightCounter2 < MaxJump2))
                                                            command.AckRecived = true;
                                                            break;



                                                }




                                            }

                                            break;

                                        case CobotAPI.ApiMessageId.ResetAlarms:
                                            command.AckRecived = Manager.Cobot_api.ResetAlarm();

                                            break;


                                        case CobotAPI.ApiMessageId.OverrideSpeed:
                                            // Sets the cobot speed override to 55, and the call's
                                            // result is the acknowledgment.
                                            command.AckRecived = Manager.Cobot_api.OverrideSpeed(55);

                                            break;

                                        case CobotAPI.ApiMessageId.ExecuteProgram:
                                            // Sends the program without waiting for it to finish.
                                            // Alarms are reset before and after, and after a 200
                                            // ms pause the command is acknowledged whenever the
                                            // program id was found.
                                            Manager.Cobot_api.ResetAlarm();
                                            CobotCommand program_to_execute = DataStore.CobotCommandList.Find(a => a.ID == command.CmdParamsDic[0]);

                                            if (program_to_execute != null)
                                            {
                                                if (GlobalVariables.Robot_info.BrandID == 2)
                                                    Manager.Cobot_api.ProgramSend(program_to_execute.SeltaLixProgramName);
                                                else
                                                    Manager.Cobot_api.ProgramSend(program_to_execute.SynodorProgramName);
                                                await Task.Delay(200);
                                                command.AckRecived = true;
                                                Manager.Cobot_api.ResetAlarm();
                                            }

                                            break;



                                        default:
                                            break;

                                    }

                                    break;

                                default:
                                    break;
                            }




                            break;



                        default:
                            break;


                    }
                }
                catch (TimeoutException)
                {
                    Logger.Log.Info($"command timeout event");
                    command.AckRecived = false;

                    // When the retry limit is finite and not yet reached, the timeout is handed to
                    // TestTimeout and SendCommand returns at once. That skips the retry count,
                    // recovery, cancellation check and failure marking below.
                    if (command.MaxCommunicationRetry != -1 && command.CommunicationRetry < command.MaxCommunicationRetry)
                    {
                        TestTimeout("RunCommand",2045);
                        return;
                    }
                    else
                    {
                        // With unlimited retries or the limit reached, the remaining time is
                        // recorded on the test's current command and its retry count is raised.
                        // Example: a 5000 ms timeout with 5200 ms elapsed gives -200. Control then
                        // continues to the loop tail.
                        if(Current_test.Current_command.ResponseTimeout != null)
                            Current_test.Current_command.ResponseTimeoutLeft = Current_test.Current_command.ResponseTimeout.Value - (int)ResponseTimeStopwatch.ElapsedMilliseconds;

                        Current_test.Current_command.CommunicationRetry++;

                    }
                }
                // The count rises after every completed attempt, acknowledged or not. This is the
                // value the loop condition and the final log line report.
                command.CommunicationRetry++;
                // Recovery is attempted only when a disconnection was seen and the current command
                // did not suppress it. A false result ends the loop, and the command fails with a
                // disconnection reason.
                if (DeviceDisconnected && !IgnorDeviceDisconnection) //wait for device recovery
                {
                    DisconnectionRecoverd = await RecoverDisconnectedDevice(command);
                }
                // On cancellation the shared CancellationTokenSource is cancelled as well, and the
                // method returns without marking the command failed.
                if (Cancellation_token.IsCancellationRequested)
                {
                    Logger.Log.Info($"Test Canceled, Command Perform");
                    CancellationTokenSource.Cancel();
                    return;
                }
            }

            // The remaining time is taken from the test's current command and the stopwatch of the
            // last attempt. Example: ResponseTimeout 5000 with 1200 ms elapsed leaves 3800.
            if (Current_test.Current_command.ResponseTimeout != null)
                Current_test.Current_command.ResponseTimeoutLeft = Current_test.Current_command.ResponseTimeout.Value - (int)ResponseTimeStopwatch.ElapsedMilliseconds;

            if (!IsInternalCommand)
            {
                ResponseTimeoutTimer.Enabled = false;
                ResponseTimeStopwatch.Stop();
            }
            if (!command.AckRecived)
            {
                // Every unacknowledged command is set to Fail, and both its value and its pass
                // flag are set to false.
                command.Command_state = TestState.Fail;

                if (command.Current_param.TestResult != null)
                {
                    // The test's FailReasonChanged handler is attached before more reasons are
                    // added, and duplicate reasons are collapsed. For example, "Failed to
                    // communicate with ERP system." added on three attempts is kept once.
                    command.Current_param.TestResult.FailReasonChangedAction = Current_test.FailReasonChanged;

                    command.Current_param.TestResult.FailedReason = command.Current_param.TestResult.FailedReason.Distinct().ToList();
                }
                command.Current_param.TestResult.SetValue(false);
                command.Current_param.TestResult.SetPass(false);
                if (command.TestDevice != null && ((TestDeviceBase)command.TestDevice).DeviceType == DeviceType.Cobot)
                {
                    // For cobot devices, the reason is the DescriptionAttribute text on the
                    // current cobotOperationState member, or an empty string when the member has
                    // no such attribute.
                    MemberInfo[] memInfo =
                        typeof(CobotOperationState).GetMember(cobotOperationState.ToString());
                    var member = memInfo.FirstOrDefault(m => m.DeclaringType == typeof(CobotOperationState));
                    var attributes = member.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    var description = attributes.Count() > 0 ? ((DescriptionAttribute)attributes[0]).Description : "";
                    command.Current_param.TestResult.AddFailReason(description);
                    Logger.Log.Error("Ack didnt recived, Cobot command, description =" + description);
                }
                else if (DeviceDisconnected)
                {
                    // A disconnection that was not recovered takes priority over the generic
                    // no-response reason.
                    Logger.Log.Error("Ack didnt recived,Command = " + command.CommandName + ", DeviceDisconnected");
                    command.Current_param.TestResult.AddFailReason("Device Disconnected");
                }
                else
                {
                    // The log includes the number of attempts made, for example 3 when
                    // MaxCommunicationRetry is 3 and none was acknowledged.
                    Logger.Log.Error($"Ack didnt recived,Command = {command.CommandName} , Device does not respond. Retries = {command.CommunicationRetry}");
                    command.Current_param.TestResult.AddFailReason(DEVICE_NOT_RESPONSE_MESSAGE);

                }
            }
        }
    }
}
