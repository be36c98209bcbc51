/*
 * Watches whether a connected robot still answers, and reports a lost device. Each tick sends one
 * probe. If that probe returns RobotType.Unknown, up to three shorter retries follow. The
 * disconnect callback runs only when every probe fails while the timer stays enabled. The timer
 * stops itself once RobotInfo reports the robot as disconnected.
 */
using Infra;
using Infra.Events;
using Infra.RobotObjects;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Server.Scheduler
{

    [Description("Keep Alive")]
    public class DeviceKeepAliveScheduler : SchedulerBase
    {
        /// <summary>
        /// Shared connection state, read on every tick to decide whether to probe and whether to
        /// stop.
        /// </summary>
        RobotInfoType RobotInfo;
        Func<bool, int, RobotType> DeviceKeepAliveHandler;
        Action DeviceDisconnectedHandler;
        /// <summary>
        /// Static, so one lock serves every instance of this class, and a tick that finds it held
        /// skips its probe.
        /// </summary>
        private static object locker = new object();
        public DeviceKeepAliveScheduler(RobotInfoType robotInfo, Func<bool, int, RobotType> deviceKeepAliveHandler, Action deviceDisconnectedHandler, int interval = 2000)
            : base(interval)
        {
            RobotInfo = robotInfo;
            DeviceKeepAliveHandler = deviceKeepAliveHandler;
            DeviceDisconnectedHandler = deviceDisconnectedHandler;
        }
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        // The flag is true when the device answered. It ends false only if the
                        // first probe and all three retries return Unknown while Timer stays
                        // enabled. For example, Unknown, Unknown, Unknown, Unknown leaves it
                        // false; Unknown then a known type on retry two sets it true.
                        bool disconnected = true;
                        if (DeviceKeepAliveHandler(true, 2000) == RobotType.Unknown)
                        {
                            disconnected = false;
                            for (int i = 0; i < 3; i++)
                            {
                                // A disabled timer also sets the flag to true, so stopping the
                                // scheduler during retries never reports a disconnect.
                                if (!Timer.Enabled || DeviceKeepAliveHandler(true, 500) != RobotType.Unknown)
                                {
                                    disconnected = true;
                                    break;
                                }
                            }
                        }

                        if (!disconnected)
                        {
                            // The callback runs on the thread pool, so it does not hold the lock
                            // or block this tick.
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                DeviceDisconnectedHandler();
                            });

                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
            // This runs whether or not the lock was taken, so a disconnect seen by any tick ends
            // polling.
            if (!RobotInfo.Connected)
                Stop();
        }
    }
}
