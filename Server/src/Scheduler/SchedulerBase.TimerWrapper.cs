/*
 * Wraps a System.Timers.Timer so that subclasses only override TimerHandler, which runs on each
 * elapsed interval in milliseconds. Stop and Pause both stop the timer, and Resume starts it only
 * when it is not enabled.
 */
using Infra;
using Infra.GlobalVariables;
using Infra.RobotObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;


namespace Server.Scheduler
{
    [Description("Base")]
    public abstract class SchedulerBase
    {
        protected Dictionary<string, object> parameters = new Dictionary<string, object>();
        private System.Timers.Timer timer;
        public double Interval;

        public SchedulerBase(double interval = 1000)
        {
            Interval = interval;
            // The interval is also recorded in parameters, where subclasses add their own entries.
            parameters.Add(nameof(Interval), interval);

            timer = new System.Timers.Timer(Interval);
            // Elapsed is raised on thread-pool threads, so a slow handler can overlap the next
            // tick; subclasses guard against this with their own locks.
            timer.Elapsed += TimerHandler;
        }

        /// <summary>
        /// The action to preform
        /// </summary>
        protected virtual void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void Pause()
        {
            timer.Stop();
        }

        public void Resume()
        {
            if(timer.Enabled == false) timer.Start();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Close();
            timer.Dispose();
            try
            {
                timer.Elapsed -= TimerHandler;
            }
            catch(Exception exc)
            { DebugExceptionCategory.Bug(Logger.Log, exc); }
        }
    }
}
