using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Infra;
using Infra.AppStatistics;
using Infra.Interfaces;
using Infra.Testing.TestResult;
using Server;
using Server.Data_History.Mapping;
using Server.Helpers;
using Server.Scheduler;
using Xunit;

namespace RoboTests.Tests
{
    public class ServerTests
    {
        [Fact]
        public void Test_list_is_loaded_from_the_server_once_per_pass_and_each_command_joined_to_its_device_and_BIT()
        {
            // The body is a static method, so the CrossAppDomainDelegate carries no test instance
            // into the program's domain.
            ProgramSettings.RunInProgram(LoadTestList);
        }

        static void LoadTestList()
        {
            BootStrapTests.StartProgram();
            // rest is the local HTTP server WebAPIAccessTests exposes; each Answer serves exactly
            // one request.
            var rest = WebAPIAccessTests.Server;
            // The web balance retries until tests and versions both arrive: each pass is answered
            // alike.
            for (int pass = 0; pass < 2; pass++)
            {
                // The answers run on another task because DataStoreInitTests makes its requests on
                // this thread; the devices request is answered first, then the tests request.
                var answered = Task.Run(async () =>
                {
                    await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestDeviceId\":3,\"DeviceType\":0,\"RobotType\":4,\"DeviceName\":\"Mower\"}]}");
                    return await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestId\":1,\"Name\":\"Drive\"," +
                        "\"TestVisibility\":{\"PlatformId\":4}," +
                        "\"TestCommands\":[{\"CommandId\":20,\"TestDeviceId\":3,\"TestDevice\":{\"TestDeviceId\":3},\"CommandParameters\":\"[7,9]\",\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"," +
                        "\"Bit\":{\"Bitid\":3,\"Bitnumber\":42,\"TestName\":\"Motors BIT\",\"RobotConfiguration\":\"[1,2]\",\"Gsmtype\":1}}," +
                        "{\"CommandId\":10,\"TestDeviceId\":3,\"TestDevice\":{\"TestDeviceId\":3},\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"}]}]}");
                });

                Assert.True(WEBAPIBalanceFunctions.DataStoreInitTests());
                // Waiting here makes sure both answers were served before the next pass queues new
                // ones.
                answered.Wait();
            }

            // Two passes over the same data leave one device and one test, so a reload replaces
            // the lists instead of adding to them.
            var device = Assert.Single(DataStore.TestDeviceList);
            Assert.Equal(DeviceType.Robot, device.DeviceType);
            var test = Assert.Single(DataStore.TestList);
            Assert.Equal(RobotType.RK, test.RobotType);
            // Current_command is command 10, even though command 20 comes first in the JSON.
            Assert.Equal(10, test.Current_command.CommandId);
            var command = test.TestCommands.Single(c => c.CommandId == 20);
            // Same checks that the command points at the device object held in DataStore, not a
            // separate copy built from its JSON.
            Assert.Same(device, command.TestDevice);
            // CmdParamsDic is keyed by position in the parameter array, so index 1 of [7,9] gives
            // 9.
            Assert.Equal(9, command.CmdParamsDic[1]);
            // A BIT step sends the copy of its BIT.
            var bit = new Infra.Testing.BIT(command.Bit);
            Assert.Equal(42, bit.Bitnumber);
            Assert.Equal("Motors BIT", bit.TestName);
            // Gsmtype 1 in the JSON comes out as GSMType.Quectel in the copy.
            Assert.Equal(GSMType.Quectel, bit.GSMTypeEnum);
            // A BIT that no list holds copies as a fresh one.
            Assert.NotNull(new Infra.Testing.BIT(null).UserMessageList);
        }

        [Fact]
        public void Software_versions_are_loaded_from_the_server_with_their_names_paths_and_versions()
        {
            ProgramSettings.RunInProgram(LoadSoftwareVersions);
        }

        static void LoadSoftwareVersions()
        {
            BootStrapTests.StartProgram();
            var rest = WebAPIAccessTests.Server;
            // A refused request gives false, so the balance scheduler keeps retrying.
            var refused = rest.Answer(500, "{}");
            Assert.False(WEBAPIBalanceFunctions.DataStoreInitTests());
            refused.Wait();
            refused = rest.Answer(500, "{}");
            Assert.False(WEBAPIBalanceFunctions.DataStoreInitRobotSoftwareVersions());
            refused.Wait();

            var answered = rest.Answer(200, "{\"Success\":true,\"Data\":[{\"Name\":\"RK 3.12\",\"DownloadLink\":\"MTDSoftwareVersions/RK/RK_3_12.rks\"," +
                "\"ControllerMajorVersion\":3,\"ControllerMinorVersion\":12,\"MonitorMajorVersion\":1,\"MonitorMinorVersion\":7," +
                "\"UimajorVersion\":2,\"UiminorVersion\":9,\"ControllerBootVersion\":18,\"UibootVersion\":5}]}");
            Assert.True(WEBAPIBalanceFunctions.DataStoreInitRobotSoftwareVersions());

            // Result is the path and query the request used, so this checks both the endpoint and
            // the client type sent.
            Assert.Equal("/api/DataBase/GetLatestProductsVersions?clientType=Robotests", answered.Result);
            var version = Assert.Single(DataStore.SoftwareVersions);
            Assert.Equal("RK 3.12", version.SoftwareVersionName);
            Assert.Equal("MTDSoftwareVersions/RK/RK_3_12.rks", version.SoftwareVersionPath);
            // The six values are controller major and minor, monitor minor, UI minor, controller
            // boot and UI boot: 3, 12, 7, 9, 18, 5 from the JSON. Monitor major 1 and UI major 2
            // are not among them.
            Assert.Equal(new[] { 3, 12, 7, 9, 18, 5 }, new[] { version.SoftwareVersionRelease, version.SoftwareVersionTest,
                version.MonitorVersion, version.UIVersion, version.ControllerBootloaderVersion, version.UIBootloaderVersion });
        }

        [Fact]
        public void Upload_scheduler_hands_back_the_servers_id_and_keeps_a_record_the_server_refused()
        {
            ProgramSettings.RunInProgram(UploadStoredResults);
        }

        static void UploadStoredResults()
        {
            BootStrapTests.StartProgram();
            var rest = WebAPIAccessTests.Server;
            // The program's local document database; the results the scheduler uploads are kept in
            // its TestResults collection.
            var store = DatabaseAccessors.DocumentDataBaseAPI;
            List<ClientTestResult> Stored() => store.LoadDocuments<ClientTestResult>("TestResults");
            // One run of the scheduler that Manager.Insert_client_test_result starts and then asks
            // for ClientTestResultID; its closing Stop needs WPF's dispatcher, which Mono lacks.
            Dictionary<string, object> Run(string answer)
            {
                // Each run stores one passed result first, so the scheduler has a record to send.
                store.InsertDocument("TestResults", new ClientTestResult { Result = "Passed", TestID = 1, ClientTestResultDetailsList = new List<ClientTestResultDetail>() });
                var answered = rest.Answer(200, answer);
                var scheduler = new WebAPIUploadTestResultScheduler();
                // TimerHandler is private, so it is found by reflection and called with a null
                // sender and null arguments.
                var run = typeof(WebAPIUploadTestResultScheduler).GetMethod("TimerHandler", BindingFlags.NonPublic | BindingFlags.Instance);
                // Invoke wraps the handler's exceptions in TargetInvocationException; only one
                // caused by FileNotFoundException is swallowed, and any other fails the test.
                try { run.Invoke(scheduler, new object[] { null, null }); }
                catch (TargetInvocationException e) when (e.InnerException is FileNotFoundException) { }
                // Allows five seconds for the upload request to arrive, and its path must be
                // EnterTestResults.
                Assert.True(answered.Wait(5000));
                Assert.Equal("/api/DataBase/EnterTestResults", answered.Result);
                return scheduler.GetParameters();
            }
            // Clears the collection first, so results left by earlier runs in the shared domain
            // are not uploaded as well.
            store.DeleteCollection("TestResults");

            // A successful answer's Data becomes ClientTestResultID, and the stored result is
            // removed once it is sent.
            Assert.Equal(42, Run("{\"Success\":true,\"Data\":42}")["ClientTestResultID"]);
            Assert.Empty(Stored());

            // A refused answer gives ID 0 and leaves the result stored, so a later run can send it
            // again.
            Assert.Equal(0, Run("{\"Success\":false,\"Message\":\"Unknown test\"}")["ClientTestResultID"]);
            Assert.Single(Stored());
            store.DeleteCollection("TestResults");

            // A wait that runs out while the scheduler runs leaves the next wait waiting too.
            var running = new WebAPIUploadTestResultScheduler();
            ((System.Threading.AutoResetEvent)typeof(SchedulerBase).GetProperty("FinishedAutoResetEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(running)).Reset();
            // Each wait gets 10 ms and no cancellation, so false can only mean the timeout ran
            // out.
            Assert.False(running.WaitForFinish(10, System.Threading.CancellationToken.None));
            Assert.False(running.WaitForFinish(10, System.Threading.CancellationToken.None));
        }

        [Fact]
        public void Application_loaded_statistic_goes_to_the_database_as_Application_loaded()
        {
            ProgramSettings.RunInProgram(UploadApplicationLoaded);
        }

        static void UploadApplicationLoaded()
        {
            BootStrapTests.StartProgram();
            // AppStatisticsHelper keeps its database in a private static field; the test swaps in
            // a RecordingDatabase and puts the kept value back in finally, so the shared domain is
            // left as it was found.
            var database = typeof(AppStatisticsHelper).GetField("_dataBaseAPI", BindingFlags.NonPublic | BindingFlags.Static);
            var statistics = new RecordingDatabase();
            var kept = database.GetValue(null);
            database.SetValue(null, statistics);
            try
            {
                Assert.True(AppStatisticsHelper.UploadStatistics(new ApplicationLoadedDetail()));
            }
            finally
            {
                database.SetValue(null, kept);
            }

            Assert.Equal("usp_InsertAppicationLoadedStatistic", statistics.Procedure);
            // Parameters holds a DataTable under TVP_AppStatistics, and its first row carries
            // ProcessID as the enum's number in string form.
            var row = ((DataTable)statistics.Parameters["TVP_AppStatistics"]).Rows[0];
            Assert.Equal(((int)ProcessType.Application_loaded).ToString(), row["ProcessID"]);
        }

        [Fact]
        public void An_online_balance_that_finds_a_changed_central_table_keeps_each_row_once()
        {
            ProgramSettings.RunInProgram(BalanceRobotModelsTwice);
        }

        static void BalanceRobotModelsTwice()
        {
            BootStrapTests.StartProgram();
            // The CommonDataBaseAPI property is read and set by reflection, and the kept value is
            // put back in finally.
            var accessor = typeof(DatabaseAccessors).GetProperty(nameof(DatabaseAccessors.CommonDataBaseAPI));
            var kept = accessor.GetValue(null);
            // The central table has one row: RobotModelID 1, Name A.
            var central = new RecordingDatabase { Table = new DataTable() };
            central.Table.Columns.Add("RobotModelID", typeof(long));
            central.Table.Columns.Add("Name", typeof(string));
            central.Table.Rows.Add(1L, "A");
            accessor.SetValue(null, central);
            // IsOnline is static; it is set for the balance and set back to false in finally, so
            // later tests in the shared domain find it off.
            DatabaseBalanceFunctions.IsOnline = true;
            try
            {
                // The central hash is new on every pass, so the second pass reloads over its
                // local copy.
                DatabaseBalanceFunctions.BalanceRobotModelsData();
                DatabaseBalanceFunctions.BalanceRobotModelsData();
            }
            finally
            {
                DatabaseBalanceFunctions.IsOnline = false;
                accessor.SetValue(null, kept);
            }

            // One model named A after two balances shows the reload replaced the local rows
            // instead of adding a second copy.
            Assert.Equal("A", Assert.Single(DataStore.RobotModels).Name);
        }

        [Fact]
        public void A_data_history_row_without_serial_number_and_date_maps_to_empty_values()
        {
            var table = new DataTable();
            table.Columns.Add("Email Receive Date", typeof(DateTime));
            table.Columns.Add("Robot Serial Number", typeof(string));
            // Both cells are DBNull, to check that nulls map to empty values without throwing.
            var row = table.Rows.Add(DBNull.Value, DBNull.Value);

            var info = new MappingAttribute("ActionContainer").FillAccordingProperties(typeof(RtSimpleAttribute), row);

            Assert.Null(info.Robot.Serial_number);
            // The null date comes out as default(DateTime) and the null serial number as null.
            Assert.Equal(default(DateTime), info.General.Email_recived_date_time);

            // An automatic start from the lawn is told apart from one from the base.
            var modes = new DataTable();
            modes.Columns.Add("Automatic");
            modes.Columns.Add("From Base");
            // Automatic True with From Base False gives Auto_from_lawn.
            Assert.Equal(GlobalVariables.RobotOperationStartMode.Auto_from_lawn, new RtOperationStartModeAttribute("Automatic", "From Base").ExtractValue(modes.Rows.Add("True", "False")));

            // An operation's side and backward bumper events keep their own counts.
            var operation = new Server.Data_History.OperationInfo();
            operation.Bumper.Side_Events = 2;
            operation.Bumper.Events_in_Backwards = 5;
            // OperationDataAnalyzing returns a task; Result blocks until its list is ready, and
            // the single entry holds the bumper data.
            var bumper = Server.Workflows.DataHistory.DataHistoryWorkflow.OperationDataAnalyzing(System.Threading.CancellationToken.None, new List<Server.Data_History.OperationInfo> { operation }).Result.Single().OperationData.BumperSystem;
            // 2 and 5 were set on different fields, so getting each back in its own count shows
            // they are not swapped or merged.
            Assert.Equal(new[] { 2, 5 }, new[] { bumper.SideEventsCount, bumper.BackwardEventsCount });
        }

        /// <summary>
        /// A central database as its stored procedures and the balance see it: keeps the last
        /// call, gives back one value per output parameter, and hands out its one table under a
        /// new hash each time.
        /// </summary>
        class RecordingDatabase : IDataBaseAPI
        {
            /// <summary>
            /// Procedure and Parameters keep the arguments of the last RunStoredProcedure call for
            /// the asserts.
            /// </summary>
            public string Procedure;
            public Dictionary<string, object> Parameters;
            public DataTable Table;

            public Dictionary<string, object> RunStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs)
            {
                Procedure = procedure_name;
                Parameters = parameters;
                // Each output name asked for maps to 1; for example, outputs ["ID"] gives { ID: 1
                // }.
                return outputs.ToDictionary(o => o, o => (object)1);
            }
            /// <summary>
            /// Members the tests do not reach throw NotSupportedException, so an unexpected call
            /// fails the test.
            /// </summary>
            public string GetDatabaseName() => throw new NotSupportedException();
            public DataTable GetAllColumnNames(string tableName) => throw new NotSupportedException();
            public int GetCurrentIdentity(string tableName) => throw new NotSupportedException();
            public string GetIdentityColumnName(string tableName) => throw new NotSupportedException();
            /// <summary>
            /// Returns the same table whatever table name is asked for.
            /// </summary>
            public DataTable GetTable(string tableName, List<string> sortByColumnsName = null) => Table;
            public bool RunQuery(string queryString) => throw new NotSupportedException();
            public DataTable SendQuery(string queryString, int timeout = 240, Dictionary<string, object> parameters = null) => throw new NotSupportedException();
            public void UpdateCellValue(string tableName, string columnName, string cellValue, List<string> columnIdName, List<string> rowId) => throw new NotSupportedException();
            public bool IsConnected() => true;
            public int AddRow(string table_name, string[] columns, string[] values, bool convert_empty_to_null = true, bool avoid_duplicates = false, List<int> Keys_columns_ids = null) => throw new NotSupportedException();
            public int UpdateRow(string table_name, string[] columns_names, string[] cells_values, List<string> columns_key_names = null, List<string> cells_key_values = null) => throw new NotSupportedException();
            public Dictionary<string, object> RunMarsStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs) => throw new NotSupportedException();
            /// <summary>
            /// A new GUID on each call makes every balance see the central table as changed.
            /// </summary>
            public string GetHashFromTable(string tableName, string columnName = null) => Guid.NewGuid().ToString();
        }
    }
}
