/*
 * Runs a robot factory-default reset as a fixed sequence of stages, reporting progress and outcome
 * in a FactoryDefaultResult. Execute pauses all schedulers and then calls the stage methods in
 * order: statistics, connectivity check, user approval, optional backup of user settings, the
 * reset itself, waiting for the robot, clock update and restoring the backed-up settings. Each
 * stage opens with StartStage and closes with StageEnd. A stage reports failure by setting
 * Result.Error, which ThrowError turns into a WorkflowAbortException that ends the run. User
 * dialogs are published as events, and the workflow thread blocks until a handler signals the
 * reply.
 */
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Exceptions;
using Infra.Global_Functions;
using Infra.Workflows;
using Server.Scheduler;
using Server.Workflows.WorkflowArgs;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Server.Activities.Robot;

namespace Server.Workflows.RobotWorkflows
{
    public static class FactoryDefaultWorkflow
    {
        /// <summary>
        /// These static fields hold the state of the current run and are shared by every stage
        /// method; Execute overwrites them at the start of each call.
        /// </summary>
        static FactoryDefaultWorkflowArgs WorkflowArgs;
        static WorkflowInteractionEventArgs EventArgs;
        static FactoryDefaultResult Result;
        static CancellationToken CancellationToken;
        static DialogsUserButton DialogsUserButton;

        public static async Task<FactoryDefaultResult> Execute(FactoryDefaultWorkflowArgs workflowArgs)
        {
            WorkflowArgs = workflowArgs;
            DialogsUserButton = DialogsUserButton.None;
            Result = new FactoryDefaultResult();
            CancellationToken = WorkflowArgs.CancellationToken;

            try
            {
                // While ThrowError is attached, any stage that sets Result.Error stops the run at
                // that point, and the exception lands in the WorkflowAbortException catch below.
                Result.PropertyChanged += new PropertyChangedEventHandler(ThrowError);
                SchedulerManager.PauseAll();

                // Stage order matters: GetUserApproval decides SaveUserSettings, which
                // GetUserSettings and SetUserSettings both read, and the settings backup has to
                // finish before the reset wipes them.
                UpdateAppStatistic();

                CheckRobotConectivity();

                GetUserApproval();

                await GetUserSettings();

                await FactoryDefaultPerforme();

                await WaitForRobot();

                SetDateTime();

                await SetUserSettings();

                // Only these two schedulers are started by name, and only when every stage has
                // finished without an exception.
                SchedulerManager.Start("RobotSettingsScheduler");
                SchedulerManager.Start("RobotCalStateScheduler");

            }
            catch (OperationCanceledException ocex)
            {
                WriteToLog($"Operation Canceled - {ocex.Message}");
                // Detached first, so setting the error here does not throw out of Execute.
                Result.PropertyChanged -= new PropertyChangedEventHandler(ThrowError);
                Result.Error = FactoryDefaultResult.Errors.Canceled;
            }
            catch (WorkflowAbortException wae)
            {
                // Result.Error was already set by the stage that raised this, so it is left as it
                // is.
                WriteToLog($"Operation aborted - {wae.Message}");
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Mainboard Replacement Exception", ex);
                Result.PropertyChanged -= new PropertyChangedEventHandler(ThrowError);
                Result.Error = FactoryDefaultResult.Errors.UnhandledExcpetion;
            }
            finally
            {
                // Runs on every exit path, whether the run succeeded, was cancelled, was aborted
                // or failed, so disconnections are watched again and paused schedulers resume.
                Manager.RobotConnectionManager.IgnorDisconnections(false);
                SchedulerManager.ContinueAll(2000);
            }

            return Result;
        }

        /// <summary>
        /// Publishes a dialog request, then blocks the calling thread on ContinueEvent until a
        /// handler signals it, and returns the button the handler stored in Result. The reply is
        /// kept in the shared EventArgs field.
        /// </summary>
        static DialogsUserButton GetUserResponse(string message, DialogsUserButton okButton = DialogsUserButton.OK, DialogsUserButton cancelButton = DialogsUserButton.Cancel, DialogsUserButton skipButton = DialogsUserButton.None)
        {
            WriteToLog($"user message: {message}");

            EventArgs = new WorkflowInteractionEventArgs(message, okButton, cancelButton, skipButton);
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowInteractionEvent>().Publish(EventArgs);
            EventArgs.ContinueEvent.WaitOne();

            WriteToLog($"user response: {EventArgs.Result}");

            return EventArgs.Result;
        }

        /// <summary>
        /// Works like GetUserResponse, but also hands the cancellation token to the handler. It
        /// returns null when the reply equals cancelButton and the typed text otherwise.
        /// </summary>
        static string GetUserInput(string message, DialogsUserButton okButton = DialogsUserButton.Yes, DialogsUserButton cancelButton = DialogsUserButton.No)
        {
            WriteToLog($"user input: {message}");

            var args = new WorkflowInputEventArgs(message, okButton, cancelButton, CancellationToken);
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowInputEvent>().Publish(args);
            args.ContinueEvent.WaitOne();

            WriteToLog($"user response {args.Result}, user input {args.UserInput}");

            if (args.Result == cancelButton)
                return null;

            return args.UserInput;
        }

        static bool StartStage(FactoryDefaultResult.ProcessStages stage)
        {
            // Cancellation is checked here, at each stage boundary, so a cancelled run stops
            // before the next stage begins and Execute marks it Canceled.
            CancellationToken.ThrowIfCancellationRequested();

            // When Result.GetStageStatus reports true for this stage, the caller returns without
            // running the stage body.
            if(Result.GetStageStatus(stage))
                return false;

            // The log falls back to the enum name when the stage has no description, but the UI
            // update gets the raw description, so a stage without one publishes no progress
            // message.
            var StageMessage = string.IsNullOrEmpty(Global.GetDescription(stage)) ? stage.ToString() : Global.GetDescription(stage);

            WriteToLog($"{StageMessage} - Started.");

            Result.StartStage(stage);
            ProcessUpdateHandler(Global.GetDescription(stage));
            return true;
        }

        static void StageEnd(FactoryDefaultResult.ProcessStages stage)
        {
            var StageMessage = string.IsNullOrEmpty(Global.GetDescription(stage)) ? stage.ToString() : Global.GetDescription(stage);
            WriteToLog($"{StageMessage} - Finished.");
            Result.StageEnd(stage);
        }

        /// <summary>
        /// A reentrancy guard: it detaches itself before throwing so that later assignments to
        /// Error, such as those in Execute's catch blocks, do not throw again.
        /// </summary>
        static void ThrowError(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Error")
            {
                Result.PropertyChanged -= new PropertyChangedEventHandler(ThrowError);

                throw new WorkflowAbortException();
            }
        }

        /// <summary>
        /// Progress messages offer no OK or skip button, only No. Empty messages are dropped.
        /// </summary>
        static void ProcessUpdateHandler(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                var EventArgs = new WorkflowUpdateEventArgs(message, DialogsUserButton.None, DialogsUserButton.No, DialogsUserButton.None);
                Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(EventArgs);
            }
        }

        /// <summary>
        /// Logging failures are swallowed so they can never abort a stage or hide the exception
        /// being handled.
        /// </summary>
        static void WriteToLog(string log)
        {
            try
            {
                Logger.Log.Info(log);
                Result.ProcessLog.Add(log);
            }
            catch
            { }
        }

        /// <summary>
        /// Collects usage data into Result.ProcessDetails. Any exception is logged and swallowed,
        /// so the fields after the failing line keep their defaults and the workflow goes on.
        /// </summary>
        static void UpdateAppStatistic()
        {
            try
            {
                Result.ProcessDetails.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
                // Keeps the last three characters of the version text. For example, "1.2.345"
                // gives "345" and so 345. A shorter string makes Substring throw into the catch,
                // and non-digits leave 0.
                int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out int appVersion);
                Result.ProcessDetails.AppStatisticsData.AppVersion = appVersion;
                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out int dealerNumber);
                Result.ProcessDetails.AppStatisticsData.DealerID = dealerNumber;
                // A failed TryParse leaves the ID at 0 and is not treated as an error.
                int.TryParse(Manager.Connected_Mtd_Session.ConnectedUser.Body.UserId, out int userID);
                Result.ProcessDetails.AppStatisticsData.UserID = userID;
                Result.ProcessDetails.AppStatisticsData.Region = Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion;
                Result.ProcessDetails.AppStatisticsData.UserName = Manager.UserInfo.Email;
                Result.ProcessDetails.AppStatisticsData.UserType = Manager.GetUserType().GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotType = WorkflowArgs.RobotInfo.RobotType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.ConnectionType = Manager.Robot_api.Communication_device.ConnectionType.GetHashCode();
                Result.ProcessDetails.AppStatisticsData.RobotSWVersion = WorkflowArgs.RobotInfo.Software_test_id;
                Result.ProcessDetails.AppStatisticsData.BatteryVoltage = WorkflowArgs.RobotInfo.Battery_voltage;
                // The format puts milliseconds after a colon rather than a dot.
                Result.ProcessDetails.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                Result.ProcessDetails.AppStatisticsData.RobotSerialNumber = WorkflowArgs.RobotInfo.RobotSerialNumber;
                Result.ProcessDetails.FactoryDefaultType = WorkflowArgs.FactoryDefaultType.GetHashCode();
                Result.ProcessDetails.FactoryDefaultName = Global.GetDescription(WorkflowArgs.FactoryDefaultType);

            }
            catch (Exception ex)
            {
                WriteToLog($"Update App Statistic Error = {ex.Message}");
            }

        }

        static void CheckRobotConectivity()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.CheckRobotConectivity))
                return;

            if (!WorkflowArgs.RobotInfo.Connected)
            {
                WriteToLog($"Robot not connected, Connection type = {Manager.Robot_api.Communication_device.ConnectionType}");
                // Setting Error ends the run here, so StageEnd below is reached only when the
                // robot is connected.
                Result.Error = FactoryDefaultResult.Errors.RobotConectivityError;
            }

            StageEnd(FactoryDefaultResult.ProcessStages.CheckRobotConectivity);
        }

        static void GetUserApproval()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.GetUserApproval))
                return;

            string message = "";

            switch (WorkflowArgs.FactoryDefaultType)
            {
                case FactoryDefaultType.Factory_default_software:
                    message = "Please note, all settings will be lost. Do you want to save the robot settings before running this action?";
                    // Only the software reset offers Save, No and Skip; the other types use the
                    // default OK and Cancel buttons.
                    DialogsUserButton = GetUserResponse(message, DialogsUserButton.Save, DialogsUserButton.No, DialogsUserButton.Skip);
                    break;
                case FactoryDefaultType.Factory_default_hardware:
                    message = "Please note, all settings & calibrations will be lost. Are you sure?";
                    DialogsUserButton = GetUserResponse(message);
                    break;
                case FactoryDefaultType.Factory_default_out_of_the_box:
                    message = "Please note, all values will be returned to default. Are you sure?";
                    DialogsUserButton = GetUserResponse(message);
                    break;
                case FactoryDefaultType.Factory_default_erase:
                case FactoryDefaultType.Factory_default_release:
                case FactoryDefaultType.Software_upgrade:
                    message = "Are you sure you want to run this action?";
                    DialogsUserButton = GetUserResponse(message);
                    break;
                default:
                    WriteToLog($"Invalid Factory Default Type - {WorkflowArgs.FactoryDefaultType}");
                    // An unknown type aborts the run before any dialog is shown.
                    Result.Error = FactoryDefaultResult.Errors.InvalidFactoryDefaultType;
                    break;
            }

            // Save turns the settings backup on, Skip or OK turns it off, and Cancel aborts. Any
            // other reply, such as No in the software dialog, leaves SaveUserSettings unchanged
            // and sets no error.
            if (DialogsUserButton == DialogsUserButton.Save)
            {
                Result.SaveUserSettings = true;
            }
            else if (DialogsUserButton == DialogsUserButton.Skip || DialogsUserButton == DialogsUserButton.OK)
            {
                Result.SaveUserSettings = false;
            }
            else if (DialogsUserButton == DialogsUserButton.Cancel)
            {
                WriteToLog("Action denied by the user.");
                Result.Error = FactoryDefaultResult.Errors.ActionDenied;
            }

            StageEnd(FactoryDefaultResult.ProcessStages.GetUserApproval);

        }

        static async Task FactoryDefaultPerforme()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.FactoryDefaultPerforme))
                return;

            // On failure the error aborts immediately, so the two-second delay only follows a
            // successful call.
            if (!FactoryDefaultActivity.Execute(WorkflowArgs.RobotAPI, WorkflowArgs.FactoryDefaultType, 3000))
            {
                Result.Error = FactoryDefaultResult.Errors.FactoryDefaultPerformeFailed;
            }

            await Task.Delay(2000);
            
            StageEnd(FactoryDefaultResult.ProcessStages.FactoryDefaultPerforme);
        }

        static async Task WaitForRobot()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.WaitForRobot))
                return;

            // A false result after waiting sets RobotNotResponding and ends the run.
            if (!await Manager.Wait_for_robot_response(false, 20000, CancellationToken))
            {
                WriteToLog("Robot Responding Failed");
                Result.Error = FactoryDefaultResult.Errors.RobotNotResponding;
            }

            StageEnd(FactoryDefaultResult.ProcessStages.WaitForRobot);
        }

        static void SetDateTime()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.SetDateTime))
                return;

            // RT robots skip the clock update.
            if (WorkflowArgs.RobotInfo.RobotType == RobotType.RT)
                return;

            // The outcome is only logged; a failed clock update does not set Error.
            var DateTimeResult = Manager.Robot_api.Set_robot_date_time(DateTime.Now, true, 500);
            WriteToLog($"Set DateTime = {DateTimeResult}");

            StageEnd(FactoryDefaultResult.ProcessStages.SetDateTime);
        }

        static async Task GetUserSettings()
        {
            if (!StartStage(FactoryDefaultResult.ProcessStages.GetUserSettings))
                return;

            // Without a backup request the stage ends at once, and GetUserSettingsResult is never
            // assigned.
            if (Result.SaveUserSettings)
            {
                Result.GetUserSettingsResult = await GetUserSettingsWorkflow.Execute(CancellationToken, WorkflowArgs.RobotAPI, WorkflowArgs.RobotInfo.RobotType);

                if (!Result.GetUserSettingsResult.Success)
                {
                    WriteToLog("Get user settings failed");

                    // The user may go on without a backup. Any reply except Cancel continues the
                    // reset, and the failed result later makes SetUserSettings skip the restore.
                    DialogsUserButton = GetUserResponse(message: "Please note because the ZalveFen could not save the robot settings," + Environment.NewLine + "the settings will return to default when the process is complete, so a user setting will be necessary." + Environment.NewLine + "Would you like to begin the process now?");
                    if (DialogsUserButton == DialogsUserButton.Cancel)
                    {
                        WriteToLog($"The user stop the process.");

                        Result.Error = FactoryDefaultResult.Errors.StopTheProcess;
                    }
                }
            }

            StageEnd(FactoryDefaultResult.ProcessStages.GetUserSettings);
        }

        static async Task SetUserSettings()
        {
            // The check runs before StartStage, so this stage is never recorded when there is
            // nothing to restore. The short-circuit keeps GetUserSettingsResult from being read
            // when no backup was requested.
            if (!Result.SaveUserSettings || !Result.GetUserSettingsResult.Success)
                return;

            if (!StartStage(FactoryDefaultResult.ProcessStages.SetUserSettings))
                return;

            Result.SetUserSettingsResult = await SetUserSettingsWorkflow.Execute(CancellationToken, Result.GetUserSettingsResult.UserSettings, WorkflowArgs.RobotAPI, WorkflowArgs.RobotInfo.RobotType, true, 0);

            // A failed restore is only logged; the run still counts as having reached the end.
            if (!Result.SetUserSettingsResult.Success)
            {
                WriteToLog("Set user setting failed.");
            }

            StageEnd(FactoryDefaultResult.ProcessStages.SetUserSettings);
        }

    }
}
