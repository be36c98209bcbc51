/*
 * Moves stored test results from the document store into the client database in one pass. A pass
 * waits until the document API exists, pauses the timer, and checks that both relational database
 * APIs are connected. It then sends each loaded result except Deminimized ones through the insert
 * stored procedure. A result whose insert throws is serialized to JSON and written to a fallback
 * table with the machine name. Every loaded record is then deleted from the document store, and
 * the timer is stopped when the pass ends, whether or not the databases were connected.
 */
using System;
using System.ComponentModel;
using Infra;
using Infra.DatabaseObjects;
using Infra.GlobalVariables;
using Infra.Workflows;
using Infra.UserInteractions;
using Infra.Events;
using Prism.Events;
using Infra.RobotObjects;
using Infra.Testing.TestResult;

namespace Server.Scheduler
{
    [Description("Upload Test Results")]
    public class UploadTestResultScheduler : SchedulerBase
    {
        public int ClientTestResultID;
        object locker = new object();
        public UploadTestResultScheduler(int interval = 10000 ) : base(interval)
        {
            ClientTestResultID = 0;
            parameters.Add(nameof(ClientTestResultID), 0);
        }

        protected override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Returning here leaves the timer running, so the check repeats every interval until
            // the document API exists.
            if (DatabaseAccessors.DocumentDataBaseAPI == null)
            {
                Logger.Log.Warn("Doc API not inited! upload canceled.");
                return;
            }
            if (System.Threading.Monitor.TryEnter(locker))
            {
                // Pausing first keeps further ticks from firing during a long upload, and TryEnter
                // makes any overlapping tick return.
                Pause();

                bool isDBConnected = (DatabaseAccessors.CommonDataBaseAPI != null)
                    && (DatabaseAccessors.CommonDataBaseAPI.IsConnected())
                    && (DatabaseAccessors.ClientDataBaseAPI != null)
                    && (DatabaseAccessors.ClientDataBaseAPI.IsConnected());
                try
                {
                    if (isDBConnected)
                    {                        
                        var res = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<ClientTestResult>("TestResults");
                        foreach (ClientTestResult clientTestResult in res)
                        {
                            try
                            {
                                if(clientTestResult.Result != TestState.Deminimized.ToString())
                                    { 
                                        ClientTestResultID =Manager.Run_insert_client_test_result_stored_procedure(clientTestResult);
                                        // parameters holds only the most recent returned ID,
                                        // overwritten for each result.
                                        parameters["ClientTestResultID"] = ClientTestResultID;
                                    }
                            }
                           
                            catch (Exception exc)
                            {
                                Logger.Log.Error("SP run error - ", exc);
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(clientTestResult);
                                // Single quotes are doubled so that the text fits inside the
                                // quoted SQL literals below.
                                var safeJson = json.Replace("'", "''");
                                var safeMachineName = Environment.MachineName.Replace("'", "''");
                                var q = $"INSERT INTO TestResultsTrunk (TestResultTrunkData, MachineName) VALUES ('{safeJson}', '{safeMachineName}')";
                                DatabaseAccessors.CommonDataBaseAPI.RunQuery(q);
                            }
                            finally //upload AND delete whatever happens!
                            {
                                DatabaseAccessors.DocumentDataBaseAPI.DeleteRecord<ClientTestResult>("TestResults", clientTestResult.Id);
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("data was not uploaded",ex);
                }
                finally
                {
                    Stop();
                    System.Threading.Monitor.Exit(locker);
                }
            }
        }
    }
}
