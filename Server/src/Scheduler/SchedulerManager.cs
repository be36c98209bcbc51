/*
 * Static registry mapping string keys to SchedulerBase instances, with the keys kept as constants,
 * and forwarding control calls to the scheduler registered under a key. Add refuses an existing
 * key while Register overwrites it; both raise ScheduleAddedOrRegistered after storing. The
 * methods that return bool catch every exception, including a missing key, log it at debug level
 * and return false. Pause, Continue, GetSchedulerParam, SetTimerInterval, WaitForFinish and
 * GetStatus use the indexer directly and throw KeyNotFoundException for an unknown key. Restart
 * catches and logs but reports nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Infra;
using System;
using System.Threading;

namespace Server.Scheduler
{
	public static class SchedulerManager
    {
        #region Schedulers Keys
        public const string TestingHandlerKey = "TestingScheduler";
        public const string RobotConfigurationSchedulerKey = "RobotConfigurationScheduler";
        public const string RobotSettingsSchedulerKey = "RobotSettingsScheduler";
        public const string TranslationUploadSchedulerKey = "TranslationUploadScheduler";
        public const string UploadStatisticsSchedulerKey = "UploadStatisticsScheduler";
        public const string FilesDownloadSchedulerKey = "FilesDownloadScheduler";
        public const string RobotTelemetrySchedulerKey = "RobotTelemetryScheduler";
        public const string RobotAnalogReadingsSchedulerKey = "RobotAnalogReadingsScheduler";
        public const string RobotSleepDisableSchedulerKey = "RobotSleepDisableScheduler";
        public const string RobotUserMessageSchedulerKey = "RobotUserMessageScheduler";
        public const string SystemViewSchedulerKey = "SystemViewScheduler";
        public const string DeviceKeepAliveSchedulerKey = "DeviceKeepAliveScheduler";
        public const string RobotCalStateSchedulerKey = "RobotCalStateScheduler";
        public const string RobotLastTenOperationSchedulerKey = "RobotLastTenOperationScheduler";
        public const string UserSettingsSchedulerKey = "UserSettingsScheduler";
        public const string BalanceLocalDatabaseSchedulerKey = "BalanceLocalDatabaseScheduler";
        public const string BalanceWebAPIDataSchedulerKey = "BalanceWebAPIDataScheduler";
        public const string UploadTestResultSchedulerKey = "UploadTestResultScheduler";
        public const string NewVersionCheckSchedulerKey = "NewVersionCheckScheduler";
        public const string CheckNewRobotSWSchedulerKey = "CheckNewRobotSWScheduler";
        #endregion

        private static Dictionary<string, SchedulerBase> Schedulers = new Dictionary<string, SchedulerBase>();
        /// <summary>
        /// Invoked after a successful Add or Register, not after Unregister.
        /// </summary>
        public static Action ScheduleAddedOrRegistered;

        public static List<SchedulerBase> GetAllSchedulers()
        {
            // Returns a new list, so callers can iterate it while schedulers are added or removed.
            return Schedulers.Values.ToList();
        }

        public static Dictionary<string, object> GetSchedulerParam(string key)
        {
            return Schedulers[key].GetParameters();
        }

        public static void SetTimerInterval(string key, int inteval)
        {
            Schedulers[key].SetTimerInterval(inteval);
        }

        public static void Pause(string key)
        {
            Schedulers[key].Pause();
        }

        public static void Continue(string key, int duetime = 0)
        {
            Schedulers[key].Continue(duetime);
        }

        public static void PauseAll()
        {
            // Copies the values with ToList and filters by Running, so only running schedulers are
            // paused. Stopped ones stay stopped and are not revived by ContinueAll.
            foreach (var item in Schedulers.Values.ToList().FindAll(a => a.Status == ScheduleStatus.Running))
            {
                item.Pause();
            }
        }

        public static void ContinueAll(int duetime = 0, [System.Runtime.CompilerServices.CallerMemberName] string caller = null, [System.Runtime.CompilerServices.CallerLineNumber] int cLine = 0)
        {
            Logger.Log.Info($"Continue all scheduler, Caller = {caller}, Line = {cLine}");
            // Only Paused schedulers are resumed; stopped ones stay stopped.
            foreach (var item in Schedulers.Values.ToList().FindAll(a => a.Status == ScheduleStatus.Paused))
            {
                item.Continue(duetime);
            }
        }

        /// <summary>
        /// A duplicate key returns false without raising the callback. If the callback throws, the
        /// scheduler stays added but false is returned.
        /// </summary>
        public static bool Add(string key, SchedulerBase scheduler)
        {
            try
            {
                if (Schedulers.ContainsKey(key))
                    return false;
                else
                    Schedulers.Add(key, scheduler);
                ScheduleAddedOrRegistered?.Invoke();
            }
            catch (Exception e)
            {
                Logger.Log.Debug("No add " + e.Message);
                return false;
            }

            return true; 
        }

        /// <summary>
        /// Replaces any scheduler already under the key; the old instance is dropped from the
        /// registry without being stopped.
        /// </summary>
        public static bool Register(string key, SchedulerBase scheduler)
        {
            try
            {
                 Schedulers[key]=scheduler;
                ScheduleAddedOrRegistered?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Log.Debug("Not registered - " + ex.Message);
                return false;
                }
            return true;
        }

        public static bool Unregister(string key)
        {
            try
            {
                // Remove returns false for a missing key, but that result is ignored, so an
                // unknown key still yields true. The scheduler is not stopped.
                Schedulers.Remove(key);
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Not good - " + e.Message);
                return false;
            }
            return true;
        }

        public static bool CallOnce(string key)
        {
            try
            {
                // An unknown key throws KeyNotFoundException here, which is caught and reported as
                // false.
                Schedulers[key].CallOnce();
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Not called? - " + e.Message);
                return false;
            }
            return true;
        }

        public static bool Start(string key, int duetime = 0)
        {
            try
            {
                Schedulers[key].Start(duetime);
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Start problem - " + e.Message);
                return false;
            }
            return true;
        }

        public static bool Stop(string key)
        {
            try
            {
                Schedulers[key].Stop();
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Unstoppable! :-) - " + e.Message);
                return false;
            }
            return true;
        }

        public static void Restart(string key)
        {
            try
            {
                Schedulers[key].Restart();
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Fail to.. - " + e.Message);
            }
        }

        /// <summary>
        /// No catch, so an unknown key throws instead of returning false.
        /// </summary>
        public static bool WaitForFinish(string key, int timeout, CancellationToken cancellationToken = new CancellationToken())
        {
            return Schedulers[key].WaitForFinish(timeout, cancellationToken);
        }

        public static ScheduleStatus GetStatus(string key)
        {
            return Schedulers[key].Status;
        }
    }
}
