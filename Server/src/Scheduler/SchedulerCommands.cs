/*
 * Timer-driven jobs built on SchedulerBase, each doing its work in an override of TimerHandler and
 * using Monitor.TryEnter so that a tick arriving while the previous one still holds the lock is
 * skipped rather than queued. The robot-configuration job matches the connected robot against
 * DataStore configurations, publishes the match and stops. The testing job publishes BIT and
 * visibility-filtered test lists once, starts the cal-state scheduler through SchedulerManager and
 * stops. The upload job sends locally stored test results over REST and deletes each one the
 * server accepts. The version-check job repeats CheckNewVersion on a two-minute default interval.
 */
using System.Threading;
using System.ComponentModel;
using System.Timers;
using Infra.Testing;
using Infra;
using Infra.Events;
using Infra.RobotObjects;
using Infra.Translation;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;
using WebAPIAccess;
using DTO.Create;

namespace Server.Scheduler
{
    [Description("Robot Configuration")]
    public class RobotConfigurationScheduler : SchedulerBase
    {
        private RobotInfoType RobotInfo;
        
        public RobotConfigurationScheduler(RobotInfoType robotInfo, int interval = 500) : base(interval)
        {
            RobotInfo = robotInfo;
        }

        /// <summary>
        /// Static, so the lock is shared by every instance of this class, and two instances cannot
        /// run the handler body at the same time.
        /// </summary>
        static object locker = new object();
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            // With the robot disconnected or no configurations loaded, the tick does nothing and
            // Stop is not called, so the check runs again on later ticks (every 500 ms by
            // default).
            if (RobotInfo.Connected && DataStore.RobotConfigurations != null && DataStore.RobotConfigurations.Count > 0)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        // Takes the first configuration whose robot type matches and whose
                        // mainboard version list contains the robot's version; Find gives null
                        // when none match.
                        RobotConfiguration config = DataStore.RobotConfigurations.Find(robot => robot.RobotType == RobotInfo.RobotType && robot.MainboardVersionList.Contains(RobotInfo.Mainboard_version));
                        // A ConfigurationID of 0 counts as no configuration, so the scheduler
                        // keeps running and retries.
                        if (config != null && config.ConfigurationID != 0)
                        {
                            RobotInfo.Robot_configuration = config.ConfigurationID;
                            EventManager.RobotInfoEventAggregator.GetEvent<RobotConfigurationEvent>().Publish(new RobotConfigurationEventArg(RobotInfo.RobotType, RobotInfo.Robot_configuration));
                            // Stops only after a match has been stored and published, so the job
                            // ends on its first success.
                            Stop();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and the lock is released in finally, but Stop is not
                        // reached, so the next tick tries again.
                        DebugExceptionCategory.Bug(Logger.Log,"No configuration", ex);
                    }
                    finally { Monitor.Exit(locker); }
                }
            }
        }
    }

    [Description("Testing update")]
    public class TestingScheduler : SchedulerBase
    {
        private RobotInfoType RobotInfo;
        /// <summary>
        /// When false, CheckTest accepts every test and the robot-type and visibility filters are
        /// bypassed.
        /// </summary>
        private bool CheckVisibility;

        public TestingScheduler(RobotInfoType robotInfo, bool checkVisibility, int interval = 500) : base(interval)
        {
            RobotInfo = robotInfo;
            CheckVisibility = checkVisibility;
        }

        static object locker = new object();

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if(Monitor.TryEnter(locker))
            { 
                try
                {
                    EventManager.TestingEventAggregator.GetEvent<BITPropertiesEvent>().Publish(new BITPropertiesEventArgs(DataStore.BITList, DataStore.BITSuggestedActionsList));
                    // The visible list is stored before the tests event is published, because that
                    // event carries DataStore.VisibleTestList.
                    DataStore.VisibleTestList = CheckTestVisibility(DataStore.TestList);
                    EventManager.TestingEventAggregator.GetEvent<TestsPropertiesEvent>().Publish(new TestsPropertiesEventArgs(DataStore.VisibleTestList, DataStore.PrivateTestList, DataStore.TestDeviceList, DataStore.TestHashTags.Select(x => x.HashTag).ToList()));
                    // Start returns false rather than throwing if the cal-state key is not
                    // registered.
                    SchedulerManager.Start(SchedulerManager.RobotCalStateSchedulerKey, 0); // Start scheduler to check cal state
                    // No catch here, so if any earlier step throws, Stop is skipped and the
                    // exception leaves the handler after the lock is released.
                    Stop(); // One time work
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// A null list gives an empty list. If CheckTest throws partway, the exception is swallowed
        /// and only the tests accepted so far are returned.
        /// </summary>
        public List<Test> CheckTestVisibility(List<Test> tests)
        {
            if (tests == null)
            {
                return new List<Test>();
            }
            else
            {
                List<Test> visibleTests = new List<Test>();

                try
                {
                    foreach (Test ts in tests)
                    {
                        if (CheckTest(ts))
                            visibleTests.Add(ts);
                    }
                }
                catch { }

                return visibleTests;
            }
        }

        /// <summary>
        /// The checks run in order: visibility switch off accepts all; hidden tests are rejected; a
        /// test bound to another robot type is rejected (Unknown matches any robot).
        /// </summary>
        public bool CheckTest(Test test)
        {
            if (!CheckVisibility)
                return true;
            if (!test.Is_visible)
                return false;
            if (test.RobotType != RobotType.Unknown && test.RobotType != RobotInfo.RobotType)
                return false;
            // This never rejects a test, it only updates IsAvailable: false when the current
            // connection type equals the test's unavailable type, true otherwise.
            if (test.UnavailableConnectionType != null)
                test.UnavailableConnectionType.IsAvailable = Manager.Robot_api.ConnectInfo.Connection_type != test.UnavailableConnectionType.UnavailableConnectionType;
            return true;
        }
    }

    public class WebAPIUploadTestResultScheduler : SchedulerBase
    {
        /// <summary>
        /// Holds the value from the last accepted upload and is mirrored into parameters under the
        /// same name.
        /// </summary>
        public int ClientTestResultID;
        private object locker = new object();

        public WebAPIUploadTestResultScheduler(int interval = 10000) : base(interval)
        {
            // Seeds the parameter with 0 so GetParameters exposes the key before any upload.
            parameters.Add(nameof(ClientTestResultID), 0);
        }

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            // Returns before taking the lock and without calling Stop, so the job is attempted
            // again on the next tick.
            if (DatabaseAccessors.DocumentDataBaseAPI == null)
            {
                Logger.Log.Warn("Doc API not inited! upload canceled.");
                return;
            }

            if (Monitor.TryEnter(locker))
            {
                // Pauses the timer while the batch runs; finally then calls Stop, so each start
                // performs one pass.
                Pause();
                try
                {
                    List<Infra.Testing.TestResult.ClientTestResult> testResults = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<Infra.Testing.TestResult.ClientTestResult>("TestResults");

                    foreach (Infra.Testing.TestResult.ClientTestResult clientTest in testResults)
                    {
                        try
                        {
                            // Aborted results are not sent, yet they still reach the delete below,
                            // so they are dropped from local storage.
                            if (clientTest.Result != TestState.Aborted.ToString())
                            {
                                var response = RESTAccessor.EnterTestResults(ConvertFrom(clientTest));
                                // A record the server refused or never answered stays for the next run.
                                if (response?.Success != true)
                                    continue;
                                ClientTestResultID = response.Data;
                                parameters[nameof(ClientTestResultID)] = ClientTestResultID;
                            }
                            // Reached only for aborted results or after the server reported
                            // success, so refused records remain for a later run.
                            DatabaseAccessors.DocumentDataBaseAPI.DeleteRecord<Infra.Testing.TestResult.ClientTestResult>("TestResults", clientTest.Id);
                        }
                        catch(Exception ex)
                        {
                            // A failure on one record is logged and the loop moves on; that record
                            // is not deleted.
                            Logger.Log.Error("Upload Error - " , ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("data was not uploaded", ex);
                }
                finally
                {
                    // Runs even after an error, so a failed pass is not retried until the
                    // scheduler is started again.
                    Stop();
                    Monitor.Exit(locker);
                }
            }
        }

        private NewTestResult ConvertFrom(Infra.Testing.TestResult.ClientTestResult clientTestResult)
        {
            // TestStatus is Pass only when Result equals the text of TestState.Passed; any other
            // result maps to Failed. ClientVersionId is overwritten below with the record's
            // ClientID.
            NewTestResult testResult = new NewTestResult()
            {
                Workstation = Infra.Information.MachineInfo.WorkStation,
                TestStatus = clientTestResult.Result == TestState.Passed.ToString() ? DTO.TestStatuses.Pass : DTO.TestStatuses.Failed,
                ClientVersionId = 2,
                UTCTime = DateTime.UtcNow,
                LocalTime = DateTime.Now,
                AmbientTemperature = (int)clientTestResult.AmbientTemperature
            };
            if (clientTestResult.TestRunTime.HasValue)
                testResult.TestDuration = clientTestResult.TestRunTime.Value;
            if (clientTestResult.TestStartTime.HasValue)
                testResult.TestStartTime = clientTestResult.TestStartTime.Value;
            // The end time is set only when both values exist, e.g. a start of 10:00:00 and a run
            // time of 90 seconds give 10:01:30.
            if (clientTestResult.TestRunTime.HasValue && clientTestResult.TestStartTime.HasValue)
                testResult.TestEndTime = clientTestResult.TestStartTime.Value + clientTestResult.TestRunTime.Value;
            testResult.ProductSerialNumber = clientTestResult.RobotSerialNumber;
            // The int cast drops any fraction, e.g. a voltage of 12.8 becomes 12.
            testResult.BatteryVoltage = (int)clientTestResult.BatteryVoltage;
            testResult.TestId = clientTestResult.TestID;
            testResult.ClientVersionId = clientTestResult.ClientID;
            // For an enum, GetHashCode returns its underlying integer value, so the connection
            // type maps by number and both enums need the same numbering.
            testResult.ConnectionType = (DTO.TestConnectionType)clientTestResult.ConnectionType.GetHashCode();

            foreach (Infra.Testing.TestResult.ClientTestResultDetail detail in clientTestResult.ClientTestResultDetailsList)
                testResult.TestCommandResults.Add(ConvertFrom(detail));

            return testResult;
        }

        private NewTestCommandResult ConvertFrom(Infra.Testing.TestResult.ClientTestResultDetail detail)
        {
            NewTestCommandResult commandResult = new NewTestCommandResult();
            commandResult.TestCommandId = (int)detail.TestCommandID;
            if (detail.Retries.HasValue)
                commandResult.Retries = detail.Retries.Value;
            commandResult.ClientTestResultDetailsId = detail.ClientTestResultID;
            commandResult.ValueString = detail.Value;
            // ValueString always keeps the raw text; Value is set only for integer text, e.g. "42"
            // gives 42 while "3.5" leaves Value unset.
            if (int.TryParse(detail.Value, out int valueInt))
                commandResult.Value = valueInt;

            // A BIT result is attached only when IsBIT is true; null or false skips it.
            if (detail.IsBIT.HasValue && detail.IsBIT.Value)
                commandResult.Bitresult = ConvertFrom(detail.BITTestResult);

            return commandResult;
        }

        private NewBitresult ConvertFrom(Infra.Testing.TestResult.BITTestResult bitResult)
        {
            NewBitresult newBitresult = new NewBitresult();

            if (bitResult.Duration.HasValue)
                newBitresult.Duration = bitResult.Duration.Value;
            newBitresult.Pass = bitResult.Pass;
            newBitresult.BitErrorId = bitResult.ErrorNumber;
            newBitresult.BitId = (int)bitResult.BITID;

            return newBitresult;
        }
    }

    [Description("New Version Check,WebAPI")]
    public partial class WebAPIVersionCheckScheduler : SchedulerBase
    {
        public WebAPIVersionCheckScheduler(int interval = 120000) : base(interval) { }

        object locker = new object();
        /// <summary>
        /// Cleared only after CheckNewVersion returns without throwing.
        /// </summary>
        bool firstTime = true;

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if(Monitor.TryEnter(locker))
            {
                Pause();
                try
                {
                    CheckNewVersion();
                    firstTime = false;
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("error in check new version", ex);
                }
                finally
                {
                    // Uses Continue rather than Stop, so the check repeats at the interval even
                    // after an error.
                    Continue();
                    Monitor.Exit(locker);
                }
            }         
        }
    }
}
