/*
 * Updates the robot's user settings in a fixed order: write the settings, clear the robot's user
 * messages, optionally reset, then wait for a response. All state sits in static fields that
 * Execute overwrites, so the private steps read the latest call's values and runs must not
 * overlap. Steps report failure by setting Result.Error, which through ThrowError aborts the
 * remaining steps, and Execute hands back Result with the error recorded instead of throwing.
 */
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Exceptions;
using Infra.RobotObjects;
using Infra.Workflows;
using Prism.Events;
using Server.Scheduler;
using Server.Activities.Robot;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Infra.Events.EventManager;
using static Infra.GlobalFunctions;


namespace Server.Workflows.RobotWorkflows
{
    public static class SetUserSettingsWorkflow
    {
        private static WorkflowUpdateEventArgs EventArgs;
        private static RobotAPI RobotAPI;
        private static UserSettingsResult Result;
        private static CancellationToken CancellationToken;
        private static UserSettingsBase UserSettings;
        private static int Delay;
        private static bool EnableReset;

        public static async Task<UserSettingsResult> Execute(CancellationToken cancellationToken, UserSettingsBase userSettings, RobotAPI robotAPI, RobotType robotType, bool enableReset = true, int delay = 0)
        {
           
            RobotAPI = robotAPI;

            Result = new UserSettingsResult(robotType);

            CancellationToken = cancellationToken;
            UserSettings = userSettings;
            Delay = delay;
            EnableReset = enableReset;

			await Task.Run(async () =>
			{
				try
				{
                    // Attached before the first step so that a failure recorded in Result.Error,
                    // if it raises PropertyChanged for Error, stops the steps after it.
                    Result.PropertyChanged += ThrowError;

					await SetRobotSetting();

					ClearUserMessages();

					Reset();

					await WaitForRobot();
				}
				catch (OperationCanceledException oce)
				{
					DebugExceptionCategory.Bug(Logger.Log, "Operation Canceled.", oce);

					// Detached first, so setting the error here does not throw out of Execute.
					Result.PropertyChanged -= ThrowError;
					Result.Error = UserSettingsResult.Errors.Canceled;
				}
				catch (WorkflowAbortException wae)
				{
					// No detach needed here, because ThrowError removes itself before throwing and
					// the failing step has already set Result.Error.
					DebugExceptionCategory.Bug(Logger.Log, "Mainboard Replacement abort!", wae);
				}
				catch (Exception ex)
				{
					DebugExceptionCategory.Bug(Logger.Log, "Mainboard Replacement Exception!", ex);

					Result.PropertyChanged -= ThrowError;
					Result.Error = UserSettingsResult.Errors.Exception;
				}
				finally
				{
					// Undoes the IgnorDisconnections(true) from Reset and restarts the settings
					// scheduler whatever the outcome, including when Reset was skipped.
					Manager.RobotConnectionManager.IgnorDisconnections(false);

					SchedulerManager.Start("RobotSettingsScheduler", 0);
				}

			});

			return Result;
        }

        private static void ThrowError(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Error")
            {
                // Detaching before the throw means a later Error assignment does not throw a
                // second time.
                Result.PropertyChanged -= ThrowError;
                throw new WorkflowAbortException("ThrowError", 84);
            }
        }

        /// <summary>
        /// Also passed to UserSettingsSet as its progress callback, so the API's messages reach the
        /// same workflow update event.
        /// </summary>
        private static void ProcessUpdateHandler(string message)
        {
            EventArgs = new WorkflowUpdateEventArgs(message);

            WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(EventArgs);
        }

        private static async Task SetRobotSetting()
        {
            Delay = 250;

            Result.UserSettings = await RobotAPI.UserSettingsSet(UserSettings,
                CancellationToken, 
                ProcessUpdateHandler,
                Delay,
                true,
                500);

            if (!Result.UserSettings.Success())
            {
                Logger.Log.Info("Set user settings failed");
                Result.Error = UserSettingsResult.Errors.UserSettingsFailed;
            }
        }

        private static void ClearUserMessages()
        {
            CancellationToken.ThrowIfCancellationRequested();

            ProcessUpdateHandler("Clearing the robot's messages.");

            // A failed clear is only logged and does not set Result.Error, so the workflow goes on
            // to the reset.
            if (!RobotAPI.RobotSendMiscellaneous(Manager.Get_index_of_enum_value("MiscellaneousType", "user_message_clear", ""), new System.Collections.Generic.List<byte>(), false, 500))
            {
                Logger.Log.Info("Clear User Messages Failed.");
            }
            else
            {
                Logger.Log.Info("User Messages Cleared.");
            }

            RobotAPI.RobotSendMiscellaneous(Manager.Get_index_of_enum_value("MiscellaneousType", "ui_refresh_data", ""), new System.Collections.Generic.List<byte>() { 0xFF }, true, 500);
        }

        private static void Reset()
        {
            if (!EnableReset)
                return;

            CancellationToken.ThrowIfCancellationRequested();

            ProcessUpdateHandler("Resets the robot.");

            // Disconnections stay ignored from here through WaitForRobot until the finally block
            // in Execute turns this off.
            Manager.RobotConnectionManager.IgnorDisconnections(true);
            bool networkResetPassed = Manager.Robot_reset(true, true, 500);
			if (!networkResetPassed)
            {
                Logger.Log.Info("Robot Reset Failed.");
            }
			// Logged whether or not the reset passed, and a failed reset does not set
			// Result.Error.
			Logger.Log.Info("Robot Reset performed.");
		}

        private static async Task WaitForRobot()
        {
            // Runs even when Reset was skipped, and a false result records WaitForRobotFailed.
            if (!await Manager.Wait_for_robot_response(false, 20000, CancellationToken))
            {
                Logger.Log.Info("Robot Responding Failed");
                Result.Error = UserSettingsResult.Errors.WaitForRobotFailed;
            }
        }
    }
}
