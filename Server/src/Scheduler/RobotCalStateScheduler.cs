/*
 * Polls the connected robot for its calibration states every 500 ms by default, and stops after
 * the first useful answer. A non-empty dictionary is published once on the testing event
 * aggregator, and then the timer stops. A null or empty result leaves the timer running, so the
 * next tick asks again. A NotImplementedException from the handler also stops polling; any other
 * exception is ignored and retried on the next tick.
 */
using Infra.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using Infra.RobotObjects;

namespace Server.Scheduler
{
    [Description("Robot Calibration State")]
    public class RobotCalStateScheduler : SchedulerBase
    {
        /// <summary>
        /// Static lock shared by all instances; a tick that finds it held does nothing.
        /// </summary>
        private static object locker = new object();
        RobotInfoType RobotInfo;
        Func<Dictionary<int, bool>> RobotCalStateHandler;

        public RobotCalStateScheduler(RobotInfoType robotInfo, Func<Dictionary<int, bool>> robotCalStateHandler, int interval = 500)
            : base(interval)
        {
            RobotCalStateHandler = robotCalStateHandler;
            RobotInfo = robotInfo;
        }

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    try
                    {
                        var calStates = RobotCalStateHandler();
                        // Null and zero-count results are both treated as no answer yet.
                        if (calStates != null && calStates.Count > 0)
                        {
                            EventManager.TestingEventAggregator.GetEvent<CalibrationStateEvent>().Publish(new CalibrationStateEventArgs(calStates));
                            Stop();
                        }
                    }
                    catch (NotImplementedException)
                    {
                        // A handler that throws this is treated as permanently unable to answer,
                        // so polling ends instead of repeating every tick.
                        Stop();
                    }
                    catch { }
                    finally
                    {


                        Monitor.Exit(locker);
                    }
                }
            }

        }
    }
}
