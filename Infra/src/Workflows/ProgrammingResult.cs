/*
 * Collects the state of a staged programming workflow: which stage is running, which stages have
 * finished, the overall error and the sub-results of the software-version, update-check and
 * user-settings steps. Each stage has a completion flag in ProcessStage, created for every enum
 * value by InitProcessStages. A caller marks progress with StartStage and StageEnd, and setting
 * Error raises a property change that this object handles itself, clearing the flag of the current
 * stage. ClearProcessStages resets a range of flags when part of the flow is rerun, and Success is
 * true only while Error is None.
 */
using Infra.AppStatistics;
using Infra.Programming;
using Infra.RobotObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Infra.Workflows
{
    public class ProgrammingResult : WorkflowResultBase
    {
        /// <summary>
        /// Numbered from 0 in declaration order, so ClearProcessStages can walk them by integer;
        /// reordering or adding values changes which stages a range covers.
        /// </summary>
        public enum ProcessStages
        {
            [Description("Check Robot Conectivity.")]  CheckRobotConectivity = 0,
            [Description("")] ProgrammingBrickMode,
            [Description("")] GetSWVersion,              
            [Description("")] CheckForSWUpdate,
            [Description("Getting the robot settings.")]GetUserSettings,
            [Description("")] Programming,
            [Description("")] FactoryDefault,            
            [Description("")] SetDateTime,
            [Description("")] ClearNotification,
            [Description("")] SetUserSettings,
            [Description("")] CheckAvailablePort,
            [Description("")] SWFileDownload,
            [Description("")] CheckBattery,
            [Description("")] EnterProgrammingMode,
            [Description("")] StartProgramming,
            [Description("")] ExitProgrammingMode
        };

        /// <summary>
        /// Description attributes hold the message text for each error; several are empty strings.
        /// None is the default value 0.
        /// </summary>
        public enum Errors
        {
            [Description("")] None,
            [Description("")] Canceled,
            [Description("")] OperationAborted,
           
            [Description("An unexpected error has occurred. Please try again.")]Exception,
            [Description("Please define a robot connection and try again.")]    BrickModeDenied,
            [Description("")] BLEProgrammingDenied,
            [Description("")] GetSWVersionFailed,
            [Description("")] CheckForSWUpdateFailed,
            [Description("Your robot software is up-to-date.")]UpToDate, 
            [Description("")] ProgrammingRejected,  
            [Description("")] SaveSettingsDenied,
            [Description("")] GetUserSettingsFail,   
            [Description("No connection to the remote server, please check the network connection.")] NullSoftwareVersion,
            [Description("No connection to the remote server, please check the network connection.")] FileDownloadFaild,
            [Description("Communication with the robot has been lost. Verify the connection and try again.")]    RobotNotResponding,
            [Description("There is not enough capacity in the battery. Charge the battery fully and try again.")] LowBattery,
            [Description("An unexpected error has occurred. Please try again.")] ClosingCommunicationPortFailed,
            [Description("This version of ZalveFen does not support RS, RC or RX robots. Please use ZalveFen1.")] UnsupportedRobot,
            [Description("An unexpected error has occurred. Please try again.")] EnterBootModeFailed,
            [Description("Communication with the robot has been lost. Verify the connection and try again.")] UnsupportedConnectionType,
            [Description("Communication with the robot has been lost. Verify the connection and try again.")] ExitBootModeFailed,
            [Description("An unexpected error has occurred. Please try again.")] ProgrammingFailed,
            [Description("The factory default process could not be completed. You must run it manually.")]FactoryDefaultFailed,
            [Description("Communication with the robot has been lost. Verify the connection and try again.")] WaitForRobotFailed,
            [Description("")] SetDateTimeFailed,
            [Description("An unexpected error has occurred. You should escalate this to Tier 3 support.")] RKSParsingFailed,
            [Description("An unexpected error has occurred. You should escalate this to Tier 3 support.")] BootNotResponding,
            [Description("Communication with the robot has been lost. Verify the connection and try again.")] PortNotAvailable,
            [Description("An unexpected error has occurred. You should escalate this to Tier 3 support.")] UnsupportedFileType,
            [Description("An unexpected error has occurred. You should escalate this to Tier 3 support.")] MissingFile,
            [Description("")] HardwareDisqualified
        };

        #region Properties
        private ProcessStages currentStage;
        /// <summary>
        /// Changing this only raises a notification; the stage flag itself is reset by StartStage.
        /// </summary>
        public ProcessStages CurrentStage
        {
            get { return currentStage; }
            set
            {
                currentStage = value;
                OnPropertyChanged(nameof(CurrentStage));
            }
        }

        private Errors error;
        /// <summary>
        /// Every assignment, even to None, goes through ErrorChanged and sets the current stage's
        /// flag to false.
        /// </summary>
        public Errors Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        private GetSWVersionResult.Errors getSWVersionError;
        /// <summary>
        /// Sub-error of the software-version step; it raises its own notification but does not
        /// affect Success or the stage flags.
        /// </summary>
        public GetSWVersionResult.Errors GetSWVersionError
        {
            get { return getSWVersionError; }
            set
            {
                getSWVersionError = value;
                OnPropertyChanged(nameof(GetSWVersionError));
            }
        }

        private CheckForSWUpdateResult.Errors checkForSWUpdateError;
        public CheckForSWUpdateResult.Errors CheckForSWUpdateError
        {
            get { return checkForSWUpdateError; }            
            set
            {
                checkForSWUpdateError = value;
                OnPropertyChanged(nameof(CheckForSWUpdateError));
            }
        }

        private UserSettingsResult.Errors getUserSettingsError;
        public UserSettingsResult.Errors GetUserSettingsError
        {
            get { return getUserSettingsError; }
            set
            {
                getUserSettingsError = value;
                OnPropertyChanged(nameof(GetUserSettingsError));
            }
        }

        /// <summary>
        /// Separate results for reading and for writing user settings; neither is created by the
        /// constructor, so both start null.
        /// </summary>
        public UserSettingsResult GetUserSettingsResult;
        public UserSettingsResult SetUserSettingsResult;

        public RobotType RobotType;
        public ConnectionType ConnectionType;
        public string PortName;

        public ProgrammingProcessDetail ProcessDetails               { get; set; }
        public List<string> ProcessLog                              { get; set; }
        /// <summary>
        /// One completion flag per stage, replaced wholesale by InitProcessStages.
        /// </summary>
        public Dictionary<ProcessStages, bool> ProcessStage             { get; set; }
        public SoftwareVersion SoftwareVersion                      { get; set; }
        public FileInfo FileInfo;
        public string ProgrammingStatus;
        public bool TelemeteryRecived;
        /// <summary>
        /// Starts at 0; nothing in this class changes it.
        /// </summary>
        public int RetryCounter;
#endregion

        #region // Constructor
        public ProgrammingResult() : base()
        {
            RetryCounter = 0;
            PortName = null;
            RobotType = RobotType.None;
            ConnectionType = ConnectionType.No_connection;
            // Set before the handler is attached at the end of the constructor, so this initial
            // assignment does not touch the stage flags.
            Error = Errors.None;
            ProcessDetails = new ProgrammingProcessDetail();
            ProcessLog = new List<string>();
            FileInfo = null;
            ProgrammingStatus = "";
            TelemeteryRecived = false;
            // Must run before the subscription below, since ErrorChanged indexes the dictionary
            // this builds.
            InitProcessStages();
            PropertyChanged += ErrorChanged;
        }
        #endregion
        #region // Functions
        /// <summary>
        /// build dictionary of the process stage
        /// </summary>
        public void InitProcessStages()
        {
            ProcessStage = new Dictionary<ProcessStages, bool>();
            // Each enum value gets a false entry, so every defined stage is present for
            // GetStageStatus, StartStage and StageEnd.
            foreach (ProcessStages stage in Enum.GetValues(typeof(ProcessStages)))
            {
                ProcessStage.Add(stage, false);
            }
        }
        /// <summary>
        /// Resets flags from startStage up to but not including endStage; for example
        /// ClearProcessStages(SetDateTime, CheckBattery) clears values 7 to 11, from SetDateTime
        /// through SWFileDownload.
        /// </summary>
        public void ClearProcessStages(ProcessStages startStage, ProcessStages? endStage = null)
        {
            // Without an end, the last declared stage, ExitProgrammingMode, becomes the bound, so
            // it is left as it was.
            if (endStage == null)
                endStage = Enum.GetValues(typeof(ProcessStages)).Cast<ProcessStages>().Last();
            // GetHashCode of an int-based enum gives its numeric value; if startStage is not below
            // endStage the loop does nothing.
            for (int i = startStage.GetHashCode(); i < endStage.GetHashCode(); i++)
            {
                ProcessStage[(ProcessStages)i] = false;
            }
        }
        /// <summary>
        /// Reacts only to changes of Error; other property names pass through untouched.
        /// </summary>
        private void ErrorChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Error")
            {
                // The stage running when the error is set is marked not completed; before any
                // StartStage call that is CheckRobotConectivity, the default value.
                ProcessStage[CurrentStage] = false;
            }
        }
        /// <summary>
        /// give status to the process stage
        /// </summary>
        /// <param name="stage">process stage</param>
        /// <returns>true is completed or false if not </returns>
        public bool GetStageStatus(ProcessStages stage)
        {
            // Throws KeyNotFoundException only for a value outside the declared stages.
            return ProcessStage[stage];
        }
        public void StartStage(ProcessStages stage)
        {
            CurrentStage = stage;
            // Clears a flag left true by an earlier run, so a repeated stage counts as unfinished
            // until StageEnd.
            ProcessStage[stage] = false;
        }
        /// <summary>
        /// mark the process stage as completed
        /// </summary>
        /// <param name="stage">process stage</param>
        public void StageEnd(ProcessStages stage)
        {
            // Does not change CurrentStage, so a later Error still clears the flag of whichever
            // stage StartStage set last.
            ProcessStage[stage] = true;
        }
        #endregion
        /// <summary>
        /// Looks only at Error; the software-version, update-check and user-settings sub-errors do
        /// not change it.
        /// </summary>
        public bool Success => Error == Errors.None;
    }
}
