/*
 * Collects a robot's settings in two steps and returns them with an error code in a
 * UserSettingsResult. GetRobotSettings runs the robot-settings scheduler job and waits for it,
 * then GetUserSettings reads the user settings through the given RobotAPI. Execute stores its
 * arguments in static fields that both steps read, so runs must not overlap. A failed step records
 * an error but does not stop the next step. Only exceptions end the run early, and the abort catch
 * leaves any error that was already set.
 */
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Workflows;
using Server.Scheduler;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Workflows.RobotWorkflows
{
    public static class GetUserSettingsWorkflow
    {
        private static WorkflowUpdateEventArgs EventArgs;
        private static RobotAPI RobotAPI;
        private static UserSettingsResult Result;
        private static CancellationToken CancellationToken;

        public static async Task<UserSettingsResult> Execute(CancellationToken cancellationToken, RobotAPI robotAPI, RobotType robotType)
        {
            RobotAPI = robotAPI;
            // A new result is made for each run, so errors from an earlier run never carry over.
            Result = new UserSettingsResult(robotType);
            CancellationToken = cancellationToken;

            try
            {
                GetRobotSettings();
                await Task.Delay(500);
                GetUserSettings();
            }
            catch (OperationCanceledException oce)
            {
                Logger.Log.Warn("Operation Canceled. " + oce.Message);
                Result.Error = UserSettingsResult.Errors.Canceled;
            }
            catch (Infra.Exceptions.WorkflowAbortException wae)
            {
                Logger.Log.Warn($"Operation Aborted. {wae.CallerName} {wae.CallerLine}");
            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Exception = " + ex.Message);
                Result.Error = UserSettingsResult.Errors.Exception;
            }
            return Result;
        }

        private static void ProcessUpdateHandler(string message)
        {
            // Publishes a progress update that offers only a Cancel button; the other two button
            // slots hold Nun.
            EventArgs = new WorkflowUpdateEventArgs(message, DialogsUserButton.Nun, DialogsUserButton.Cancel, DialogsUserButton.Nun);
            EventManager.WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(EventArgs);
        }

        private static void GetRobotSettings()
        {
            CancellationToken.ThrowIfCancellationRequested();
            ProcessUpdateHandler("Waiting for robot settings.");

            // The job is started only when it is stopped, so a job that is already running is
            // waited on rather than started a second time.
            if (SchedulerManager.GetStatus(SchedulerManager.RobotSettingsSchedulerKey) == ScheduleStatus.Stopped)
                SchedulerManager.Start(SchedulerManager.RobotSettingsSchedulerKey, 0);

            System.Threading.Thread.Sleep(500);
            // Waits up to 20000 ms (20 s) for the job. A timeout records RobotSettingsFailed, but
            // GetUserSettings still runs afterwards.
            if (!SchedulerManager.WaitForFinish(SchedulerManager.RobotSettingsSchedulerKey, 20000))
            {
                Logger.Log.Warn("Robot settings didnt recived");
                Result.Error = UserSettingsResult.Errors.RobotSettingsFailed;
            }
        }

        private static void GetUserSettings()
        {
            CancellationToken.ThrowIfCancellationRequested();
            ProcessUpdateHandler("Waiting for robot settings.");
            Result.UserSettings = RobotAPI.UserSettingsGet(CancellationToken);
            // A null reply and a reply whose Success() is false both count as failure;
            // Result.UserSettings keeps the reply in either case.
            if (Result.UserSettings == null || !Result.UserSettings.Success())
            {
                Logger.Log.Warn("Get robot features failed");
                Result.Error = UserSettingsResult.Errors.RobotSettingsFailed;
            }
        }
    }
}
