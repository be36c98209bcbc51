using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Infra;
using Infra.DatabaseObjects;
using Infra.GlobalVariables;
using Infra.Workflows;
using Infra.UserInteractions;
using Infra.Events;
using Prism.Events;
using Server.Events;
using Infra.RobotObjects;

namespace Server.Scheduler
{
    /// <summary>
    /// Polls the robot for its user settings until one call succeeds, then publishes the result and
    /// stops itself.
    /// </summary>
    [Description("User Settings")]
    public class UserSettingsScheduler : SchedulerBase
    {
        private RobotAPI RobotAPI;
        private RobotInfoType RobotInfo;
        private Func<System.Threading.CancellationToken, RobotAPI, RobotType, Task<UserSettingsResult>> GetUserSettingsHandler;
        private UserSettingsResult getUserSettingsResult;
        public UserSettingsScheduler(RobotAPI robotAPI, RobotInfoType robotInfo, 
            Func<System.Threading.CancellationToken, RobotAPI,RobotType, Task<UserSettingsResult>> getUserSettingsHandler, 
            int interval = 5000) : base(interval)
        {
            this.RobotAPI = robotAPI;
            RobotInfo = robotInfo;
            GetUserSettingsHandler = getUserSettingsHandler;
        }

        /// <summary>
        /// Async void: an exception thrown by the handler is not caught here and escapes the timer
        /// callback.
        /// </summary>
        protected async override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                // The lock is static and shared by every instance; a tick that finds it held is
                // skipped rather than queued.
                if (locker.Wait(0))
                {
                    try
                    {
                        // A default token means the call cannot be cancelled from here. The robot is
                        // the one connected now, not the one there was when this was built.
                        getUserSettingsResult = await GetUserSettingsHandler(default(System.Threading.CancellationToken), Manager.Robot_api,RobotInfo.RobotType);

                        if (getUserSettingsResult.Success)
                        {
                            // update result for all:
                            EventManager.RobotInfoEventAggregator.GetEvent<GetUserSettingsEvent>().Publish(new GetUserSettingsEventArgs(getUserSettingsResult,RobotInfo.RobotType));

                            // Only success stops the timer; a failed result is retried on the next
                            // tick.
                            Stop();
                        }
                    }
                    finally
                    {
                        // The semaphore is not thread-affine, so it can be released from whichever
                        // thread the awaited call resumes on.
                        locker.Release();
                    }
                }
            }
        }

        static readonly System.Threading.SemaphoreSlim locker = new System.Threading.SemaphoreSlim(1, 1);
    }
}
