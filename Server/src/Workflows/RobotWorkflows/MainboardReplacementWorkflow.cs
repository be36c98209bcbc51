/*
 * Drives a robot mainboard replacement as a fixed sequence of stages: connectivity and software
 * checks, a typed robot serial checked against the ERP, EEPROM reads and writes of the serial and
 * ERP-supplied IDs, GSM setup, factory default, BLE naming, ERP update, reset, date-time and
 * calibration clearing. Execute calls the stage methods in order, and each stage opens with
 * StartStage, which checks cancellation and records progress in the shared static Result. A stage
 * signals failure by assigning Result.Error. ThrowError, subscribed to Result.PropertyChanged,
 * turns an "Error" change into a WorkflowAbortException that skips the remaining stages. User
 * prompts go out through the workflow event aggregator and block until the UI signals back.
 * Schedulers are paused for the whole run and resumed in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Infra.Dialog;
using Infra.Events;
using Windows.System.UserProfile;
using Server.API;
using Server.Workflows.WorkflowArgs;
using Server.Workflows.Robot;
using Server.Scheduler;
using Infra;
using Infra.AppStatistics;
using Infra.Exceptions;
using Infra.Global_Functions;
using Infra.Programming;
using Infra.Workflows;

namespace Server.Workflows.RobotWorkflows
{
    /// <summary>
    /// Nearly all run state lives in static fields that Execute reinitialises at the start of each
    /// call, so the stage methods share a single run at a time. RobotSerialNumber is not reset by
    /// Execute; it keeps its last value until GetRobotSerial overwrites it.
    /// </summary>
    public static class MainboardReplacementWorkflow
    {
        #region Properties

        /// <summary>
        /// Input for the current run. It supplies the cancellation token and RobotInfo, which
        /// stages read for the connection flag, robot type and mainboard serial, and which
        /// UpdatePriority passes on to the ERP.
        /// </summary>
        private static MainboardReplacementWorkflowArgs WorkflowArgs;
        /// <summary>
        /// Holds the most recently published interaction, so GetUserResponse can wait on its
        /// ContinueEvent and then read the button the UI stored in its Result.
        /// </summary>
        private static WorkflowInteractionEventArgs EventArgs;
        /// <summary>
        /// Holds the button chosen in RobotProgramming; Execute resets it to Unknown for each run.
        /// </summary>
        private static DialogsUserButton DialogsUserButton;
        /// <summary>
        /// Returned to the caller on every path. Stages record their status, details, log lines
        /// and, on failure, Error here.
        /// </summary>
        private static MainboardReplacementResult Result;
        private static CancellationToken CancellationToken;
        /// <summary>
        /// Serial typed by the user. Later stages check it against the ERP, use it as the ERP
        /// lookup key and write it to the robot EEPROM.
        /// </summary>
        private static string RobotSerialNumber = "";

        #endregion
        /// <summary>
        /// The order of calls matters, because later stages read what earlier ones stored, such as
        /// RobotSerialNumber and the GlobalVariables ERP dictionaries. Result is returned whether
        /// the run completes, aborts or is cancelled.
        /// </summary>
        public static async Task<MainboardReplacementResult> Execute(MainboardReplacementWorkflowArgs workflowArgs)
        {
            WorkflowArgs = workflowArgs;
            DialogsUserButton = DialogsUserButton.Unknown;
            Result = new MainboardReplacementResult();
            CancellationToken = WorkflowArgs.CancellationToken;
            try
            {
                // Subscribing before any stage runs lets an Error assignment anywhere below unwind
                // the whole try block through ThrowError.
                Result.PropertyChanged += ThrowError;
         
                // The schedulers stay paused for the whole run; finally resumes them on every exit
                // path.
                SchedulerManager.PauseAll();

                UpdateAppStatistic();
                CheckRobotConectivity();
                RobotProgramming();        //Software Required and user continue
                GetRobotSerial();
                CheckRobotSerialVsErp();
                RobotGetSettings();
                GetMainboardSerial();
                GetERPData();       // Software Required
                SetRobotSerial();
                SetModelID();
                SetSoftwareID();
                SetBrandID();
                GSMConfig();
                // FactoryDefault, SetBLEName and WaitForRobot are awaited, so each finishes before
                // the next stage starts.
                await FactoryDefault();
                ClearUserMessages();
                await SetBLEName();                                       
                UpdatePriority();
                // Reset turns on disconnection ignoring. WaitForRobot then waits for the robot to
                // answer before the date and calibration stages talk to it.
                Reset();
                await WaitForRobot();
                SetDateTime();
                ClearCalibrations();
                // These two schedulers are started explicitly only when every stage got through.
                // After an abort or cancel, only ContinueAll in finally runs.
                SchedulerManager.Start("RobotCalStateScheduler");
                SchedulerManager.Start("RobotSettingsScheduler");
            }
            catch (OperationCanceledException ocex)
            {
                // Cancellation is raised by StartStage at each stage boundary or by the
                // ThrowIfCancellationRequested checks inside the stages.
                WriteToLog("Operation Canceled - " + ocex.Message);
                // ThrowError still runs (failed reason) and detaches itself; its abort stays here.
                try { Result.Error = MainboardReplacementResult.Errors.Canceled; } catch (WorkflowAbortException) { }
            }
            catch (WorkflowAbortException wae)
            {
                // Reached after ThrowError has already copied the error into FailedReason, so only
                // the log entry is added here.
                WriteToLog("Operation aborted - " + wae.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is logged as a bug and reported as ApplicationException, for
                // example one thrown when a stage indexes an ERP dictionary key that is missing.
                DebugExceptionCategory.Bug(Logger.Log, "Mainboard Replacement Exception", ex);

                // The inner catch absorbs the WorkflowAbortException that ThrowError raises for
                // this assignment, if it is still subscribed.
                try { Result.Error = MainboardReplacementResult.Errors.ApplicationException; } catch (WorkflowAbortException) { }
            }
            finally
            {
                // Reset switches disconnection ignoring on. This switches it off on every exit
                // path, including runs that never reached Reset.
                Manager.RobotConnectionManager.IgnorDisconnections(false);
                SchedulerManager.ContinueAll();
            }

            return Result;
        }

        #region Private Methods

        /// <summary>
        /// Publishes a prompt with up to three buttons and blocks the calling thread on
        /// ContinueEvent until the UI signals; the cancellation token is not observed during the
        /// wait. Returns the button the UI stored in EventArgs.Result. RobotProgramming passes
        /// Unknown as skipButton for users who fail the production-manager check.
        /// </summary>
        private static DialogsUserButton GetUserResponse(string message, DialogsUserButton okButton = DialogsUserButton.Yes, DialogsUserButton cancelButton = DialogsUserButton.No, DialogsUserButton skipButton = DialogsUserButton.Unknown)
        {
            WriteToLog("user message: " + message);

            EventArgs = new WorkflowInteractionEventArgs(message, okButton, cancelButton, skipButton);
            EventManager.WorkflowsAggregator.GetEvent<WorkflowInteractionEvent>().Publish(EventArgs);

            EventArgs.ContinueEvent.WaitOne();
            WriteToLog("user response: " + EventArgs.Result.ToString());

            return EventArgs.Result;
        }

        /// <summary>
        /// Uses the same blocking pattern for a text prompt and passes the token in the event args.
        /// Returns null only when the cancel button was chosen, so callers can tell a cancel (null)
        /// from an empty entry ("").
        /// </summary>
        private static string GetUserInput(string message, DialogsUserButton okButton = DialogsUserButton.Ok, DialogsUserButton cancelButton = DialogsUserButton.Cancel)
        {
            WriteToLog("user input: " + message);

            var args = new WorkflowInputEventArgs(message, okButton, cancelButton, CancellationToken);
            EventManager.WorkflowsAggregator.GetEvent<WorkflowInputEvent>().Publish(args);

            args.ContinueEvent.WaitOne();
            WriteToLog($"user response {args.Result}, user input {args.UserInput}");

            if (args.Result == cancelButton) return null;
            return args.UserInput;
        }

        /// <summary>
        /// Gate that every stage calls first. It throws OperationCanceledException once
        /// cancellation is requested and returns false to skip a stage whose status already reads
        /// true. Otherwise it marks the stage started, logs it and publishes its description to the
        /// UI.
        /// </summary>
        private static bool StartStage(MainboardReplacementResult.ProcessStages stage)
        {
            CancellationToken.ThrowIfCancellationRequested();

            if (Result.GetStageStatus(stage)) return false;

            // A stage without a description is logged under its enum name, but
            // ProcessUpdateHandler still receives the empty description and publishes nothing.
            var se = string.IsNullOrEmpty(stage.GetDescription()) ? stage.ToString() : stage.GetDescription();
            WriteToLog(se + " - Started.");
            Result.StartStage(stage);
            ProcessUpdateHandler(stage.GetDescription());
            return true;
        }

        /// <summary>
        /// Logs completion and records the stage end. A stage left by an exception never reaches
        /// its StageEnd call.
        /// </summary>
        private static void StageEnd(MainboardReplacementResult.ProcessStages stage)
        {
            var se = string.IsNullOrEmpty(stage.GetDescription()) ? stage.ToString() : stage.GetDescription();
            WriteToLog(se + " - Finished.");
            Result.StageEnd(stage);
        }

        /// <summary>
        /// Turns an Error property change on Result into control flow. It copies Error's name into
        /// FailedReason and unsubscribes itself, so later Error assignments, such as those in
        /// Execute's catch blocks, do not throw again. It then throws WorkflowAbortException, which
        /// propagates out through whatever raised the change, into the running stage and up to
        /// Execute.
        /// </summary>
        private static void ThrowError(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Error")
            {
                Result.ProcessDetails.FailedReason = Result.Error.ToString();
                Result.PropertyChanged -= ThrowError;
                throw new WorkflowAbortException("ThrowError");
            }
        }

        /// <summary>
        /// Publishes progress text with only a Cancel button; empty text is dropped.
        /// </summary>
        private static void ProcessUpdateHandler(string message)
        {
            if (!String.IsNullOrEmpty(message))
            {
                var args = new WorkflowUpdateEventArgs(message, DialogsUserButton.Unknown, DialogsUserButton.Cancel);
                EventManager.WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Writes to the logger and to Result.ProcessLog, which travels back with the result. Any
        /// exception here is swallowed so that logging cannot end a run.
        /// </summary>
        private static void WriteToLog(string log)
        {
            try
            {
                Logger.Log.Info(log);
                Result.ProcessLog.Add(log);
            }
            catch { }
        }    

        /// <summary>
        /// Fills the statistics fields on a best-effort basis. Everything sits in one try, so the
        /// first failing lookup leaves the later fields unset and only logs the message.
        /// </summary>
        private static void UpdateAppStatistic()
        {
            try
            {
                // Client, project, user type, robot type and connection type are all stored as
                // their GetHashCode values.
                Result.ProcessDetails.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();

                int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out int appVersion);
                Result.ProcessDetails.AppStatisticsData.AppVersion = appVersion;

                // Dealer and user IDs that are not plain integers become 0 through TryParse.
                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out int dealerId);
                Result.ProcessDetails.AppStatisticsData.DealerID = dealerId;

                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.UserId, out int userId);
                Result.ProcessDetails.AppStatisticsData.UserID = userId;

                Result.ProcessDetails.AppStatisticsData.Region = GlobalizationPreferences.HomeGeographicRegion;
                Result.ProcessDetails.AppStatisticsData.UserName = Manager.UserInfo.Email;
                Result.ProcessDetails.AppStatisticsData.UserType = Manager.GetUserType().GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotType = WorkflowArgs.RobotInfo.RobotType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ConnectionType = Manager.Robot_api.Communication_device.ConnectionType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotSWVersion = WorkflowArgs.RobotInfo.Software_test_id;
                Result.ProcessDetails.AppStatisticsData.BatteryVoltage = WorkflowArgs.RobotInfo.Battery_voltage;
                // Uses local time, with a colon rather than a dot before the milliseconds.
                Result.ProcessDetails.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            }
            catch (Exception e)
            {
                WriteToLog("Update App Statistic Error = " + e.Message);
            }

        }

        /// <summary>
        /// Reads the Connected flag already held in WorkflowArgs.RobotInfo; no robot call is made
        /// here. A false flag reports RobotConnection.
        /// </summary>
        private static void CheckRobotConectivity()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.CheckRobotConectivity)) return;

            if (WorkflowArgs.RobotInfo.Connected == false)
            {
                WriteToLog($"Robot not connected, Connection type = {Manager.Robot_api.Communication_device.ConnectionType}");
                Result.Error = MainboardReplacementResult.Errors.RobotConnection;
            }
            Result.ProcessDetails.MainboardVersion = WorkflowArgs.RobotInfo.Mainboard_version;

            StageEnd(MainboardReplacementResult.ProcessStages.CheckRobotConectivity);

        }

        /// <summary>
        /// Finds the robot's software version, asks whether an update exists and records
        /// SoftwareUpdateRequired. When an update exists, the user must reply. Update reports
        /// UpgradedRobotSoftware and Cancel reports Canceled. Skip, offered only to users who pass
        /// the ProductionManager check, or any other reply lets the stage finish on the current
        /// software.
        /// </summary>
        private static void RobotProgramming()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.RobotProgrammingWizard)) return;

            var result = GetSWVersionActivity.Execute(CancellationToken, WorkflowArgs.RobotInfo, RobotType.Unknown);
            if (!result.Success)
            {
                WriteToLog("SW version not found");
                Result.Error = MainboardReplacementResult.Errors.RobotSoftwareVersionNotFound;
            }

            WriteToLog("SW Version Found = " + result.SoftwareVersion.SoftwareVersionName + ".");

            var result2 = CheckForSWUpdateActivity.Execute(CancellationToken, WorkflowArgs.RobotInfo, result.SoftwareVersion);
            if (!result2.Success)
            {
                WriteToLog("SW version validation failed");
                Result.Error = MainboardReplacementResult.Errors.IncorrectRobotSoftwareVersion;
            }

            WriteToLog($"SW Version Checked, HaveUpdate = {result2.HaveUpdate}.");

            Result.ProcessDetails.SoftwareUpdateRequired = result2.HaveUpdate;

            if (result2.HaveUpdate)
            {
                WriteToLog($"Software update required, version = {result2.SoftwareVersion.SoftwareVersionRelease}");

                if (Manager.CheckUserTypeValidation(UserType.ProductionManager))
                {
                    DialogsUserButton = GetUserResponse("This mainboard software version needs to be updated before continuing. Do you want to update it now?", DialogsUserButton.update, DialogsUserButton.Cancel, DialogsUserButton.Skip);
                }
                else
                {
                    DialogsUserButton = GetUserResponse("This mainboard software version needs to be updated before continuing. Do you want to update it now?", DialogsUserButton.update, DialogsUserButton.Cancel, DialogsUserButton.Unknown);
                }

                if (DialogsUserButton == DialogsUserButton.update)
                {
                    WriteToLog("Mainboard Replacment update SW version");
                    Result.Error = MainboardReplacementResult.Errors.UpgradedRobotSoftware;
                }
                else if (DialogsUserButton == DialogsUserButton.Cancel)
                {
                    WriteToLog("Programming Canceled");
                    Result.Error = MainboardReplacementResult.Errors.Canceled;
                }
                else if (DialogsUserButton == DialogsUserButton.Skip)
                    WriteToLog("Programming Skipped");
            }

            StageEnd(MainboardReplacementResult.ProcessStages.RobotProgrammingWizard);
        }

        /// <summary>
        /// A null reply means the dialog was cancelled and reports Canceled. An empty reply reports
        /// IncorrectRobotSerialNumber. The value is kept for later stages and also copied into the
        /// statistics.
        /// </summary>
        private static void GetRobotSerial()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.GetRobotSerial)) return;

            var serial = GetUserInput("Please type the robot serial number.");

            if (serial == null)
            {
                WriteToLog("Get Robot Serial Canceled");
                Result.Error = MainboardReplacementResult.Errors.Canceled;
            }

            if (serial == string.Empty)
            {
                WriteToLog("Get Robot Serial Empty");
                Result.Error = MainboardReplacementResult.Errors.IncorrectRobotSerialNumber;
            }

            RobotSerialNumber = serial;       
            Result.ProcessDetails.AppStatisticsData.RobotSerialNumber = serial;

            StageEnd(MainboardReplacementResult.ProcessStages.GetRobotSerial);

        }

        /// <summary>
        /// Requires a live ERP connection before the typed serial is checked against the ERP.
        /// Either failure reports its own error.
        /// </summary>
        private static void CheckRobotSerialVsErp()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.CheckRobotSerialVsErp)) return;

            if (!Manager.Check_priority_connection())
            {
                WriteToLog("No connection to the ERP system.");
                Result.Error = MainboardReplacementResult.Errors.ERPNotConnected;
            }

            WriteToLog("ERP System is connected.");

            if (!Manager.Check_robot_serial_vs_priority(RobotSerialNumber))
            {
                WriteToLog("Invalid Robot Serial - " + RobotSerialNumber);
                Result.Error = MainboardReplacementResult.Errors.IncorrectRobotSerialNumber;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.CheckRobotSerialVsErp);

        }

        /// <summary>
        /// Waits up to 20000 ms for RobotSettingsScheduler to finish, then reads the in-circuit
        /// test flag from the robot's EEPROM parameter values held by Robot_api.
        /// </summary>
        private static void RobotGetSettings()
        {

            if (!StartStage(MainboardReplacementResult.ProcessStages.RobotGetSettings)) return;

            if (!SchedulerManager.WaitForFinish("RobotSettingsScheduler", 20000, CancellationToken))
            {
                WriteToLog("Robot Get Settings Failed.");
                Result.Error = MainboardReplacementResult.Errors.RobotGetSettingsFailed;
            }

            WriteToLog("Robot Get Settings Finished Successfully.");

            // Any non-zero value counts as passed: a value of 1 gives ICPPass true, while 0 gives
            // false and leads to ICPValidationFailed.
            Result.ProcessDetails.ICPPass = Manager.Robot_api.RobotResponse.EepromParameter.Values.Find(a => a.Name == "API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_IN_CIRCUIT_TEST_PERFORM").Value != 0;

            if (!Result.ProcessDetails.ICPPass)
            {
                WriteToLog("The robot mainboard not passed tester.");
                Result.Error = MainboardReplacementResult.Errors.ICPValidationFailed;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.RobotGetSettings);
        }

        /// <summary>
        /// Looks up the EEPROM string index by enum name and passes the same index as both
        /// arguments. The serial is then read from WorkflowArgs.RobotInfo.MainboardSerialNumber.
        /// </summary>
        private static void GetMainboardSerial()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.GetMainboardSerial)) return;

            var index = Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_MAINBOARD_SERIAL_NUMBER");

            if (!Manager.GetRobotEepromStrings(index, index))
            {
                WriteToLog("Get mainboard serial failed, serial = " + WorkflowArgs.RobotInfo.MainboardSerialNumber);
                Result.Error = MainboardReplacementResult.Errors.MainboardSerialRead; 
            }

            // An empty serial, or one made of sixteen ÿ characters, is rejected as
            // MainboardSerialInvalid. It is stored in ProcessDetails first, so the result shows
            // what was read.
            if (WorkflowArgs.RobotInfo.MainboardSerialNumber == string.Empty || WorkflowArgs.RobotInfo.MainboardSerialNumber == "ÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿ")
            {
                Result.ProcessDetails.MainboardSerialNumber = WorkflowArgs.RobotInfo.MainboardSerialNumber;                
                WriteToLog("Invalid mainboard serial, serial = " + WorkflowArgs.RobotInfo.MainboardSerialNumber);
                Result.Error = MainboardReplacementResult.Errors.MainboardSerialInvalid;
            }

            WriteToLog("Mainboard serial = " + WorkflowArgs.RobotInfo.MainboardSerialNumber);

            Result.ProcessDetails.MainboardSerialNumber = WorkflowArgs.RobotInfo.MainboardSerialNumber;

            StageEnd(MainboardReplacementResult.ProcessStages.GetMainboardSerial);
        }

        /// <summary>
        /// Loads part and robot details from the ERP, keyed by the typed serial, into shared
        /// GlobalVariables dictionaries. The ID, GSM and UpdatePriority stages read these
        /// dictionaries afterwards.
        /// </summary>
        private static void GetERPData()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.GetERPData)) return;

            GlobalVariables.ERPPartInfo = new Dictionary<ERPPart, string>();
            // 1500 is passed to the part lookup. The empty dictionary assigned above is replaced
            // by whatever this call returns, null included.
            GlobalVariables.ERPPartInfo = PriorityAPI.Get_part_info(RobotSerialNumber, 1500);

            // A null or empty reply, or an ErrorNumber other than "0", means the ERP call failed.
            if (!(GlobalVariables.ERPPartInfo != null && GlobalVariables.ERPPartInfo.Count > 0) || GlobalVariables.ERPPartInfo[ERPPart.ErrorNumber] != "0")
            {
                WriteToLog("Get ERP Data Failed. Error = " + GlobalVariables.ERPPartInfo?[ERPPart.ErrorMsg]);
                Result.Error = MainboardReplacementResult.Errors.ERPFailed;
            }

            // Checked between the two ERP calls, so a cancel does not wait for the second lookup.
            CancellationToken.ThrowIfCancellationRequested();

            GlobalVariables.ERPRobotInfo = new Dictionary<ERPRobot, string>();
            GlobalVariables.ERPRobotInfo = PriorityAPI.Get_robot_info_details(RobotSerialNumber);

            // Applies the same success rule as the part lookup, this time to the robot details.
            if (!(GlobalVariables.ERPRobotInfo != null && GlobalVariables.ERPRobotInfo.Count > 0) || GlobalVariables.ERPRobotInfo[ERPRobot.ErrorNumber] != "0")
            {
                WriteToLog("Get ERP Data Failed. Error = " + GlobalVariables.ERPPartInfo[ERPPart.ErrorMsg]);
                Result.Error = MainboardReplacementResult.Errors.ERPFailed;
            }

            // Only a TestResult value of exactly "P" counts as passing end-of-line testing. A missing key
            // fails too.
            if (!GlobalVariables.ERPRobotInfo.ContainsKey(ERPRobot.TestResult) || GlobalVariables.ERPRobotInfo[ERPRobot.TestResult] != "P")
            {
                WriteToLog("Robot not passed the EOL.");
                Result.ProcessDetails.EOLPass = false;
                Result.Error = MainboardReplacementResult.Errors.RobotEOLFailed;
            }

            Result.ProcessDetails.EOLPass = true;

            StageEnd(MainboardReplacementResult.ProcessStages.GetERPData);

        }

        /// <summary>
        /// Writes the typed serial into the robot EEPROM string slot found by enum name; a rejected
        /// write reports RobotSerialWrite.
        /// </summary>
        private static void SetRobotSerial()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.WriteRobotSerialNumber)) return;

            var index = Manager.Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER");

            if (!Manager.Set_robot_eeprom_string(index, RobotSerialNumber))
            {
                WriteToLog("Write Robot Serial failed, Serial = " + RobotSerialNumber + ".");
                Result.Error = MainboardReplacementResult.Errors.RobotSerialWrite;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.WriteRobotSerialNumber);

        }

        /// <summary>
        /// Parses the ERP Model_id as a uint and writes it to the model-ID EEPROM parameter. A
        /// parse failure (for example "A12" or "-1") or a rejected write reports ModelIdWrite.
        /// Because || short-circuits, no write is sent when parsing fails.
        /// </summary>
        private static void SetModelID()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.WriteModelId)) return;

            var index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ROBOT_MODEL_ID");

            if (!uint.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Model_id], out uint modelId) || !Manager.Robot_api.RobotSendEepromParamSet(index, modelId))
            {
                WriteToLog("Set Model ID Failed.");
                Result.Error = MainboardReplacementResult.Errors.ModelIdWrite;
            }

            Result.ProcessDetails.ModelID = (int)modelId;
            WriteToLog($"Set Model ID = {modelId}.");

            StageEnd(MainboardReplacementResult.ProcessStages.WriteModelId);
        }

        /// <summary>
        /// Same parse-then-write pattern, using the ERP Software_id and the software-configuration
        /// parameter; failure reports SoftwareIdWrite.
        /// </summary>
        private static void SetSoftwareID()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.WriteSoftwareId)) return;

            var index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_SOFTWARE_CONFIGURATION");

            if (!uint.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Software_id], out uint swId) || !Manager.Robot_api.RobotSendEepromParamSet(index, swId))
            {
                WriteToLog("Set Software ID Failed.");
                Result.Error = MainboardReplacementResult.Errors.SoftwareIdWrite;
            }

            Result.ProcessDetails.SoftwareID = (int)swId;
            WriteToLog($"Set Software ID = {swId}.");

            StageEnd(MainboardReplacementResult.ProcessStages.WriteSoftwareId);
        }

        /// <summary>
        /// Same parse-then-write pattern, using the ERP Brand_id and the brand-ID parameter;
        /// failure reports BrandIdWrite.
        /// </summary>
        private static void SetBrandID()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.WriteBrandId)) return;

            var index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ROBOT_BRAND_ID");

            if (!uint.TryParse(GlobalVariables.ERPPartInfo[ERPPart.Brand_id], out uint brandId) || !Manager.Robot_api.RobotSendEepromParamSet(index, brandId))
            {
                WriteToLog("Set Brand ID Failed.");
                Result.Error = MainboardReplacementResult.Errors.BrandIdWrite;
            }

            Result.ProcessDetails.BrandID = (int)brandId;
            WriteToLog($"Set Brand ID = {brandId}.");

            StageEnd(MainboardReplacementResult.ProcessStages.WriteBrandId);
        }

        /// <summary>
        /// Switches GSM on or off from the ERP GSM field. "No" writes 0 to the enable parameter.
        /// Any other non-empty text, for example "Yes", writes 1 and then writes 0 to both the
        /// network-connection-disable and GSM-type parameters.
        /// </summary>
        private static void GSMConfig()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.GSMConfig)) return;

            // Missing ERP data or an empty GSM value aborts with GsmDataMissed.
            if (GlobalVariables.ERPPartInfo != null && GlobalVariables.ERPPartInfo.ContainsKey(ERPPart.GSM) && GlobalVariables.ERPPartInfo[ERPPart.GSM] != "")
            {

                var setGSM = GlobalVariables.ERPPartInfo[ERPPart.GSM] == "No" ? 0 : 1;

                var index = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM");

                if (!Manager.Robot_api.RobotSendEepromParamSet(index, (uint)setGSM))
                {
                    WriteToLog("Set GSM On Off Failed. " + setGSM);
                    Result.Error = MainboardReplacementResult.Errors.GsmFalse;
                }

                // With GSM off, the method returns right after the enable write and leaves the two
                // network parameters untouched.
                if (setGSM == 0)
                {
                    return;
                }

                var index1 = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_GSM_NETWORK_CONNECTION_DISABLE");

                if (!Manager.Robot_api.RobotSendEepromParamSet(index1, 0))
                {
                    WriteToLog("Set GSM Registration Failed. " + setGSM);
                    Result.Error = MainboardReplacementResult.Errors.GsmNetworkConnectionFalse;
                }

                var index2 = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_GSM_TYPE");

                if (!Manager.Robot_api.RobotSendEepromParamSet(index2, 0))
                {
                    WriteToLog("Set GSM type Failed. " + setGSM);
                    Result.Error = MainboardReplacementResult.Errors.GsmType;
                }

            }
            else
            {
                WriteToLog("ERP GSM Data Missed.");                
                Result.Error = MainboardReplacementResult.Errors.GsmDataMissed;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.GSMConfig);

        }

        /// <summary>
        /// Only RobotType.RK gets a software factory default. Other types keep both flags true
        /// and pass this stage.
        /// </summary>
        private static async Task FactoryDefault()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.FactoryDefault)) return;

            var factoryDefault = true;
            var robotResponding = true;

            // The RK branch awaits a software factory default, passing 5000 as the last argument,
            // and then waits for the robot to respond again. When both fail, the failed default
            // takes precedence in the reported error.
            if (WorkflowArgs.RobotInfo.RobotType == RobotType.RK)
            {
                factoryDefault = await Manager.Robot_factory_default(FactoryDefaultType.Factory_default_software, true, 5000);

                WriteToLog($"Factory default software perform = {factoryDefault}");

                robotResponding = await Manager.Wait_for_robot_response();

                WriteToLog($"Robot Responding = {robotResponding}");
            }

            Result.ProcessDetails.FactoryDefaultSuccess = factoryDefault;

            if (!factoryDefault)
            {
                Result.Error = MainboardReplacementResult.Errors.FactoryDefaultFail;
            }
            else if (!robotResponding)
            {
                Result.Error = MainboardReplacementResult.Errors.RobotResponseTimeout;
            }

            // A fixed 3 s pause, taken for every robot type that gets this far.
            await Task.Delay(3000);

            StageEnd(MainboardReplacementResult.ProcessStages.FactoryDefault);
        }

        /// <summary>
        /// Sends the user_message_clear miscellaneous command with an empty payload. A failure is
        /// only logged and does not stop the run.
        /// </summary>
        private static void ClearUserMessages()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.ClearUserMessages)) return;

            if (!Manager.Robot_api.RobotSendMiscellaneous(Manager.Get_index_of_enum_value("MiscellaneousType", "user_message_clear"), new List<byte>(), false))
                WriteToLog("Clear User Messages Failed.");
            else
                WriteToLog("User Messages Cleared.");

            StageEnd(MainboardReplacementResult.ProcessStages.ClearUserMessages);
        }

        /// <summary>
        /// RK robots validate their BLE name, with 35000 passed as the limit. When connected over
        /// BLE, the port is switched to that name and the code waits up to 20000 ms for a response.
        /// Other robot types go through three retry rounds of Bluetooth miscellaneous commands.
        /// </summary>
        private static async Task SetBLEName()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.SetBLEName)) return;

            if (WorkflowArgs.RobotInfo.RobotType == RobotType.RK)
            {
                var ble_name = Manager.RobotBLENameValidation(35000);
                Result.ProcessDetails.BLEName = ble_name;

                // An empty name reports BLEFailed.
                if (ble_name == "")
                {
                    WriteToLog("Set BLE Name Failed");
                    Result.Error = MainboardReplacementResult.Errors.BLEFailed;
                }
                
                // The port name is updated before waiting, so the response is awaited over the
                // connection under the returned name.
                if (Manager.Robot_api.Communication_device.ConnectionType == ConnectionType.BLE)
                {
                    Manager.Robot_api.Communication_device.Update_port_name(ble_name);
                    await Manager.Wait_for_robot_response(false, 20000, CancellationToken);
                }

                WriteToLog("Set BLE Name Success, BLE Name = " + ble_name);
            }
            else
            {
                // Each round sleeps 250 ms and sends the command, then polls up to 20 times with a
                // 250 ms sleep plus a 250 ms BLE wait. That gives about 10 s of polling per round
                // before the loop's exit test.
                int waiting_time = 250;
                int counter = 20;
                var bleConnected = false;

                // A round ends early when a BLE connection is seen. Otherwise the loop repeats
                // while the robot fails to answer within 250 ms and the global Robot_info type is
                // not RK.
                do
                {
                    // Thread.Sleep blocks the thread running this async method, and these sleeps
                    // do not observe the token.
                    Thread.Sleep(waiting_time);

                    Manager.Robot_miscellaneous("bluetooth_mainboard_serial_number", new List<byte>(), false);

                    for (int i = 0; i < counter; i++)
                    {
                        Thread.Sleep(waiting_time);
                        CancellationToken.ThrowIfCancellationRequested();

                        if (Manager.Robot_api.Wait_for_ble_connection(waiting_time))
                        {
                            bleConnected = true;
                            break;
                        }
                    }

                    if (bleConnected)
                        break;

                    Thread.Sleep(waiting_time);

                } while (!await Manager.Wait_for_robot_response(max_waiting_time: waiting_time) && GlobalVariables.Robot_info.RobotType != RobotType.RK);

                // The second round sends bluetooth_device_name, with the same polling.
                Thread.Sleep(waiting_time);

                bleConnected = false;

                do
                {
                    Thread.Sleep(waiting_time);

                    Manager.Robot_miscellaneous("bluetooth_device_name", new List<byte>(), false);

                    for (int i = 0; i < counter; i++)
                    {
                        Thread.Sleep(waiting_time);
                        CancellationToken.ThrowIfCancellationRequested();

                        if (Manager.Robot_api.Wait_for_ble_connection(waiting_time))
                        {
                            bleConnected = true;
                            break;
                        }
                    }

                    if (bleConnected)
                        break;

                    Thread.Sleep(waiting_time);

                } while (!await Manager.Wait_for_robot_response(max_waiting_time: waiting_time) && GlobalVariables.Robot_info.RobotType != RobotType.RK);

                Thread.Sleep(waiting_time);

                bleConnected = false;

                // The third round repeats bluetooth_device_name, but here cancellation is checked
                // once per round rather than on each poll.
                do
                {
                    Thread.Sleep(waiting_time);

                    Manager.Robot_miscellaneous("bluetooth_device_name", new List<byte>(), false);

                    CancellationToken.ThrowIfCancellationRequested();

                    for (int i = 0; i < counter; i++)
                    {
                        Thread.Sleep(waiting_time);

                        if (Manager.Robot_api.Wait_for_ble_connection(waiting_time))
                        {
                            bleConnected = true;
                            break;
                        }
                    }

                    if (bleConnected)
                        break;

                    Thread.Sleep(waiting_time);

                } while (!await Manager.Wait_for_robot_response(max_waiting_time: waiting_time) && GlobalVariables.Robot_info.RobotType != RobotType.RK);
            }

            StageEnd(MainboardReplacementResult.ProcessStages.SetBLEName);

        }

        /// <summary>
        /// Sends the local PC time to non-RK robots and records whether it was accepted. RK robots
        /// return before both the write and StageEnd.
        /// </summary>
        private static void SetDateTime()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.SetDateTime)) return;

            if(WorkflowArgs.RobotInfo.RobotType == RobotType.RK)
            {
                return;
            }

            Result.ProcessDetails.SetDateTimeSuccess = Manager.Robot_api.Set_robot_date_time(DateTime.Now);

            StageEnd(MainboardReplacementResult.ProcessStages.SetDateTime);

        }

        #region Robot Calibrations
        /// <summary>
        /// For RK robots, sends clear_calibrations twice: payload 2 drives resultBump and payload
        /// 19 drives resultMow. It makes up to 10 tries, 100 ms apart, and each try resends only
        /// the request that has not succeeded yet.
        /// </summary>
        private static void ClearCalibrations()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.ClearCalibrations)) return;

            // Only RobotType.RK has calibrations cleared. Other types just end the stage.
            if (WorkflowArgs.RobotInfo.RobotType == RobotType.RK)
            {

                var resultBump = false;
                var resultMow = false;

                for (int i = 0; i < 10; i++)
                {
                    CancellationToken.ThrowIfCancellationRequested();

                    if (!resultBump)
                        resultBump = Manager.Robot_miscellaneous("clear_calibrations", new List<byte>() { 2 }, true, 2000);

                    CancellationToken.ThrowIfCancellationRequested();

                    if (!resultMow)
                        resultMow = Manager.Robot_miscellaneous("clear_calibrations", new List<byte>() { 19 }, true, 2000);

                    if (resultBump && resultMow)
                        break;

                    Thread.Sleep(100);
                }

                // Fallback for the bumper result: writes 0 to the four lift-sensor idle
                // calibration parameters, up to 3 tries 100 ms apart, retrying each parameter only
                // until its own write succeeds.
                var resultBumperLeftF = false;
                var resultBumperRightF = false;
                var resultBumperLeftR = false;
                var resultBumperRightR = false;

                if (!resultBump)
                {
                    var BumperLeftF = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_LIFT_FRONT_LEFT_SENSOR_CALIBRATION_IDLE");
                    var BumperRightF = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_LIFT_FRONT_RIGHT_SENSOR_CALIBRATION_IDLE");
                    var BumperLeftR = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_LIFT_REAR_LEFT_SENSOR_CALIBRATION_IDLE");
                    var BumperRightR = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_LIFT_REAR_RIGHT_SENSOR_CALIBRATION_IDLE");

                    for (int i = 0; i < 3; i++)
                    {
                        if (!resultBumperLeftF)
                            resultBumperLeftF = Manager.Robot_api.RobotSendEepromParamSet(BumperLeftF, (uint)0);

                        CancellationToken.ThrowIfCancellationRequested();

                        if (!resultBumperRightF)
                            resultBumperRightF = Manager.Robot_api.RobotSendEepromParamSet(BumperRightF, (uint)0);

                        CancellationToken.ThrowIfCancellationRequested();

                        if (!resultBumperLeftR)
                            resultBumperLeftR = Manager.Robot_api.RobotSendEepromParamSet(BumperLeftR, (uint)0);

                        CancellationToken.ThrowIfCancellationRequested();

                        if (!resultBumperRightR)
                            resultBumperRightR = Manager.Robot_api.RobotSendEepromParamSet(BumperRightR, (uint)0);

                        if (resultBumperLeftF && resultBumperRightF && resultBumperLeftR && resultBumperRightR)
                        {
                            resultBump = true;
                            break;
                        }

                        Thread.Sleep(100);
                    }
                }

                // Fallback for the mowing-height result: writes 1100 and 3200 to the minimum and
                // maximum height calibration parameters, using the same 3-try scheme.
                var resultHMin = false;
                var resultHMax = false;

                if (!resultMow)
                {
                    var HMin = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_MOWING_HEIGHT_MIN_CALIBRATION_VALUE");
                    var HMax = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_MOWING_HEIGHT_MAX_CALIBRATION_VALUE");

                    for (int i = 0; i < 3; i++)
                    {
                        CancellationToken.ThrowIfCancellationRequested();

                        if (!resultHMin)
                            resultHMin = Manager.Robot_api.RobotSendEepromParamSet(HMin, (uint)1100);

                        CancellationToken.ThrowIfCancellationRequested();

                        if (!resultHMax)
                            resultHMax = Manager.Robot_api.RobotSendEepromParamSet(HMax, (uint)3200);

                        if (resultHMin && resultHMax)
                        {
                            resultMow = true;
                            break;
                        }

                        Thread.Sleep(100);
                    }
                }

                // Success needs both results, but failure is reported only when both fail. For
                // example, bumper true and mowing false gives ClearCalibrationsSuccess false with
                // no error, and the run goes on.
                Result.ProcessDetails.ClearCalibrationsSuccess = resultBump && resultMow;

                if (!resultBump && !resultMow)
                {
                    WriteToLog($"Clear Calibrations Failed. Bumper ={resultBump}, MDH = {resultMow}, Extra details {resultBumperLeftF},{resultBumperRightF},{resultBumperLeftR},{resultBumperRightR},{resultHMin},{resultHMax}");
                    Result.Error = MainboardReplacementResult.Errors.ClearCalibrations;
                }
            }
                StageEnd(MainboardReplacementResult.ProcessStages.ClearCalibrations);
        }
        #endregion


        #region Robot Reset
        /// <summary>
        /// Switches disconnection ignoring on before the reset and leaves it on. Execute's finally
        /// switches it off again.
        /// </summary>
        private static void Reset()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.Reset)) return;

            Manager.RobotConnectionManager.IgnorDisconnections(true);

            var result = Manager.Robot_reset(true, true);
            if (!result)
            {
                WriteToLog("Robot Reset Failed.");

                Result.Error = MainboardReplacementResult.Errors.RobotResetFail;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.Reset);
        }
        #endregion

        #region Update ERP
        /// <summary>
        /// Sends the ERP dictionaries loaded by GetERPData, together with RobotInfo, to the ERP and
        /// records the outcome in UpdateERPSuccess. False reports PriorityUpdateFail.
        /// </summary>
        private static void UpdatePriority()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.UpdatePriority)) return;

            Result.ProcessDetails.UpdateERPSuccess = PriorityAPI.PriorityMainboardReplacementUpdate(GlobalVariables.ERPPartInfo, GlobalVariables.ERPRobotInfo, WorkflowArgs.RobotInfo);

            if (!Result.ProcessDetails.UpdateERPSuccess.Value)
            {
                WriteToLog("Update Priority Failed.");
                Result.Error = MainboardReplacementResult.Errors.PriorityUpdateFail;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.UpdatePriority);
        }
        #endregion

        /// <summary>
        /// Waits up to 20000 ms for the robot to answer after Reset, observing the token. No answer
        /// reports RobotResponseTimeout.
        /// </summary>
        private static async Task WaitForRobot()
        {
            if (!StartStage(MainboardReplacementResult.ProcessStages.WaitForRobot)) return;

            if (!await Manager.Wait_for_robot_response(false, 20000, CancellationToken))
            {
                WriteToLog("Robot Responding Failed");
                Result.Error = MainboardReplacementResult.Errors.RobotResponseTimeout;
            }

            StageEnd(MainboardReplacementResult.ProcessStages.WaitForRobot);
        }

        #endregion
    }
}
