/*
 * Runs one test as a loop of commands and then finishes the run. Start_test stores the
 * cancellation source, may save and clear the robot debug bitmap, and resets the shared static
 * state through Test_init. It then awaits Test_perform, which passes Current_test.Current_command
 * through start, send, results, analysis, end and next-command stages until Test_state is no
 * longer Running. Afterwards it saves results, may re-run a separate fail test in Fail_debug mode
 * on the same devices, shows an end message for production tests and publishes the end event. All
 * state is static and shared, including timer handlers that run on other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using System.IO;
using System.Drawing;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Drawing.Drawing2D;
using System.Net.Mime;
using Newtonsoft.Json.Linq;
using GalaSoft.MvvmLight.Messaging;
using Server.Events;
using Infra;
using Infra.Events;
using Infra.Information;
using Infra.Testing;
using Infra.UserInteractions;
using Server.Interfaces;
using Server.Scheduler;
using Infra.DatabaseObjects;
using Infra.Workflows;
using Server.API;
using Infra.Interfaces;

namespace Server
{
    public partial class Testing
    {
        public const string TESTING_MESSAGE_HEADER = "Test";

        //Testing Messages
        public const string TEST_TIMEOUT_REACHED_MESSAGE = "Test failed due to timeout.";
        public const string STOP_BUTTON_PRESSED_MESSAGE = "Stoped button was pressed during the test.";
        public const string TEST_STOPED_MESSAGE = "Test stop by the user";
        public const string TEST_CANCELED_MESSAGE = "Test canceled by the user";
        public const string SAFTY_EVENT_MESSAGE = "Safety Event Occurred";
        public const string TEST_EXCEPTION_MESSAGE = "Unhandled error occurred";
        public const string TEST_UNKNOWN_MESSAGE = "Unknown error occurred";

        public const string DEVICE_NOT_RESPONSE_MESSAGE = "The device does not respond.";
        /// <summary>
        /// FindNextCommand compares the parsed FailNextCommand with this value; a fail target of -1
        /// ends the test as Failed. PassNextCommand is compared with a literal -1 in the same way.
        /// </summary>
        public const int TEST_END_SIGN = -1;


        public const string GSM_JALVEMEX_AUTH_STRING = "{\"auth\":{\"command\":\"api.authenticate\",\"params\":{\"username\":\"prodline@example.com\",\"password\":\"<PASSWORD>\"}}}";
        public const string GSM_JALVEMEX_URL_STRING = "https://api-de.devicewise.com/api";

        /// <summary>
        /// Start_test sets both of these. Each timer handler checks the token on every tick and,
        /// when cancellation is requested, calls Cancel on the source and skips the rest of the
        /// tick.
        /// </summary>
        static CancellationToken Cancellation_token;
        static CancellationTokenSource CancellationTokenSource;
        /// <summary>
        /// Test_init creates both timers disabled with a 500 ms interval, and the finally block in
        /// Test_perform disables them when a run ends.
        /// </summary>
        static System.Timers.Timer SamplingTimeoutTimer;    //Handle sampling timeouts
        static System.Timers.Timer ResponseTimeoutTimer;    //Handle response timeouts


        /// <summary>
        /// Its handler polls BIT results on each tick and disposes the timer once polling is no
        /// longer needed.
        /// </summary>
        private static System.Threading.Timer BitRequestResponseTimer;




        /// <summary>
        /// The sampling and response handlers subtract the elapsed milliseconds of their
        /// stopwatches from the configured timeouts. CommandTimeStopwatch is restarted only for
        /// commands that are not internal.
        /// </summary>
        static Stopwatch TestTimeStopwatch = new Stopwatch();
        static Stopwatch ResponseTimeStopwatch = new Stopwatch();
        static Stopwatch CommandTimeStopwatch = new Stopwatch();
        static Stopwatch SamplingTimeStopwatch = new Stopwatch();
        static Stopwatch SamplingValidResultStopWatch = new Stopwatch();
        public static bool DeviceDisconnected = false;
        public static bool  IgnorDeviceDisconnection=false;
        static bool DisconnectionRecoverd = false;
        public static string System_failure = "";
        static bool IsSubTest = false;
        /// <summary>
        /// Selects whether the timeout handlers update Parentcommand or
        /// Current_test.Current_command. Test_init resets it to false.
        /// </summary>
        static bool IsInternalCommand = false;

        private static AutoResetEvent BitTimeoutAutoResetEvent = new AutoResetEvent(false);



        /// <summary>
        /// Start_test replaces this with the test passed in, and replaces it again with the fail
        /// test when a fail-debug run follows.
        /// </summary>
        public static Test Current_test = new Test();
        public static Test CobotTest;

        public static bool Bit_test_skipped = false;
        public static BIT RecivedBIT = null;
        public static TestState CobotCommandState;

        static Dictionary<GlobalVariables.TestingConfigurationParamType, Object> Configuration_parameters = new Dictionary<GlobalVariables.TestingConfigurationParamType, object>();
        static ProgrammingResult ProgrammingResult;

        public static ILabelPrinter LabelPrinter;

        static Infra.Testing.TestFailure TestFailure;
        static SoftwareUpdatesEvent Software_updates_event;

        static DateTime Test_started_datetime;

        static string Parrent_test_name = "";
        static string Parrent_command_name = "";
        static TestCommand Parentcommand;
        static List<Test> ParentTests = new List<Test>();

        static TestMessage TestEndMessage = new TestMessage();
        static CobotOperationState cobotOperationState;

        /// <summary>
        /// Start_test adds Current_test to this list when it is still empty after the run, so
        /// saving results always has at least the main test.
        /// </summary>
        static List<Test> RuningTests;

        public static string SessionID;
        static uint RobotDebug = 0;

        static MessageInteraction MessageInteraction = new MessageInteraction();

        static Bitmap leftMask;
        /// <summary>
        /// Loads the mask from the relative path on the first read and caches it. If the file is
        /// missing, the getter returns null and tries again on the next read. The setter ignores
        /// the value.
        /// </summary>
        public static Bitmap LeftMask { get { if (leftMask == null) { if (File.Exists(@"ImageMasks\LeftMask.png")) { leftMask = new Bitmap(Bitmap.FromFile(@"ImageMasks\LeftMask.png")); } } return leftMask; } set { } }

        static Bitmap righttMask;
        public static Bitmap RightMask { get { if (righttMask == null) { if (File.Exists(@"ImageMasks\RightMask.png")) { righttMask = new Bitmap(System.Drawing.Bitmap.FromFile(@"ImageMasks\RightMask.png")); } } return righttMask; } set { } }

        /// <summary>
        /// Resets the run state of Current_test and of the shared statics, opens the device ports,
        /// fills the ERP info dictionaries, resets all command results and picks the first command.
        /// Current_test must already be assigned, because its device list and commands are read
        /// here.
        /// </summary>
        public static void Test_init()
        {
            Manager.AppStatisticProcessLog = new List<string>();

            TestTimeStopwatch = new Stopwatch();
            TestTimeStopwatch.Start();

            SamplingTimeoutTimer = new System.Timers.Timer(500);
            SamplingTimeoutTimer.Enabled = false;
            SamplingTimeoutTimer.Elapsed += SamplingTimeoutHandler;

            ResponseTimeoutTimer = new System.Timers.Timer(500);
            ResponseTimeoutTimer.Enabled = false;
            ResponseTimeoutTimer.Elapsed += ResponseTimeoutHandler;

            // Cycle_index starts at 0 so that the increment in Test_perform makes the first cycle
            // 1.
            Current_test.LoopID = 1;
            Current_test.Cycle_index = 0;
            Current_test.Test_run_time = TimeSpan.Zero;
            Current_test.Test_state = TestState.Running;
            System_failure = string.Empty;
            Configuration_parameters = new Dictionary<GlobalVariables.TestingConfigurationParamType, object>();
            Test_started_datetime = DateTime.Now;
            Parrent_test_name = "";
            Parrent_command_name = "";
            Current_test.TestFailReasons = new List<string>();
            Current_test.LoopID = 1;
            Current_test.FailCommand = new TestCommand();
            Current_test.RecivedBITs = new List<BIT>();
            RecivedBIT = null;
            IsInternalCommand = false;

            SessionID = "";
            var portOpened = Manager.Device_open_port(Current_test.DeviceList.ToList());
            GlobalVariables.ERPPartInfo = new Dictionary<ERPPart, string>();
            // Every ERPPart key first gets "Not Set", so each enum member has an entry before any
            // lookup.
            foreach (ERPPart part in System.Enum.GetValues(typeof(ERPPart)))
            {
                GlobalVariables.ERPPartInfo.Add(part, "Not Set");
            }
            
            GlobalVariables.ERPRobotInfo = new Dictionary<ERPRobot, string>();
            foreach (ERPRobot robotField in System.Enum.GetValues(typeof(ERPRobot)))
            {
                GlobalVariables.ERPRobotInfo.Add(robotField, "Not Set");
            }

            GetTestParameter();
            // Replaces the whole dictionary with the result of the ERP lookup by robot serial
            // number, so the defaults above survive only where that result supplies them.
            GlobalVariables.ERPPartInfo = Server.API.PriorityAPI.Get_part_info(Current_test.RobotInfo.RobotSerialNumber);

            TestDevice RobotDevice = Current_test.DeviceList.FirstOrDefault(d => d.DeviceType == DeviceType.Robot);

            // Overwrites the "Not Set" defaults with the version values from
            // GlobalVariables.Robot_info before both dictionaries are published.
            GlobalVariables.ERPRobotInfo[ERPRobot.SwVersion] = GlobalVariables.Robot_info.Software_test_id.ToString();
            GlobalVariables.ERPRobotInfo[ERPRobot.MonitorSWMain] = GlobalVariables.Robot_info.Monitor_release_id.ToString();
            GlobalVariables.ERPRobotInfo[ERPRobot.MonitorSWTest] = GlobalVariables.Robot_info.Monitor_test_id.ToString();
            GlobalVariables.ERPRobotInfo[ERPRobot.UISWMain] = GlobalVariables.Robot_info.UI_software_id.ToString();
            GlobalVariables.ERPRobotInfo[ERPRobot.BLEVer] = GlobalVariables.Robot_info.BLE_software_id.ToString();
            GlobalVariables.ERPRobotInfo[ERPRobot.MainboardVersion] = GlobalVariables.Robot_info.Mainboard_version.ToString();

            Manager.Publish(new ERPPartInfoEvent(GlobalVariables.ERPPartInfo), true);
            Manager.Publish(new ERPRobotInfoEvent(GlobalVariables.ERPRobotInfo), true);

            Clear_results(Current_test);
            // This marks the command held before the reassignment below, not the newly found one.
            Current_test.Current_command.Command_state = TestState.Running;

            // Write_data and Debug runs start at the configured loop and command. Every other mode
            // starts at the first command of loop LoopID, which is 1 here.
            if (Current_test.Test_mode == TestMode.Write_data || Current_test.Test_mode == TestMode.Debug)
                Current_test.Current_command = FindCommand(Current_test.Start_loop, Current_test.Start_command);
            else
                Current_test.Current_command = FindCommand(Current_test.LoopID);

            // A new local spreadsheet file is created only for production Testing runs when
            // MachineInfo enables it.
            if (Current_test.Test_mode == TestMode.Testing && MachineInfo.WriteToLocalExcel)
                Manager.Create_new_local_testing_file();

            ParentTests = new List<Test>();
            RuningTests = new List<Test>();

        }

        /// <summary>
        /// Puts every command of the test back to Pending, restores the remaining delay and
        /// timeouts from the configured values, and re-initialises each parameter result. A
        /// sub-test command recurses into the test in DataStore.TestList whose TestId matches
        /// InternalTestId, so nested tests are reset too.
        /// </summary>
        public static void Clear_results(Test test)
        {
            foreach (TestCommand command in test.TestCommands)
            {
                command.Command_state = TestState.Pending;
                command.RemainingDelay = command.CommandDelay;
                command.Response_time = "";
                command.FailedCount = 0;
                command.ResponseTimeoutLeft = command.ResponseTimeout;
                command.Command_performed = false;
                command.Pass = false;

                foreach (BITUserMessage bitMessage in command.InternalBitCommandList)
                {
                    bitMessage.LastInternalCommandID = 0;
                }

                foreach (TestCommandParam param in command.TestCommandParams)
                {
                    // A parameter without a TestResult is only logged; its sampling timeout left
                    // is not reset.
                    if (param.TestResult != null)
                    {
                        param.TestResult.Init();
                        param.SamplingTimeoutLeft = param.SamplingTimeout;
                    }
                    else
                    {
                        Logger.Log.Warn(string.Format("{0} has no TestResult!", param));
                    }
                }

                if (command.CommandFunction == CommandFunctions.SubTestFunction) //Subtest
                {
                    Clear_results(DataStore.TestList.Find(Test => Test.TestId == command.InternalTestId));
                }
            }
        }

        /// <summary>
        /// On each 500 ms tick, sets SamplingTimeoutLeft to SamplingTimeout minus the elapsed
        /// sampling time. For example, 3000 minus 1200 elapsed gives 1800. It returns early when no
        /// sampling timeout is set. For a non-internal command it also publishes a TestTimeoutEvent
        /// with the limit and the elapsed time. Exceptions are caught and discarded.
        /// </summary>
        private static void SamplingTimeoutHandler(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (Cancellation_token.IsCancellationRequested)
                {
                    Logger.Log.Info("Test Canceled, Sampling timer handler");
                    CancellationTokenSource.Cancel();
                    return;
                }
                if (IsInternalCommand)
                {
                    if (Parentcommand.Current_param.SamplingTimeout == null) return;
                    Parentcommand.Current_param.SamplingTimeoutLeft = Parentcommand.Current_param.SamplingTimeout - (int)SamplingTimeStopwatch.ElapsedMilliseconds;

                }
                else
                {
                    if (Current_test.Current_command.Current_param.SamplingTimeout == null) return;
                    Current_test.Current_command.Current_param.SamplingTimeoutLeft = Current_test.Current_command.Current_param.SamplingTimeout - (int)SamplingTimeStopwatch.ElapsedMilliseconds;

                        // A BIT command with a nonzero BITInputTimeout reports that timeout
                        // instead of the parameter's sampling timeout.
                        if (Current_test.Current_command.IsBIT == true && Current_test.Current_command.Bit_results.BITInputTimeout != 0)
                        EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(false, false, Current_test.Current_command.Bit_results.BITInputTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                   else if (Current_test.Current_command.Current_param.SamplingTimeout != null)
                        EventManager.TestingEventAggregator.GetEvent<TestTimeoutEvent>().Publish(new TestTimeoutEventArgs(false, false, (int)Current_test.Current_command.Current_param.SamplingTimeout, (int)SamplingTimeStopwatch.ElapsedMilliseconds));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same arithmetic as the sampling handler, applied to ResponseTimeoutLeft. For example,
        /// 5000 minus 4500 elapsed gives 500. It publishes no event.
        /// </summary>
        private static void ResponseTimeoutHandler(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (Cancellation_token.IsCancellationRequested)
                {
                    Logger.Log.Info("Test Canceled, response timer handler");
                    CancellationTokenSource.Cancel();
                    return;
                }
                if (IsInternalCommand)
                {
                    if (Parentcommand.ResponseTimeout == null) return;
                    Parentcommand.ResponseTimeoutLeft = Parentcommand.ResponseTimeout - (int)ResponseTimeStopwatch.ElapsedMilliseconds;
                }
                else
                {
                    if (Current_test.Current_command.ResponseTimeout == null) return;
                    Current_test.Current_command.ResponseTimeoutLeft = Current_test.Current_command.ResponseTimeout - (int)ResponseTimeStopwatch.ElapsedMilliseconds;
                }
            }
            catch
            {
                // Any exception stops the response timer, so no further ticks run for this run.
                ResponseTimeoutTimer.Stop();
            }

        }

        /// <summary>
        /// While the current command is Running, its BIT results are not finished and the robot API
        /// is an RkAPI, each tick requests the BIT results. Otherwise the timer is disposed, which
        /// ends polling.
        /// </summary>
        private static void BitRequestResponseTimerHandler(Object state)
        {
            try
            {
                if (Cancellation_token.IsCancellationRequested)
                {
                    Logger.Log.Info("Test Canceled, bit timer handler");
                    CancellationTokenSource.Cancel();
                    return;
                }
                if (!Current_test.Current_command.Bit_results.TestFinished && Current_test.Current_command.Command_state == TestState.Running && Manager.Robot_api is RkAPI)
                {
                    ((RkAPI)Manager.Robot_api).Robot_get_bit_results();
                }
                else
                {
                    if (BitRequestResponseTimer != null) BitRequestResponseTimer.Dispose();
                }
            }
            catch
            {

            }

        }


        /// <summary>
        /// Reacts to a change notification named Timeout from TestFailure. It unsubscribes first,
        /// so it acts at most once per subscription, then throws TimeoutException on the thread
        /// that raised the notification.
        /// </summary>
        private static void ThrowError(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Timeout")
            {
                TestFailure.PropertyChanged -= ThrowError;
                throw new TimeoutException();
            }
        }

        public static void PopupTimeoutHandler()
        {
            // TestFailure is created in Test_perform, so this relies on a run having started.
            TestFailure.Timeout = true;
        }


        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions. The order is
        /// fixed: store the token, assign Current_test, initialise, perform, save, optionally
        /// fail-debug, show the end message, publish the end event, restore debug.
        /// </summary>
        public async static void Start_test(Test test, CancellationTokenSource cancellation_token)
        {
            CancellationTokenSource = cancellation_token;
            Cancellation_token = cancellation_token.Token;

            // A token that is already cancelled ends the call before any state is changed.
            if (Cancellation_token.IsCancellationRequested)
            {
                Logger.Log.Info("Test Canceled, test Start");
                CancellationTokenSource.Cancel();
                return;
            }
            Current_test = test;
            if (!MachineInfo.EnableDebugWhileTesting && Current_test.DeviceList.ToList().Find(d => d.DeviceType == DeviceType.Robot) != null)
            {
                RobotDebug = Manager.Get_debug_bitmap(1000);
                Manager.Set_robot_debug_misc_bitmap(0);
            }

            // Must follow the assignment of Current_test, because Test_init reads its devices and
            // commands.
            Test_init();

            Manager.Robot_disable_ui_messages(Current_test.DeviceList.ToList());

            Logger.Log.Info(string.Format("Test Started, Robot Serial = {0},Test ID = {1} , Test mode = {2}", GlobalVariables.Robot_info.RobotSerialNumber, Current_test.TestId, Current_test.Test_mode));


           

            // Returns once Test_state leaves Running or after Test_perform handles a cancellation
            // or an exception.
            await Test_perform();
            



            if(RuningTests.Count == 0)
                RuningTests.Add(Current_test);

            bool saveTestResult = await Save_test_results();
            Logger.Log.Info(string.Format("Test End, Robot Serial = {0},Test ID = {1} , result = {2}, Save Results = {3}",
                GlobalVariables.Robot_info.RobotSerialNumber, Current_test.TestId, Current_test.Test_state, saveTestResult));


            // Keeps the production test so the end message, end event and debug restore still
            // refer to it after Current_test is swapped for the fail test.
            Test origTest = Current_test;


            // A fail-debug run happens only for production Testing runs that did not pass and that
            // name a nonzero FailTestId.
            if (Current_test.Test_mode == TestMode.Testing && Current_test.FailTestId != 0 && Current_test.Test_state != TestState.Passed) //Perform Debug after fail only for production test
            {
                Current_test = DataStore.TestList.Find(failedTest => failedTest.TestId == Current_test.FailTestId);
                Current_test.Test_mode = TestMode.Fail_debug;

                Current_test.Test_state = TestState.Running;
                // Takes the loop of the fail test's current command and restarts at the first
                // command of that loop.
                Current_test.LoopID = Current_test.Current_command.LoopId;
                Current_test.Current_command = FindCommand(Current_test.LoopID);

                // Replaces each device of the fail test with the device from the original run that
                // has the same TestDeviceID, so the fail test uses the already opened device
                // objects.
                for (int i = 0; i < Current_test.DeviceList.Count; i++)
                {
                    Current_test.DeviceList[i] = origTest.DeviceList.ToList().Find(d => d.TestDeviceID == Current_test.DeviceList[i].TestDeviceID);
                }

                // Runs the fail test's command loop on the thread pool and waits for it.
                await Task.Run(() => Test_perform());

            }

            // Only production runs show the final user message, with Continue and Skip buttons and
            // the text in TestEndMessage.
            if (origTest.Test_mode == TestMode.Testing) //Open user message at the end of the test
            {
                await OpenInteraction(InteractionTypeEnum.Continue, InteractionTypeEnum.Skip, TestEndMessage.User_message, "", false, null);
            }

            // Publishes the original test even when a fail-debug run followed.
            EventManager.TestingEventAggregator.GetEvent<TestEndEvent>().Publish(new TestEndEventArgs(origTest));

            UploadTestAppStatistic();

            if (!MachineInfo.EnableDebugWhileTesting)
            {
                Manager.Set_robot_debug_misc_bitmap(RobotDebug);
            }

        }

        /// <summary>
        /// Performs Test.
        /// </summary>
        private async static Task Test_perform()
        {
            // Every exception inside the command loop is caught here, so Start_test always
            // continues to save results.
            try
            {
                // Sets the ATE traffic light to yellow for the running test.
                Manager.ATE_traffic_lights_control(TrafficLightType.Yellow, 3, 2, 1); //Trafic Lights

                //To throw events
                TestFailure = new TestFailure();
                // A new TestFailure is created on each run, so ThrowError is subscribed to a fresh
                // object each time.
                TestFailure.PropertyChanged += ThrowError;
                Manager.Disable_Sleep(false); //To prevent the computer to enter sleep mode at the test.


                // Test_init set Cycle_index to 0, so a fresh run starts at cycle 1.
                Current_test.Cycle_index = Current_test.Cycle_index + 1;
                Current_test.Total_test_time = new Stopwatch();
                Current_test.Total_test_time.Start();

                SchedulerManager.CallOnce("RobotSleepDisableScheduler");

                EventManager.TestingEventAggregator.GetEvent<TestStartedEvent>().Publish(new TestStartedEventArgs(Current_test));
                Current_test.TestStartTime = System.DateTime.Now;

                // Each pass runs one command through the stages in this fixed order. Results are
                // read after the command is sent, analysed before the command ends, and the next
                // command is chosen last.
                while (Current_test.Test_state == TestState.Running)
                {
                    await CommandStarted(Current_test.Current_command);
                    await SendCommand(Current_test.Current_command, true);
                    await GetCommandResults(Current_test.Current_command);
                    await CommandResultsAnalyzing(Current_test.Current_command);
                    await CommandEnded(Current_test.Current_command);
                    await FindNextCommand(Current_test.Current_command);
                }

            }
            catch (OperationCanceledException e)
            {
                // A cancellation is logged and then routed to TestCanceled rather than
                // TestExeption.
                DebugExceptionCategory.Bug(Logger.Log, "Canceled", e);
                TestCanceled("Test_perform", 585);

            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Exception", ex);
                TestExeption("Test_perform", 590);
            }
            finally
            // when the test is done
            {

                // Runs on normal end, cancellation and error alike: both timers stop and the end
                // time is recorded.
                ResponseTimeoutTimer.Enabled = false;
                SamplingTimeoutTimer.Enabled = false;
                Current_test.TestEndTime = System.DateTime.Now;
            }

        }

        /// <summary>
        /// Handle when the command starts.
        /// Set command state, start stopwatch and start sampling timer.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private async static Task CommandStarted(TestCommand command)
        {

            // A disabled command, or a Cobot command on a machine without an enabled cobot, is
            // marked Skipped with its ack set. Command_enable is forced to false. The method
            // returns without the cancellation check or the delay.
            if (!command.Command_enable || (command.TestDevice != null &&  command.TestDevice.TestDeviceType == DeviceType.Cobot &&  (!Infra.Information.MachineInfo.HaveCobot || !Infra.Information.MachineInfo.CobotEnabled)))
            {
                command.Command_enable = false;
                command.Command_state = TestState.Skipped;
                command.AckRecived = true;
                return;
            }
            else
            {
                command.Command_performed = true;
                Current_test.Current_command.CommandStartTime = DateTime.Now;
                // Internal commands do not restart the command stopwatch, so it keeps timing the
                // parent command.
                if (!IsInternalCommand)
                    CommandTimeStopwatch.Restart();

                command.Start(DataStore.TestDeviceList);
                Manager.BitClear(command.TestDevice);
                EventManager.TestingEventAggregator.GetEvent<TestCommandStartedEvent>().Publish(new TestCommandStartedEventArgs(Current_test, IsSubTest));
            }
            // Checks cancellation after the start event so a stop request is passed on before the
            // command is sent.
            if (Cancellation_token.IsCancellationRequested)
            {
                Logger.Log.Info("Test Canceled, Command Start");
                CancellationTokenSource.Cancel();
            }
            // A short 10 ms delay after each command start.
            await Task.Delay(10);
        }

        /// <summary>
        /// Analyzing the command to check approps results
        /// </summary>
        /// <param name="command"></param>
        private async static Task CommandResultsAnalyzing(TestCommand command)
        {
            //Test mode or command where it passes anyway
            if (Current_test.Test_mode == TestMode.Simulation)
            {
                // Simulation passes every command without looking at results. It ends the test as
                // Passed where PassNextCommand is -1; otherwise it continues as Pass.
                if (command.PassNextCommand == -1)
                    command.Command_state = TestState.Passed;
                else
                    command.Command_state = TestState.Pass;
            }
            else if (Current_test.Test_mode == TestMode.Fail_debug)
            {
                // Fail_debug walks the pass path and ends as Failed at the command whose
                // PassNextCommand is -1.
                if (command.PassNextCommand == -1)
                    command.Command_state = TestState.Failed;
                else
                    command.Command_state = TestState.Pass;
            }

            // Commands already given a state, by the modes above or by an earlier stage such as
            // Skipped, are not evaluated again.
            if (command.Command_state != TestState.Running)
                return;


            // A parameter with no TestResult or no verdict counts as Fail but evaluation
            // continues. The first real failure is logged and stops the loop. For example, with
            // params A pass, B fail, C unchecked, C keeps its earlier Result_state.
            for (int i = 0; i < command.TestCommandParams.Count; i++)
            {
                bool? testPass = command.TestCommandParams[i].TestResult?.GetPass();

                if (testPass == null)
                {
                    command.TestCommandParams[i].Result_state = TestState.Fail;
                    continue;

                }
                else if ((bool)testPass)
                {
                    command.TestCommandParams[i].Result_state = TestState.Pass;
                    continue;

                }
                else
                {
                    Logger.Log.Fatal(string.Format("Test falure at parameter {0}.{1} ,param name {2} , Max = {3}, Min = {4}, value = {5}", i, command.TestCommandParams[i],

                        command.TestCommandParams[i].TestResult.Name,
                        command.TestCommandParams[i].MaxValue,
                        command.TestCommandParams[i].MinValue,
                        command.TestCommandParams[i].TestResult.GetValueString()));

                    command.TestCommandParams[i].Result_state = TestState.Fail;



                    break;
                }
            }

            // Any failed parameter makes the command fail. Debug mode and a FailNextCommand of
            // "-1" end the test as Failed; otherwise the state is Fail and FindNextCommand routes
            // the retry.
            if (command.TestCommandParams.Find(res => res.Result_state == TestState.Fail) != null)
            {
                command.Pass = false;
                if (Current_test.Test_mode == TestMode.Debug)
                    command.Command_state = TestState.Failed;
                else if (command.FailNextCommand == "-1")
                {
                    command.Command_state = TestState.Failed;
                }
                else
                    command.Command_state = TestState.Fail;

            }
            else
            {
                // On a pass, Debug mode and a PassNextCommand of -1 give Passed, which ends the
                // test; any other value gives Pass and moves to that command.
                command.Pass = true;
                if (Current_test.Test_mode == TestMode.Debug)
                    command.Command_state = TestState.Passed;
                else if (command.PassNextCommand == -1)
                    command.Command_state = TestState.Passed;
                else
                    command.Command_state = TestState.Pass;

            }
        }



        /// <summary>
        /// Maps the state of the finished command to the next Current_command, a move to the next
        /// loop, or a call to FinishTest. The Pending and Running states leave everything
        /// unchanged.
        /// </summary>
        private async static Task FindNextCommand(TestCommand command)
        {
            TestState test_state;

            // A null current command gives the state None, which falls to the default case and
            // finishes the test.
            if (Current_test.Current_command == null)
            {
                test_state = TestState.None;
                Logger.Log.Info(string.Format("null Command, Test State = {0}, Command state = {1}", Current_test.Test_state, command.Command_state));

            }
            else
            {
                if (command.Command_enable)
                {
                    test_state = command.Command_state;
                    // Logs "NULL" instead of calling into a missing TestResult.
                    string result = command.Current_param.TestResult == null ? "NULL" : command.Current_param.TestResult.GetValueString();
                    string pass = command.Current_param.TestResult == null ? "NULL" : command.Current_param.TestResult.GetPass().ToString();
                    Logger.Log.Info(string.Format("Command {0} End,Test mode = {1}, State - {2},Result = {3} , Pass = {4}.", command.CommandName, Current_test.Test_mode, test_state, result, pass));
                }
                else
                {
                    test_state = command.Command_state;
                    Logger.Log.Info(string.Format("Command {0} End,Test mode = {1}, State - {2}", command.CommandName, Current_test.Test_mode, test_state));

                }
            }

            switch (test_state)
            {
                case TestState.Skipped:
                    // A skipped command ends a Debug run at once.
                    if (Current_test.Test_mode == TestMode.Debug)
                    {
                        await FinishTest(command.Command_state);
                    }
                    else if (command.PassNextCommand == -1)
                    {
                        // At the end of a loop, moves to the next loop while more loops are
                        // required. For example, RequiredLoops 3 and LoopID 2 moves to loop 3; at
                        // LoopID 3 the test finishes.
                        if (Current_test.RequiredLoops > Current_test.LoopID)
                        {
                            Current_test.LoopID = Current_test.LoopID + 1;
                            Current_test.Current_command = FindCommand(Current_test.LoopID);
                        }
                        else
                            await FinishTest(command.Command_state);
                    }
                    else
                    {
                        // Shows the pass message with an OK button when OkButton is not None, then
                        // jumps within the current loop.
                        await OpenInteraction(command, command.PassUserMessage, command.PassImagePath, command.OkButton != Infra.Dialog.DialogsUserButton.None);
                        Current_test.Current_command = FindCommand(Current_test.LoopID, command.PassNextCommand);
                    }
                    return;

                case TestState.Pass:
                    // A pass clears earlier fail reasons before the pass message and the jump to
                    // PassNextCommand.
                    Current_test.ClearFailReason();
                    await OpenInteraction(command, command.PassUserMessage, command.PassImagePath, command.OkButton != Infra.Dialog.DialogsUserButton.None);
                    Current_test.Current_command = FindCommand(Current_test.LoopID, command.PassNextCommand);
                    break;

                case TestState.Fail:
                    int next_command_id;
                    if (int.TryParse(command.FailNextCommand, out next_command_id))
                    {
                        // A MaxFailedCount of -1 means no retry limit. With MaxFailedCount 2,
                        // FailedCount goes 0 to 1 to 2 over two retries, and the third failure
                        // finishes the test as Failed.
                        if (next_command_id == Testing.TEST_END_SIGN || command.MaxFailedCount != -1 && command.MaxFailedCount <= command.FailedCount)
                        {
                            await FinishTest(TestState.Failed);
                        }
                        else
                        {
                            command.FailedCount++;
                            Current_test.Current_command = FindCommand(Current_test.LoopID, next_command_id);
                        }
                    }
                    return;

                // Each of these terminal states passes the command's own state to FinishTest.
                case TestState.Passed:
                case TestState.Failed:
                case TestState.Aborted:
                case TestState.Stopped:
                case TestState.Canceled:
                case TestState.Timeout:
                case TestState.SafetyEvent:
                case TestState.Exception:
                case TestState.Unknown:
                    await FinishTest(command.Command_state);
                    return;
                // The test stays on the same command, so the loop in Test_perform runs it again.
                case TestState.Pending:
                case TestState.Running:
                    {
                        return;
                    }
                // Any other state ends the test with the state None.
                default:
                    await FinishTest(TestState.None);
                    return;
            }

        }
    }
}
