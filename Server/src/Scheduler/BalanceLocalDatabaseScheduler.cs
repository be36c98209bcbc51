/*
 * Loads the tables to balance on a timer (20000 ms by default) until one run succeeds. Each tick
 * first publishes a DataStatus with initd false. Every table then gets a schema pass with
 * GetTablesOnly set, then a data pass. Afterwards a final status reports whether both databases
 * were connected. Success stops the scheduler; a caught failure publishes a disconnected status
 * and leaves it running for the next tick.
 */
using Infra;
using Infra.Events;
using System;
using System.ComponentModel;
using System.Threading;
using Infra.Exceptions;

namespace Server.Scheduler
{
    [Description ( "Balance Local Database" )]
    public class BalanceLocalDatabaseScheduler : SchedulerBase
    {
        private object locker = new object();
        public BalanceLocalDatabaseScheduler ( int interval = 20000 ) : base(interval)
        {
        }

        protected override void TimerHandler ( object sender , System.Timers.ElapsedEventArgs e )
        {
            // TryEnter doesn't wait: a tick that overlaps a run still in progress returns at once.
            if (Monitor.TryEnter(locker))
            {
                // Both accessors must exist and report connected. The null tests short-circuit
                // before IsConnected is called. The value is fixed for this whole tick.
                DatabaseBalanceFunctions.IsOnline = DatabaseAccessors.CommonDataBaseAPI != null &&
                                                    DatabaseAccessors.CommonDataBaseAPI.IsConnected() 
                                                    && DatabaseAccessors.ClientDataBaseAPI != null 
                                                    && DatabaseAccessors.ClientDataBaseAPI.IsConnected();
                try
                {
                    SentDataStatusEvent ( new DataStatusEventArgs ( initd: false, isConnected: false, testResult: Manager.Connection_test ( false ) ) );
                    
                    DatabaseBalanceFunctions.GetTablesOnly = true;/// Get Tables to balance and Columns structure for validation
                    // Every table's schema pass finishes before any data pass begins.
                    foreach (var table in DataStore.TablesToBalance)
                    {
                        table.Value.Invoke(); /// For every table call its Get from store database function
                    }
                    DatabaseBalanceFunctions.GetTablesOnly = false; /// For get schema only first

                    
                    foreach (var table in DataStore.TablesToBalance)
                    {
                        table.Value.Invoke(); /// For every table call its Get from store database function
                    }

                    if (DatabaseBalanceFunctions.IsOnline == false)
                    {
                        SentDataStatusEvent ( new DataStatusEventArgs ( initd: true , isConnected: false , testResult: Manager.Connection_test ( false ) ) );
                    }
                    else
                    {
                        SentDataStatusEvent ( new DataStatusEventArgs ( initd: true , isConnected: true , testResult: Manager.Connection_test ( false ) ) );
                    }

                    // Reached only when every table loaded in both passes.
                    Stop();
                }
                catch (DatabaseValidaionException ex)
                {
                    Logger.Log.Error("Problem with Remote data structure", ex);
                    SentDataStatusEvent ( new DataStatusEventArgs ( initd: true , isConnected: false , testResult: Manager.Connection_test ( false ) ) );
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("data was not loaded", ex);
                    SentDataStatusEvent ( new DataStatusEventArgs ( initd: true , isConnected: false , testResult: Manager.Connection_test ( false ) ) );
                }
                finally
                {
                    // Released on success and failure alike, so the next tick can enter.
                    Monitor.Exit(locker);
                }
            }
        }

        private void SentDataStatusEvent ( DataStatusEventArgs args )
        {
            // Stored before publishing, so late readers of LastDataStatus see the same object
            // subscribers got.
            DataStore.LastDataStatus = args;
            EventManager.AppInfoEventAggregator.GetEvent<DataStatusEvent>().Publish(DataStore.LastDataStatus);
        }
    }

}
