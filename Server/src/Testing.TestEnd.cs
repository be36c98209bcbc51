/*
 * Ends tests and commands for the static Testing state and reports their results. FinishTest
 * records the end state: a pass with loops left starts the next loop, while any other end sets the
 * error message, error code, suggested actions, traffic light and end dialog. SaftyEvent,
 * TestCanceled, BitTestStoped, TestTimeout, TestExeption and TestStoped log their caller and pass
 * a fixed state and message to TestEnd, which marks the current command and parameter and shuts
 * down timers, BIT, interaction and camera. RunInternalCommand runs a nested command by swapping
 * Current_test.Current_command and restoring it. Save_test_results turns performed commands into a
 * NewTestResult for the REST service and may print a label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using DTO;
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.General_Classes;
using Infra.Helpers;
using Infra.Information;
using Infra.RobotObjects;
using Infra.Testing;
using WebAPIAccess;
using DTO.Create;
using Server.Interfaces;
using Prism.Events;
using System.Runtime.CompilerServices;

namespace Server
{
    /// <summary>
    /// run the test, run commands and handle results analysis
    /// </summary>
    public partial class Testing
    {
        /// <summary>
        /// Stops the test stopwatch and stores state and run time. In Cycle mode it returns at
        /// once, so messages, lights, dialog and the RuningTests record are left as they were.
        /// </summary>
        static async Task FinishTest(TestState test_state)
        {
            TestTimeStopwatch.Stop();
            Current_test.Test_state = test_state;
            Current_test.Test_run_time = TestTimeStopwatch.Elapsed;

            if (Current_test.Test_mode == TestMode.Cycle)
                return;
            // Suggested actions and the error message are reset first, so each end state below
            // starts from an empty list and an empty message.
            Current_test.SuggestedActions = new List<TestSuggestedAction>();
            Current_test.TestErrorMessage = "";
            switch (test_state)
            {
                #region Test end state saving
                case TestState.Passed:
                    // A RequiredLoops of -1 loops with no limit; otherwise another loop runs while
                    // RequiredLoops is above LoopID. Example: RequiredLoops 3 and LoopID 1 starts
                    // loop 2, and at LoopID 3 the test falls through to the final-pass branch.
                    if (Current_test.RequiredLoops == -1 || Current_test.RequiredLoops > Current_test.LoopID)
                    {
                        Current_test.TestEndTime = DateTime.Now;
                        // The finished loop is recorded before ClearResults and the counter
                        // changes, so the record is built from that loop's values.
                        RuningTests.Add(new Test(Current_test));
                        Current_test.ClearResults();
                        // Re-reads robot serial number, temperature and voltage so the new loop
                        // carries fresh robot data.
                        GetTestParameter();
                        TestTimeStopwatch.Restart();

                        Current_test.Test_state = TestState.Running;

                        // Post-increment: LoopID is raised here, so FindCommand below receives the
                        // new loop number.
                        var loop = Current_test.LoopID++;
                        // With no command id given, FindCommand picks the lowest-id command for
                        // the new loop, or a loop 0 or 1 command when none is defined for it.
                        Current_test.Current_command = FindCommand(Current_test.LoopID);
                        Clear_results(Current_test);
                        // Cycle_index advances only for a top-level test, not while running as a
                        // sub-test.
                        if (!IsSubTest)
                        {
                            Current_test.Cycle_index++;
                        }

                        // Listeners learn the new loop and cycle index. The return skips the
                        // end-of-test handling and the second RuningTests record at the bottom.
                        EventManager.TestingEventAggregator.GetEvent<TestLoopUpdateEvent>().Publish(new TestLoopUpdateEventArgs(Current_test, Current_test.LoopID, Current_test.Cycle_index));
                        return;
                    }
                    else
                    {
                        // This only turns on the green ATE light for a pass. The red light is
                        // used by every other end state.
                        Manager.ATE_traffic_lights_control(TrafficLightType.Green, 3, 2, 1, true, null);
                        // Total_test_time is stopped in this method only on the final pass; the
                        // other end states leave it running here.
                        Current_test.Total_test_time.Stop();
                        // The pass dialog takes its text and image from the command that was
                        // current when the last loop ended.
                        TestEndMessage = new TestMessage(Current_test.Current_command.PassUserMessage, Current_test.Current_command.PassImagePath, DialogsUserButton.Ok, DialogsUserButton.No);
                        Current_test.TestErrorMessage = "Test Passed";
                        Current_test.RecivedErrorCode = "";
                        Current_test.SuggestedActions = new List<TestSuggestedAction>();
                    }
                    break;
                case TestState.TestFailed:
                    // FailCommand is built from the failing command and later feeds PrintLabel and
                    // the failure details in Save_test_results.
                    Current_test.FailCommand = new TestCommand(Current_test.Current_command);
                    // This takes the first parameter with a Fail result. If none matches,
                    // Current_param becomes null.
                    TestCommandParam failedParam = Current_test.FailCommand.TestCommandParams.Find(a => a.Result_state == TestState.Fail);
                    Current_test.FailCommand.Current_param = failedParam;
                    if (Current_test.Current_command.IsBIT)
                    {
                        // BIT failures: the error messages are joined with new lines, then
                        // replaced by the received error group's user message when one exists.
                        // Otherwise the trailing new line is trimmed.
                        foreach (var error in Current_test.Current_command.Bit_results.GetErrorMessages())
                            Current_test.TestErrorMessage += error + Environment.NewLine;

                        if (Current_test.Current_command.Bit_results.RecivedErrorGroup != null && Current_test.Current_command.Bit_results.RecivedErrorGroup.UserMessage != null)
                            Current_test.TestErrorMessage = Current_test.Current_command.Bit_results.RecivedErrorGroup.UserMessage;
                        else
                            Current_test.TestErrorMessage = Current_test.TestErrorMessage.Trim();

                        // Error code and suggested actions come straight from the BIT result.
                        Current_test.RecivedErrorCode = Current_test.Current_command.Bit_results.RecivedErrorCode;
                        Current_test.SuggestedActions = Current_test.Current_command.Bit_results.SuggestedActions;
                    }
                    else
                    {
                        Current_test.RecivedErrorCode = "";
                        Current_test.SuggestedActions = new List<TestSuggestedAction>();

                        // Non-BIT failures with error groups take message, actions and a built
                        // code from the group FindCommandErrorGroup picks. Example: command 12 and
                        // group 3 give "C12G3". Without groups, a non-empty FailUserMessage is
                        // used; otherwise the message stays empty.
                        if (Current_test.Current_command.CommandErrorGroupList != null && Current_test.Current_command.CommandErrorGroupList.Count > 0)
                        {
                            var errorGroup = FindCommandErrorGroup(Current_test.Current_command);

                            Current_test.TestErrorMessage = errorGroup.UserMessage;
                            Current_test.RecivedErrorCode = $"C{Current_test.Current_command.CommandId}G{errorGroup.GroupID}";
                            Current_test.SuggestedActions = errorGroup.SuggestedActions;

                        }
                        else if (Current_test.Current_command.FailUserMessage != null && Current_test.Current_command.FailUserMessage != "")
                            Current_test.TestErrorMessage = Current_test.Current_command.FailUserMessage;
                    }
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    // The end dialog always shows the command's FailUserMessage and FailImagePath,
                    // even when TestErrorMessage came from a BIT result or error group.
                    TestEndMessage = new TestMessage(Current_test.Current_command.FailUserMessage, Current_test.Current_command.FailImagePath, DialogsUserButton.Ok, DialogsUserButton.No);

                    break;
                // This state, and the cancel, stop, timeout and unknown states, set only the
                // message and the red light; TestEndMessage is not assigned in these cases and
                // keeps its previous value.
                case TestState.DeviceNotResponse:
                    Current_test.TestErrorMessage = DEVICE_NOT_RESPONSE_MESSAGE;
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                case TestState.TestCanceled:
                    Current_test.TestErrorMessage = TEST_CANCELED_MESSAGE;
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                case TestState.SaftyEvent:
                    Current_test.TestErrorMessage = SAFTY_EVENT_MESSAGE;
                    TestEndMessage = new TestMessage(SAFTY_EVENT_MESSAGE, "", DialogsUserButton.Ok, DialogsUserButton.No);
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                case TestState.TestExpection:
                    Current_test.TestErrorMessage = TEST_EXCEPTION_MESSAGE;
                    TestEndMessage = new TestMessage(TEST_EXCEPTION_MESSAGE, "", DialogsUserButton.Ok, DialogsUserButton.No);
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                // Both stop states show STOP_BUTTON_PRESSED_MESSAGE here, though the TestStoped
                // entry point passes TEST_STOPED_MESSAGE to TestEnd.
                case TestState.TestStoped:
                case TestState.BITStoped:
                    Current_test.TestErrorMessage = STOP_BUTTON_PRESSED_MESSAGE;
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                case TestState.TestTimedout:
                    Current_test.TestErrorMessage = TEST_TIMEOUT_REACHED_MESSAGE;
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                case TestState.Unknown:
                    Current_test.TestErrorMessage = TEST_UNKNOWN_MESSAGE;
                    Manager.ATE_traffic_lights_control(TrafficLightType.Red, 3, 2, 1, true, null);
                    break;
                #endregion
            }

            // Reached by every non-Cycle end except a pass that starts another loop, which
            // returned earlier.
            RuningTests.Add(new Test(Current_test));
            CameraHelper.StopDevice(MachineInfo.SecondaryCameraName);
        }
        /// <summary>
        /// End the command ending logic
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        static async Task CommandEnded(TestCommand command)
        {
            // Logs Current_test.Current_command rather than the command argument. During an
            // internal command they match, because RunInternalCommand has switched
            // Current_command.
            Manager.AppStatisticProcessLog.Add($"Command ID {Current_test.Current_command.CommandId} Finished, State = {Current_test.Current_command.Command_state}.");
            Stopwatch swDelay = new Stopwatch();
            swDelay.Restart();
            // Waits out CommandDelay in 50 ms steps, unless the test is in Cycle mode or the
            // command failed or was canceled. Example: a 200 ms delay takes about four passes,
            // publishing RemainingDelay near 150, 100, 50, then zero or slightly below.
            while (swDelay.ElapsedMilliseconds < Current_test.Current_command.CommandDelay && Current_test.Test_mode != TestMode.Cycle && Current_test.Current_command.Command_state != TestState.TestFailed && Current_test.Current_command.Command_state != TestState.TestCanceled)
            {
                await Task.Delay(50);
                // On cancellation the shared source is cancelled and the method returns. The local
                // save, response time, end event, end time and duration below are then skipped.
                if (Cancellation_token.IsCancellationRequested)
                {
                    Logger.Log.Info("Test Canceled, Command Ended");
                    CancellationTokenSource.Cancel();
                    return;
                }
                Current_test.Current_command.RemainingDelay = Current_test.Current_command.CommandDelay - (int)swDelay.ElapsedMilliseconds;
                EventManager.TestingEventAggregator.GetEvent<TestCommandDelayEvent>().Publish(new TestCommandDelayEventArgs(Current_test, IsSubTest));
            }
            swDelay.Stop();
            // The local Excel record is written only in Regular mode when the machine enables it.
            if (Current_test.Test_mode == TestMode.Regular && MachineInfo.WriteToLocalExcel)
                Manager.Save_local_testing_file(Current_test.Current_command, Current_test.Current_command.CommunicationRetry, Parrent_test_name, Parrent_command_name);

            // The hh:mm:ss format drops fractions, so a command under one second reports 00:00:00.
            Current_test.Current_command.Response_time = CommandTimeStopwatch.Elapsed.ToString(@"hh\:mm\:ss");
            // The end event is published before CommandEndTime and Duration are set below.
            EventManager.TestingEventAggregator.GetEvent<TestCommandEndEvent>().Publish(new TestCommandEndEventArgs(Current_test.Current_command));
            Current_test.Current_command.CommandEndTime = DateTime.Now;
            // Duration is stored on the argument. Save_test_results measures duration from
            // CommandStartTime and CommandEndTime instead.
            command.Duration = CommandTimeStopwatch.Elapsed;
        }
        /// <summary>
        /// Called when SaftyEvent occurs
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void SaftyEvent([CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            // The caller attributes fill caller and cLine at the call site, so the log shows where
            // the end was triggered. The other entry points below work the same way.
            Logger.Log.FatalFormat($"SAFTY EVENT, CallerID = {caller}, Line = {cLine}");

            TestEnd(TestState.SaftyEvent, SAFTY_EVENT_MESSAGE);
        }
        /// <summary>
        /// Called when Test is Canceled
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void TestCanceled([CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            Logger.Log.FatalFormat($"Test Canceled, CallerID = {caller}, Line = {cLine}");

            TestEnd(TestState.TestCanceled, TEST_CANCELED_MESSAGE);
        }
        /// <summary>
        /// Called when BIT test is stoped
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        /// <param name="bitResult"></param>
        public static void BitTestStoped(BIT bitResult, [CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            Logger.Log.FatalFormat($"BIT test stop, CallerID = {caller}, Line = {cLine}");

            // The BIT result is marked stopped and failed, with a stop error of id -1. A new BIT
            // built from it is stored on the current command, so the saved BIT result carries the
            // stop error.
            bitResult.TestStoped = true;
            bitResult.TestPassed = false;
            bitResult.RecivedErrors.Add(new IDMessage(-1, STOP_BUTTON_PRESSED_MESSAGE));
            Current_test.Current_command.Bit_results = new BIT(bitResult);
            TestEnd(TestState.BITStoped, STOP_BUTTON_PRESSED_MESSAGE);

        }
        /// <summary>
        /// Called when Sampling Timeout or Test Timeout occurse
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void TestTimeout([CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            Logger.Log.FatalFormat($"Test Timeout, CallerID = {caller}, Line = {cLine}");

            TestEnd(TestState.TestTimedout, TEST_TIMEOUT_REACHED_MESSAGE);
        }
        /// <summary>
        /// Called when a test exception occurs
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void TestExeption([CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            Logger.Log.FatalFormat($"Test Exeption, CallerID = {caller}, Line = {cLine}");

            TestEnd(TestState.TestExpection, TEST_EXCEPTION_MESSAGE);
        }
        /// <summary>
        /// Called when stop button was pressed 
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void TestStoped([CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            Logger.Log.FatalFormat($"Test Stoped by the user, CallerID = {caller}, Line = {cLine}");

            TestEnd(TestState.TestStoped, TEST_STOPED_MESSAGE);
        }
        /// <summary>
        /// End the test in any ways
        /// </summary>
        /// <param name="testState"></param>
        /// <param name="message"></param>
        /// <param name="caller"></param>
        /// <param name="cLine"></param>
        public static void TestEnd(TestState testState, string message, [CallerMemberName] string caller = null, [CallerLineNumber] int cLine = 0)
        {
            // Any exception ends the method silently. For example, a null Current_param at the
            // next steps skips the timer, BIT, interaction, camera and event steps that follow.
            try
            {
                Logger.Log.FatalFormat($"Test Ended, End reason = {testState}, CallerID = {caller}");

                // The error code and suggested actions are cleared here, then set again by
                // FinishTest for a TestFailed end.
                Current_test.RecivedErrorCode = "";
                Current_test.SuggestedActions = new List<TestSuggestedAction>();
                Manager.AppStatisticProcessLog.Add(message);
                // Both the command and its current parameter take the end state, and the message
                // is added as a fail reason to the parameter's result.
                Current_test.Current_command.Command_state = testState;
                Current_test.Current_command.Current_param.Result_state = testState;
                Current_test.Current_command.Current_param.TestResult.AddFailReason(message);
                Current_test.TestErrorMessage = message;
                // The response and sampling timers are disabled and the BIT timer disposed so they
                // raise no further elapsed events after the test ends.
                ResponseTimeoutTimer.Enabled = false;
                SamplingTimeoutTimer.Enabled = false;
                if (BitRequestResponseTimer != null)
                    BitRequestResponseTimer.Dispose();
                // Setting the AutoResetEvent releases one thread waiting on the BIT timeout, so a
                // BIT wait does not hang after the end.
                BitTimeoutAutoResetEvent.Set();
                Manager.bit_test_stop(RobotType.None, false);
                CloseInteraction();
                CameraHelper.StopDevice(MachineInfo.SecondaryCameraName);
                // TestCanceledEvent is published for whatever end state was passed in, not only
                // for cancellation.
                EventManager.TestingEventAggregator.GetEvent<TestCanceledEvent>().Publish(new TestCanceledEventArgs(Current_test, Current_test.Current_command, Current_test.Current_command.Current_param, IsSubTest));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Gets mandatory parameters for the test
        /// </summary>
        static void GetTestParameter()
        {
            try
            {
                // Robot data is read only when a robot device is registered with Manager.
                // Otherwise RobotInfo gets a new empty RobotInfoType.
                if (Manager.Devices[(int)DeviceType.Robot] != null)
                {
                    // First throws when DeviceList has no robot entry. The catch below then leaves
                    // Current_test.RobotInfo unchanged.
                    var robot = Current_test.DeviceList.First<TestDevice>(d => d.TestDeviceType == Infra.DeviceType.Robot);
                    Manager.Get_robot_telemetry(false, 500);
                    Manager.Robot_api.RobotSendRobotConfiguration(true, 500, DeviceType.Robot);

                    // defs sn
                    GlobalVariables.Robot_info.RobotSerialNumber = "";
                    if (robot != null)
                    {
                        // Up to two EEPROM reads with a 1000 ms wait each. The first success
                        // stores the serial number and stops the loop; if both fail, the serial
                        // number stays empty.
                        for (int i = 0; i < 2; i++)
                        {
                            if (Manager.Robot_api.RobotSendEepromStringGet(Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER", ""), true, 1000))
                            {
                                GlobalVariables.Robot_info.RobotSerialNumber = Manager.Get_eeprom_string_result(robot, Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER", ""));
                                break;
                            }
                        }
                    }

                    // The int casts drop any fraction of the temperature and voltage telemetry
                    // values.
                    GlobalVariables.Robot_info.Ambient_temperature = (int)Manager.Get_robot_telemetry_by_index(Manager.Get_index_of_enum_value("TelemetryIndex", "mainboard_temperature", ""), true, false, 500);

                    GlobalVariables.Robot_info.Battery_voltage = (int)Manager.Get_robot_telemetry_by_index(Manager.Get_index_of_enum_value("TelemetryIndex", "battery_voltage", ""), true, false, 500);

                    Current_test.RobotInfo = GlobalVariables.Robot_info;

                    // The ERP map is updated only when it already holds a Robot entry; no entry is
                    // added.
                    if (GlobalVariables.ERPRobotInfo.ContainsKey(ERPRobot.Robot))
                        GlobalVariables.ERPRobotInfo[ERPRobot.Robot] = GlobalVariables.Robot_info.RobotSerialNumber;
                }
                else
                    Current_test.RobotInfo = new RobotInfoType();
            }
            catch
            {
            }

        }
        /// <summary>
        /// Find a command ID for next command to be performed
        /// </summary>
        /// <param name="loop_id"></param>
        /// <param name="command_id"></param>
        /// <returns></returns>
        public static TestCommand FindCommand(int loop_id, int? command_id = null)
        {
            // Returns the command at the found index. When nothing matches, indexFind is -1 and
            // the indexer throws ArgumentOutOfRangeException.
            int indexFind;
            // With RequiredLoops -1 or 0, loop_id is ignored: the given command id is used, or
            // else the command with the lowest CommandId.
            if (Current_test.RequiredLoops == -1 || Current_test.RequiredLoops == 0)
            {
                if (command_id.HasValue)
                    indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == command_id.Value);
                else
                {
                    indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == Current_test.TestCommands.Min(id => id.CommandId));
                }

            }
            else
            {
                // With a loop count, commands defined for loop_id are preferred and loop 1 or 0
                // commands are the fallback. Example: loop_id 2 with no LoopId 2 command picks the
                // lowest-id command with LoopId 1 or 0.
                if (!command_id.HasValue)
                {
                    // The minimum is taken over every command, not only this loop's. The match
                    // therefore needs the overall lowest CommandId to carry the wanted LoopId.
                    if (Current_test.TestCommands.Find(a => a.LoopId == loop_id) == null)
                        indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == Current_test.TestCommands.Min(id => id.CommandId) && (command.LoopId == 1 || command.LoopId == 0));
                    else
                        indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == Current_test.TestCommands.Min(id => id.CommandId) && command.LoopId == loop_id);
                }
                else
                {
                    if (Current_test.TestCommands.Find(a => a.LoopId == loop_id && a.CommandId == command_id) == null)

                        indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == command_id && (command.LoopId == 1 || command.LoopId == 0));
                    else
                        indexFind = Current_test.TestCommands.FindIndex(command => command.CommandId == command_id && command.LoopId == loop_id);
                }
            }


            return Current_test.TestCommands[indexFind];


        }
        /// <summary>
        /// Run internal command sequence
        /// </summary>
        /// <param name="command"></param>
        static async Task CheckInternalCommand(TestCommand command)
        {
            // InternalCommandId 0 means no internal command. An id with no matching command is
            // skipped without error.
            if (command.InternalCommandId != 0)
            {
                TestCommand internalCommand = Current_test.TestCommands.Find(internal_command => internal_command.CommandId == command.InternalCommandId);
                if (internalCommand != null)
                    await RunInternalCommand(command, internalCommand);
            }
        }
        /// <summary>
        /// Run internal/sub command
        /// </summary>
        /// <param name="currentCommand"></param>
        /// <param name="internalCommand"></param>
        /// <returns></returns>
        static async Task<TestState> RunInternalCommand(TestCommand currentCommand, TestCommand internalCommand)
        {
            // AckRecived is saved and restored, so the parent command keeps the value it had
            // before the nested run.
            bool currentGetResponse = currentCommand.AckRecived;
            Parentcommand = currentCommand;
            // Current_command is switched because CommandEnded and other steps read
            // Current_test.Current_command rather than their argument.
            Current_test.Current_command = internalCommand;
            internalCommand.Command_state = TestState.Running;
            IsInternalCommand = true;

            // Run next command
            await CommandStarted(internalCommand);
            await SendCommand(internalCommand, true);
            await GetCommandResults(internalCommand);

            // Command results Analyzing
            await Task.Delay(internalCommand.CommandDelay);
            await CommandResultsAnalyzing(internalCommand);
            await CommandEnded(internalCommand);

            IsInternalCommand = false;
            Current_test.Current_command = Parentcommand;
            currentCommand.AckRecived = currentGetResponse;
            // Returns the nested command's final state. CheckInternalCommand discards it.
            return internalCommand.Command_state;
        }
        /// <summary>
        /// Check if devices is reconnected 
        /// </summary>
        /// <param name="command"></param>
        static async Task<bool> RecoverDisconnectedDevice(TestCommand command)
        {
            //reconect, reopen port
            Logger.Log.Info("Device_disconnected");
            Stopwatch swDelay = new Stopwatch();
            swDelay.Restart();
            // Waits up to 7 seconds, in 50 ms steps, for DeviceDisconnected to clear.
            while (DeviceDisconnected && swDelay.ElapsedMilliseconds < 7000)
            {
                await Task.Delay(50);
            }

            // The port is reopened whether or not the flag cleared. The return value depends only
            // on DeviceDisconnected, not on comport_open.
            var comport_open = await Manager.Reopen_port(command.TestDevice);
            Logger.Log.InfoFormat("Device_disconnected End, stopwatch = {0},Device_disconnected = {1}, comport_open = {2}", swDelay.ElapsedMilliseconds, DeviceDisconnected, comport_open.ToString());
            swDelay.Stop();
            return !DeviceDisconnected;
        }

        /// <summary>
        /// Fills a production label from the test, robot serial numbers, station and FailCommand,
        /// then prints it. Returns false in every case, and Save_test_results ignores the value.
        /// </summary>
        static bool PrintLabel()
        {
            GlobalVariables.MTDProductionLabel label = new GlobalVariables.MTDProductionLabel();

            // Produces "[TestId] Name V" followed by the version text, for example "[5] Drive V"
            // and then the Version string.
            label.Test = "[" + Current_test.TestId.ToString() + "] " + Current_test.Name + " V" + Current_test.Version.ToString();
            label.RobotSerialNumber = Current_test.RobotInfo.RobotSerialNumber;
            label.MainboardSerialNumber = Current_test.RobotInfo.MainboardSerialNumber;
            // Format is min / measured / max, for example "10 / 12 / 15". FailCommand's
            // Current_param is set only on the TestFailed path; without it these parts are empty.
            label.Tolerances = Current_test.FailCommand.Current_param?.MinValue.ToString() + " / " + Current_test.FailCommand.Current_param?.TestResult.GetValueString() + " / " + Current_test.FailCommand.Current_param?.MaxValue.ToString();
            label.StationName = MachineInfo.WorkStation.WorkStationName;
            // Day/month/year with 24-hour time, so 3 PM on the 4th of May prints as 04/05 with the
            // year and then 15:00.
            label.Date = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
            // Produces "[CommandId] CommandName ParamName = value". Missing parameter parts print
            // as empty text.
            label.Command = "[" + Current_test.FailCommand.CommandId.ToString() + "] " + Current_test.FailCommand.CommandName + " " + Current_test.FailCommand.Current_param?.ParamName + " = " + Current_test.FailCommand.Current_param?.TestResult.GetValueString();

            LabelPrinter.PrintMTDProductionLabel(label);
            return false;
        }
        /// <summary>
        /// Save test result in local database and send to cloud
        /// </summary>
        /// <returns></returns>
        static async Task<bool> Save_test_results()
        {
            // The "Saving Result" interaction is shown before the early-return check.
            await OpenInteraction(InteractionTypeEnum.None, InteractionTypeEnum.None, "Saving Result", null, false, 30000);
            // Skips saving only when all three hold: results saving is off, this is a sub-test,
            // and the mode is not Regular.
            if (!MachineInfo.SaveTestResults && IsSubTest && Current_test.Test_mode != TestMode.Regular)
                return false;

            NewTestResult testResult = new NewTestResult();

            testResult.Workstation = MachineInfo.WorkStation;
            testResult.ClientVersionId = 2; // Server Version
            testResult.UTCTime = DateTime.UtcNow;
            testResult.LocalTime = DateTime.Now;
            // Any state other than Passed is saved as Failed, including stops, cancels and
            // timeouts.
            testResult.TestStatus = Current_test.Test_state == TestState.Passed ? TestStatuses.Pass : TestStatuses.Failed;
            TestDevice Robot = Current_test.DeviceList.ToList().Find(device => device.TestDeviceType == DeviceType.Robot);
            // With no robot device, the default TestConnectionType is used. Otherwise the robot's
            // ConnectionType is converted through its hash code.
            testResult.ConnectionType = Robot == null ? default(TestConnectionType) : (TestConnectionType)Robot.ConnectionType.GetHashCode();
            testResult.ProductSerialNumber = Current_test.RobotInfo.RobotSerialNumber;
            // Product and part serial numbers both take the robot serial number.
            testResult.PartSerialNumber = Current_test.RobotInfo.RobotSerialNumber;
            testResult.TestId = Current_test.TestId;
            testResult.TestStartTime = Current_test.TestStartTime;
            testResult.TestEndTime = Current_test.TestEndTime;
            testResult.TestDuration = Current_test.TestEndTime - Current_test.TestStartTime;
            // Negative temperatures are saved as 0, for example -3 becomes 0.
            testResult.AmbientTemperature = Current_test.RobotInfo.Ambient_temperature > 0 ? Current_test.RobotInfo.Ambient_temperature : 0;
            testResult.BatteryVoltage = Current_test.RobotInfo.Battery_voltage;
            testResult.RequiredLoops = Current_test.RequiredLoops;
            testResult.RunningLoops = Current_test.LoopID;
            testResult.TestFailCause = TestFailCauses.NotSet;

            // Only performed commands are saved, in ascending CommandId order. Commands sharing an
            // id across loops each appear.
            foreach (TestCommand command in Current_test.TestCommands.Where(a => a.Command_performed == true).OrderBy(a => a.CommandId).ToList())
            {
                NewTestCommandResult commandResult = new NewTestCommandResult();
                NewBitresult bitresult = new NewBitresult();
                NewTestFailure testFailure = new NewTestFailure();

                commandResult.TestCommandId = command.TestCommandId;
                commandResult.ValueString = command.Current_param.TestResult.GetValueString();
                commandResult.Pass = command.Pass;
                commandResult.Retries = command.Current_param.Retry_count;
                commandResult.StartTime = command.CommandStartTime;
                commandResult.Duration = command.CommandEndTime - command.CommandStartTime;
                commandResult.MinValue = Convert.ToString(command.Current_param.MinValue);
                commandResult.MaxValue = Convert.ToString(command.Current_param.MaxValue);
                // Value is set only when ValueString parses as a whole number, so "3.4" leaves
                // Value unset.
                int value;
                if (int.TryParse(commandResult.ValueString, out value))
                    commandResult.Value = value;
                if (command.IsBIT)
                {
                    // BIT details are attached only for BIT commands. Input and output parameter
                    // ids are list positions 0, 1, 2 and so on, not ids from the BIT result.
                    bitresult.BitId = command.Bit_results.Bitid;
                    bitresult.Pass = command.Bit_results.TestPassed;
                    bitresult.BitErrorId = (int)command.Bit_results.RecivedErrorID;
                    bitresult.InputParameters = new List<BitinputResult>();

                    for (int i = 0; i < command.Bit_results.Actual_input_parameters.Count; i++)
                    {
                        bitresult.InputParameters.Add(new BitinputResult
                        {
                            Id = i,
                            Name = command.Bit_results.Actual_input_parameters[i].Name,
                            Value = command.Bit_results.Actual_input_parameters[i].Value
                        });
                    }

                    bitresult.OutputParameters = new List<BitoutputResult>();
                    for (int i = 0; i < command.Bit_results.OutputParametersList.Count; i++)
                    {
                        bitresult.OutputParameters.Add(new BitoutputResult
                        {
                            Id = i,
                            Name = command.Bit_results.OutputParametersList[i].Name,
                            Value = command.Bit_results.OutputParametersList[i].Value
                        });
                    }

                    bitresult.ErrorMessages = new List<BiterrorResult>();
                    foreach (IDMessage error in command.Bit_results.ErrorMessageList)
                    {
                        bitresult.ErrorMessages.Add(new BiterrorResult
                        {
                            Id = error.ID,
                            Name = error.Message
                        });
                    }

                    bitresult.StartTime = command.CommandStartTime;
                    bitresult.Duration = command.CommandEndTime - command.CommandStartTime;
                    // OldBittestResultId repeats the same Bitid as BitId above.
                    bitresult.OldBittestResultId = command.Bit_results.Bitid;
                    commandResult.Bitresult = bitresult;
                }

                // The failure details always come from the test's single FailCommand, not from
                // this command; without its Current_param (a stopped run) they stay empty.
                if (!(bool)commandResult.Pass)
                {
                    testFailure.FailMassage = Current_test.TestErrorMessage;
                    testFailure.Value = Current_test.FailCommand.Current_param?.TestResult.GetValueString();
                    testFailure.Retries = Current_test.FailCommand.Current_param?.Retry_count ?? 0;
                    testFailure.Pass = Current_test.FailCommand.Pass;
                    commandResult.TestFailure = testFailure;
                }

                testResult.TestCommandResults.Add(commandResult);
            }

            // The REST call is made synchronously.
            var RESTresult = RESTAccessor.EnterTestResults(testResult);

            // The label is printed after the REST call whatever its outcome, and only in Regular
            // mode with the printer enabled.
            if (MachineInfo.LabelPrinterEnable && Current_test.Test_mode == TestMode.Regular)
                PrintLabel();

            await CloseInteraction();

            // True only when the REST call returned a result whose Success is true; a null result
            // gives false.
            return RESTresult?.Success == true;
        }
    }
}
