/*
 * Loads test data and robot software versions on a timer tick, retrying every tick until both
 * loads succeed, then stopping itself. A lock keeps ticks from overlapping, and data structure
 * errors are logged apart from other failures.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Infra;
using Infra.Events;
using Infra.Exceptions;

namespace Server.Scheduler
{
    [Description("Balance Web API Data")]
    public class BalanceWebAPIDataScheduler : SchedulerBase
    {
        private object _locker = new object( );

        /// <summary>
        /// The default interval of 20000 ms is the gap between retries.
        /// </summary>
        public BalanceWebAPIDataScheduler ( int interval = 20000 ) : base(interval)
        {
        }

        protected override void TimerHandler ( object sender , System.Timers.ElapsedEventArgs args )
        {
            // Skips the tick when the last run is still going.
            if(Monitor.TryEnter(_locker))
            {
                try
                {
                    // Kept in a local and called before the versions load, so both loads run on
                    // every tick even when one of them fails.
                    bool testsLoaded = WEBAPIBalanceFunctions.DataStoreInitTests();
                    // Stops only when both loads succeed; otherwise the timer keeps retrying.
                    if (WEBAPIBalanceFunctions.DataStoreInitRobotSoftwareVersions() && testsLoaded)
                        Stop();
                }
                catch (DatabaseValidaionException ex)
                {
                    Logger.Log.Error("Problem with Remote data structure", ex);
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("data was not loaded", ex);
                }
                finally
                {
                    Monitor.Exit(_locker);
                }
            }
        }

        private void SentDataStatusEvent ( DataStatusEventArgs args )
        {

            DataStore.LastDataStatus = args;
            EventManager.AppInfoEventAggregator.GetEvent<DataStatusEvent>().Publish(DataStore.LastDataStatus);
        }
    }
}
