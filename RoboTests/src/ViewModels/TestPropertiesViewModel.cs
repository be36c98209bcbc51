/*
 * Tracks the running test for display: its start and stop clock times, the elapsed duration, the
 * cycle and loop counters, and the list of tests the station offers. Start hands the selected test
 * to Manager and starts a half-second timer whose ticks rewrite the duration from the recorded
 * start time. The TestEndEvent handler stops the timer and stamps the stop time. Other aggregator
 * events refresh the counters, the current test and the test list.
 */
using System;
using System.Linq;
using System.Timers;

using Infra.Events;
using Infra.General_Classes;
using Infra.Testing;
using Server;

using GalaSoft.MvvmLight.CommandWpf;

namespace RoboTests.ViewModels
{
    public class TestPropertiesViewModel : ViewModelBase
    {

        #region Privates membetrs
        /// <summary>
        /// These backing fields are static, so every instance of this view model reads and writes
        /// the same times and counters. Only the instance whose setter runs raises the change
        /// notice.
        /// </summary>
        private static string start_time;
        private static string test_duration;
        private static string stop_time;
        private static int test_cycle_index;
        private static int test_loop_index;
        private Test test;
        public System.Timers.Timer test_timer;
        private DateTime Start_test_time;

        #endregion
        #region Observable members
        public string Start_time
        {
            get
            {
                return start_time;
            }
            set
            {
                start_time = value;
                OnPropertyChanged("Start_time");
            }
        }
        public string Test_duration
        {
            get
            {
                return test_duration;
            }
            set
            {
                test_duration = value;
                OnPropertyChanged("Test_duration");
            }
        }
        public string Stop_time
        {
            get
            {
                return stop_time;
            }
            set
            {
                stop_time = value;
                OnPropertyChanged("Stop_time");
            }
        }
        public int Test_cycle_index
        {
            get
            {
                return test_cycle_index;
            }
            set
            {
                test_cycle_index = value;
                OnPropertyChanged("Test_cycle_index");
            }
        }
        public int Test_loop_index
        {
            get
            {
                return test_loop_index;
            }
            set
            {
                test_loop_index = value;
                OnPropertyChanged("Test_loop_index");
            }
        }
        public Test Test
        {
            get
            {
                return test;
            }
            set
            {
                test = value;
                OnPropertyChanged("Test");
            }
        }
        public RelayCommand StartCommand { get; set; }
        public RelayCommand StopCommand { get; set; }
        #endregion
        #region C'TOR
        public TestPropertiesViewModel()
        {
            RegisterEvents();

            // System.Timers.Timer raises Elapsed on a thread-pool thread every 500 ms while
            // enabled, so Test_duration is set off the UI thread.
            test_timer = new Timer(500);
            test_timer.Enabled = false;
            test_timer.Elapsed += Update_Test_timer;
            Start_time = String.Empty;
            Test_duration = String.Empty;
            Stop_time = String.Empty;
            // Start can run only while a test is selected, while Stop goes straight to Manager
            // whatever the state.
            StartCommand = new RelayCommand(Start, () => SelectedTest != null);
            StopCommand = new RelayCommand(Manager.StopTest);
        }
        #endregion
        #region Register Events
        private void RegisterEvents()
        {
            EventManager.TestingEventAggregator.GetEvent<TestLoopUpdateEvent>().Subscribe(HandleTestLoopUpdateEvent);
            EventManager.TestingEventAggregator.GetEvent<TestStartedEvent>().Subscribe(HandleTestStartedEvent);
            EventManager.TestingEventAggregator.GetEvent<TestsPropertiesEvent>().Subscribe(HandleTestsPropertiesEvent);
            EventManager.TestingEventAggregator.GetEvent<TestEndEvent>().Subscribe(e => TestEnd(e.Test));
        }
        #endregion
        #region Handle Registered Events
        private void HandleTestLoopUpdateEvent(TestLoopUpdateEventArgs test_loop_update_event)
        {
            Test_cycle_index = test_loop_update_event.Test_cycle;
            Test_loop_index = test_loop_update_event.Test_loop;
        }

        private void HandleTestStartedEvent(TestStartedEventArgs testStartedEvent)
        {
            Test = testStartedEvent.Test;
        }

        /// <summary>
        /// The tests the station received, the public ones and then the private ones, listed by
        /// name.
        /// </summary>
        private void HandleTestsPropertiesEvent(TestsPropertiesEventArgs testsPropertiesEvent)
        {
            TestDevicelist = testsPropertiesEvent.TestDevices;
            // The dictionary is keyed by the test object itself, with its name as the value, so a
            // test present in both lists makes ToDictionary throw.
            Tests = testsPropertiesEvent.Tests.Concat(testsPropertiesEvent.PrivateTests).ToDictionary(t => t, t => t.Name);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Runs the selected test; its end comes back through TestEndEvent.
        /// </summary>
        public void Start()
        {
            // Each run gets a new CancellationTokenSource that is not kept here, and the clock
            // starts only after Manager.Start_test returns.
            Manager.Start_test(SelectedTest, new System.Threading.CancellationTokenSource());
            StartTest();
        }
        public void StartTest()
        {
            test_timer.Enabled = true;
            Start_test_time = DateTime.Now;
            // Start and stop times use dots as separators, for example 14.05.09, and the previous
            // stop time is blanked.
            Start_time = Start_test_time.ToString("HH.mm.ss");
            Stop_time = "";
        }
        public void TestEnd(Test test)
        {
            // Stores the finished test, stops the ticks and stamps the stop time. Test_duration
            // keeps the value from the last tick before the timer stopped.
            Test = test;
            test_timer.Enabled = false;
            Stop_time = DateTime.Now.ToString("HH.mm.ss");
        }
        public void UpdateTest(Test test)
        {
            Test = test;
        }

        #endregion

        #region private methods
        private void Update_Test_timer(object sender, ElapsedEventArgs e)
        {
            try
            {
                // SignalTime is when the tick fired. A span of 1 day 2 h 3 min 4 s shows as
                // 1:02:03:04, and one of 5 min 7 s shows as 00:05:07.
                var t = e.SignalTime.Subtract(Start_test_time);
                if (t.Days > 0)
                    Test_duration = t.ToString(@"d\:hh\:mm\:ss");
                else
                    Test_duration = t.ToString(@"hh\:mm\:ss");

            }
            catch (Exception ex)
            {
                // A failed tick is only logged, and the next tick tries again.
                Logger.Log.Error("Time not updated - " + ex.Message);
            }


        }
        #endregion
    }


}
