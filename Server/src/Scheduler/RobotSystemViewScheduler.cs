/*
 * Five timer-driven pollers, each calling an injected robot handler on its own default interval
 * while RobotInfo reports the robot as connected. Each class has its own static lock taken with
 * TryEnter, so a tick that overlaps a still-running call is dropped rather than queued. None of
 * them stops itself on disconnect: ticks keep firing and do nothing until the robot reconnects or
 * the scheduler is stopped from outside. The bool-returning handlers all receive the fixed
 * arguments true and 500, and their results are ignored.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using Infra.RobotObjects;

namespace Server.Scheduler
{
    /// <summary>
    /// Ticks every 500 ms by default. With no catch, an exception from the handler leaves this
    /// method after the lock is released in finally.
    /// </summary>
    [Description("System View")]
    public class SystemViewScheduler : SchedulerBase
    {
        private static object locker = new object();
        RobotInfoType RobotInfo;
        Action SystemViewHandler;

        public SystemViewScheduler(RobotInfoType robotInfo, Action systemViewHandler, int interval = 500)
            : base(interval)
        {
            SystemViewHandler = systemViewHandler;
            RobotInfo = robotInfo;
        }

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                // If the previous tick still holds the lock, this tick is skipped.
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        SystemViewHandler();
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Polls user messages every 5000 ms by default.
    /// </summary>
    [Description("User Message")]
    public class RobotUserMessageScheduler : SchedulerBase
    {
        Func<bool, int, bool> UserMessageHandler;
        RobotInfoType RobotInfo;

        public RobotUserMessageScheduler(RobotInfoType robotInfo, Func<bool, int, bool> userMessageHandler, int interval = 5000)
            : base(interval)
        {
            RobotInfo = robotInfo;
            UserMessageHandler = userMessageHandler;
        }

        private static object locker = new object();
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        // The returned bool is checked but does not change anything; a false
                        // result is simply retried on the next tick.
                        if (!UserMessageHandler(true, 500))
                        {

                        }
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls the sleep-disable handler every 60000 ms by default while the robot is connected.
    /// </summary>
    [Description("Sleep Disable")]
    public class RobotSleepDisableScheduler : SchedulerBase
    {
        Func<bool, int, bool> SleepDisableHandler;
        RobotInfoType RobotInfo;

        public RobotSleepDisableScheduler(RobotInfoType robotInfo, Func<bool, int, bool> sleepDisableHandler, int interval = 60000)
            : base(interval)
        {
            RobotInfo = robotInfo;
            SleepDisableHandler = sleepDisableHandler;
        }

        private static object locker = new object();
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        if (!SleepDisableHandler(true, 500))
                        {

                        }
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls analog readings every 500 ms by default.
    /// </summary>
    [Description("Analog Reading")]
    public class RobotAnalogReadingsScheduler : SchedulerBase
    {
        Func<bool, int, bool> GetAnalogReadingsHandler;
        RobotInfoType RobotInfo;

        public RobotAnalogReadingsScheduler(RobotInfoType robotInfo, Func<bool, int, bool> getAnalogReadingsHandler, int interval = 500)
            : base(interval)
        {
            RobotInfo = robotInfo;
            GetAnalogReadingsHandler = getAnalogReadingsHandler;
        }

        private static object locker = new object();
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        if (!GetAnalogReadingsHandler(true, 500))
                        {

                        }
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls telemetry every 250 ms by default.
    /// </summary>
    [Description("Telemetry")]
    public class RobotTelemetryScheduler : SchedulerBase
    {
        Func<bool, int, bool> GetTelemetryHandler;
        RobotInfoType RobotInfo;

        public RobotTelemetryScheduler(RobotInfoType robotInfo, Func<bool, int, bool> getTelemetryHandler, int interval = 250)
            : base(interval)
        {
            RobotInfo = robotInfo;
            GetTelemetryHandler = getTelemetryHandler;
        }

        private static object locker = new object();
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        // The handler is given 500 while ticks come every 250 ms, so a slow call
                        // makes TryEnter drop the ticks that overlap it.
                        if (!GetTelemetryHandler(true, 500))
                        {

                        }
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                    }
                }
            }
        }
    }
}
