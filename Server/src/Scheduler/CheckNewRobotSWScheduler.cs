/*
 * Once the robot is connected, reads its software version on each tick, checks for an update for
 * that version, and publishes the outcome as a NewRobotSWEvent carrying the new version or null. A
 * static lock lets only one check run across instances. A failed step leaves the timer to retry,
 * and a disconnected robot stops it.
 */
using System.ComponentModel;
using System.Threading;
using Infra.Events;
using Infra.Programming;
using Infra.RobotObjects;
using Server.Workflows.Robot;
using Server.Workflows.RobotWorkflows;


namespace Server.Scheduler
{
    [Description("Check New Robot SW")]
    public class CheckNewRobotSWScheduler : SchedulerBase
    {
        private RobotInfoType RobotInfo;
        /// <summary>
        /// Static, so all instances share one lock and only one check runs at a time.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// With the default 1000 ms interval, a check is tried every second until one succeeds.
        /// </summary>
        public CheckNewRobotSWScheduler(RobotInfoType robotInfo, int interval = 1000) : base(interval)
        {
            RobotInfo = robotInfo;
        }

        protected override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // While disconnected nothing is read; the check at the end of this handler then stops
            // the timer.
            if (RobotInfo.Connected)
            {
                // A tick that finds another check still holding the lock does nothing this round.
                if (Monitor.TryEnter(locker))
                {
                    // An exception from either activity ends the tick without stopping the timer,
                    // so the next tick retries.
                    try
                    {
                        // A failed read just returns, leaving the timer to try again next tick.
                        GetSWVersionResult swVersionResult =
                            GetSWVersionActivity.Execute(
                                cancellationToken: new CancellationToken(),
                                robotInfo: RobotInfo,
                                robotType: Infra.RobotType.Unknown);
                        if (swVersionResult.Success == false)
                        {
                            return;
                        }

                        // The update check is given the version just read from the robot.
                        CheckForSWUpdateResult checkForSWUpdateResult =
                            CheckForSWUpdateActivity.Execute(
                                cancellationToken: new CancellationToken(),
                                robotInfo: RobotInfo,
                                softwareVersion: swVersionResult.SoftwareVersion);

                        if (checkForSWUpdateResult.Success == false)
                        {
                            return;
                        }

                        // Stops before publishing, so exactly one result is sent per run that
                        // succeeds.
                        Stop();

                        // With no update the event still goes out with a null version, so
                        // listeners learn the check finished.
                        if (checkForSWUpdateResult.HaveUpdate)
                        {
                            EventManager.RobotInfoEventAggregator.GetEvent<NewRobotSWEvent>()
                                .Publish(new NewRobotSWEventArgs(checkForSWUpdateResult.SoftwareVersion));
                        }
                        else
                            EventManager.RobotInfoEventAggregator.GetEvent<NewRobotSWEvent>()
                                .Publish(new NewRobotSWEventArgs(null));


                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Released even after an early return or a caught exception, so later
                        // ticks can take the lock.
                        Monitor.Exit(locker);
                    }
                }
            }
            // A disconnected robot ends the checks; they must be started again after reconnect.
            if (!RobotInfo.Connected)
                Stop();
        }
    }
}
