/*
 * Samples each parameter of a command in the Testing state and stores a value, a pass flag and
 * fail reasons on its TestResult. GetCommandResults reads each sample by CommandFunction, then by
 * testing procedure, device type or API function name, and decides from the pass flag whether to
 * resend the command and sample again. It shares static state, including the cancellation token
 * and source, Current_test, two stopwatches, the sampling timeout timer and a BIT wait handle that
 * it only resets, so something else must signal it. Several samples also update and publish the
 * global ERP and robot info.
 */
using DTO;
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.Testing;
using Infra.Workflows;
using Server.Activities.Robot;
using Server.Device_Types;
using Server.Events;
using Server.Workflows.Robot;
using Server.Workflows.RobotWorkflows;
using Server.Workflows.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    public partial class Testing
    {
        /// <summary>
        /// Samples every parameter of a command that is in the Testing state, one after another,
        /// and stores a result on each. A parameter is sampled again while its result fails and
        /// retries remain, while a numeric result is still inside its sampling timeout, or until a
        /// passing result has held for SamplingTime. The method returns early on cancellation, on a
        /// change of command state or on a final timeout.
        /// </summary>
        public static async Task GetCommandResults(TestCommand command)
        {
            // Any other state, for example a command already marked Skipped or Aborted before this
            // call, returns at once. Every parameter's result, retry count and Result_state are
            // then left as they were, and no stopwatch, timer or timeout event is touched on that
            // path.
            if (command.Command_state == TestState.Testing)
            {
                // This is declared outside the parameter loop, so the first "SubtActionToFirst"
                // reading is taken once per command and shared by every later parameter of that
                // command.
                double? first_telemetry = null;
                // Parameters are handled in list order, and each one finishes all of its retries
                // before the next one starts.
                for (int i = 0; i < command.TestCommandParams.Count(); i++)
                {
                    // A parameter without a TestResult is not sampled; the analysis fails it.
                    if (command.TestCommandParams[i].TestResult == null)
                        continue;
                    // IsInternalCommand is read from the class, not from the command passed in.
                    // When it is set, neither stopwatch is reset here, so both keep the time left
                    // by earlier sampling. The countdown events, the numeric-retry rule and the
                    // SamplingTime check below then compare against that carried-over time rather
                    // than a fresh count for this parameter.
                    if (!IsInternalCommand)
                    {
                        // Restart then Stop leaves the valid-result stopwatch at zero and stopped.
                        // It only runs after a passing sample (see the Start below), so it
                        // measures how long the result has kept passing.
                        SamplingValidResultStopWatch.Restart();
                        SamplingValidResultStopWatch.Stop();
                        // This stopwatch times the whole sampling of this parameter. The
                        // numeric-retry rule and the timeout events are compared against it.
                        SamplingTimeStopwatch.Restart();
                    }
                    // Current_param is set before sampling so that code reading the command's
                    // current parameter sees this entry. Set_robot_info reads its value through it
                    // and a declined retry adds its reason through it, so both act on
                    // TestCommandParams[i] and not on the parameter handled before it.
                    command.Current_param = command.TestCommandParams[i];
                    // The retry count starts at zero for each parameter, so retries used by one
                    // parameter never reduce those of the next.
                    command.TestCommandParams[i].Retry_count = 0;
                    // retry_command is the loop's only signal to go round again. It starts false,
                    // so the first pass of each parameter never resends the command. Any branch
                    // below that wants another sample sets it, and a pass that ends with it still
                    // false leaves the while loop.
                    bool retry_command = false;
                    // Result_state is set to Testing at the start of every parameter. Within this
                    // method it changes again only on a final timeout, where it becomes Timeout;
                    // every other outcome leaves it as Testing here.
                    command.TestCommandParams[i].Result_state = TestState.Testing;
                    // Each pass is one sample, in a fixed order: the state and cancel checks, the
                    // SamplingDelay wait, an optional resend, an optional device recovery, the
                    // countdown event, the reading itself and then the retry decision. The loop
                    // ends through break when no retry was asked for, or through return on
                    // cancellation, a state change or a final timeout; those returns skip the
                    // timer and stopwatch clean-up that follows the loop.
                    while (true)
                    {
                        // Another part of the program can change the command state while this loop
                        // is waiting (for example Skipped or Aborted). Any state other than
                        // Testing ends the sampling with no further result.
                        if (command.Command_state != TestState.Testing)
                            return;

                        // Checked before the delay and before any device call, so a cancelled test
                        // sends nothing more to the robot.
                        if (Cancellation_token.IsCancellationRequested)
                        {
                            Logger.Log.Info("Test Canceled, Command Sampling start");
                            // This also cancels the shared source, so other work using the same
                            // token stops as well.
                            CancellationTokenSource.Cancel();
                            return;
                        }
                        // result starts as false on every pass. A few TestingHandler branches
                        // assign it from GetPass to decide whether to add a fail reason, but the
                        // retry decision after the switch always reads GetPass again, so a value a
                        // branch leaves here does not carry into that decision.
                        bool? result = false;
                        // Every pass, including the first one, waits SamplingDelay before it
                        // samples.
                        await Task.Delay(command.TestCommandParams[i].SamplingDelay);
                        // A retry sends the command to the device again before the next sample.
                        // The flag is cleared first, so a failure inside SendCommand cannot cause a
                        // resend loop unless the result checks below set it again.
                        if (retry_command)
                        {
                            retry_command = false;
                            // Every kind of retry resends through this one call, including the
                            // resamples taken while a passing result waits out SamplingTime, so a
                            // held pass also sends the command again on each pass. The second
                            // argument is false on every resend.
                            await SendCommand(command, false);
                        }

                        // Recovery is attempted before sampling, so the sample is read from the
                        // device after it has reconnected.
                        if (DeviceDisconnected && !IgnorDeviceDisconnection)
                        {
                            // The outcome is stored in the shared DisconnectionRecoverd field and
                            // not checked here, so sampling goes ahead on this pass whether or not
                            // the device came back. When IgnorDeviceDisconnection is set, recovery
                            // is skipped entirely even while DeviceDisconnected is true.
                            DisconnectionRecoverd = await RecoverDisconnectedDevice(command);
                        }

                        // Only TimeoutException is caught. The BIT waits below throw it themselves
                        // when their wait handle is not signalled in time; any other exception
                        // leaves the method, skipping both the retry logic and the clean-up after
                        // the loop.
                        try
                        {
                            // Fail reasons from the previous pass are cleared so each sample
                            // reports only its own reasons. Changes are sent on to the current
                            // test.
                            if (command.TestCommandParams[i].TestResult != null)
                            {
                                command.TestCommandParams[i].TestResult.FailReasonChangedAction = Current_test.FailReasonChanged;
                                command.TestCommandParams[i].TestResult.ClearFailReason();
                            }

                            // A BIT command with a non-zero BITInputTimeout uses that timeout for
                            // the countdown display instead of the parameter's SamplingTimeout.
                            // Internal commands only use the BIT timeout.
                            if (Current_test.Current_command.IsBIT && Current_test.Current_command.Bit_results.BITInputTimeout != 0)
                            {
                                // The timer is enabled on every pass but only disabled after the
                                // loop, so it stays on across all retries of this parameter. This
                                // branch reads the BIT flag and BIT timeout from
                                // Current_test.Current_command rather than from the command
                                // argument.
                                SamplingTimeoutTimer.Enabled = true;
                                // retry_command was already cleared at the start of this pass, so
                                // the first argument, !retry_command, is true on every countdown
                                // event. The false second argument marks a countdown update rather
                                // than the final event sent after the loop, and the last argument
                                // is the elapsed sampling time in milliseconds cast to int.
                                EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(!retry_command, false, Current_test.Current_command.Bit_results.BITInputTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                            }
                            else if (command.TestCommandParams[i].SamplingTimeout != null && !IsInternalCommand)
                            {
                                SamplingTimeoutTimer.Enabled = true;
                                // SamplingTimeout is nullable, so the cast to double is only
                                // reached after the null check above. A parameter with neither a
                                // BIT input timeout nor its own SamplingTimeout publishes no
                                // countdown, and this pass does not enable the timer.
                                EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(!retry_command, false, (double)command.TestCommandParams[i].SamplingTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                            }

                            // Each branch stores a value (and sometimes a pass flag or fail
                            // reasons) on the current parameter's TestResult. Pass or fail is read
                            // from that result after the switch.
                            switch (command.CommandFunction)
                            {
                                // A user message reads nothing from a device. The value is
                                // whatever the command already holds in Internal_test_result, so
                                // that field must be filled before sampling starts.
                                case CommandFunctions.UserMessage:
                                    command.TestCommandParams[i].TestResult.SetValue(command.Internal_test_result);
                                    break;

                                case CommandFunctions.UserInteraction:
                                case CommandFunctions.UserInteractionWithImage:
                                    // OK is recorded when the interaction returns true. Any other
                                    // outcome counts as Cancel and as a user stop.
                                    bool user_inputs_result = await OpenInteraction(command, true);
                                    if (user_inputs_result)
                                        command.TestCommandParams[i].TestResult.SetValue(DialogsUserButton.OK);
                                    else
                                    {
                                        command.TestCommandParams[i].TestResult.SetValue(DialogsUserButton.Cancel);
                                        command.TestCommandParams[i].TestResult.AddFailReason("The user stopped the test.");
                                    }
                                    break;

                                case CommandFunctions.TestingHandler:
                                    // For TestingHandler commands the ApimessageId is not an API
                                    // message but a procedure number, cast to TestingProcedures.
                                    // Most procedures store a value on the current parameter, and
                                    // several also write EEPROM, ERP info or robot info as a side
                                    // effect.
                                    var testing_procedure = (TestingProcedures)command.ApimessageId;
                                    switch (testing_procedure)
                                    {
                                        case TestingProcedures.Set_robot_info:

                                            // The value to store is the result already held by the
                                            // current parameter, for example a scanned or typed
                                            // serial number.
                                            string robot_info = command.Current_param.TestResult.GetValueString();

                                            // Key 0 gives an EEPROM string index. The value is
                                            // written and then read back. It counts as saved only
                                            // when the read-back string is exactly equal to
                                            // robot_info.
                                            if (command.CmdParamsDic.ContainsKey(0))
                                            {
                                                bool Set_Eeprom_element_ok = false;
                                                int parameter = command.CmdParamsDic[0];
                                                string getEepromRes = "";
                                                // The write waits up to the parameter's
                                                // SamplingTimeout, while the read-back passes null.
                                                // The read is sent even when the write returned
                                                // false, and both flags are kept for the log message
                                                // below.
                                                bool set = Manager.Eeprom_string_set(command.TestDevice, parameter, robot_info, true, command.TestCommandParams[i].SamplingTimeout);
                                                bool get = Manager.Eeprom_string_get(command.TestDevice, parameter, true, null);
                                                if (set && get)
                                                {
                                                    // The string is fetched only after both calls
                                                    // succeed, so on any failure getEepromRes stays
                                                    // empty in the log line. The comparison is an exact,
                                                    // case-sensitive string match, so a different case
                                                    // or extra spaces in the read-back fail the step.
                                                    getEepromRes = Manager.Get_eeprom_string_result(command.TestDevice, parameter);
                                                    if (getEepromRes == robot_info)
                                                        Set_Eeprom_element_ok = true;
                                                }
                                                if (!Set_Eeprom_element_ok)
                                                {
                                                    // The log line holds the index, the string read
                                                    // back, the expected string and both call flags,
                                                    // which tells a failed write, a failed read and a
                                                    // mismatch apart.
                                                    Logger.Log.Error("Set eeprom string failed," +
                                                                        $"param_index = {parameter},param_recived = {getEepromRes}," +
                                                                        $"string = {robot_info}, setEeprom = {set},getEeprom = {get}, ");
                                                    // Only the pass flag is forced to false. The value
                                                    // already on the result is left as it was, so the
                                                    // result still shows the text that should have been
                                                    // saved.
                                                    command.TestCommandParams[i].TestResult.SetPass(false);
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Saving the result falid.");
                                                }
                                                getEepromRes = null;
                                            }

                                            // Key 1 stores the same value under an ERP field.
                                            if (command.CmdParamsDic.ContainsKey(1))
                                            {
                                                // The number in key 1 is cast to an ERPRobot member
                                                // and used as the key into the global ERP robot
                                                // info, so that entry is overwritten with
                                                // robot_info. Keys 0, 1 and 2 are checked
                                                // independently, so one command can write the
                                                // EEPROM, an ERP field and robot info together.
                                                ERPRobot Robot_info_id = (ERPRobot)command.CmdParamsDic[1];
                                                GlobalVariables.ERPRobotInfo[Robot_info_id] = robot_info;
                                            }

                                            // Key 2 copies the same value into one field of the
                                            // current test's robot info. Any other value of key 2
                                            // leaves robot info unchanged.
                                            if (command.CmdParamsDic.ContainsKey(2))
                                            {
                                                RobotInfoParameters robotInfoParameters = (RobotInfoParameters)command.CmdParamsDic[2];
                                                switch (robotInfoParameters)
                                                {
                                                    case RobotInfoParameters.RobotSerialNumber:
                                                        Current_test.RobotInfo.RobotSerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.MainboardSerialNumber:
                                                        Current_test.RobotInfo.MainboardSerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.BatterySerialNumber:
                                                        Current_test.RobotInfo.BatterySerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.BSSerialNumber:
                                                        Current_test.RobotInfo.BSSerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.UISerialNumber:
                                                        Current_test.RobotInfo.UISerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.FrontboardSerialNumber:
                                                        Current_test.RobotInfo.FrontboardSerialNumber = robot_info;
                                                        break;
                                                    case RobotInfoParameters.GSMSerialNumber:
                                                        // The GSM serial number goes into the nested GSMInfo
                                                        // object rather than a field of RobotInfo itself, so
                                                        // GSMInfo must already exist on the current test's
                                                        // robot info.
                                                        Current_test.RobotInfo.GSMInfo.SerialNumber = robot_info;
                                                        break;
                                                }
                                            }
                                            // ERP info is published even when no key was present
                                            // or the EEPROM write failed.
                                            Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                            robot_info = null;
                                            break;

                                        case TestingProcedures.Return_random_value:

                                            // Random.Next excludes the upper bound. With MinValue
                                            // 100 and MaxValue 500 the result is between 100 and
                                            // 499. The delay then waits that many milliseconds.
                                            var rand = new Random(Environment.TickCount);
                                            // MinValue and MaxValue are cast to int, which drops
                                            // any fraction. Random.Next throws
                                            // ArgumentOutOfRangeException when the lower bound is
                                            // above the upper one, and equal bounds give that
                                            // bound every time; with MinValue 300 and MaxValue 300
                                            // the value and the delay are both 300. The generator
                                            // is seeded from Environment.TickCount, so two steps
                                            // started within the same tick get the same value.
                                            int rnd = rand.Next((int)command.TestCommandParams[i].MinValue, (int)command.TestCommandParams[i].MaxValue);
                                            command.TestCommandParams[i].TestResult.SetValue(rnd);
                                            await Task.Delay(rnd);
                                            rand = null;
                                            break;

                                        case TestingProcedures.Return_modified_value:

                                            // Gives a value that depends on the loop. With
                                            // CmdParamsDic[0] = 3, LoopID = 5 and MinValue = 10,
                                            // the sum is 25. With MaxValue = 20, the modulo gives
                                            // 5. MaxValue must not be 0, or the modulo throws
                                            // DivideByZeroException.
                                            rnd = (int)(command.CmdParamsDic[0] * Current_test.LoopID) + (int)command.TestCommandParams[i].MinValue;
                                            // rnd is the variable declared in the
                                            // Return_random_value section; all sections of one
                                            // switch share a scope, so it is reused here without a
                                            // new declaration. The product is cast to int before
                                            // MinValue is added, and in C# a negative sum gives a
                                            // negative remainder, for example -7 % 5 is -2.
                                            rnd %= (int)command.TestCommandParams[i].MaxValue;
                                            command.TestCommandParams[i].TestResult.SetValue(rnd);
                                            // The value is also used as a wait in milliseconds.
                                            await Task.Delay(rnd);
                                            break;

                                        case TestingProcedures.Wait_for_user_response:
                                        case TestingProcedures.Wait_for_user_selection:
                                        case TestingProcedures.Wait_for_user_text:
                                        case TestingProcedures.Wait_for_user_number:
                                        case TestingProcedures.Wait_for_user_image:
                                        case TestingProcedures.Wait_for_user_password:
                                        case TestingProcedures.Wait_for_user_IP:
                                        case TestingProcedures.Wait_for_user_inputs:
                                        case TestingProcedures.Wait_for_user_barcode:
                                            // User input was already collected when the command
                                            // ran. Reaching this point counts as a pass.
                                            command.TestCommandParams[i].TestResult.SetValue(true);
                                            break;

                                        case TestingProcedures.Check_for_software_update:
                                            // softwareVersion stays null until one of the two
                                            // sources below sets it: a stored version when key 0
                                            // is present, or the version reported by the activity
                                            // otherwise.
                                            SoftwareVersion softwareVersion = null;
                                            bool override_sw = false;
                                            // Key 1 enables override_sw. Any non-zero value means
                                            // true.
                                            if (command.CmdParamsDic.ContainsKey(1))
                                                override_sw = command.CmdParamsDic[1] == 0 ? false : true;

                                            //get version
                                            if (command.CmdParamsDic.ContainsKey(0))
                                            {
                                                // Key 0 only chooses this branch; the lookup itself
                                                // compares against the dictionary entries whose keys
                                                // are ERPDefaultDictionary.Test_release_id and
                                                // Test_id. Find returns null when no stored version
                                                // matches both, and that null is passed on to the
                                                // update check with no test in between.
                                                softwareVersion = DataStore.SoftwareVersions.Find(s => ((s.SoftwareVersionRelease == command.CmdParamsDic[(int)GlobalVariables.ERPDefaultDictionary.Test_release_id]) && (s.SoftwareVersionTest == command.CmdParamsDic[(int)GlobalVariables.ERPDefaultDictionary.Test_id])));
                                            }
                                            else
                                            {
                                                // With no key 0, the version is asked for from the
                                                // activity. If that fails, the step fails and
                                                // nothing is checked or programmed.
                                                var get_sw_version_result = GetSWVersionActivity.Execute(Cancellation_token, GlobalVariables.Robot_info, command.TestDevice.DeviceRobotType, null);
                                                if (get_sw_version_result.Success)
                                                    softwareVersion = get_sw_version_result.SoftwareVersion;
                                                else
                                                {
                                                    command.TestCommandParams[i].TestResult.SetPass(false);
                                                    Logger.Log.Error($"Get SW version Failed. {get_sw_version_result.Error}");
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Get SW version Failed.");
                                                    // This break leaves the whole
                                                    // Check_for_software_update section, so no update
                                                    // check, no programming and no CloseInteraction run
                                                    // on this path.
                                                    break;
                                                }
                                            }

                                            bool overrideCurrentVersion = false;
                                            // Key 2, when non-zero, lets the update check override
                                            // the version currently installed.
                                            if (command.CmdParamsDic.ContainsKey(2))
                                            {
                                                if (command.CmdParamsDic[2] != 0)
                                                {
                                                    overrideCurrentVersion = true;
                                                }
                                            }

                                            // The update check is not awaited and returns its
                                            // result directly. It receives the chosen version,
                                            // override_sw and overrideCurrentVersion, together
                                            // with the shared cancellation token and the global
                                            // robot info.
                                            var check_for_sw_update_result = CheckForSWUpdateActivity.Execute(Cancellation_token, GlobalVariables.Robot_info, softwareVersion, override_sw, overrideCurrentVersion);
                                            if (!check_for_sw_update_result.Success)
                                            {
                                                string check_sw_update_fail_reason = GlobalFunctions.GetDescription(check_for_sw_update_result.Error);
                                                command.TestCommandParams[i].TestResult.SetPass(false);
                                                Logger.Log.Error($"Check for SW update failed. {check_for_sw_update_result.Error}");
                                                command.TestCommandParams[i].TestResult.AddFailReason("Check for SW update failed.");
                                                // As with the version failure, this break skips
                                                // programming and CloseInteraction. Only the fixed
                                                // text becomes the fail reason; the error value
                                                // itself reaches the log.
                                                break;
                                            }
                                            else if (!check_for_sw_update_result.HaveUpdate)
                                            {
                                                // When no update is needed the value is a message
                                                // string and SetPass is never called on this path,
                                                // so pass or fail comes from how the result judges
                                                // that value. CloseInteraction is skipped here as
                                                // well.
                                                command.TestCommandParams[i].TestResult.SetValue("The robot software is up-to-date.");
                                                break;
                                            }

                                            // The programming result is kept in a shared property,
                                            // so other code can see the version being programmed
                                            // while the await is running.
                                            ProgrammingResult = new ProgrammingResult() { SoftwareVersion = softwareVersion };
                                            // The args carry the shared cancellation token, the
                                            // global robot info, the robot API and the
                                            // ProgrammingResult object created just above. The
                                            // property is then replaced by whatever object the
                                            // activity returns.
                                            var program_robot_result = await RobotProgrammingActivity.Execute(new ProgrammingWorkflowArgs(Cancellation_token, GlobalVariables.Robot_info, Manager.Robot_api, ProgrammingResult));

                                            ProgrammingResult = program_robot_result;
                                            if (!ProgrammingResult.Success)
                                            {
                                                // On failure no value is set; only the described
                                                // error is added as a fail reason, and the pass flag
                                                // is forced to false further down.
                                                command.TestCommandParams[i].TestResult.AddFailReason(GlobalFunctions.GetDescription(ProgrammingResult.Error));
                                            }
                                            else
                                            {
                                                command.TestCommandParams[i].TestResult.SetValue(ProgrammingResult.ProgrammingStatus);
                                                // After a successful programming, the current test's
                                                // robot info is taken from the global robot info,
                                                // and the ERP fields below are filled from that same
                                                // global object.
                                                Current_test.RobotInfo = GlobalVariables.Robot_info;

                                                // Because of short-circuit evaluation, telemetry is
                                                // requested (with argument 10) only when programming
                                                // did not already receive it. The ERP fields are
                                                // refreshed only when telemetry is available.
                                                if (ProgrammingResult.TelemeteryRecived || GetTelemetryActivity.Execute(10))
                                                {
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.SwVersion] = GlobalVariables.Robot_info.Software_test_id.ToString();
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.MonitorSWMain] = GlobalVariables.Robot_info.Monitor_release_id.ToString();
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.MonitorSWTest] = GlobalVariables.Robot_info.Monitor_test_id.ToString();
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.UISWMain] = GlobalVariables.Robot_info.UI_software_id.ToString();
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.BLEVer] = GlobalVariables.Robot_info.BLE_software_id.ToString();
                                                    // The mainboard version is the robot configuration
                                                    // result at the index that Get_index_of_enum_value
                                                    // finds for mainboard_version, stored as text like
                                                    // the other ERP fields. The event after it publishes
                                                    // the whole ERP robot info dictionary.
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.MainboardVersion] = Manager.Get_robot_configuration_result(command.TestDevice, Manager.Get_index_of_enum_value("RobotConfigurationParameters", "mainboard_version", "")).ToString();
                                                    Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                                }
                                            }

                                            // Pass follows programming success, whatever value or
                                            // fail reason was set above.
                                            command.TestCommandParams[i].TestResult.SetPass(ProgrammingResult.Success);

                                            // Closed after programming on both success and
                                            // failure.
                                            await CloseInteraction();

                                            softwareVersion = null;
                                            softwareVersion = null;
                                            check_for_sw_update_result = null;
                                            break;

                                        case TestingProcedures.Set_erp_part_info:
                                            // Any refurbished flag other than "0" fails the step,
                                            // with the ERP refurbished reason as the fail reason.
                                            // Nothing is written to EEPROM in that case.
                                            if (GlobalVariables.ERPPartInfo[ERPPart.is_refurbished] != "0")
                                            {
                                                // On a refurbished part only the pass flag is set,
                                                // with no value, and none of the EEPROM writes or
                                                // robot info copies in the else branch run.
                                                command.TestCommandParams[i].TestResult.SetPass(false);
                                                command.TestCommandParams[i].TestResult.AddFailReason(GlobalVariables.ERPPartInfo[ERPPart.refurbished_reason]);
                                            }
                                            else
                                            {
                                                // Each of software id, model id and brand id must
                                                // parse as an int and must be written. Any failure
                                                // clears erp_info_ok but the remaining writes still
                                                // run, so all fail reasons are collected.
                                                bool erp_info_ok = true;
                                                // The three ids start at 0, and a failed TryParse
                                                // also sets its out value to 0, but those paths only
                                                // add a reason and never write, so 0 is not written
                                                // for an id that did not parse.
                                                int model_id = 0;
                                                int software_id = 0;
                                                int brand_id = 0;

                                                // Parse failures and write failures add different
                                                // reasons, so the fail list shows whether the ERP
                                                // text or the device write was at fault, and for
                                                // which id.
                                                if (int.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Software_id], out software_id))
                                                {
                                                    // The parsed int is cast to uint, so a negative id
                                                    // is written as a large unsigned value.
                                                    if (!Manager.Eeprom_param_set(command.TestDevice, Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_SOFTWARE_CONFIGURATION", ""), (uint)software_id, true, null))
                                                    {
                                                        erp_info_ok = false;
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set EEPROM string failed [software_id]");
                                                    }
                                                }
                                                else
                                                {
                                                    // The raw ERP text is appended right after the words
                                                    // with no separator, so an id of abc gives "Invalid
                                                    // Software Idabc".
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Invalid Software Id" + GlobalVariables.ERPPartInfo[ERPPart.Software_id]);
                                                    erp_info_ok = false;
                                                }
                                                // A fixed 150 ms blocking pause separates the EEPROM
                                                // writes.
                                                Thread.Sleep(150);

                                                // An empty model id is rejected before parsing.
                                                if (GlobalVariables.ERPPartInfo[ERPPart.Model_id] != string.Empty && int.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Model_id], out model_id))
                                                {
                                                    if (!Manager.Eeprom_param_set(command.TestDevice, Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ROBOT_MODEL_ID", ""), (uint)model_id, true, null))
                                                    {
                                                        erp_info_ok = false;
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set EEPROM string failed [model_id]");
                                                    }
                                                }
                                                else
                                                {
                                                    erp_info_ok = false;
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Invalid Model Id" + GlobalVariables.ERPPartInfo[ERPPart.Model_id]);
                                                }
                                                Thread.Sleep(150);

                                                // Unlike the model id, empty text is not checked
                                                // separately here. int.TryParse already fails on
                                                // empty text, so both give the same invalid-id
                                                // reason.
                                                if (int.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Brand_id], out brand_id))
                                                {
                                                    if (!Manager.Eeprom_param_set(command.TestDevice, Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ROBOT_BRAND_ID", ""), (uint)brand_id, true, null))
                                                    {
                                                        erp_info_ok = false;
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set EEPROM string failed [brand_id]");
                                                    }
                                                }
                                                else
                                                {
                                                    erp_info_ok = false;
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Invalid Brand Id" + GlobalVariables.ERPPartInfo[ERPPart.Brand_id]);
                                                }
                                                Thread.Sleep(150);

                                                // The GSM index is looked up once and reused by both
                                                // branches. The value written is 0 or 1 only; the
                                                // ERP GSM text itself is never stored in EEPROM.
                                                int gsm_on_off_index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM", "");
                                                // Only the exact text "No" disables GSM. Any other
                                                // value, including empty, writes 1.
                                                if (GlobalVariables.ERPPartInfo[ERPPart.GSM] == "No")
                                                {
                                                    if (!Manager.Eeprom_param_set(command.TestDevice, gsm_on_off_index, 0, true, null))
                                                    {
                                                        erp_info_ok = false;
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set EEPROM failed [GSM On/Off]");
                                                    }
                                                }
                                                else
                                                {
                                                    if (!Manager.Eeprom_param_set(command.TestDevice, gsm_on_off_index, 1, true, null))
                                                    {
                                                        erp_info_ok = false;
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set EEPROM failed [GSM On/Off]");
                                                    }
                                                }

                                                // The MAC address is held as an EEPROM string, so
                                                // its index is looked up among the EepromStringId
                                                // names rather than EepromParameterId. The read
                                                // passes true and null, the same last two arguments
                                                // the parameter writes above use.
                                                int bs_mac_index = Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_MARKER_DS_MAC_ADDRESS", "");
                                                // When the read fails, the ERP MAC field keeps its
                                                // earlier value, and that value is copied into robot
                                                // info below.
                                                if (Manager.Eeprom_string_get(command.TestDevice, bs_mac_index, true, null))
                                                    GlobalVariables.ERPRobotInfo[ERPRobot.DSMACAddress] = Manager.Get_eeprom_string_result(command.TestDevice, bs_mac_index);
                                                Current_test.RobotInfo.BSMacAddres = GlobalVariables.ERPRobotInfo[ERPRobot.DSMACAddress];
                                                // Region and part number are copied from ERP part
                                                // info without any check, and these copies happen
                                                // even when some EEPROM writes above failed.
                                                Current_test.RobotInfo.GSMInfo.Region = GlobalVariables.ERPPartInfo[ERPPart.Gsm_region];
                                                Current_test.RobotInfo.PRD = GlobalVariables.ERPPartInfo[ERPPart.Part_number];
                                                // Uses the same "No" rule as the EEPROM write above,
                                                // so HaveGSM matches the value written.
                                                Current_test.RobotInfo.GSMInfo.HaveGSM = GlobalVariables.ERPPartInfo[ERPPart.GSM] != "No";
                                                // Only the combined flag becomes the value; with
                                                // erp_info_ok false the step fails, and each reason
                                                // added above names which id or write went wrong.
                                                command.TestCommandParams[i].TestResult.SetValue(erp_info_ok);
                                            }
                                            break;

                                        case TestingProcedures.Wait_for_device_response:
                                            // SamplingTimeout must be set. Calling .Value on a
                                            // null value throws InvalidOperationException, which
                                            // the TimeoutException handler below does not catch.
                                            bool device_response = await Manager.Wait_for_device_response(command.TestDevice, command.TestCommandParams[i].SamplingTimeout.Value);
                                            command.TestCommandParams[i].TestResult.SetValue(device_response);
                                            // result is assigned here only to decide whether to
                                            // add the fail reason. The retry decision after the
                                            // switch reads GetPass again, so this local has no
                                            // further effect.
                                            result = command.TestCommandParams[i].TestResult.GetPass();
                                            if (result.HasValue && !result.Value)
                                                command.TestCommandParams[i].TestResult.AddFailReason(DEVICE_NOT_RESPONSE_MESSAGE);
                                            // The interaction is closed through the global
                                            // UserIntrcationService after the wait, whether the
                                            // device answered or not, so any prompt shown for this
                                            // step is removed on both outcomes.
                                            await GlobalVariables.UserIntrcationService.CloseInteraction();
                                            break;

                                        case TestingProcedures.Check_gsm_on_off:
                                            int gsm_enable_index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM", "");
                                            // Reads the cached EEPROM result. No read request is
                                            // sent here.
                                            int gsm_enable_value = (int)Manager.Get_eeprom_param_result(command.TestDevice, gsm_enable_index);
                                            if (command.CmdParamsDic.ContainsKey(0))
                                            {
                                                // A key 0 value of 0 or 1 is compared directly. A
                                                // value above 1 takes the expected state from the
                                                // ERP GSM field ("No" means 0, anything else means
                                                // 1). With no key 0, no value is set.
                                                if (!(command.CmdParamsDic[0] > 1))
                                                {
                                                    // Key 0 of 1 expects the stored GSM flag to be 1 and
                                                    // key 0 of 0 expects 0. The comparison is between
                                                    // the int taken from the device result and the key
                                                    // value, so a device flag of 2 fails against either
                                                    // key.
                                                    command.TestCommandParams[i].TestResult.SetValue(gsm_enable_value == command.CmdParamsDic[0]);
                                                    result = command.TestCommandParams[i].TestResult.GetPass();
                                                    if (result.HasValue && !result.Value)
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Set GSM On Off failed.");
                                                }
                                                else if (GlobalVariables.ERPPartInfo[ERPPart.GSM] == "No")
                                                {
                                                    command.TestCommandParams[i].TestResult.SetValue(gsm_enable_value == 0);
                                                    result = command.TestCommandParams[i].TestResult.GetPass();
                                                    if (result.HasValue && !result.Value)
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Turn off GSM failed.");
                                                }
                                                else
                                                {
                                                    command.TestCommandParams[i].TestResult.SetValue(gsm_enable_value == 1);
                                                    result = command.TestCommandParams[i].TestResult.GetPass();
                                                    if (result.HasValue && !result.Value)
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Turn on GSM failed.");
                                                }
                                            }
                                            break;

                                        case TestingProcedures.Check_ble_name:
                                            // SamplingTimeout is passed to the BLE name check as
                                            // its time limit, so it must be set for this
                                            // procedure; .Value throws on null.
                                            command.TestCommandParams[i].TestResult.SetValue(Manager.RobotBLENameValidation(command.TestCommandParams[i].SamplingTimeout.Value));
                                            result = command.TestCommandParams[i].TestResult.GetPass();
                                            if (result.HasValue && !result.Value)
                                                command.TestCommandParams[i].TestResult.AddFailReason("The BLE name is not as it should be.");
                                            break;

                                        case TestingProcedures.Check_gsm_connection:
                                            // -1 marks "not checked". Without a SIM id the check
                                            // below always falls back to the serial number.
                                            double gsm_connection = -1;
                                            if (!string.IsNullOrEmpty(Current_test.RobotInfo.GSMInfo.SimID))
                                                gsm_connection = GlobalFunctions.CheckGSMconnectionBySIMID(Current_test.RobotInfo.GSMInfo.SimID);
                                            // Only 0 from the SIM-id check is accepted without a
                                            // second check. Any other value is replaced by the
                                            // serial-number check.
                                            if (gsm_connection != 0)
                                                gsm_connection = GlobalFunctions.Check_gsm_connection(Current_test.RobotInfo.RobotSerialNumber);
                                            // The stored number is the last check's code, so a
                                            // SIM-id failure code is never shown once the
                                            // serial-number check has run. Because gsm_connection
                                            // starts at -1, the serial-number check always runs
                                            // when there is no SIM id, and -1 is stored only if
                                            // that check itself returns it.
                                            command.TestCommandParams[i].TestResult.SetValue(gsm_connection);
                                            // Success is compared using the enum member's hash
                                            // code, which for an enum equals its integer value.
                                            result = gsm_connection == GlobalVariables.GsmConnectionErrorType.Success.GetHashCode();
                                            // SetPass follows SetValue, so this comparison sets
                                            // the pass flag after the number is stored.
                                            // result.HasValue is always true here, since it was
                                            // just assigned from a bool.
                                            command.TestCommandParams[i].TestResult.SetPass(result.Value);
                                            if (result.HasValue && !result.Value)
                                                command.TestCommandParams[i].TestResult.AddFailReason("Unable to communicate with the GSM.");
                                            break;

                                        case TestingProcedures.Pair_one_edge_sim:
                                            // A robot without GSM skips this step. The state
                                            // change ends the sampling loop on its next pass.
                                            if (!Current_test.RobotInfo.GSMInfo.HaveGSM)
                                            {
                                                command.Command_state = TestState.Skipped;
                                                break;
                                            }
                                            int imei_index = Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_GSM_IMEI", "");
                                            // The request waits up to 4000 ms. The IMEI is then
                                            // read from the global robot info, not from a return
                                            // value.
                                            if (!Manager.Robot_api.RobotSendEepromStringGet(imei_index, true, 4000))
                                            {
                                                // The three checks run in order and stop at the
                                                // first failure, so the pairing call is made only
                                                // for a robot that answered within 4000 ms, has an
                                                // IMEI of exactly 15 characters and has a serial
                                                // number of at least 11 characters.
                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                                command.TestCommandParams[i].TestResult.AddFailReason("the robot is not responding");
                                            }
                                            else if (GlobalVariables.Robot_info.GSMInfo.IMEI.Length != 15)
                                            {
                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                                command.TestCommandParams[i].TestResult.AddFailReason("Invalid IMEI " + GlobalVariables.Robot_info.GSMInfo.IMEI);
                                            }
                                            else if (GlobalVariables.Robot_info.RobotSerialNumber.Length < 11)
                                            {
                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                                command.TestCommandParams[i].TestResult.AddFailReason("Invalid robot SN " + GlobalVariables.Robot_info.RobotSerialNumber);
                                            }
                                            else
                                            {
                                                // The pairing call takes SessionID plus the IMEI and
                                                // serial number from the global robot info, not from
                                                // Current_test.RobotInfo, so the global object must
                                                // already hold this robot's values.
                                                string one_edge_result = Infra.Global_Functions.Global.JalvemexOneEdgeRobotSIMPair(SessionID, GlobalVariables.Robot_info.GSMInfo.IMEI, GlobalVariables.Robot_info.RobotSerialNumber);
                                                // An empty string from the pairing call means
                                                // success. Any other text is logged as the error.
                                                if (one_edge_result == "")
                                                    command.TestCommandParams[i].TestResult.SetValue(true);
                                                else
                                                {
                                                    Logger.Log.Debug("Update One Edge Fail = " + one_edge_result);
                                                    command.TestCommandParams[i].TestResult.SetValue(false);
                                                    command.TestCommandParams[i].TestResult.AddFailReason("Cant update OneEdge.");
                                                }
                                                one_edge_result = null;
                                            }
                                            break;

                                        case TestingProcedures.Program_ble:
                                            // UseShellExecute must be false for
                                            // RedirectStandardOutput to work. The working
                                            // directory is set to the batch file's folder, so
                                            // relative paths inside the batch file resolve there.
                                            Process ble_process = new Process();
                                            ble_process.StartInfo.RedirectStandardOutput = true;
                                            ble_process.StartInfo.UseShellExecute = false;
                                            ble_process.StartInfo.CreateNoWindow = true;
                                            ble_process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                            ble_process.StartInfo.FileName = DirectoryHelper.ProgramDataPath + "\\RK_BLE\\program_rble.bat";
                                            ble_process.StartInfo.WorkingDirectory = DirectoryHelper.ProgramDataPath + "\\RK_BLE\\";
                                            ble_process.Start();
                                            // ReadToEnd blocks until the batch file closes its
                                            // output. The output must be read before Close.
                                            string ble_output = ble_process.StandardOutput.ReadToEnd();
                                            // Close frees the component's resources; it does not
                                            // kill the process. ReadToEnd above has already waited
                                            // for the output to end, and no exit code is read, so
                                            // only the output text decides the result.
                                            ble_process.Close();
                                            // Success is only the text "SUCCEEDED" in the output.
                                            // The whole output otherwise becomes the fail reason.
                                            if (ble_output.Contains("SUCCEEDED"))
                                                command.TestCommandParams[i].TestResult.SetValue(true);
                                            else
                                            {
                                                command.TestCommandParams[i].TestResult.AddFailReason(ble_output);
                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                            }
                                            ble_process = null;
                                            ble_output = null;
                                            break;

                                        case TestingProcedures.Check_devices_connection:
                                            // Starts as a pass and is cleared by the first device
                                            // that does not respond. The loop stops there, so
                                            // later devices are not checked.
                                            command.TestCommandParams[i].TestResult.SetValue(true);
                                            // Devices are checked in descending order of
                                            // TestDeviceType, so the order follows the enum values
                                            // rather than the order of DeviceList.
                                            foreach (var device in Current_test.DeviceList.OrderByDescending(d => d.TestDeviceType))
                                            {
                                                // The timeout is shared equally and with integer
                                                // division between devices. 10000 ms over 3 devices
                                                // gives 3333 ms each. A null SamplingTimeout gives
                                                // null here, and .Value then throws.
                                                int? device_timeout = command.TestCommandParams[i].SamplingTimeout / Current_test.DeviceList.Count;
                                                // Each check is awaited before the next one starts.
                                                // With the timeout shared out this way, the whole
                                                // step waits at most about one SamplingTimeout even
                                                // when every device uses its full share.
                                                bool device_connected = await Manager.Robotest_connection_test(device, device_timeout.Value);
                                                if (!device_connected)
                                                {
                                                    command.TestCommandParams[i].TestResult.AddFailReason(device.Device_name + " not responding.");
                                                    command.TestCommandParams[i].TestResult.SetValue(false);
                                                    // This break leaves only the foreach; the outer
                                                    // break then ends the procedure with the false value
                                                    // and the reason naming the one device that failed.
                                                    break;
                                                }
                                            }
                                            break;

                                        case TestingProcedures.Read_configuration_parameter:
                                            // Key 0 selects the source and must be present. For
                                            // Eeprom, key 1 is the parameter index. An unknown
                                            // type keeps -1.
                                            var config_param_type = (GlobalVariables.TestingConfigurationParamType)command.CmdParamsDic[0];
                                            long config_value = -1;
                                            switch (config_param_type)
                                            {
                                                case GlobalVariables.TestingConfigurationParamType.Eeprom:
                                                    // Key 1 is read only for the Eeprom type. SignalType
                                                    // finds its own index by name, so it needs no key 1,
                                                    // and any other type reads nothing.
                                                    config_value = Manager.Get_eeprom_param_result(command.TestDevice, command.CmdParamsDic[1]);
                                                    break;
                                                case GlobalVariables.TestingConfigurationParamType.SignalType:
                                                    int signal_type_index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID", "");
                                                    config_value = Manager.Get_eeprom_param_result(command.TestDevice, signal_type_index);
                                                    break;
                                            }
                                            command.TestCommandParams[i].TestResult.SetValue(config_value);
                                            // The value read is kept for a later
                                            // Check_configuration_parameter step that uses the
                                            // same type.
                                            Configuration_parameters.Add(config_param_type, config_value);
                                            break;

                                        case TestingProcedures.Check_configuration_parameter:
                                            // The type comes from key 0, as in the Read step, so
                                            // both steps must use the same key 0 value for the
                                            // saved reading to be found.
                                            var saved_param_type = (GlobalVariables.TestingConfigurationParamType)command.CmdParamsDic[0];
                                            // A type that was never read fails.
                                            if (!Configuration_parameters.ContainsKey(saved_param_type))
                                            {
                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                            }
                                            else
                                            {
                                                switch (saved_param_type)
                                                {
                                                    case GlobalVariables.TestingConfigurationParamType.Eeprom:
                                                        uint saved_eeprom_value;
                                                        // The saved long goes through text into a uint. The
                                                        // -1 default does not parse, so no value is set and
                                                        // the result keeps what it had.
                                                        if (uint.TryParse(Configuration_parameters[saved_param_type].ToString(), out saved_eeprom_value))
                                                        {
                                                            // Here the EEPROM index is read from the first two
                                                            // command bytes, not from CmdParamsDic.
                                                            int eeprom_index = GlobalFunctions.Convert_byte_array_to_ushort_value(command.CommandParametersByte.ToArray(), 0);
                                                            // The current value is cast from long to uint before
                                                            // comparing, the same type the saved value was
                                                            // parsed into. For the Eeprom type, the index used
                                                            // when the value was saved came from key 1, while
                                                            // the index used here comes from the command bytes.
                                                            uint current_eeprom_value = (uint)Manager.Get_eeprom_param_result(command.TestDevice, eeprom_index);
                                                            if (current_eeprom_value == saved_eeprom_value)
                                                                command.TestCommandParams[i].TestResult.SetValue(true);
                                                            else
                                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                                        }
                                                        break;
                                                    // Same rule as the Eeprom type, but the index is
                                                    // found by the signal-type name, as in the Read
                                                    // step, so no command bytes are needed.
                                                    case GlobalVariables.TestingConfigurationParamType.SignalType:
                                                        uint saved_signal_type;
                                                        if (uint.TryParse(Configuration_parameters[saved_param_type].ToString(), out saved_signal_type))
                                                        {
                                                            int signal_index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID", "");
                                                            uint current_signal_type = (uint)Manager.Get_eeprom_param_result(command.TestDevice, signal_index);
                                                            if (current_signal_type == saved_signal_type)
                                                                command.TestCommandParams[i].TestResult.SetValue(true);
                                                            else
                                                                command.TestCommandParams[i].TestResult.SetValue(false);
                                                        }
                                                        break;
                                                    // A stored type other than Eeprom or SignalType
                                                    // fails outright.
                                                    default:
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        break;
                                                }
                                            }
                                            break;

                                        // An unlisted procedure sets nothing, so the parameter
                                        // keeps the result it had before this pass and the check
                                        // after the switch judges that result.
                                        default:
                                            break;
                                    }
                                    break;

                                case CommandFunctions.DeviceMessage:
                                    // Holds the text returned by the Jalvemex calls. An empty string
                                    // means the call succeeded.
                                    string barcode_result = null;
                                    // The TestDevice's type chooses how the sample is read. Robot
                                    // and cPand share one path, the meters and the GSM device use
                                    // the API message id as a number, and one device type reads
                                    // nothing at all.
                                    switch (command.TestDevice.TestDeviceType)
                                    {
                                        case DeviceType.Robot:
                                        case DeviceType.cPand:
                                            // The API message id is turned into a function name,
                                            // and the name selects how the sample is read.
                                            var functionName = Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.TestDeviceType, null);
                                            // The function names are compared exactly, including
                                            // case, so Eeprom_param_set and eeprom_string_set each
                                            // match only that spelling. An unlisted name falls to
                                            // the default, which uses the acknowledgement.
                                            switch (functionName)
                                            {
                                                case "Eeprom_param_set":
                                                    int timeout;
                                                    // The response timeout defaults to 3000 ms when the
                                                    // command has none.
                                                    if (command.ResponseTimeout.HasValue)
                                                        timeout = command.ResponseTimeout.Value;
                                                    else
                                                        timeout = 3000;

                                                    // A set is checked by reading the parameter back and
                                                    // comparing it with the value in key 1.
                                                    if (Manager.Eeprom_param_get(command.TestDevice, command.CmdParamsDic[0], true, timeout))
                                                    {
                                                        // A bool is stored: the parameter read back at the
                                                        // key 0 index must equal the value in key 1.
                                                        command.TestCommandParams[i].TestResult.SetValue(Manager.Get_eeprom_param_result(command.TestDevice, command.CmdParamsDic[0]) == command.CmdParamsDic[1]);
                                                    }
                                                    else
                                                    {
                                                        // A new list replaces earlier reasons, so only this
                                                        // reason is reported.
                                                        command.TestCommandParams[i].TestResult.FailedReason = new List<string>();
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Get EEprom failed.");
                                                    }
                                                    break;
                                                case "drive_motor":
                                                case "Mow_motor":
                                                case "Drive_navigation":
                                                case "Fake_button_press":
                                                case "Sleep":
                                                case "Charge_exit":
                                                case "Menu_place_set":
                                                    // Motion and UI commands need no reading. They pass
                                                    // once they have been sent.
                                                    command.TestCommandParams[i].TestResult.SetValue(true);
                                                    break;
                                                case "eeprom_string_set":

                                                    // timeout2 is a separate name because timeout is
                                                    // already declared in this switch's shared scope; it
                                                    // uses the same 3000 ms default when ResponseTimeout
                                                    // is empty.
                                                    int timeout2;
                                                    if (command.ResponseTimeout.HasValue)
                                                        timeout2 = command.ResponseTimeout.Value;
                                                    else
                                                        timeout2 = 3000;

                                                    // A string set is checked by reading it back by the
                                                    // index in the first command byte. Only an exact
                                                    // match with CommandParameterString passes.
                                                    if (Manager.Eeprom_string_get(command.TestDevice, command.CommandParametersByte[0], true, timeout2))
                                                    {
                                                        var eeprom_string = Manager.Get_eeprom_string_result(command.TestDevice, command.CommandParametersByte[0]);
                                                        if (command.CommandParameterString == eeprom_string)
                                                        {
                                                            // On a match the string itself is stored as the
                                                            // value and SetPass is not called, while both
                                                            // failure paths force the pass flag to false and
                                                            // replace earlier reasons.
                                                            command.TestCommandParams[i].TestResult.SetValue(eeprom_string);
                                                        }
                                                        else
                                                        {
                                                            command.TestCommandParams[i].TestResult.SetPass(false);
                                                            command.TestCommandParams[i].TestResult.FailedReason = new List<string>();
                                                            command.TestCommandParams[i].TestResult.AddFailReason("Set EEprom string failed.");
                                                        }
                                                        eeprom_string = null;
                                                    }
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetPass(false);
                                                        command.TestCommandParams[i].TestResult.FailedReason = new List<string>();
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Get EEprom string failed.");
                                                    }
                                                    break;
                                                case "Robot_configuration":
                                                    // Configuration is read at the parameter's
                                                    // ParamIndex, so one command can check several
                                                    // configuration fields through several parameters.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_robot_configuration_result(command.TestDevice, command.TestCommandParams[i].ParamIndex));
                                                    break;
                                                case "Reset":

                                                    bool waitForResponse = true;
                                                    int responseTimeout = 3000;
                                                    // Key 0 = 0 turns off waiting for the device after a
                                                    // reset. Key 1 sets the wait in milliseconds, 3000
                                                    // by default.
                                                    if (command.CmdParamsDic.ContainsKey(0))
                                                        waitForResponse = command.CmdParamsDic[0] == 0 ? false : true;
                                                    if (command.CmdParamsDic.ContainsKey(1))
                                                        responseTimeout = command.CmdParamsDic[1];

                                                    // With waiting on, the value is whether the device
                                                    // answered within responseTimeout; with waiting off
                                                    // the step stores true at once.
                                                    if (waitForResponse)
                                                        command.TestCommandParams[i].TestResult.SetValue(await Manager.Wait_for_device_response(command.TestDevice, responseTimeout));
                                                    else
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    break;
                                                case "Bit":

                                                    // A new timer is created for each sample. It first
                                                    // fires after 5000 ms and then every 2000 ms.
                                                    BitRequestResponseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(BitRequestResponseTimerHandler), null, 5000, 2000);

                                                    // The timer is assigned before any of these checks,
                                                    // so the BitRequestResponseTimer field is replaced
                                                    // on every BIT sample, including those that fail
                                                    // early below.
                                                    if (command.Bit_results.GSMTypeEnum != GSMType.None)
                                                    {
                                                        //Verify GSM Enabled for Robot Type Cobot
                                                        if (Infra.GlobalVariables.ClientData.Client == ClientType.Cobot && !Current_test.RobotInfo.GSMInfo.HaveGSM)
                                                        {
                                                            // Besides failing, this sets the command to Skipped
                                                            // and raises Bit_test_skipped, a flag held on the
                                                            // class rather than on the command.
                                                            command.TestCommandParams[i].TestResult.SetValue(false);
                                                            command.TestCommandParams[i].TestResult.AddFailReason("GSM is not enabled.");
                                                            command.Command_state = TestState.Skipped;
                                                            Bit_test_skipped = true;
                                                            // This break leaves only the Bit case, so neither
                                                            // the BIT wait nor the SIM reading runs, and no
                                                            // TimeoutException can come from this path.
                                                            break;
                                                        }

                                                        // With a serial number present, GSM BIT data is only
                                                        // accepted when ERP part info exists, marks the part
                                                        // as not refurbished, and has a GSM entry.
                                                        if (Current_test.RobotInfo.RobotSerialNumber != "" && (GlobalVariables.ERPPartInfo == null || GlobalVariables.ERPPartInfo[ERPPart.is_refurbished] != "0" || !GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.GSM)))
                                                        {
                                                            command.TestCommandParams[i].TestResult.SetValue(false);
                                                            command.TestCommandParams[i].TestResult.AddFailReason("Network Connection is Required.");
                                                            // Unlike the case above, the command state is left
                                                            // as it was, so the usual retry rules after the
                                                            // switch apply.
                                                            break;
                                                        }

                                                        // A null SamplingTimeout becomes -1, which makes
                                                        // WaitOne wait with no time limit.
                                                        var bitTimeout = command.TestCommandParams[i].SamplingTimeout ?? (-1);

                                                        // Reset first so that a signal left from an earlier
                                                        // BIT is not taken as this result. The
                                                        // TimeoutException goes to the retry handler below.
                                                        BitTimeoutAutoResetEvent.Reset();
                                                        if (!BitTimeoutAutoResetEvent.WaitOne(bitTimeout))
                                                        {
                                                            throw new TimeoutException();
                                                        }

                                                        // Both ids start empty and each block below appends
                                                        // all of its values or none, so too few BIT output
                                                        // values leave an id empty rather than partly
                                                        // filled.
                                                        string temSIM_IMSI = "";
                                                        string tempSIM_CCID = "";

                                                        // Only the two GSM types handled below fill the ids;
                                                        // any other type leaves both empty, and those empty
                                                        // ids are still stored and published.
                                                        if (command.Bit_results.GSMTypeEnum == GSMType.Quectel)
                                                        {
                                                            // Values are taken by position in
                                                            // OutputParametersList; for this GSM type the IMSI
                                                            // uses positions 5 to 9 and the CCID positions 10 to
                                                            // 13, which is why the counts checked are 10 and 14.
                                                            if (command.Bit_results.OutputParametersList.Count() >= 10)
                                                            {
                                                                // Each value is padded to four digits, for example
                                                                // 12 becomes "0012". Five values give a 20-character
                                                                // id.
                                                                temSIM_IMSI += command.Bit_results.OutputParametersList[5].Value.ToString("0000");
                                                                temSIM_IMSI += command.Bit_results.OutputParametersList[6].Value.ToString("0000");
                                                                temSIM_IMSI += command.Bit_results.OutputParametersList[7].Value.ToString("0000");
                                                                temSIM_IMSI += command.Bit_results.OutputParametersList[8].Value.ToString("0000");
                                                                temSIM_IMSI += command.Bit_results.OutputParametersList[9].Value.ToString("0000");
                                                            }
                                                            // The last CCID value is padded to three digits, so
                                                            // four values give 4+4+4+3 = 15 characters.
                                                            if (command.Bit_results.OutputParametersList.Count() >= 14)
                                                            {
                                                                tempSIM_CCID += command.Bit_results.OutputParametersList[10].Value.ToString("0000");
                                                                tempSIM_CCID += command.Bit_results.OutputParametersList[11].Value.ToString("0000");
                                                                tempSIM_CCID += command.Bit_results.OutputParametersList[12].Value.ToString("0000");
                                                                tempSIM_CCID += command.Bit_results.OutputParametersList[13].Value.ToString("000");
                                                            }
                                                        }
                                                        else if (command.Bit_results.GSMTypeEnum == GSMType.Jalvemex)
                                                        {
                                                            // This robot type with BIT 24 keeps the SIM values
                                                            // at later positions than the other Jalvemex robots.
                                                            if (GlobalVariables.Robot_info.RobotType == RobotType.M2 && command.Bit_results.Bitnumber == 24)
                                                            {
                                                                // "> 20" guarantees that index 20 exists. The same
                                                                // reasoning applies to "> 24" below.
                                                                if (command.Bit_results.OutputParametersList.Count > 20)
                                                                {
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[16].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[17].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[18].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[19].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[20].Value.ToString("0000");
                                                                }
                                                                // A negative value formats with a minus sign (-1
                                                                // gives "-0001"). Any minus sign clears the whole
                                                                // id, so an empty id is stored instead.
                                                                if (temSIM_IMSI.Contains("-"))
                                                                {
                                                                    temSIM_IMSI = "";
                                                                }
                                                                if (command.Bit_results.OutputParametersList.Count() > 24)
                                                                {
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[21].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[22].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[23].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[24].Value.ToString("000");
                                                                }

                                                                // The CCID gets the same minus-sign rule. Only this
                                                                // robot type with BIT 24 applies it; the other GSM
                                                                // paths keep a minus sign in the text.
                                                                if (tempSIM_CCID.Contains("-"))
                                                                {
                                                                    tempSIM_CCID = "";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Other robots of this GSM type read the IMSI from
                                                                // positions 2 to 6 and the CCID from positions 7 to
                                                                // 10; "> 10" guarantees that position 10 exists.
                                                                if (command.Bit_results.OutputParametersList.Count() >= 7)
                                                                {
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[2].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[3].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[4].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[5].Value.ToString("0000");
                                                                    temSIM_IMSI += command.Bit_results.OutputParametersList[6].Value.ToString("0000");
                                                                }
                                                                if (command.Bit_results.OutputParametersList.Count() > 10)
                                                                {
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[7].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[8].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[9].Value.ToString("0000");
                                                                    tempSIM_CCID += command.Bit_results.OutputParametersList[10].Value.ToString("000");
                                                                }
                                                            }
                                                        }

                                                        // An empty id is stored when the BIT gave too few
                                                        // values. The GSM connection check then falls back
                                                        // to the serial number.
                                                        Current_test.RobotInfo.GSMInfo.SimID = temSIM_IMSI;

                                                        // The IMSI text is stored under ERPRobot.SIMID and
                                                        // the CCID text under ERPRobot.Sim_Imsi, and the
                                                        // event then publishes the whole ERP robot info.
                                                        // Once the wait succeeds, no value is set on the
                                                        // result in this branch.
                                                        GlobalVariables.ERPRobotInfo[ERPRobot.SIMID] = temSIM_IMSI;
                                                        GlobalVariables.ERPRobotInfo[ERPRobot.Sim_Imsi] = tempSIM_CCID;
                                                        Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                                        tempSIM_CCID = null;
                                                        temSIM_IMSI = null;
                                                    }
                                                    else
                                                    {
                                                        // A BIT without GSM data only waits for the BIT
                                                        // response, with the same timeout rules.
                                                        var bitTimeout = command.TestCommandParams[i].SamplingTimeout ?? (-1);

                                                        // The wait matches the GSM path, so a BIT with or
                                                        // without GSM data times out the same way. After a
                                                        // successful wait this path sets no value, so the
                                                        // pass flag read after the switch is whatever the
                                                        // result already holds.
                                                        BitTimeoutAutoResetEvent.Reset();
                                                        if (!BitTimeoutAutoResetEvent.WaitOne(bitTimeout))
                                                        {
                                                            throw new TimeoutException();
                                                        }
                                                    }

                                                    break;

                                                case "Telemetry":
                                                    // Any other AnalizeFunction stores the raw current
                                                    // reading; only SubtActionToFirst uses the shared
                                                    // baseline.
                                                    if (command.TestCommandParams[i].AnalizeFunction == ResultAnalizeFunction.SubtActionToFirst)
                                                    {
                                                        // The first reading is taken once and then kept as
                                                        // the baseline. With a first reading of 100 and a
                                                        // current reading of 130, the value is 30.
                                                        if (!first_telemetry.HasValue)
                                                            first_telemetry = Manager.Get_robot_telemetry_by_index(command.TestCommandParams[i].ParamIndex, false, false, 500);

                                                        // The baseline comes from
                                                        // Get_robot_telemetry_by_index with fixed arguments,
                                                        // while the current value comes from
                                                        // Get_telemetry_result for the command's device; the
                                                        // difference between them is logged and stored.
                                                        var telemetry_result = Manager.Get_telemetry_result(command.TestDevice, command.TestCommandParams[i].ParamIndex);
                                                        var res = telemetry_result - first_telemetry.Value;

                                                        // The log line shows the difference, the baseline
                                                        // and the current reading together, and it is the
                                                        // only place the baseline itself is recorded.
                                                        Logger.Log.Info($"Telemetry added = {res}, first meas = {first_telemetry}, Current = {telemetry_result} ");

                                                        command.TestCommandParams[i].TestResult.SetValue(res);
                                                    }
                                                    else
                                                        command.TestCommandParams[i].TestResult.SetValue(Manager.Get_telemetry_result(command.TestDevice, command.TestCommandParams[i].ParamIndex));
                                                    break;
                                                case "special_information":
                                                    if (command.TestCommandParams[i].AnalizeFunction == ResultAnalizeFunction.SubtActionToFirst)
                                                    {
                                                        // Same baseline rule, using special information. The
                                                        // stored value is null when the result is null.
                                                        if (!first_telemetry.HasValue)
                                                            first_telemetry = Manager.Get_special_information_result(command.TestDevice, command.CmdParamsDic[0], command.TestCommandParams[i].ParamIndex);

                                                        // Both the baseline and the current reading use key
                                                        // 0 and ParamIndex, so the difference is taken
                                                        // within the same key 0 group. A first reading of 40
                                                        // and a current one of 55 stores 15.
                                                        command.TestCommandParams[i].TestResult.SetValue(Manager.Get_special_information_result(command.TestDevice, command.CmdParamsDic[0], command.TestCommandParams[i].ParamIndex) - first_telemetry);
                                                    }
                                                    else
                                                        command.TestCommandParams[i].TestResult.SetValue(Manager.Get_special_information_result(command.TestDevice, command.CmdParamsDic[0], command.TestCommandParams[i].ParamIndex));
                                                    break;
                                                case "Miscellaneous":

                                                    // The miscellaneous result is stored as an int here,
                                                    // unlike the Datalogic path below, which stores the
                                                    // same call's result without a cast.
                                                    command.TestCommandParams[i].TestResult.SetValue((int)Manager.Get_miscellaneous_result(command.TestDevice, command.ApimessageType, command.TestCommandParams[i].ParamIndex));
                                                    break;
                                                case "A2d":
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_A2d_result(command.TestDevice, command.TestCommandParams[i].ParamIndex));
                                                    break;
                                                case "Eeprom_param_get":
                                                    // Both EEPROM get functions take the index from key
                                                    // 0, not from ParamIndex, so ParamIndex has no
                                                    // effect for them.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_eeprom_param_result(command.TestDevice, command.CmdParamsDic[0]));
                                                    break;
                                                case "Eeprom_string_get":
                                                    var str = Manager.Get_eeprom_string_result(command.TestDevice, command.CmdParamsDic[0]);
                                                    // The string is stored as the value whatever the
                                                    // index; the two serial-number indexes are looked up
                                                    // by name on every sample before comparing.
                                                    command.TestCommandParams[i].TestResult.SetValue(str);
                                                    // Reading the mainboard or robot serial number index
                                                    // also updates ERP and robot info and publishes
                                                    // them. Other indexes only set the value.
                                                    if (Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER", "") == command.CmdParamsDic[0])
                                                    {
                                                        GlobalVariables.ERPRobotInfo[ERPRobot.MainboardSN] = str;
                                                        Current_test.RobotInfo.MainboardSerialNumber = str;
                                                        Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                                    }
                                                    else if (Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER", "") == command.CmdParamsDic[0])
                                                    {
                                                        GlobalVariables.ERPRobotInfo[ERPRobot.Robot] = str;
                                                        // This also updates
                                                        // Current_test.RobotInfo.RobotSerialNumber, which
                                                        // the GSM connection check and the BIT network
                                                        // condition read later.
                                                        Current_test.RobotInfo.RobotSerialNumber = str;
                                                        Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);
                                                    }
                                                    break;
                                                case "Eeprom_param_get_default":
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_default_eeprom_param_result(command.TestDevice, command.CmdParamsDic[0]));
                                                    break;
                                                case "Automatic_operation":
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_automatic_operation_result(command.TestDevice, command.TestCommandParams[i].ParamIndex));
                                                    // The pass flag is read twice and cast to bool only
                                                    // after the null check, so a null pass flag keeps
                                                    // any earlier fail reasons while a false one
                                                    // replaces them with one reason.
                                                    if (command.TestCommandParams[i].TestResult.GetPass() != null && !(bool)command.TestCommandParams[i].TestResult.GetPass())
                                                    {
                                                        command.TestCommandParams[i].TestResult.FailedReason = new List<string>();
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Automatic operation failed.");
                                                    }
                                                    break;
                                                case "Factory_default":
                                                    // SamplingTimeout must be set here as well.
                                                    command.TestCommandParams[i].TestResult.SetValue(await Manager.Wait_for_device_response(command.TestDevice, command.TestCommandParams[i].SamplingTimeout.Value));
                                                    if (command.TestCommandParams[i].TestResult.GetPass() != null && !(bool)command.TestCommandParams[i].TestResult.GetPass())
                                                    {
                                                        command.TestCommandParams[i].TestResult.FailedReason = new List<string>();
                                                        command.TestCommandParams[i].TestResult.AddFailReason("Factory default failed.");
                                                    }
                                                    // Writes the value currently returned for the debug
                                                    // bitmap parameter back to the device, waiting up to
                                                    // 1000 ms. The result of the write is not checked.
                                                    if (Infra.Information.MachineInfo.RestoreDebugsAfterFactoryDefault)
                                                    {
                                                        var debugs = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP", "");
                                                        var debugsValue = Manager.Get_eeprom_param_result(command.TestDevice, debugs);
                                                        Manager.Eeprom_param_set(command.TestDevice, debugs, (uint)debugsValue, true, 1000);
                                                    }
                                                    break;
                                                default:
                                                    // Other functions pass or fail on whether an
                                                    // acknowledgement was received.
                                                    command.TestCommandParams[i].TestResult.SetValue(command.AckRecived);
                                                    break;
                                            }
                                            functionName = null;
                                            break;
                                        case DeviceType.Ate:
                                            // The ATE device uses the same name lookup with its
                                            // own device type; only Bit is handled, and every
                                            // other function stores true without reading anything.
                                            var functionHadle = Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.TestDeviceType, null);
                                            switch (functionHadle)
                                            {
                                                case "Bit":
                                                    var modbusBitTimeout = command.TestCommandParams[i].SamplingTimeout ?? (-1);

                                                    BitTimeoutAutoResetEvent.Reset();
                                                    // Same wait as the robot BIT. A timeout goes to the
                                                    // retry handler.
                                                    if (!BitTimeoutAutoResetEvent.WaitOne(modbusBitTimeout))
                                                    {
                                                        throw new TimeoutException();
                                                    }

                                                    // Every BIT error message is added, so all of them
                                                    // appear in the fail reasons.
                                                    command.TestCommandParams[i].TestResult.SetValue(command.Bit_results.TestPassed);
                                                    if (!command.Bit_results.TestPassed)
                                                    {
                                                        foreach (var bitErr in command.Bit_results.GetErrorMessages())
                                                        {
                                                            command.TestCommandParams[i].TestResult.AddFailReason(bitErr);
                                                        }
                                                    }

                                                    break;
                                                default:
                                                    command.TestCommandParams[i].TestResult.SetValue(true);
                                                    break;
                                            }
                                            functionHadle = null;
                                            break;
                                        case DeviceType.Datalogic:

                                            var functionGetBarcode = Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.TestDeviceType, null);
                                            // Only "Miscellaneous" sets a value. Other functions
                                            // leave the result unchanged.
                                            switch (functionGetBarcode)
                                            {
                                                case "Miscellaneous":
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Get_miscellaneous_result(command.TestDevice, command.ApimessageType, command.TestCommandParams[i].ParamIndex));
                                                    break;
                                            }
                                            functionGetBarcode = null;
                                            break;
                                        case DeviceType.MultimeterU1232A:
                                            // For this meter the API message id is used directly
                                            // as a number, with no name lookup, and only id 1
                                            // reads a measurement; any other id stores false.
                                            var functionMultimeter = command.ApimessageId;
                                            switch (functionMultimeter)
                                            {
                                                //Reads and returns the measured value
                                                case 1:
                                                    // ResponseTimeout is passed as it is, so a command
                                                    // without one passes null to the reading call.
                                                    var multimeterMeasurement = Manager.MultimeterReadValues(command.TestDevice, true, command.ResponseTimeout);
                                                    command.TestCommandParams[i].TestResult.SetValue(multimeterMeasurement);
                                                    break;

                                                default:
                                                    command.TestCommandParams[i].TestResult.SetValue(false);
                                                    break;
                                            }
                                            break;
                                        case DeviceType.Mulitimeter:
                                            // Ids 1 to 3 read amperes scaled to milliamperes,
                                            // milliamperes scaled by 10, and raw milliamperes. The
                                            // second meter below uses the same ids on
                                            // Multimeter_api_2.
                                            var functionCurrentMeter = command.ApimessageId;
                                            switch (functionCurrentMeter)
                                            {
                                                case 1:
                                                    // Amperes multiplied by 1000 give milliamperes, so
                                                    // 0.25 A is stored as 250.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api.Measurement_get_ampere() * 1000d);
                                                    break;
                                                case 2:
                                                    // The milliampere reading is multiplied by 10. For
                                                    // example, 3.2 gives 32.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api.Measurement_get_mAmpere() * 10d);
                                                    break;
                                                case 3:
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api.Measurement_get_mAmpere());
                                                    // Any other id leaves the result unchanged.
                                                    break;
                                            }
                                            break;
                                        case DeviceType.Mulitimeter2:
                                            var functionCurrentMeter2 = command.ApimessageId;
                                            switch (functionCurrentMeter2)
                                            {
                                                case 1:
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api_2.Measurement_get_ampere() * 1000d);
                                                    break;
                                                case 2:
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api_2.Measurement_get_mAmpere() * 10d);
                                                    break;
                                                case 3:
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Multimeter_api_2.Measurement_get_mAmpere());
                                                    break;
                                            }
                                            break;
                                        case DeviceType.GsmJalvemex:
                                            // Ids here are values of the GSM device's API enum
                                            // cast to int. Most calls return text, and any
                                            // non-empty text becomes the fail reason word for
                                            // word.
                                            var functionJalvemex = command.ApimessageId;
                                            // barcode_result is reset to empty before any call, so
                                            // an id with no case below sets no value and leaves
                                            // the result as it was.
                                            barcode_result = "";

                                            switch (functionJalvemex)
                                            {
                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_GPS_CONFIGURATION:

                                                    barcode_result = Manager.Gsm_jalvemex_api.GPSConfiguration();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_EU_CONFIGURATION:
                                                    barcode_result = Manager.Gsm_jalvemex_api.GSmEUConfiguration();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_EU_US_REGISTRATION:

                                                    barcode_result = Manager.Gsm_jalvemex_api.GSmEuUsRegistration();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_FILE_UPLOAD:

                                                    barcode_result = Manager.Gsm_jalvemex_api.upload_xml_to_gsm();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_SIM_ID:

                                                    // The SIM id and IMEI calls store whatever they
                                                    // return as the value; no fail reason is added here.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Gsm_jalvemex_api.GsmGetSimID());

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_BOARD_IMEI:
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Gsm_jalvemex_api.GsmGetImei());
                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_CHECK_VERSION:

                                                    barcode_result = Manager.Gsm_jalvemex_api.GsmGetVersion();

                                                    // Unlike the other Jalvemex calls, a non-empty version
                                                    // string passes here. An empty string fails with an
                                                    // empty reason.
                                                    if (barcode_result != "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        // An empty version fails with that empty text as its
                                                        // reason, so the fail list gains a blank entry.
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_US_CONFIGURATION:

                                                    barcode_result = Manager.Gsm_jalvemex_api.GSmUSConfiguration();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }
                                                    break;
                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_EU_US_CONFIGURATION_BY_PERFIX:

                                                    barcode_result = Manager.Gsm_jalvemex_api.GSmEuUsConfigurationByPerfix();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;
                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_CHECK_MEX_RETRIES_RANGE:

                                                    barcode_result = Manager.Gsm_jalvemex_api.CheckMaxRetryRange();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;

                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_FINISH_GSM_CONFIGURATION:

                                                    barcode_result = Manager.Gsm_jalvemex_api.FinishGSmConfiguration();

                                                    if (barcode_result == "")
                                                        command.TestCommandParams[i].TestResult.SetValue(true);
                                                    else
                                                    {
                                                        command.TestCommandParams[i].TestResult.SetValue(false);
                                                        command.TestCommandParams[i].TestResult.AddFailReason(barcode_result);
                                                    }

                                                    break;
                                                case (int)Infra.Commands.GSMJalvemexApiId.API_DEVICE_JALVEMEX_CHECK_SINGNAL_STRENGHT:
                                                    // Signal strength is read at the index held in
                                                    // ApimessageType and stored as the value, with no
                                                    // pass or fail decided here.
                                                    command.TestCommandParams[i].TestResult.SetValue(Manager.Gsm_jalvemex_api.get_satellite_rssi_by_index(command.ApimessageType));
                                                    break;

                                            }
                                            barcode_result = null;

                                            break;
                                        // This device type stores nothing, so the parameter keeps
                                        // its previous result.
                                        case DeviceType.Odrive:
                                            break;
                                        case DeviceType.Cobot:
                                            // The API message id is cast to the cobot API's own id
                                            // enum. Only the four listed ids wait for a program to
                                            // finish; any other id passes without waiting.
                                            var apiName = (CobotAPI.ApiMessageId)command.ApimessageId;

                                            switch (apiName)
                                            {
                                                case CobotAPI.ApiMessageId.ResetAlarms:
                                                case CobotAPI.ApiMessageId.PerformProgram:
                                                case CobotAPI.ApiMessageId.OverrideSpeed:
                                                case CobotAPI.ApiMessageId.ExecuteProgram:
                                                    // Waits for the program to end. Only OperationFinished
                                                    // counts as success.
                                                    cobotOperationState = await Manager.Cobot_api.ProgramFinshed(command.TestCommandParams[i].SamplingTimeout.Value);
                                                    // cobotOperationState is assigned without a local
                                                    // declaration, so the last state is kept on the
                                                    // class after this step.
                                                    var success = cobotOperationState == CobotOperationState.OperationFinished;
                                                    command.TestCommandParams[i].TestResult.SetValue(success);
                                                    if (!success)
                                                    {
                                                        // The fail reason is the Description attribute of
                                                        // the state, or an empty string when there is none.
                                                        var enumType = typeof(CobotOperationState);
                                                        var memInfo = enumType.GetMember(cobotOperationState.ToString());
                                                        var enumMember = memInfo.FirstOrDefault(m => m.DeclaringType == enumType);
                                                        var enumValAttributes = enumMember.GetCustomAttributes(typeof(DescriptionAttribute), false);
                                                        var enumDescription = enumValAttributes.Count() > 0 ? ((DescriptionAttribute)enumValAttributes[0]).Description : "";

                                                        command.TestCommandParams[i].TestResult.AddFailReason(enumDescription);
                                                    }
                                                    // Alarms are reset after every one of these
                                                    // operations, whether it passed or failed.
                                                    Manager.Cobot_api.ResetAlarm();
                                                    break;
                                                default:
                                                    command.TestCommandParams[i].TestResult.SetValue(true);
                                                    break;
                                            }


                                            break;
                                        default:
                                            break;
                                    }
                                    break;

                                // Any other CommandFunction stores nothing, so the check after the
                                // switch judges the result left from an earlier pass.
                                default:
                                    break;
                            }

                            //check if result pass
                            result = command.TestCommandParams[i].TestResult.GetPass();
                            // A null pass flag counts as a failure.
                            if (result == null || (bool)!result)
                            {
                                // Any failure resets the valid-result time, so SamplingTime must
                                // then pass again from the next passing sample.
                                SamplingValidResultStopWatch.Restart();
                                SamplingValidResultStopWatch.Stop();
                                // ErrorType is copied from the failing result on every failure, so
                                // the command holds the error of its last failed sample.
                                command.ErrorType = command.TestCommandParams[i].TestResult.ErrorType;
                                // A BIT retries until MaxRetry attempts have been used, unless the
                                // command was cancelled, stopped, aborted, has an error or its
                                // device disconnected.
                                if (command.IsBIT)
                                {
                                    // The count is raised before the limit test, so MaxRetry 3
                                    // gives retries after the first and second failures and stops
                                    // after the third, three samples in all.
                                    command.TestCommandParams[i].Retry_count++;
                                    if (command.Command_state != TestState.Canceled &&
                                        command.Command_state != TestState.Aborted &&
                                        command.Command_state != TestState.Stopped &&
                                        command.Command_state != TestState.Error &&
                                        command.Command_state != TestState.DeviceDisconnected &&
                                        command.TestCommandParams[i].MaxRetry > command.TestCommandParams[i].Retry_count)
                                    {
                                        // A BIT retry neither sets Command_state back to Testing
                                        // nor restarts SamplingTimeStopwatch, unlike the other
                                        // retry branches.
                                        retry_command = true;
                                    }
                                }
                                else if (result != null && command.TestCommandParams[i].TestResult.GetValueType() == typeof(double) && SamplingTimeStopwatch.ElapsedMilliseconds < command.TestCommandParams[i].SamplingTimeout)
                                {
                                    // A failing double result is sampled again freely while the
                                    // stopwatch is under SamplingTimeout, without using a retry.
                                    // With SamplingTimeout 5000, a failure at 3200 ms is resampled
                                    // freely and one at 5100 ms goes to the counted retry below; a
                                    // null SamplingTimeout makes the comparison false.
                                    retry_command = true;
                                    command.Command_state = TestState.Testing;

                                }
                                else if (command.TestCommandParams[i].MaxRetry > command.TestCommandParams[i].Retry_count)
                                {
                                    // A counted retry starts a new sampling period.
                                    if (!IsInternalCommand)
                                        SamplingTimeStopwatch.Restart();

                                    retry_command = true;
                                    command.Command_state = TestState.Testing;
                                    // Here the count is raised after the limit test, so MaxRetry 2
                                    // gives two counted retries: 2 > 0 and 2 > 1 retry, then 2 > 2
                                    // stops.
                                    command.TestCommandParams[i].Retry_count++;

                                    if (!string.IsNullOrEmpty(command.RetryMessage))
                                    {
                                        // With a retry message, the user can decline the retry.
                                        bool user_inputs_result2 = await OpenInteraction(InteractionTypeEnum.Retry, InteractionTypeEnum.Skip, command.RetryMessage, command.FailImagePath, true, null);
                                        if (!user_inputs_result2)
                                        {
                                            // Stopping the stopwatch here fixes the elapsed time
                                            // that the final event after the loop reports.
                                            SamplingTimeStopwatch.Stop();
                                            retry_command = false;
                                            // A declined retry is not counted and ends sampling
                                            // with the failure kept.
                                            command.TestCommandParams[i].Retry_count--;
                                            command.Current_param.TestResult.AddFailReason("The retry was canceled by the user.");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A passing sample clears fail reasons left from earlier attempts.
                                Current_test.ClearFailReason();
                                // Start resumes from the stored elapsed time, which is zero after
                                // any failure and keeps growing over consecutive passing samples,
                                // including the SamplingDelay waits between them.
                                SamplingValidResultStopWatch.Start();
                                // A pass is final only after it has kept passing for SamplingTime
                                // ms. Before that the sample is taken again.
                                if (command.TestCommandParams[i].SamplingTime > SamplingValidResultStopWatch.ElapsedMilliseconds)
                                {
                                    // With SamplingTime 3000 and SamplingDelay 1000, the first
                                    // pass starts the stopwatch near 0 and later passes see about
                                    // 1000, 2000 and then 3000 ms, where the loop ends. A
                                    // SamplingTime of 0 ends on the first pass. Each resample also
                                    // resends the command, since it goes through retry_command.
                                    retry_command = true;
                                    command.Command_state = TestState.Testing;
                                }
                            }
                        }
                        catch (TimeoutException E)
                        {
                            Logger.Log.Info("Sampling timeout event");
                            // A timeout retries and uses one retry count. With no retries
                            // left, the parameter is marked Timeout and the method returns.
                            if (command.TestCommandParams[i].MaxRetry > command.TestCommandParams[i].Retry_count)
                            {
                                // A timeout retry does not restart SamplingTimeStopwatch, so the
                                // countdown continues from the time already spent on this
                                // parameter.
                                retry_command = true;
                                command.Command_state = TestState.Testing;
                                command.TestCommandParams[i].Retry_count++;
                            }
                            else
                            {
                                // Result_state is set through Current_param, which is this
                                // parameter. After TestTimeout the method returns, so the
                                // remaining parameters of the command are not sampled.
                                command.Current_param.Result_state = TestState.Timeout;
                                TestTimeout();
                                return;
                            }
                        }

                        // Checked again after sampling, so a cancel made during a long device call
                        // is acted on before any retry.
                        if (Cancellation_token.IsCancellationRequested)
                        {
                            Logger.Log.Info("Test Canceled, Command Sampling");
                            CancellationTokenSource.Cancel();
                            return;
                        }
                        result = null;

                        // Stops sampling this parameter once no branch has asked for a retry.
                        if (!retry_command)
                        {
                            // This break leaves only the while loop; the code after it closes this
                            // parameter's timer, stopwatches and countdown before the for loop
                            // moves on.
                            break;
                        }
                    }
                    // The timeout timer is turned off only for non-internal commands, which
                    // matches the case where it was turned on for SamplingTimeout.
                    if (!IsInternalCommand)
                        SamplingTimeoutTimer.Enabled = false;

                    if (!IsInternalCommand)
                    {
                        // For non-internal commands these Stop calls fix the elapsed time, so the
                        // final event below reports how long this parameter was sampled.
                        SamplingValidResultStopWatch.Stop();
                        SamplingTimeStopwatch.Stop();
                    }

                    // Publishes the final timeout event (second flag true) with the elapsed time,
                    // using the same choice of timeout as when sampling started.
                    if (Current_test.Current_command.IsBIT && Current_test.Current_command.Bit_results.BITInputTimeout != 0)
                    {
                        // The first argument is false here, whereas every countdown event during
                        // sampling passes true.
                        EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(false, true, Current_test.Current_command.Bit_results.BITInputTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                    }
                    else if (command.TestCommandParams[i].SamplingTimeout != null && !IsInternalCommand)
                    {
                        // A parameter with neither a BIT input timeout nor its own SamplingTimeout
                        // publishes no final event, and an internal command only publishes the BIT
                        // form.
                        EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(false, true, (double)command.TestCommandParams[i].SamplingTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                    }
                }
            }
        }
    }
}
