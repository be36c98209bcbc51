/*
 * Runs a robot software update as a fixed chain of stages and returns a ProgrammingResult holding
 * stage status, log lines and statistics. Each stage is opened by StartStage and closed by
 * StageEnd. Execute pauses all scheduler jobs and then runs the stages in order: check the
 * connection (falling back to brick mode, where the user picks platform, connection and port),
 * read the current and available software, save user settings, program, restore factory defaults,
 * set the clock, clear notifications, and write the saved settings back. A stage stops the run by
 * assigning Result.Error: ThrowError, subscribed to Result.PropertyChanged, turns that change into
 * a WorkflowAbortException that Execute catches. Questions to the user go out on the workflow
 * event aggregator and block until the UI answers. All state lives in static fields set at the
 * start of Execute, so runs must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using Infra;
using Infra.Dialog;
using Infra.Exceptions;
using Infra.Events;
using Infra.Global_Functions;
using Infra.Programming;
using Infra.RobotObjects;
using Infra.Workflows;
using Server.Activities.Robot;
using Server.Scheduler;
using Server.Workflows.Robot;
using Server.Workflows.WorkflowArgs;
using Windows.System.UserProfile;

namespace Server.Workflows.RobotWorkflows
{
    public static class ProgrammingWorkflow
    {
        private static CancellationToken CancellationToken;
        private static WorkflowInteractionEventArgs EventArgs;
        private static ProgrammingWorkflowArgs WorkflowArgs;
        private static ProgrammingResult Result;
        /// <summary>
        /// Holds the last answer from GetUserResponse and is overwritten by each stage that asks a
        /// question.
        /// </summary>
        private static DialogsUserButton DialogsUserButton;
        private static GetSWVersionResult GetSWVersionResult;
        private static CheckForSWUpdateResult CheckForSWUpdateResult;

        public static async Task<ProgrammingResult> Execute(ProgrammingWorkflowArgs workflowArgs)
        {
            WorkflowArgs = workflowArgs;
            CancellationToken = WorkflowArgs.CancellationToken;
            DialogsUserButton = DialogsUserButton.Nun;
            // Reuses the caller's result when one is given, so its stage statuses, log and saved
            // settings carry into this run, and StartStage skips the stages it already reports as
            // done.
            Result = WorkflowArgs.Result != null ? WorkflowArgs.Result : new ProgrammingResult();

            try
            {
                // Must be attached before any stage runs, because every later Result.Error
                // assignment relies on it to end the run.
                Result.PropertyChanged += new PropertyChangedEventHandler(ThrowError);
                // Scheduler jobs stay paused for the whole run; the finally block resumes them
                // whether the run succeeds, aborts or fails.
                SchedulerManager.PauseAll();

                UpdateAppStatistic();
                CheckRobotConectivity();
                GetSWVersion();
                CheckForSWUpdate();
                await GetUserSettings();
                await Programming();
                await FactoryDefault();
                SetDateTime();
                ClearNotification();
                await SetUserSettings();

                // Records whether telemetry is received after the last stage; the argument 10 is
                // passed to the activity unchanged.
                Result.TelemeteryRecived = GetTelemetryActivity.Execute(10);

                // Only a run that gets this far restarts these two jobs explicitly; every run
                // resumes the paused jobs in finally.
                SchedulerManager.Start(SchedulerManager.RobotSettingsSchedulerKey, 0);
                SchedulerManager.Start(SchedulerManager.CheckNewRobotSWSchedulerKey, 0);
            }
            catch (OperationCanceledException oce)
            {
                WriteToLog("Operation Canceled - " + oce.Message);
                // ThrowError still runs (failed reason, progress unregistered); its abort stays here.
                try { Result.Error = ProgrammingResult.Errors.Canceled; } catch (WorkflowAbortException) { }
            }
            catch (WorkflowAbortException wae)
            {
                // Reaching here means ThrowError has already stored the failed reason and
                // unregistered the programming activity, so Result.Error already holds the cause
                // and is left as it is.
                DebugExceptionCategory.Bug(Logger.Log, "process has Failed", wae);
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Programming Exception", ex);
                // The handler may still be subscribed at this point, so the abort it raises is
                // swallowed here, as in the cancel case.
                try { Result.Error = ProgrammingResult.Errors.Exception; } catch (WorkflowAbortException) { }
            }
            finally
            {
                // Sets the connection manager's ignore-disconnections flag back to false on every
                // exit path.
                Manager.RobotConnectionManager.IgnorDisconnections(false);
                SchedulerManager.ContinueAll(0, "Execute", 96);
            }

            return Result;
        }

        /// <summary>
        /// Publishes a question with up to three buttons and blocks the calling thread on
        /// ContinueEvent until the UI sets it. WaitOne has no timeout, so the stage waits as long
        /// as the UI takes, then returns the button the UI stored in Result.
        /// </summary>
        private static DialogsUserButton GetUserResponse(string message, DialogsUserButton okButton = DialogsUserButton.Yes, DialogsUserButton cancelButton = DialogsUserButton.No, DialogsUserButton skipButton = DialogsUserButton.Nun)
        {
            WriteToLog("user message: " + message);
            EventArgs = new WorkflowInteractionEventArgs(message, okButton, cancelButton, skipButton);
            EventManager.WorkflowsAggregator.GetEvent<WorkflowInteractionEvent>().Publish(EventArgs);
            EventArgs.ContinueEvent.WaitOne();
            WriteToLog($"user response: {EventArgs.Result}");
            return EventArgs.Result;
        }

        /// <summary>
        /// Offers a list of choices and blocks until the UI answers. It returns null when the
        /// answer is the cancel button, otherwise the selected string; callers treat an empty
        /// string the same as null.
        /// </summary>
        private static string GetUserSelection(string message, List<string> selectionItems, DialogsUserButton okButton = DialogsUserButton.Ok, DialogsUserButton cancelButton = DialogsUserButton.Cancel)
        {
            WriteToLog("user selection: " + message);
            WorkflowSelectionEventArgs workflowSelectionEventArgs = new WorkflowSelectionEventArgs(CancellationToken)
            {
                Message = message,
                OKButton = okButton,
                CancelButton = cancelButton,
                UserSelectionList = selectionItems
            };
            EventManager.WorkflowsAggregator.GetEvent<WorkflowSelectionEvent>().Publish(workflowSelectionEventArgs);
            workflowSelectionEventArgs.ContinueEvent.WaitOne();
            if (workflowSelectionEventArgs.Result == cancelButton)
            {
                WriteToLog("user selection denied by the user.");
                return null;
            }
            WriteToLog("user selection: " + workflowSelectionEventArgs.UserSelection);
            return workflowSelectionEventArgs.UserSelection;
        }

        /// <summary>
        /// Gate for every stage: it throws if cancellation was requested, returns false when Result
        /// already reports the stage as done (so the caller skips it), and otherwise marks the
        /// stage started, logs it and publishes its description. Example: a passed-in Result with
        /// GetSWVersion already done goes straight on to CheckForSWUpdate's gate.
        /// </summary>
        private static bool StartStage(ProgrammingResult.ProcessStages stage)
        {

            CancellationToken.ThrowIfCancellationRequested();
            if (Result.GetStageStatus(stage)) return false;
            // Falls back to the enum name when the stage has no description.
            string stageName = (string.IsNullOrEmpty(stage.GetDescription()) ? stage.ToString() : stage.GetDescription());
            WriteToLog(stageName + " - Started.");

            Result.StartStage(stage);
            // Passes the raw description; an empty one is dropped by ProcessUpdateHandler rather
            // than replaced by the enum name.
            ProcessUpdateHandler(stage.GetDescription());
            return true;
        }

        private static void StageEnd(ProgrammingResult.ProcessStages stage)
        {
            string stageName = (string.IsNullOrEmpty(stage.GetDescription()) ? stage.ToString() : stage.GetDescription());
            WriteToLog(stageName + " - Finished.");
            Result.StageEnd(stage);
        }

        /// <summary>
        /// Turns any change of Error into an abort. It copies the error into
        /// ProcessDetails.FailedReason and detaches itself, so later Error assignments do not throw
        /// again. It then unregisters the programming activity and throws WorkflowAbortException up
        /// through whichever stage set the error.
        /// </summary>
        private static void ThrowError(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProgrammingResult.Error))
            {
                Result.ProcessDetails.FailedReason = Result.Error.ToString();
                Result.PropertyChanged -= new PropertyChangedEventHandler(ThrowError);
                RobotProgrammingActivity.Unregister();
                throw new WorkflowAbortException();
            }
        }

        private static void ProcessUpdateHandler(string message)
        {
            // Progress messages are published only for RoboticsCloud users; for any other user
            // type nothing is sent.
            if (Manager.CheckUserTypeValidation(UserType.RoboticsCloud))
            {
                if (!string.IsNullOrEmpty(message))
                {
                    WorkflowUpdateEventArgs eventArgs = new WorkflowUpdateEventArgs(message, DialogsUserButton.Nun, DialogsUserButton.Cancel, DialogsUserButton.Nun);
                    EventManager.WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(eventArgs);
                }
            }
        }

        private static void WriteToLog(string log)
        {
            Logger.Log.Info(log);
            // Every log line is also added to Result.ProcessLog, so it returns to the caller along
            // with the result.
            Result.ProcessLog.Add(log);
        }

        /// <summary>
        /// Fills the statistics record and the old version numbers before any stage runs. Any
        /// exception is logged and swallowed, which leaves the fields after the failing line unset
        /// and lets programming continue.
        /// </summary>
        private static void UpdateAppStatistic()
        {
            try
            {
                Result.ProcessDetails.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
                // Keeps the last three characters of the version string: "2.4.117" gives 117. From
                // "1.0.12", ".12" fails to parse and leaves 0. A string shorter than three
                // characters makes Substring throw into the catch below.
                int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out int appVersion);
                Result.ProcessDetails.AppStatisticsData.AppVersion = appVersion;
                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out int dealerID);
                Result.ProcessDetails.AppStatisticsData.DealerID = dealerID;
                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.UserId, out int userId);
                Result.ProcessDetails.AppStatisticsData.UserID = userId;
                Result.ProcessDetails.AppStatisticsData.Region = GlobalizationPreferences.HomeGeographicRegion;
                Result.ProcessDetails.AppStatisticsData.UserName = Manager.UserInfo.Email;
                Result.ProcessDetails.AppStatisticsData.UserType = Manager.GetUserType().GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotType = WorkflowArgs.RobotInfo.RobotType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ConnectionType = Manager.Robot_api.Communication_device.ConnectionType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotSWVersion = WorkflowArgs.RobotInfo.Software_test_id;
                Result.ProcessDetails.AppStatisticsData.BatteryVoltage = WorkflowArgs.RobotInfo.Battery_voltage;
                Result.ProcessDetails.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                Result.ProcessDetails.AppStatisticsData.RobotSerialNumber = WorkflowArgs.RobotInfo.RobotSerialNumber;
                Result.ProcessDetails.ControllerOldVersion = WorkflowArgs.RobotInfo.Software_test_id;
                Result.ProcessDetails.MonitorOldVersion = WorkflowArgs.RobotInfo.Monitor_test_id;
                Result.ProcessDetails.UIOldVersion = WorkflowArgs.RobotInfo.UISoftwareVersion;
            }
            catch (Exception e)
            {
                WriteToLog("Update App Statistic Error = " + e.Message);
            }
        }

        private static void CheckRobotConectivity()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.CheckRobotConectivity)) return;

            WriteToLog($"Robot Connection = {WorkflowArgs.RobotInfo.Connected}, Connection Type = {Manager.Robot_api.Communication_device.ConnectionType}");
            // A robot with no live connection is treated as being in brick mode, and that stage
            // runs nested inside this one.
            Result.ProcessDetails.BrickMode = WorkflowArgs.RobotInfo.Connected == false;
            if (WorkflowArgs.RobotInfo.Connected == false)
            {
                ProgrammingBrickMode();
            }
            else
            {
                WorkflowArgs.Result.RobotType = WorkflowArgs.RobotInfo.RobotType;
                // Over BLE the user is asked whether to switch to a cable. Yes ends the run with
                // BLEProgrammingDenied; No continues over BLE.
                if (Manager.Robot_api.Communication_device.ConnectionType == ConnectionType.BLE)
                {
                    DialogsUserButton = GetUserResponse($"We have noticed the robot is connected via Bluetooth." + Environment.NewLine
                     + "Please note that using this type of connection will significantly increase the duration of this process." + Environment.NewLine
                     + "Would you prefer to connect a cable instead?", DialogsUserButton.Yes, DialogsUserButton.No);
                    if (DialogsUserButton == DialogsUserButton.Yes)
                    {
                        WriteToLog("BLE programming denied by the user.");
                        Result.Error = ProgrammingResult.Errors.BLEProgrammingDenied;
                    }
                }
            }

            StageEnd(ProgrammingResult.ProcessStages.CheckRobotConectivity);
        }

        /// <summary>
        /// Builds a robot connection when none exists. After two confirmations the user picks a
        /// platform, a connection type allowed for it, and a port or serial number.
        /// WorkflowArgs.RobotAPI is then replaced with an RkAPI or RtAPI on that port, which later
        /// stages use. Every decline or empty selection assigns Result.Error, which ends the run
        /// through ThrowError.
        /// </summary>
        private static void ProgrammingBrickMode()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.ProgrammingBrickMode)) return;

            DialogsUserButton = GetUserResponse("No robot connection has been detected. Are you trying to update a robot in the brick mode?",
                    DialogsUserButton.Yes, DialogsUserButton.No);
            if (DialogsUserButton == DialogsUserButton.No)
            {
                WriteToLog("Brick mode programming denied by the user.");
                Result.Error = ProgrammingResult.Errors.BrickModeDenied;
            }
            WriteToLog("Programming brick mode approved by the user.");
            DialogsUserButton = GetUserResponse("Please note all settings will return to default when the process is complete, so a user setting will be required. Would you like to begin the process now?",
                    DialogsUserButton.Yes, DialogsUserButton.No);
            if (DialogsUserButton == DialogsUserButton.No)
            {
                WriteToLog("Brick mode programming denied by the user.");
                Result.Error = ProgrammingResult.Errors.BrickModeDenied;
            }

            // Choices are shown as enum descriptions and mapped back to the enum with
            // GetEnumFromDescription.
            List<string> robotTypes = new List<string>() { RobotType.RK.GetDescription(), RobotType.RT.GetDescription() };
            string userSelection = GetUserSelection("Choose a platform.", robotTypes);
            if (string.IsNullOrEmpty(userSelection))
            {
                WriteToLog("Brick mode programming denied by the user.");
                Result.Error = ProgrammingResult.Errors.BrickModeDenied;
            }
            List<string> ConnectionTypeList = new List<string>();
            Result.RobotType = Global.GetEnumFromDescription<RobotType>(userSelection);
            Result.ProcessDetails.AppStatisticsData.RobotType = Result.RobotType.GetHashCode();
            // RK offers serial port or BLE; RT offers HTTP client or BLE.
            switch (Result.RobotType)
            {
                case RobotType.RK:
                    ConnectionTypeList.Add(ConnectionType.Serial_port.GetDescription());
                    ConnectionTypeList.Add(ConnectionType.BLE.GetDescription());
                    break;
                case RobotType.RT:
                    ConnectionTypeList.Add(ConnectionType.Http_client.GetDescription());
                    ConnectionTypeList.Add(ConnectionType.BLE.GetDescription());
                    break;
                default:
                    WriteToLog("Unsupported robot type = " + WorkflowArgs.RobotInfo.RobotType.ToString());
                    Result.Error = ProgrammingResult.Errors.UnsupportedRobot;
                    break;
            }
            userSelection = GetUserSelection("Choose the type of connection.", ConnectionTypeList);
            if (string.IsNullOrEmpty(userSelection))
            {
                WriteToLog("Brick mode programming denied by the user.");
                Result.Error = ProgrammingResult.Errors.BrickModeDenied;
            }
            Result.ConnectionType = Global.GetEnumFromDescription<ConnectionType>(userSelection);
            Result.ProcessDetails.AppStatisticsData.ConnectionType = Result.ConnectionType.GetHashCode();
            string portsSelelction = "";
            // Only the prompt wording depends on the connection: BLE asks for a serial number, and
            // the other types ask for a port.
            switch (Result.ConnectionType)
            {
                case ConnectionType.Serial_port:
                case ConnectionType.Http_client:
                    portsSelelction = "Choose a port.";
                    break;
                case ConnectionType.BLE:
                    portsSelelction = "Choose a robot serial number.";
                    break;
                default:
                    WriteToLog("Unsupported Connection type = " + Result.ConnectionType.ToString());
                    Result.Error = ProgrammingResult.Errors.UnsupportedConnectionType;
                    break;
            }
            // Switches the current API to the chosen connection type, then lists the names offered
            // by its communication device.
            WorkflowArgs.RobotAPI.Set_Connection_Type(Result.ConnectionType, null);
            List<string> ports = WorkflowArgs.RobotAPI.Communication_device.Get_available_port_names(true);
            userSelection = GetUserSelection(portsSelelction, ports);
            if (string.IsNullOrEmpty(userSelection))
            {
                WriteToLog("Brick mode programming denied by the user.");
                Result.Error = ProgrammingResult.Errors.BrickModeDenied;
            }
            Result.PortName = userSelection;
            if (string.IsNullOrEmpty(Result.PortName))
            {
                WriteToLog("Port " + Result.PortName + " is not available");
                Result.Error = ProgrammingResult.Errors.PortNotAvailable;
            }
            // The new API is built from the chosen type and port, and every later stage uses it.
            switch (Result.RobotType)
            {
                case RobotType.RK:
                    WorkflowArgs.RobotAPI = new RkAPI(Result.ConnectionType, Result.PortName);
                    break;
                case RobotType.RT:
                    WorkflowArgs.RobotAPI = new RtAPI(Result.ConnectionType, Result.PortName);
                    break;
                default:
                    WriteToLog("Unsupported robot type = " + WorkflowArgs.RobotInfo.RobotType.ToString());
                    Result.Error = ProgrammingResult.Errors.UnsupportedRobot;
                    break;
            }

            StageEnd(ProgrammingResult.ProcessStages.ProgrammingBrickMode);
        }

        /// <summary>
        /// Runs GetSWVersionActivity with the robot info, Result.RobotType (set in the connectivity
        /// stage) and the caller's SoftwareVersion. The returned controller, monitor and UI
        /// versions are copied into ProcessDetails as the new versions.
        /// </summary>
        private static void GetSWVersion()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.GetSWVersion)) return;

            GetSWVersionResult = GetSWVersionActivity.Execute(CancellationToken, WorkflowArgs.RobotInfo, Result.RobotType, WorkflowArgs.Result.SoftwareVersion);
            if (!GetSWVersionResult.Success)
            {
                // The activity's own error is stored before Result.Error, because assigning
                // Result.Error throws and nothing after it runs.
                Result.GetSWVersionError = GetSWVersionResult.Error;
                WriteToLog($"Get SW version Failed. {GetSWVersionResult.Error}");
                Result.Error = ProgrammingResult.Errors.GetSWVersionFailed;
            }
            Result.SoftwareVersion = new SoftwareVersion(GetSWVersionResult.SoftwareVersion);
            Result.ProcessDetails.ControllerNewVersion = Result.SoftwareVersion.SoftwareVersionTest;
            Result.ProcessDetails.MonitorNewVersion = Result.SoftwareVersion.MonitorVersion;
            Result.ProcessDetails.UINewVersion = Result.SoftwareVersion.UIVersion;

            StageEnd(ProgrammingResult.ProcessStages.GetSWVersion);
        }

        /// <summary>
        /// Runs CheckForSWUpdateActivity on the version read above. A failure aborts with
        /// GetSWVersionFailed, and having no update aborts with UpToDate. For a non-manual version
        /// the user must confirm the update; a manual one proceeds without asking.
        /// </summary>
        private static void CheckForSWUpdate()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.CheckForSWUpdate)) return;
            CheckForSWUpdateResult = CheckForSWUpdateActivity.Execute(CancellationToken, WorkflowArgs.RobotInfo, Result.SoftwareVersion, WorkflowArgs.FailedOnZeroVersion, false);

            if (!CheckForSWUpdateResult.Success)
            {
                Result.CheckForSWUpdateError = CheckForSWUpdateResult.Error;
                WriteToLog($"Check for SW update failed. {CheckForSWUpdateResult.Error}");
                Result.Error = ProgrammingResult.Errors.GetSWVersionFailed;
            }

            // Set before the UpToDate abort so that ProcessDetails still shows the robot was
            // current.
            Result.ProcessDetails.UpToDate = !CheckForSWUpdateResult.HaveUpdate;
            if (!CheckForSWUpdateResult.HaveUpdate)
            {
                WriteToLog("SW update not required.");
                Result.Error = ProgrammingResult.Errors.UpToDate;
            }

            Result.ProcessDetails.ManualProgramming = WorkflowArgs.Result.SoftwareVersion.Manual;
            if (!WorkflowArgs.Result.SoftwareVersion.Manual)
            {
                DialogsUserButton = GetUserResponse("This robot has a new software version available. Would you like to update it?",
                    DialogsUserButton.Yes, DialogsUserButton.No);
                if (DialogsUserButton == DialogsUserButton.No)
                {
                    WriteToLog("Programming a new version denied by the user.");
                    Result.Error = ProgrammingResult.Errors.ProgrammingRejected;
                }
            }

            StageEnd(ProgrammingResult.ProcessStages.CheckForSWUpdate);
        }

        /// <summary>
        /// Saves the robot's settings so SetUserSettings can write them back after the factory
        /// default. It is skipped in brick mode, where there is no connection to read from; the
        /// stage is then left started without StageEnd, and GetUserSettingsResult is left
        /// untouched.
        /// </summary>
        private static async Task GetUserSettings()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.GetUserSettings)) return;
            if (WorkflowArgs.RobotInfo.Connected == false) return;

            DialogsUserButton = GetUserResponse("Important: The robot settings may return to default when the process is complete, " + Environment.NewLine
                + "so a user settings will be required. Would you like to begin the process now?", DialogsUserButton.Yes, DialogsUserButton.No);
            // Declining aborts the run with SaveSettingsDenied.
            if (DialogsUserButton == DialogsUserButton.No)
            {
                WriteToLog("Save setting denied by the user.");
                Result.Error = ProgrammingResult.Errors.SaveSettingsDenied;
            }

            Result.GetUserSettingsResult = await GetUserSettingsWorkflow.Execute(CancellationToken, WorkflowArgs.RobotAPI, WorkflowArgs.RobotInfo.RobotType);
            Result.ProcessDetails.GetUserSettingsSuccess = Result.GetUserSettingsResult.Success;
            // A failed read does not abort by itself. The user is asked whether to go on without
            // saved settings, and only No ends the run with GetUserSettingsFail. Yes continues,
            // and SetUserSettings is later skipped because the result is unsuccessful.
            if (!Result.GetUserSettingsResult.Success)
            {
                WriteToLog("Get user settings failed");
                DialogsUserButton = GetUserResponse($"Please note because the ZalveFen could not save the robot settings," + Environment.NewLine
                        + "the settings will return to default when the process is complete, so a user setting will be necessary." + Environment.NewLine
                        + "Would you like to begin the process now?",
                        DialogsUserButton.Yes, DialogsUserButton.No);
                if (DialogsUserButton == DialogsUserButton.No)
                {
                    WriteToLog("The user stop the process.");
                    Result.GetUserSettingsError = Result.GetUserSettingsResult.Error;
                    Result.Error = ProgrammingResult.Errors.GetUserSettingsFail;
                }
            }

            StageEnd(ProgrammingResult.ProcessStages.GetUserSettings);
        }

        private static async Task Programming()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.Programming)) return;

            // Clears CheckAvailablePort onwards so the programming activity runs its sub-stages
            // again instead of skipping them.
            WorkflowArgs.Result.ClearProcessStages(ProgrammingResult.ProcessStages.CheckAvailablePort);
            WorkflowArgs.ThrowExeptions = true;
            // Result is replaced by the object the activity returns, and every later stage and
            // Execute's return value use that object.
            Result = await RobotProgrammingActivity.Execute(WorkflowArgs);
            StageEnd(ProgrammingResult.ProcessStages.Programming);
        }

        private static async Task FactoryDefault()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.FactoryDefault)) return;

            // Waits for the software factory default; a false result aborts with
            // FactoryDefaultFailed.
            Result.ProcessDetails.FactoryDefaultSuccess = await Manager.Robot_factory_default(FactoryDefaultType.Factory_default_software, true);

            if (!Result.ProcessDetails.FactoryDefaultSuccess.Value)
            {
                WriteToLog("Factory default software failed");
                Result.Error = ProgrammingResult.Errors.FactoryDefaultFailed;
            }
            WriteToLog("Factory default software perform");

            // Then waits up to 30000 ms (30 s) for the robot to respond again, and aborts with
            // RobotNotResponding on timeout.
            if (!await Manager.Wait_for_robot_response(false, 30000, CancellationToken))
            {
                WriteToLog("the robot is not Responding.");
                Result.Error = ProgrammingResult.Errors.RobotNotResponding;
            }
            StageEnd(ProgrammingResult.ProcessStages.FactoryDefault);
        }

        private static void SetDateTime()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.SetDateTime)) return;

            // Only RK robots get their clock set; a failure is logged and does not abort.
            if (WorkflowArgs.RobotInfo.RobotType == RobotType.RK)
            {
                Result.ProcessDetails.SetDateTimeSuccess = WorkflowArgs.RobotAPI.Set_robot_date_time(DateTime.Now, true);

                if (!Result.ProcessDetails.SetDateTimeSuccess.Value)
                {
                    WriteToLog("Set Robot Date and Time failed");
                }
            }
            StageEnd(ProgrammingResult.ProcessStages.SetDateTime);
        }

        /// <summary>
        /// Not tracked as a stage, so it runs in every run that reaches it, even when the caller's
        /// Result already marks later stages as done.
        /// </summary>
        private static void ClearNotification()
        {
            Manager.Clear_notification();
        }

        /// <summary>
        /// Writes back the settings saved by GetUserSettings. It runs only when that read
        /// succeeded, and a failed write is logged and recorded in ProcessDetails without aborting
        /// the run.
        /// </summary>
        private static async Task SetUserSettings()
        {
            // Checked before StartStage so that a run without saved settings never marks this
            // stage as started.
            if (Result.GetUserSettingsResult == null || !Result.GetUserSettingsResult.Success) return;
            if (!StartStage(ProgrammingResult.ProcessStages.SetUserSettings)) return;

            Result.SetUserSettingsResult = await SetUserSettingsWorkflow.Execute(CancellationToken, Result.GetUserSettingsResult.UserSettings, WorkflowArgs.RobotAPI, WorkflowArgs.RobotInfo.RobotType);
            Result.ProcessDetails.SetUserSettingsSuccess = Result.SetUserSettingsResult.Success;
            if (!Result.SetUserSettingsResult.Success)
            {
                WriteToLog("Set user setting failed.");
            }
            StageEnd(ProgrammingResult.ProcessStages.SetUserSettings);
        }
    }
}
