/*
 * Uploads locally stored app statistics once the statistics database is reachable, then stops. A
 * tick with no API or no connection returns without stopping, so the check repeats every 30 s by
 * default. Once connected, six document collections are uploaded in a fixed order under a static
 * lock. An exception that escapes a collection is logged and skips the remaining collections. The
 * timer stops after any attempt, successful or not.
 */
using Infra.AppStatistics;
using Infra.Helpers;
using Newtonsoft.Json;
using Server.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;

namespace Server.Scheduler
{
    [Description("Upload Statistics")]
    public class UploadStatisticsScheduler : SchedulerBase
    {
        private static object locker = new object();
        public UploadStatisticsScheduler(int interval = 30000) : base(interval)
        {
        }

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            // Returning here leaves the timer running, so upload is retried on a later tick.
            if (DatabaseAccessors.StatisticsDataBaseAPI == null)
            {
                Logger.Log.Error("Needed API not inited... Upload canceled!");
                return;
            }
            if (!DatabaseAccessors.StatisticsDataBaseAPI.IsConnected())
                return;
            if (Monitor.TryEnter(locker))
            {
                try
                {
                    UploadStatistics<ApplicationLoadedDetail>("AppicationLoadedDetail");
                    UploadStatistics<FactoryDefaultProcessDetail>(nameof(FactoryDefaultProcessDetail));
                    UploadStatistics<FrontboardReplacementProcessDetail>(nameof(FrontboardReplacementProcessDetail));
                    UploadStatistics<MainboardReplacementProcessDetail>(nameof(MainboardReplacementProcessDetail));
                    UploadStatistics<ProgrammingProcessDetail>(nameof(ProgrammingProcessDetail));
                    UploadStatistics<TestProcessDetail>(nameof(TestProcessDetail));
                }
                catch (Exception ex)
                {
                    Logger.Log.Bug("Upload error!", ex);
                }
                finally
                {
                    // Stop is in finally, so a single connected attempt ends the scheduler even
                    // when an upload threw.
                    Stop();
                    Monitor.Exit(locker);
                }
            }


        }
        private void UploadItemToTrunk(Object item)
        {
            // Single quotes are doubled so the JSON and machine name can sit inside SQL string
            // literals.
            string jsonItem = JsonConvert.SerializeObject(item).Replace("'", "''");
            string machineName = Environment.MachineName.Replace("'", "''");
            var query = $"INSERT INTO StatisticsTrunk (StatisticsTrunkData, MachineName) VALUES ('{jsonItem}', '{machineName}')";
            DatabaseAccessors.StatisticsDataBaseAPI.RunQuery(query);
        }
        private void UploadStatistics<T>(string collectionName)
        {
            // Every loaded document is cast to AppStatisticsBase; a collection whose T does not
            // derive from it throws here, and the remaining collections are skipped.
            var objectToUpload = DatabaseAccessors.StatisticsDocumentDataBaseAPI.LoadDocuments<T>(collectionName).Cast<AppStatisticsBase>().ToList();
            Logger.Log.Debug($"{collectionName} : {objectToUpload.Count} will be uploaded.");
            foreach (AppStatisticsBase item in objectToUpload)
            {
                try
                {
                    // A false result is turned into an exception, so both failure kinds go to the
                    // same fallback.
                    if (!AppStatisticsHelper.UploadStatistics(item))
                        throw new Exception();
                }
                catch (Exception ex)
                {
                    Logger.Log.Error($"Error uploading {collectionName} - ", ex);
                    // A failed item is written as JSON to the StatisticsTrunk table instead. If
                    // this write throws, the exception leaves the loop after the finally block
                    // runs.
                    UploadItemToTrunk((object)item);
                }
                finally
                {
                    // Runs after success, after the trunk fallback, and even when the fallback
                    // throws, so each item is removed from the local store after one attempt.
                    DatabaseAccessors.StatisticsDocumentDataBaseAPI.DeleteRecord<AppStatisticsBase>(collectionName, item.Id);
                }
            }
        }
    }
}
