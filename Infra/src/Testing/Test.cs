/*
 * Holds one test's definition and run state: its metadata, an ordered list of TestCommand steps,
 * the devices those steps use, and progress fields such as the current command, loop, state and
 * fail reasons. Most settable properties raise PropertyChanged with their own name, so bound views
 * refresh when a property is replaced. After a definition is loaded, Init must run before
 * execution: it resets the run state, picks the lowest-id command as current, gathers the distinct
 * devices and initializes every command against the available devices. The copy constructor builds
 * a new instance with new lists for commands, devices and fail reasons, while several other
 * members keep pointing at the source's objects. ClearResults and ClearFailReason reset results
 * between runs.
 */
using Infra.GlobalVariables;
using Infra.RobotObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;




namespace Infra.Testing
{
    /// <summary>
    /// a test descripter
    /// <para>has a collection of testCommands</para>
    /// </summary>
    [Serializable]
    public class Test : INotifyPropertyChanged, ISupportInitialize
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills prop only when the argument is omitted. The setters below pass
        /// explicit strings, which must match the property names exactly or bound views will not
        /// refresh.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        public int Parrent_test_id; //run id -> unique per cycle
        public int Parrent_command_id; // in case of failed test, the test that failed
        
        /// <summary>
        /// Stays null until Init or the copy constructor assigns it. The copy constructor
        /// enumerates the source's DeviceList, so the source must already have one.
        /// </summary>
        private ObservableCollection<TestDevice> deviceList;

        /// <summary>
        /// May be null. The copy constructor clones it only when the source has one, and otherwise
        /// leaves it null.
        /// </summary>
        public TestUnavailableConnectionType UnavailableConnectionType { get; set; }

        private int requiredLoops;
        public int RequiredLoops
        {
            get
            {
                return requiredLoops;
            }
            set
            {
                requiredLoops = value;
                OnPropertyChanged("RequiredLoops");
            }
        }
        /// <summary>
        /// Init sets this by casting TestVisibility.PlatformId to the enum. The cast has no range
        /// check, so any integer becomes a RobotType value.
        /// </summary>
        public RobotType RobotType;
        public RobotInfoType RobotInfo { get; set; }

        /// <summary>
        /// Init resets both Start_command and Start_loop to 0. The copy constructor carries them
        /// over.
        /// </summary>
        public int Start_command;
        public int Start_loop;
        /// <summary>
        /// Computed by Init from TestVisibility.AllowedUsersList and the current user.
        /// </summary>
        public bool Is_visible;
        public TestDesignerData TestDesignerData;

        /// <summary>
        /// Init sets this to the command with the smallest CommandId. The copy constructor takes
        /// the source's command object, not one of the new copies it builds in TestCommands.
        /// </summary>
        private TestCommand current_command ;//the current command in run to update
        public TestCommand Current_command
        {
            get
            {
                return current_command;

            }
            set
            {
                current_command = value;
                OnPropertyChanged("Current_command");
            }
        }

        private TestState test_state;
        public TestState Test_state
        {
            get
            {
                return test_state;
            }
            set
            {
                test_state = value;
                OnPropertyChanged("Test_state");
            }
        }
        /// <summary>
        /// Init sets this to an empty TestCommand rather than null. The copy constructor shares the
        /// source's object.
        /// </summary>
        private TestCommand failCommand;
        public TestCommand FailCommand { 
        
            get
            {
                return failCommand;
            }
            set
            {
                failCommand = value;
                OnPropertyChanged("FailCommand");
            }
        
        }

        private int loopID;
        public int LoopID
        {
            get
            {
                return loopID;
            }
            set
            {
                loopID = value;
                OnPropertyChanged("LoopID");
            }
        }

        private List<string> testFailReasons;
        /// <summary>
        /// PropertyChanged fires only when the whole list is replaced, as ClearFailReason and
        /// FailReasonChanged do. Adding items to the existing list raises no event.
        /// </summary>
        public List<string> TestFailReasons
        {
            get
            {
                return testFailReasons;
            }
            set
            {
                testFailReasons = value;
                OnPropertyChanged("TestFailReasons");
            }
        }

        /// <summary>
        /// Init gives a new empty list. The copy constructor shares the source's list, so BITs
        /// added through either test appear in both.
        /// </summary>
        public List<BIT> RecivedBITs;
        private DateTime testStartTime;
        public DateTime TestStartTime
        {
            get
            {
                return testStartTime;
            }
            set
            {
                testStartTime = value;
                OnPropertyChanged("TestStartTime");
            }
        }
        private DateTime testEndTime;
        public DateTime TestEndTime
        {
            get
            {
                return testEndTime;
            }
            set
            {
                testEndTime = value;
                OnPropertyChanged("TestEndTime");
            }
        }
        public string FailReasonDetailed { get; set; }

        public TimeSpan Test_run_time;
        /// <summary>
        /// Init creates a new, unstarted Stopwatch. The copy constructor shares the source's
        /// Stopwatch, so starting or stopping it in one copy affects the other.
        /// </summary>
        public Stopwatch Total_test_time;
        public string TestErrorMessage { get; set; }
        public string RecivedErrorCode { get; set; }
        public List<TestSuggestedAction> SuggestedActions { get; set; }

        public TestMode Test_mode;

        public int Cycle_index;

        JsonSerializerSettings JsonSettings = new JsonSerializerSettings()
        {
            Formatting = Formatting.None
        };


        #region Test properties

        private int testId;
        private DTO.Read.Platform platform;
        private string name;
        private TestVisibilty testVisibility;
        private int version;
        private string description;
        private string whenToRun;
        private int failTestId;
        private bool autoTestConnection;
        private bool chargingEnabled;
        private CalibrationTest calibrationTest;

        public int TestId
        {
            get
            {
                return testId;
            }
            set
            {
                testId = value;
                OnPropertyChanged("TestId");
            }
        }
        public DTO.Read.Platform Platform
        {
            get
            {
                return platform;
            }
            set
            {
                platform = value;
                OnPropertyChanged("Platform");
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public TestVisibilty TestVisibility
        {
            get
            {
                return testVisibility;
            }
            set
            {
                testVisibility = value;
                OnPropertyChanged("TestVisibility");
            }
        }
        public int Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                OnPropertyChanged("Version");
            }
        }
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        public string WhenToRun
        {
            get
            {
                return whenToRun;
            }
            set
            {
                whenToRun = value;
                OnPropertyChanged("WhenToRun");
            }
        }
        public int FailTestId
        {
            get
            {
                return failTestId;
            }
            set
            {
                failTestId = value;
                OnPropertyChanged("FailTestId");
            }
        }
        public bool AutoTestConnection
        {
            get
            {
                return autoTestConnection;
            }
            set
            {
                autoTestConnection = value;
                OnPropertyChanged("AutoTestConnection");
            }
        }
        public bool ChargingEnabled
        {
            get
            {
                return chargingEnabled;
            }
            set
            {
                chargingEnabled = value;
                OnPropertyChanged("ChargingEnabled");
            }
        }
        public CalibrationTest CalibrationTest
        {
            get
            {
                return calibrationTest;
            }
            set
            {
                calibrationTest = value;
                OnPropertyChanged("CalibrationTest");
            }
        }
        #endregion


        private List<TestCommand> testCommands;
        public List<TestCommand> TestCommands
        {
            get
            {
                return testCommands;
            }
            set
            {
                testCommands = value;
                OnPropertyChanged("TestCommands");
            }
        }

        public ObservableCollection<TestDevice> DeviceList {
            get
            {
                return deviceList;
            }
            set
            {
                deviceList = value;
                OnPropertyChanged("DeviceList");
            }
        }

        //when was created and by who
        public string CreatorUserId { get; set; }
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Leaves every field at its default, so TestCommands, DeviceList, TestFailReasons and
        /// TestVisibility stay null until they are set or Init runs.
        /// </summary>
        public Test()
        {
        }

        /// <summary>
        /// Initialize a test instance, ready to run.
        /// goes over all the commands.
        /// </summary>
        /// <param name="testDevices">all the devices that are available to run the tests.</param>
        public void Init(List<TestDevice> testDevices)
        {
            // A test is visible to everyone when AllowedUsersList is empty. Otherwise only listed
            // users see it. TestVisibility and its list must be non-null here.
            Is_visible = true;
            if (TestVisibility.AllowedUsersList.Count != 0)//if no user limit -> everyone can see!
            {
                if (!TestVisibility.AllowedUsersList.Contains(GlobalVariables.ClientData.User.CurrentUser))//otherwise, hide from this user the test
                {
                    Is_visible = false;
                }
            }

            RobotType = (RobotType)TestVisibility.PlatformId;
            RobotInfo = new RobotInfoType();
            // Run state is reset to a fresh automatic run, so calling Init again discards all
            // progress, fail reasons, BITs and timing from a previous run.
            Test_state = TestState.Init;
            Test_mode = TestMode.Auto;
            Parrent_test_id = 0;
            Total_test_time = new Stopwatch();
            Parrent_command_id = 0;
            FailTestId = 0;
            TestFailReasons = new List<string>();
            Test_run_time = new TimeSpan();
            Cycle_index = 0;
            Start_command = 0;
            Start_loop = 0;
            RecivedBITs = new List<BIT>();
            TestErrorMessage = string.Empty;
            RecivedErrorCode = string.Empty;
            SuggestedActions = new List<TestSuggestedAction>();
            TestDesignerData = new TestDesignerData();
            TestEndTime = new DateTime();
            TestStartTime = new DateTime();
            FailCommand = new TestCommand();

            // The order in the list does not matter. For commands with ids 5, 2 and 9, the current
            // command is the one with id 2. An empty or null TestCommands makes this line throw.
            Current_command = TestCommands.OrderBy(a => a.CommandId).First();
            DeviceList = new ObservableCollection<TestDevice>();

            // Device id 0 counts as no device and is skipped, and a device is added only the first
            // time its id appears. Commands whose devices have ids 3, 0, 3 and 7 leave DeviceList
            // holding 3 and then 7.
            foreach (TestCommand command in TestCommands)
            {
                if (command.TestDevice.TestDeviceID != 0)
                {
                    if (DeviceList.FirstOrDefault(a => a.TestDeviceID == command.TestDevice.TestDeviceID) == null)
                    {
                        DeviceList.Add(command.TestDevice);
                    }
                }
                // Every command is initialized, including those with device id 0. This happens
                // after its device is checked for DeviceList.
                command.Init(testDevices);
            }



        }


        #region ISupportInitialize Members

        /// <summary>
        /// BeginInit and EndInit do nothing, so ISupportInitialize batching has no effect on this
        /// class.
        /// </summary>
        public void BeginInit()
        {

        }
        public void EndInit()
        {

        }
        #endregion
        /// <summary>
        /// copy constructor, to retain original test.
        /// </summary>
        /// <param name="test">test object want to copy</param>
        public Test(Test test)
        {
            // The source must have non-null TestFailReasons, TestCommands and DeviceList, because
            // each of them is enumerated below.
            Parrent_test_id = test.Parrent_test_id;
            Current_command = test.Current_command;
            TestId = test.TestId;
            Name = test.Name;
            RobotInfo = test.RobotInfo;
            Is_visible = test.Is_visible;
            // The fail reasons are copied into a new list, so adding or removing reasons on the
            // copy leaves the source unchanged.
            TestFailReasons = new List<string>();
            foreach(String t in test.TestFailReasons)
            {
                TestFailReasons.Add(t);
            }
            Version = test.Version;
            // This assigns the backing field directly, so no PropertyChanged is raised for
            // Description here.
            description = test.description;
            WhenToRun = test.WhenToRun;
            // TestVisibility, Platform, RobotInfo and CalibrationTest are assigned by reference
            // and shared with the source.
            TestVisibility = test.TestVisibility;
            Platform = test.Platform;
            RequiredLoops = test.RequiredLoops;
            RobotType = test.RobotType;
            CalibrationTest = test.CalibrationTest;

            LoopID = test.LoopID;
            // Each command is rebuilt through the TestCommand copy constructor, and the source
            // order is kept.
            TestCommands = new List<TestCommand>();
            foreach(TestCommand t in test.TestCommands)
            {

                TestCommands.Add(new TestCommand(t));

            }
            Test_state = test.Test_state;
            Test_mode = test.Test_mode;
            // Each device is rebuilt through the TestDevice copy constructor into a new
            // collection.
            DeviceList = new ObservableCollection<TestDevice>();
            foreach(TestDevice t in test.DeviceList)
            {
                DeviceList.Add(new TestDevice(t));
            }
            Total_test_time = test.Total_test_time;
            Parrent_test_id = test.Parrent_test_id;
            Parrent_command_id = test.Parrent_command_id;
            FailTestId = test.FailTestId;
            Test_run_time = test.Test_run_time;
            Cycle_index = test.Cycle_index;
            Start_command = test.Start_command;
            Start_loop = test.Start_loop;
            // RecivedBITs and SuggestedActions are the same list objects as the source's, so
            // changes through either test show in both.
            RecivedBITs = test.RecivedBITs;
            TestErrorMessage = test.TestErrorMessage;
            RecivedErrorCode = test.RecivedErrorCode;
            SuggestedActions = test.SuggestedActions;
            AutoTestConnection = test.AutoTestConnection;
            ChargingEnabled = test.ChargingEnabled;
            // Designer data goes through its own copy constructor instead of being shared.
            TestDesignerData = new TestDesignerData(test.TestDesignerData);
            TestEndTime = test.TestEndTime;
            TestStartTime = test.TestStartTime;
            FailCommand = test.FailCommand;
            // The connection type is cloned only when present, so a null on the source stays null
            // on the copy.
            if(test.UnavailableConnectionType != null)
                UnavailableConnectionType = new TestUnavailableConnectionType(test.UnavailableConnectionType);
        }

        /// <summary>
        /// clear all the test's result was made@
        /// </summary>
        public void ClearResults()
        {
            // Results are cleared only through each command's ClearResults. Test-level fields such
            // as TestFailReasons, times and state are left as they are. TestCommands must be
            // non-null.
            foreach (TestCommand cmd in this.TestCommands)
            {
                cmd.ClearResults();
            }
        }

        /// <summary>
        /// clear all previews failures
        /// </summary>
        public void ClearFailReason()
        {
            // Replacing the list, instead of clearing it, raises PropertyChanged for
            // TestFailReasons.
            TestFailReasons = new List<string>();
        }

        /// <summary>
        /// used in event, when fail reason is changed because of user action's.
        /// </summary>
        /// <param name="failreasons"></param>
        public void FailReasonChanged(List<string> failreasons)
        {
            // Stores the caller's list itself, not a copy. Later changes the caller makes to that
            // list show here without raising an event.
            TestFailReasons = failreasons;
        }

        public override string ToString()
        {
            // With TestId 12, Name "Drive" and a current command named "Move", the result is
            // "12.Drive.Move". With no current command it is "12.Drive.Null".
            string current_command_str = Current_command != null ? Current_command.CommandName : "Null";
            string res = $"{TestId}.{Name}.{current_command_str}";
            return res;
        }




        /// <summary>
        /// Returns "Must not be null" for the column "Test_name" when Name is empty and for
        /// "Description" when Description is empty. It returns null for filled values and for any
        /// other column name, including "Name".
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Test_name" && string.IsNullOrEmpty(Name))
                {
                    return "Must not be null";
                }
                else if (columnName == "Description" && string.IsNullOrEmpty(Description))
                {
                    return "Must not be null";
                }
                else
                    return null;
            }
        }


    }

}
