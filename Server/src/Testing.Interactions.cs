/*
 * Handles the user-facing side of a running test and its built-in tests (BIT). One routine builds
 * a statistics record from the current test, the session and the robot, and stores it. A chain of
 * OpenInteraction overloads turns a TestCommand into a single dialog call, and
 * UserInteractionResponse is the callback for dialog buttons. BitMessageRecived reacts to BIT
 * progress messages by running cobot commands, running internal commands or showing dialogs.
 * BitTestEnd builds the final BIT result and its error group, publishes it and releases
 * BitTimeoutAutoResetEvent. The methods share state through Current_test, MessageInteraction and
 * CobotCommandState.
 */
using AutoMapper;
using Infra.AppStatistics;
using Infra.DatabaseObjects;
using Infra.Information;
using Infra.Interfaces;
using Infra.Testing;
using Infra.UserInteractions;
using Newtonsoft.Json;
using Prism.Events;
using Server.Scheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Threading;
using Infra;
using Infra.Events;
using Infra.General_Classes;
using static Server.GlobalVariables;

namespace Server
{
    public partial class Testing
    {
        /// <summary>
        /// Fills one TestProcessDetail from Current_test, the connected session and, when the test
        /// has a robot device, Robot_info. It then inserts the record into the "TestProcessDetail"
        /// collection. Returns true only when the insert reports success; any exception is logged
        /// as fatal and gives false.
        /// </summary>
        private static bool UploadTestAppStatistic()
        {
            bool success = false;
            try
            {
                TestProcessDetail testAppStatistics = new TestProcessDetail();
                testAppStatistics.AppStatisticsData.Pass = Current_test.Test_state == Infra.TestState.Passed;
                // Client and Project are stored as their GetHashCode integers, not as their text.
                testAppStatistics.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                testAppStatistics.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
                testAppStatistics.AppStatisticsData.AppVersion = Infra.GlobalVariables.ClientData.Version.MinorRevision;
                // When the text is not an integer, TryParse writes 0 into DealerID; the same
                // applies to UserID on the next line.
                Int32.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out testAppStatistics.AppStatisticsData.DealerID);
                Int32.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.UserId, out testAppStatistics.AppStatisticsData.UserID);
                testAppStatistics.AppStatisticsData.Region = Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion;
                // Without user info, UserName keeps whatever value the new record started with.
                if (Manager.UserInfo != null)
                    testAppStatistics.AppStatisticsData.UserName = Manager.UserInfo.Email;
                // The user type is stored as its hash code, in the same way as client and project.
                testAppStatistics.AppStatisticsData.UserType = Manager.GetUserType().GetHashCode();

                //If the test uses a robot device.
                if (Current_test.DeviceList.ToList().Find(d => d.DeviceType == DeviceType.Robot) != null)
                {
                    //Robot type
                    testAppStatistics.AppStatisticsData.RobotType = GlobalVariables.Robot_info.RobotType.GetHashCode();
                    //Connection type
                    testAppStatistics.AppStatisticsData.ConnectionType = Manager.Robot_api.Communication_device.ConnectionType.GetHashCode();
                    //Robot SW revision
                    testAppStatistics.AppStatisticsData.RobotSWVersion = GlobalVariables.Robot_info.Software_test_id;
                    //Battery Voltage
                    testAppStatistics.AppStatisticsData.BatteryVoltage = GlobalVariables.Robot_info.Battery_voltage;
                    //Robot Serial Number
                    testAppStatistics.AppStatisticsData.RobotSerialNumber = GlobalVariables.Robot_info.RobotSerialNumber;
                }
                //Else, the test has no robot device, set its DB values to defaults.
                else
                {
                    //Robot type
                    testAppStatistics.AppStatisticsData.RobotType = 0;
                    //Connection type
                    testAppStatistics.AppStatisticsData.ConnectionType = 0;
                    //Robot SW revision
                    testAppStatistics.AppStatisticsData.RobotSWVersion = 0;
                    //Battery Voltage
                    testAppStatistics.AppStatisticsData.BatteryVoltage = 0;
                    //Robot Serial Number
                    testAppStatistics.AppStatisticsData.RobotSerialNumber = "";
                }

                // Uses local time, with a colon rather than a dot before the milliseconds.
                testAppStatistics.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                testAppStatistics.TestName = Current_test.Name;
                testAppStatistics.TestID = Current_test.TestId;
                // At most one of the pass, timeout, stopped and canceled flags can be true,
                // because each one compares the same Test_state.
                testAppStatistics.TimeoutReached = Current_test.Test_state == Infra.TestState.TIMEOUT;
                testAppStatistics.TestStopped = Current_test.Test_state == Infra.TestState.STOPPED;
                testAppStatistics.TestCanceled = Current_test.Test_state == Infra.TestState.CANCELED;
                // Built for every test, passed or not; an empty message with error code X gives "
                // [X]".
                testAppStatistics.FailedReason = Current_test.TestErrorMessage + " [" + Current_test.RecivedErrorCode +"]";

                // The upload scheduler is started only after a successful insert, so a failed
                // insert does not trigger an upload run.
                success = DatabaseAccessors.StatisticsDocumentDataBaseAPI.InsertDocument<TestProcessDetail>("TestProcessDetail", testAppStatistics);
                if (success)
                    SchedulerManager.Start("UploadStatisticsScheduler", 0);
            }
            catch (Exception Ex)
            {
                Logger.Log.Fatal("Test Process Detail not uploaded - " + Ex.Message);
                success = false;
            }
            return success;
        }


        /// <summary>
        /// A command with any OK button is treated as blocking, so the caller waits for the answer;
        /// a command without one just shows its message.
        /// </summary>
        public static async Task<bool> OpenInteraction(TestCommand command)
        {

            bool isBlocking = command.OkButton != Infra.Dialog.DialogsUserButton.None;

            return await OpenInteraction(command, isBlocking);
        }

        public static async Task<bool> OpenInteraction(TestCommand command, bool isBlocking)
        {
            // Uses the command's own message and image.
            return await OpenInteraction(command, command.UserMessage, command.ImagePath, isBlocking);
        }

        /// <summary>
        /// Converts the command's dialog button values to interaction values and passes on the
        /// command's ResponseTimeout.
        /// </summary>
        public static async Task<bool> OpenInteraction(TestCommand command, string message, string imagePath, bool isBlocking)
        {
            var okButton = command.OkButton.ConvertDialogToInteraction();
            var cancelButton = command.CancelButton.ConvertDialogToInteraction();
            return await OpenInteraction(okButton, cancelButton, message, imagePath, isBlocking, command.ResponseTimeout);
        }

        /// <summary>
        /// Core of the overloads; it returns true at once, with no dialog, when there is neither a
        /// message nor an image. Each call replaces the shared MessageInteraction.
        /// </summary>
        public static async Task<bool> OpenInteraction(InteractionTypeEnum okButton, InteractionTypeEnum cancelButton, string message, string imagePath, bool isBlocking, int? timeout)
        {
            if (String.IsNullOrEmpty(message) && String.IsNullOrEmpty(imagePath))
                return true;

            MessageInteraction = new MessageInteraction(TESTING_MESSAGE_HEADER, message, imagePath) { TimeOut = timeout };

            // The buttons are combined with bitwise OR, so InteractionTypeEnum is used as flags; a
            // None button adds nothing.
            var interactionType = okButton | cancelButton;

            // UserInteractionResponse is passed as the button callback, so Cancel still stops the
            // test and Ok still fakes a robot button press, whatever this method returns.
            var response = await UserIntrcationService.OpenMessageDialog(isBlocking, MessageInteraction, interactionType, UserInteractionResponse);

            // A non-blocking dialog always counts as success, whatever the response.
            if (!isBlocking)
                return true;

            // A timeout reaches the caller as a TimeoutException, not as false.
            if (response == InteractionTypeEnum.TimeOut)
                //Testing TimeOut Exception
                throw new TimeoutException();
            else if (okButton != InteractionTypeEnum.None)
            {
                // When an OK button exists, only that exact button gives true; Cancel or any other
                // response gives false and does not cancel the token.
                if (response == okButton)
                    return true;
                else
                    return false;
            }
            else if (cancelButton != InteractionTypeEnum.None && response == cancelButton)
            {
                //Canceled by User
                CancellationTokenSource.Cancel();
                // Reached only when there is no OK button and the user pressed the cancel button;
                // the shared CancellationTokenSource was cancelled just before, so work watching
                // it stops.
                return false;
            }

            // Any other response, for example with no buttons at all, counts as success.
            return true;
        }

        /// <summary>
        /// Shows a dialog with a text field and no timeout, and returns the typed Input whichever
        /// button closed it.
        /// </summary>
        public static async Task<string> OpenInputInteraction(TestCommand command, bool isBlocking)
        {
            var okButton = command.OkButton.ConvertDialogToInteraction();
            var cancelButton = command.CancelButton.ConvertDialogToInteraction();
            MessageInteraction = new MessageInteraction(TESTING_MESSAGE_HEADER, command.UserMessage, command.ImagePath);
            var response = await UserIntrcationService.OpenMessageWithInputDialog(MessageInteraction, okButton | cancelButton);
            return response.Input;

        }



        public static async Task CloseInteraction()
        {
            // Closes whichever dialog the interaction service has open, including one opened
            // non-blocking.
            await UserIntrcationService.CloseInteraction();

        }

        /// <summary>
        /// Button callback for dialogs: Cancel stops the test, and Ok sends a fake OK press to the
        /// robot. Other responses, such as a timeout, do nothing here.
        /// </summary>
        public static void UserInteractionResponse(InteractionTypeEnum response)
        {

            //Cancel button clicked
            if (response == InteractionTypeEnum.Cancel)
            {
                TestStoped();
            }

            if (response == InteractionTypeEnum.Ok)
            {
                //Testing emulation of OK_Button press.
                Manager.Robot_fake_button_press((byte)Manager.Get_index_of_enum_value("FakeButtonPressType", "button_ok"));
            }


        }



        public static void BitTestAlreadyActive(BIT bitResult)
        {

        }

        /// <summary>
        /// Being async void, it returns to the caller at its first await, and the caller cannot
        /// await it or catch its exceptions.
        /// </summary>
        public static async void BitMessageRecived(BIT bitResult)
        {
            // A MessageID of 65535 or 65534 only closes the dialog. It returns before
            // LastMessageID and LastState are updated at the end.
            if (bitResult.MessageID == UInt16.MaxValue || bitResult.MessageID == UInt16.MaxValue - 1)
            {
                await CloseInteraction();
                return;
            }
            // Repeats are ignored: with LastState BIT_WAIT and LastMessageID 5, a new MessageID 5
            // gives false, and only the Last fields are updated.
            bool messageChanged = bitResult.LastState != (int)TestState.BIT_WAIT ||
                bitResult.LastMessageID != bitResult.MessageID;

            // Null when no cobot command is mapped to this message ID.
            BITCobotCommand cobotCommand = bitResult.CobotCommandList.Find(a => a.BITMessageID == bitResult.MessageID);

            // The cobot path takes precedence over any user message for the same ID, but only when
            // the machine has a cobot and it is enabled.
            if (messageChanged && MachineInfo.HaveCobot && MachineInfo.CobotEnabled && cobotCommand != null)
            {
                Logger.Log.InfoFormat("Rk Bit : {0}, BIT Message ID {1} , Cobot Command {2}", bitResult.TestName, cobotCommand.BITMessageID, cobotCommand.CobotCommandID);

                //Try to run commnad based on cobot command retries.
                for (int attempt = 0; attempt <= cobotCommand.CobotCommand.Retry; attempt++)
                {
                    // The loop makes Retry + 1 attempts; Retry 2 allows attempts 0, 1 and 2. Each
                    // result is kept in the shared CobotCommandState.
                    CobotCommandState = await RunBITCobotCommand(cobotCommand);
                    if (CobotCommandState == TestState.PASS)
                    {
                        // On success, an optional fake OK press advances the BIT. The wait after
                        // it uses Delay in milliseconds before the loop ends.
                        if (cobotCommand.CobotCommand.SendOkButton)
                            UserInteractionResponse(InteractionTypeEnum.Ok);

                        Logger.Log.InfoFormat("Cobot Command Performed - CobotCommand: {0}, retries {1}", cobotCommand.CobotCommandID, attempt);

                        await Task.Delay(cobotCommand.CobotCommand.Delay);

                        break;
                    }

                    // Each failed attempt adds a log entry and a "Cobot failure." error to the
                    // current command's Bit_results, not to bitResult. Three failures therefore
                    // add three errors.
                    Manager.AppStatisticProcessLog.Add($"BIT {Current_test.Current_command.Bit_results.TestName} Failed due to Cobot failure.");
                    Current_test.Current_command.Bit_results.RecivedErrors.Add(new IDMessage(0, "Cobot failure."));

                    Logger.Log.InfoFormat("Cobot Command failed - CobotCommand: {0}, retries {1}", cobotCommand.CobotCommandID, attempt);
                }
            }
            else if (messageChanged)
            {
                // An entry in the current command's InternalBitCommandList takes precedence over
                // the BIT's own UserMessageList for the same message ID.
                BITUserMessage bitMessage;
                if (Current_test.Current_command.InternalBitCommandList != null && (Current_test.Current_command.InternalBitCommandList.Find(bum => bum.Message_id == bitResult.MessageID)) != null)

                {
                    bitMessage = Current_test.Current_command.InternalBitCommandList.Find(bum => bum.Message_id == bitResult.MessageID);
                }
                else
                {
                    bitMessage = bitResult.UserMessageList.Find(message => message.Message_id == bitResult.MessageID);
                }
                if (bitMessage != null)
                {
                    // LastInternalCommandID is set before the lookup, so each distinct internal
                    // command ID is tried once, even when no command matches it.
                    if (bitMessage.InternalCommandID != 0 && bitMessage.InternalCommandID != bitMessage.LastInternalCommandID)
                    {
                        bitMessage.LastInternalCommandID = bitMessage.InternalCommandID;
                        // Find returns null when no test command has this ID, and then nothing is
                        // run.
                        TestCommand internalBitCommand = Current_test.TestCommands.Find(command => command.CommandId == bitMessage.InternalCommandID);
                        if (internalBitCommand != null)
                        {
                            // The command is reset to WAIT_FOR_CYCLE before it is sent and
                            // awaited.
                            internalBitCommand.Command_state = TestState.WAIT_FOR_CYCLE;
                            await SendCommand(internalBitCommand, true);
                        }
                    }

                    // A message with Show_message false opens no dialog and is answered at once
                    // with Ok, which fakes the robot OK press.
                    if (messageChanged && bitMessage.Show_message)
                    {
                        InteractionTypeEnum okButton = bitMessage.OK_button_text.ConvertDialogToInteraction();
                        InteractionTypeEnum cancelButton = bitMessage.Cancel_button_text.ConvertDialogToInteraction();

                        // The timeout is the input parameter at the stage's TimeoutInputIndex
                        // times 50; a value of 40 gives 2000. It stays null, with no timeout, when
                        // no stage matches.
                        int? timeout = null;
                        BITTestStages testStage = bitResult.BITTestStages.Find(s => s.Stage == bitResult.Stage);
                        if (testStage != null)
                            timeout = bitResult.Actual_input_parameters[testStage.TimeoutInputIndex].Value * 50;
                        // Opened non-blocking, so this method does not wait for the user; any
                        // click is handled by UserInteractionResponse.
                        await OpenInteraction(okButton, cancelButton, bitMessage.Message, bitMessage.Image_path, false, timeout);
                    }
                    else
                        UserInteractionResponse(InteractionTypeEnum.Ok);

                }
            }

            // Recorded on every path except the early close, so the next message is compared
            // against this one.
            bitResult.LastMessageID = bitResult.MessageID;
            bitResult.LastState = bitResult.State;

        }

        /// <summary>
        /// Handles the end of a BIT. It releases the response timer, builds a new BIT from the
        /// result and computes its output views and, on failure, its errors. It writes pass or fail
        /// to the current parameter, stores and publishes the result, starts closing the dialog and
        /// sets BitTimeoutAutoResetEvent.
        /// </summary>
        public static void BitTestEnd(BIT bitResult)
        {
            try
            {
                // Any exception from disposing the timer is ignored, so the end handling always
                // continues.
                if (BitRequestResponseTimer != null)
                    BitRequestResponseTimer.Dispose();
            }
            catch (Exception)
            { }

            // All later steps work on this new BIT rather than on the object passed in.
            BIT newBitResult = new Infra.Testing.BIT(bitResult);

            Manager.AppStatisticProcessLog.Add($"BIT {newBitResult.TestName} End, Pass = {newBitResult.TestPassed}");

            Logger.Log.Info("Bit result recived, BIT name = " + newBitResult.TestName);

            ClacBitOutputsView(newBitResult);

            // Starts empty and is replaced only for a failed test.
            newBitResult.SuggestedActions = new List<TestSuggestedAction>();
            if (!newBitResult.TestPassed)
            {

                //Get Bit error messages from BitErrotID
                newBitResult.RecivedErrors = Manager.Get_bit_error_ids(newBitResult, newBitResult.RecivedErrorID);
                newBitResult.RecivedErrorGroup = FindBitErrorGroup(newBitResult);
                newBitResult.SuggestedActions = newBitResult.RecivedErrorGroup.SuggestedActions;


                // Each error message becomes a separate fail reason on the current parameter's
                // result.
                foreach (string failReason in newBitResult.GetErrorMessages())
                {
                    Current_test.Current_command.Current_param.TestResult.AddFailReason(failReason);
                }

            }

            Current_test.Current_command.Current_param.TestResult.SetValue(newBitResult.TestPassed);
            // A further BIT is built for storage; this stored one is what RecivedBITs and the
            // event receive.
            Current_test.Current_command.Bit_results = new Infra.Testing.BIT(newBitResult);
            Current_test.RecivedBITs.Add(Current_test.Current_command.Bit_results);

            EventManager.TestingEventAggregator.GetEvent<BitTestResultsEvent>().Publish(new BitTestResultsEventArgs(Current_test.Current_command.Bit_results, Current_test.Current_command));

            // The close task is not awaited, so the dialog may still be closing when the event is
            // set.
            var taskCloseInteraction = UserIntrcationService.CloseInteraction();
            BitTimeoutAutoResetEvent.Set();

        }
        /// <summary>
        /// Classificates bit results (outputs) by their function and convert the format for display.
        /// </summary>
        /// <param name="bit">The running bit</param>
        private static void ClacBitOutputsView(BIT bit)
        {
            // The list is rebuilt on every call, dropping any earlier entries.
            bit.BITResults = new List<ITestParamResult>();
            foreach (BITResultsDefinition bitResultDefinition in bit.BITResultsDefinitionList)
            {
                // Each definition has its own try, so a bad index skips only that entry and is
                // logged.
                try
                {
                    // Measured_index selects the output parameter whose name is the default group
                    // name and whose value is recorded below.
                    string groupName = bit.OutputParametersList[(int)bitResultDefinition.Measured_index].Name;

                    switch (bitResultDefinition.BIT_output_analize_function)
                    {
                        case BITResultsDefinition.BITOutputAnalizeFunction.Record:
                            bit.BITResults.Add(new TestResult<string>(groupName));
                            break;
                        case BITResultsDefinition.BITOutputAnalizeFunction.Min:
                        case BITResultsDefinition.BITOutputAnalizeFunction.Max:
                        case BITResultsDefinition.BITOutputAnalizeFunction.BetweenThresholds:
                            // A threshold is taken from the input parameters only when its index
                            // is above 0 and inside the list; index 3 with 5 inputs reads
                            // inputs[3]. Index 0 or an index out of range leaves it null.
                            double? minThreshold = null, maxThreshold = null;
                            if (bitResultDefinition.Min_threshold_index.HasValue
                                && bitResultDefinition.Min_threshold_index.Value > 0
                                && bit.Actual_input_parameters.Count > bitResultDefinition.Min_threshold_index.Value)
                            {

                                minThreshold = bit.Actual_input_parameters[(int)bitResultDefinition.Min_threshold_index].Value;
                            }

                            if (bitResultDefinition.Max_threshold_index.HasValue
                                && bitResultDefinition.Max_threshold_index.Value > 0
                                && bit.Actual_input_parameters.Count > bitResultDefinition.Max_threshold_index.Value)
                            {

                                maxThreshold = bit.Actual_input_parameters[(int)bitResultDefinition.Max_threshold_index].Value;
                            }

                            bit.BITResults.Add(new TestResult<double>(groupName, minThreshold, maxThreshold));
                            break;
                        case BITResultsDefinition.BITOutputAnalizeFunction.BooleanRecord:
                            bit.BITResults.Add(new TestResult<TestState>(groupName));
                            break;
                        // Unknown functions skip the entry entirely, so the Last() updates below
                        // never touch the previous result.
                        default:
                            continue;
                    }

                    // The definition's Description, when present, replaces the parameter name as
                    // the displayed group.
                    bit.BITResults.Last().GroupName = bitResultDefinition.Description != null ?
                        bitResultDefinition.Description : groupName;

                    bit.BITResults.Last().SetValue(bit.OutputParametersList[(int)bitResultDefinition.Measured_index].Value);
                    // The fixed range values are set apart from the input-based thresholds given
                    // to the constructor.
                    bit.BITResults.Last().MinRange = bitResultDefinition.Min_threshold_value;
                    bit.BITResults.Last().MaxRange = bitResultDefinition.Max_threshold_value;
                }
                catch (Exception ex)
                {
                    DebugExceptionCategory.Bug(Logger.Log, "Fail!", ex);
                }
            }
        }

        /// <summary>
        /// Builds a temporary COBOT_COMMAND command from the cobot settings. Parameter 0 carries
        /// the cobot command ID, the program name is the parameter string, and the function and
        /// procedure IDs become the API message ID and type. It has one parameter with the cobot
        /// timeout and a bool result, -1 as both next commands and the cobot device. The command is
        /// run under the current command, and its resulting state is returned.
        /// </summary>
        private static async Task<TestState> RunBITCobotCommand(BITCobotCommand bITCobotCommand)
        {

            var parameters = new Dictionary<int, int>();
            parameters.Add(0, bITCobotCommand.CobotCommand.ID);
            TestCommand testCommand = new TestCommand
            {
                Command_enable = true,
                CommandFunction = CommandFunctions.COBOT_COMMAND,
                CmdParamsDic = parameters,
                CommandParameterString = bITCobotCommand.CobotCommand.SynodorProgramName,
                ApimessageId = bITCobotCommand.CobotCommand.FunctionID,
                ApimessageType = (byte)bITCobotCommand.CobotCommand.ProcedureID,
                TestCommandParams = new List<TestCommandParam> { new TestCommandParam { SamplingTimeout = bITCobotCommand.CobotCommand.Timeout, TestResult = new TestResult<bool>("Cobot Program " + bITCobotCommand.CobotCommand.SynodorProgramName) } },
                PassNextCommand = -1,
                FailNextCommand = (-1).ToString(),
                TestDevice = Manager.Devices[(int)DeviceType.Cobot].TestDevice
            };
            return await RunInternalCommand(Current_test.Current_command, testCommand);
        }

        /// <summary>
        /// Returns an empty ErrorGroup when the command is null, DONE or has no groups. Otherwise
        /// it returns the first group that matches, in descending priority order. On an exception,
        /// the group chosen so far, possibly empty, is logged and returned.
        /// </summary>
        private static ErrorGroup FindCommandErrorGroup(TestCommand command)
        {
            ErrorGroup commandErrorGroup = new ErrorGroup();
            try
            {
                if (command == null ||
                    command.Command_state == TestState.DONE ||
                    command.CommandErrorGroupList == null ||
                    command.CommandErrorGroupList.Count() == 0)
                {
                    Logger.Log.Info(String.Format("Command Error Group not found, command = {0}, state = {1}, group list count= {2}",
                        command, command?.Command_state, command?.CommandErrorGroupList?.Count() ?? 0));
                    return commandErrorGroup;
                }

                // OrderByDescending is stable, so groups with equal priority keep their list
                // order.
                foreach (ErrorGroup errorgroup in command.CommandErrorGroupList.OrderByDescending(a => a.Priority).ToList())
                {
                    bool match = false;
                    switch (errorgroup.ErrorType)
                    {
                        case ErrorGroup.ErrorTypeEnum.SpecificResults:
                            int res;
                            // A SpecificResults group matches when the result value parses as an integer
                            // equal to one of the group's error IDs.
                            if (Int32.TryParse(command.Current_param.TestResult.GetValueString(), out res) &&
                                errorgroup.Errors.Find(a => a.ID == res) != null)
                            {
                                match = true;
                            }
                            break;
                        case ErrorGroup.ErrorTypeEnum.OutOfLimit:
                            // An OutOfLimit group always matches, so any lower priority group after it is
                            // never reached.
                            match = true;
                            break;
                        case ErrorGroup.ErrorTypeEnum.Timeout:
                            // Matches only when the command ended with a CommandTimeout error.
                            if (command.ErrorType == TestCommand.TestCommandErrorType.CommandTimeout)
                            {
                                match = true;
                            }
                            break;
                        case ErrorGroup.ErrorTypeEnum.Canceled:
                            // Canceled groups match on a command timeout, the same test as
                            // Timeout.
                            if (command.ErrorType == TestCommand.TestCommandErrorType.CommandTimeout)
                            {
                                match = true;
                            }
                            break;
                        default:
                            break;
                    }

                    // The first match wins; lower-priority groups are not checked.
                    if (match)
                    {
                        commandErrorGroup = errorgroup;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Command Error Group Failed", ex);
            }

            // Logs the final choice, including the empty default.
            Logger.Log.Info(String.Format("Command Error Group, commandErrorGroup = {0}, Error = {1}, group list count= {2}",
                commandErrorGroup.GroupID, commandErrorGroup.ErrorsID, command?.CommandErrorGroupList?.Count() ?? 0));

            return commandErrorGroup;
        }

        /// <summary>
        /// Chooses the error group for a failed BIT and sets its RecivedErrorCode. It returns an
        /// empty group for a null or passed BIT, or when RecivedErrorID is 0.
        /// </summary>
        private static ErrorGroup FindBitErrorGroup(BIT bit)
        {
            ErrorGroup recivedErrorGroup = new ErrorGroup();

            try
            {
                if (bit == null ||
                    bit.TestPassed ||
                    bit.RecivedErrorID == 0)
                {
                    return recivedErrorGroup;
                }

                // The messages are captured before the placeholder below is added, so the global
                // list never holds the "Unknown error" text.
                GlobalVariables.BITErrorsMessages = bit.RecivedErrors.Select(err => err.Message).ToList();

                if (bit.RecivedErrors.Count() == 0)
                {
                    // When no IDs resolved, a placeholder with ID -1 is added; RecivedErrorID 17
                    // gives "Unknown error - (17)".
                    bit.RecivedErrors.Add(new IDMessage(-1, "Unknown error - (" + bit.RecivedErrorID + ")"));
                    bit.SuggestedActions = new List<TestSuggestedAction>();
                }
                //Get error group based on error messages.
                List<ErrorGroup> withCombinationsAfterOrdering = bit.BITErrorGroupList.OrderByDescending(a => a.Priority).ToList();
                // With no groups defined, the code is still built, and a group is made from the
                // first error message, which may be the placeholder.
                if (withCombinationsAfterOrdering.Count == 0)
                {
                    bit.RecivedErrorCode = bit.Robot.ToString().Substring(1, 1).ToUpper() + bit.ErrorPreamble + bit.RecivedErrorID;
                    if (bit.RecivedErrors != null && bit.RecivedErrors.Count > 0)
                        return new ErrorGroup(bit.RecivedErrors[0].Message);
                    return recivedErrorGroup;
                }

                foreach (ErrorGroup group in withCombinationsAfterOrdering)
                {
                    if (group.GroupCombination)
                    {
                        // A combination group matches only if each group listed in GroupsToCombine
                        // shares at least one error ID with the received errors. Listed groups {A,
                        // B} with received IDs {3, 7}, where A holds 3 and B holds 7, match. If
                        // none of the listed groups exist, match stays true.
                        bool match = true;
                        foreach (var combineGroupErrors in withCombinationsAfterOrdering.FindAll(g => group.GroupsToCombine.Contains(g.GroupID)).Select(e => e.Errors).ToList())
                        {
                            if (bit.RecivedErrors.Select(d => d.ID).Intersect(combineGroupErrors.Select(c => c.ID)).Count() == 0)
                                match = false;

                        }
                        if (match)
                        {
                            recivedErrorGroup = group;
                            break;
                        }
                    }
                    else if (bit.RecivedErrors.Select(d => d.ID).Intersect(group.Errors.Select(c => c.ID)).Count() != 0)
                    {
                        // A plain group matches on any single shared error ID.
                        recivedErrorGroup = group;
                        break;
                    }
                }
                // The code is the second character of the Robot text in upper case, then
                // ErrorPreamble, then the error ID. It is set even when no group matched and the
                // empty group is returned.
                bit.RecivedErrorCode = bit.Robot.ToString().Substring(1, 1).ToUpper() + bit.ErrorPreamble + bit.RecivedErrorID;
            }
            catch (Exception ex)
            {
                // A failure is logged, and the group selected so far is still returned.
                DebugExceptionCategory.Bug(Logger.Log, "Sorry", ex);
            }

            return recivedErrorGroup;
        }
    }
}
