/*
 * Looks up a scheduler by name through SchedulerNames and forwards start, stop, pause and resume
 * requests to it, so callers can address a scheduler either by its Type or by a name string. The
 * Type overloads pass only Type.Name, so a lookup succeeds only when the registered name equals
 * the class's simple name. Start and Resume with a positive delay hand both the lookup and the
 * call to TimerTimeout.Set, while a delay of zero or less acts at once. Stop and Pause always act
 * immediately. An unknown name yields a null scheduler, and the request is dropped without any
 * error.
 */
using Server.Scheduler;
using System;

namespace Server.Logic
{
    public class SchedulerManager
    {
        static public void Start(Type schedulerObject, int delayStart = 0)
        {
            StartScheduler(schedulerObject.Name, delayStart);
        }

        static public void Start(string schedulerName, int delayStart = 0)
        {
            StartScheduler(schedulerName, delayStart);
        }

        static private void StartScheduler(string schedulerName, int delayStart)
        {
            // With a positive delay the lookup happens inside the callback, so the scheduler is
            // resolved when the callback runs rather than now; a name that is registered only
            // later can still be found.
            if (delayStart > 0)
            {
                TimerTimeout.Set(delayStart, (obj) => {
                    var scheduler = SchedulerNames.GetScheduler(schedulerName);
                    if (scheduler != null) scheduler.Start();
                });
            }
            else
            {
                var scheduler = SchedulerNames.GetScheduler(schedulerName);
                if (scheduler != null) scheduler.Start();
            }
    
        }

            static public void Stop(Type schedulerObject)
        {
            StopScheduler(schedulerObject.Name);
        }

        static public void Stop(string schedulerName)
        {
            StopScheduler(schedulerName);
        }


        static private void StopScheduler(string schedulerName)
        {
            var scheduler = SchedulerNames.GetScheduler(schedulerName);
            if (scheduler != null)
                scheduler.Stop();
        }

        static public void Resume(string schedulerName, int delayResume = -1)
        {
            ResumeScheduler(schedulerName,delayResume);
        }

        static public void Resume(Type schedulerObject, int delayResume = -1)
        {
            ResumeScheduler(schedulerObject.Name,delayResume);
        }

        static private void ResumeScheduler(string schedulerName, int delayResume = -1)
        {
            // The default of -1 takes the immediate branch, exactly like 0.
            if (delayResume > 0)
            {
                TimerTimeout.Set(delayResume, (obj) => {
                    var scheduler = SchedulerNames.GetScheduler(schedulerName);
                    if (scheduler != null) scheduler.Resume();
                });
            }
            else
            {
                var scheduler = SchedulerNames.GetScheduler(schedulerName);
                if (scheduler != null) scheduler.Resume();
            }
        }

        static public void Pause(Type schedulerObject)
        {
            PauseScheduler(schedulerObject.Name);
        }

        static public void Pause(string schedulerName)
        {
            PauseScheduler(schedulerName);
        }

        static private void PauseScheduler(string schedulerName)
        {
            var scheduler = SchedulerNames.GetScheduler(schedulerName);
            if (scheduler != null) scheduler.Pause();
        }
    }
}
