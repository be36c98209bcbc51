/*
 * Turns one finished Test into a flat result record, and then into ADO.NET DataTables ready for
 * saving. The Test constructor copies run, robot, client and workstation values into properties.
 * It also expands the performed commands into ClientTestResultDetail entries, one per command
 * parameter. GetTestResultTable builds the schema with InitNewTable and adds the single row made
 * by GetRow. GetResultDetailsTable and GetBITTestResult do the same over the detail list, using
 * the schemas and row builders of ClientTestResultDetail and BITTestResult. ResultDate is held as
 * text and parsed back when the row is built, so it must stay in RESULT_DATE_FORMAT between those
 * two steps.
 */
using Infra.GlobalVariables;
using Infra.Information;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Infra.Testing.TestResult
{
    /// <summary>
    /// Defining a test result with all results. Providing utility methods to perform actions such as converting to data tables.
    /// </summary>
    public class ClientTestResult
    {
        // Sql table column names
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_ID = "ClientID";
        /// <summary>
        /// Each column constant is used twice: InitNewTable uses it to declare the column and
        /// GetRow uses it to index the row. Renaming a constant therefore changes the schema and
        /// the row assignment together. Changing the string value changes the column name the table
        /// exposes.
        /// </summary>
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PROJECT_ID = "ProjectID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_ID = "TestID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT_DATE = "ResultDate";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT = "Result";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_VERSION = "ClientVersion";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_STATION_NAME = "StationName";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CONNECTION_TYPE = "ConnectionType";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_AMBIENT_TEMPERATURE = "AmbientTemperature";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BATTERY_VOLTAGE = "BatteryVoltage";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_MODEL_ID = "RobotModelID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_BRAND_ID = "RobotBrandID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_CONFIGURATION = "RobotConfiguration";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_SERIAL_NUMBER = "RobotSerialNumber";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MAINBOARD_SERIAL = "MainboardSerial";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PRD = "PRD";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_REGION = "GSMRegion";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_RELEASE = "SoftwareVersionRelease";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_TEST = "SoftwareVersionTest";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_RELEASE = "MonitorSoftwareVersionRelease";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_TEST = "MonitorSoftwareVersionTest";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SOFTWARE_VERSION = "UISoftwareVersion";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BLE_SOFTWARE_VERSION = "BLESoftwareVersion";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_LOOP = "TestLoop";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_CYCLE = "TestCycle";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_RUN_TIME = "TestRunTime";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_VERSION = "TestVersion";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_COMMAND_ID = "FailCommandID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_REASON = "FailReason";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_DOCKING_STATION_SERIAL_NUMBER = "DockingStationSerialNumber";
        /// <summary>
        /// The constant's name has mixed casing, unlike its neighbours, but it is used the same way
        /// as the others.
        /// </summary>
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_Failed_Test_Command_ID = "FailedTestCommandID";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAILED_COMMAND_NAME = "FailedCommandName";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_SERIAL_NUMBER = "GSMSerialNumber";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SERIAL_NUMBER = "UISerialNumber";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FRONT_BOARD_SERIAL_NUMBER = "FrontboardSerialNumber";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_COBOT_ENABLED = "CobotEnabled";
        private const string SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_START_TIME = "TestStartTime";

        // Date format used for the result date
        private const string RESULT_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss:fff";

        /// <summary>
        /// Overwritten by each GetRow call, so it only refers to the row most recently built, for
        /// whichever table was passed in.
        /// </summary>
        private DataRow _row;

        /// <summary>
        /// The parameterless constructor assigns a new Guid, and the Test constructor chains to it
        /// through this(), so each instance gets a fresh Id. No column in InitNewTable carries it.
        /// </summary>
        public Guid Id { get; set; }
        public int ClientID { get; set; }
        public int? ProjectID { get; set; }
        public byte RobotType { get; set; }
        public int TestID { get; set; }
        /// <summary>
        /// Kept as text in RESULT_DATE_FORMAT rather than as a DateTime. GetRow turns it back with
        /// ParseExact, so a null value or text in any other layout makes GetRow throw instead of
        /// producing a row.
        /// </summary>
        public string ResultDate { get; set; }
        public string Result { get; set; }
        public string ClientVersion { get; set; }
        public string StationName { get; set; }
        public byte ConnectionType { get; set; }
        public byte AmbientTemperature { get; set; }
        public short BatteryVoltage { get; set; }
        public short RobotModelID { get; set; }
        public byte RobotBrandID { get; set; }
        public byte RobotConfiguration { get; set; }
        public string RobotSerialNumber { get; set; }
        public string MainboardSerial { get; set; }
        public string PRD { get; set; }
        public string GSMRegion { get; set; }
        public int SoftwareVersionRelease { get; set; }
        public short SoftwareVersionTest { get; set; }
        public short MonitorSoftwareVersionRelease { get; set; }
        public short MonitorSoftwareVersionTest { get; set; }
        public short UISoftwareVersion { get; set; }
        public short BLESoftwareVersion { get; set; }
        public int? TestLoop { get; set; }
        public int? TestCycle { get; set; }
        public TimeSpan? TestRunTime { get; set; }
        public int? TestVersion { get; set; }
        public int? FailCommandID { get; set; }
        public string FailReason { get; set; }
        public string DockingStationSerialNumber { get; set; }
        public int? FailedTestCommandID { get; set; }
        public string FailedCommandName { get; set; }
        public string GSMSerialNumber { get; set; }
        public string UISerialNumber { get; set; }
        public string FrontboardSerialNumber { get; set; }
        public bool? CobotEnabled { get; set; }
        public DateTime? TestStartTime { get; set; }
        /// <summary>
        /// Filled only by the Test constructor; after the parameterless constructor it is null.
        /// GetResultDetailsTable and GetBITTestResult both enumerate it, so it must be assigned
        /// before either is called.
        /// </summary>
        public List<ClientTestResultDetail> ClientTestResultDetailsList { get; set; }

        /// <summary>
        /// Creating an empty table with the columns of the test result table.
        /// </summary>
        private DataTable InitNewTable()
        {
            // The order of these Add calls sets only the column order of the table. GetRow assigns
            // by column name, so the two lists need not be in the same order; RobotType, for
            // example, sits after BatteryVoltage here. The type given to each column is what
            // GetRow's values are stored as.
            DataTable table = new DataTable();
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_ID, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PROJECT_ID, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_ID, typeof(int));
            // The column is DateTime while the ResultDate property is a string, which is why
            // GetRow parses the text before storing it.
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT_DATE, typeof(DateTime));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_VERSION, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_STATION_NAME, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CONNECTION_TYPE, typeof(byte));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_AMBIENT_TEMPERATURE, typeof(byte));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BATTERY_VOLTAGE, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE, typeof(byte));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_MODEL_ID, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_BRAND_ID, typeof(byte));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_CONFIGURATION, typeof(byte));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_SERIAL_NUMBER, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MAINBOARD_SERIAL, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PRD, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_REGION, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_RELEASE, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_TEST, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_RELEASE, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_TEST, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SOFTWARE_VERSION, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BLE_SOFTWARE_VERSION, typeof(short));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_LOOP, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_CYCLE, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_RUN_TIME, typeof(TimeSpan));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_VERSION, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_COMMAND_ID, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_REASON, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_DOCKING_STATION_SERIAL_NUMBER, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_Failed_Test_Command_ID, typeof(int));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAILED_COMMAND_NAME, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_SERIAL_NUMBER, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SERIAL_NUMBER, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FRONT_BOARD_SERIAL_NUMBER, typeof(string));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_COBOT_ENABLED, typeof(bool));
            table.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_START_TIME, typeof(DateTime));
            return table;
        }

        /// <summary>
        /// Creating a test result out of a finished test.
        /// </summary>
        public ClientTestResult(Test test) : this()
        {
            // The stored ID is whatever GetHashCode returns for ClientData.Client, so its value
            // depends on that type's hash implementation. ProjectID below is derived the same way
            // from ClientData.Project.
            ClientID = ClientData.Client.GetHashCode();
            TestID = test.TestId;
            ProjectID = ClientData.Project.GetHashCode();
            // Both this formatting and the ParseExact in GetRow use the invariant culture. In a
            // custom format string ':' is the culture's time separator, so fixing the culture
            // keeps the separators, including the one before the milliseconds, identical on both
            // sides. The millisecond part means the round trip loses nothing below a second.
            ResultDate = test.TestEndTime.ToString(RESULT_DATE_FORMAT, CultureInfo.InvariantCulture);
            Result = test.Test_state.ToString();
            ClientVersion = ClientData.Version.ToString();
            StationName = MachineInfo.WorkStation.WorkStationName;

            // Takes the first device whose type is Robot. When there is none, the connection type
            // is stored as 0; otherwise the hash code of the robot's ConnectionType is narrowed to
            // a byte.
            TestDevice robotDevice = test.DeviceList.ToList().Find(device => device.TestDeviceType == DeviceType.Robot);
            ConnectionType = robotDevice == null ? (byte)0 : (byte)robotDevice.ConnectionType.GetHashCode();

            // Readings of zero or below are stored as 0. Positive readings are narrowed to a byte
            // by the cast, so for example 25 is stored as 25.
            AmbientTemperature = test.RobotInfo.Ambient_temperature > 0 ? (byte)test.RobotInfo.Ambient_temperature : (byte)0;
            // Unlike the temperature above, the voltage is not clamped, so a negative value is
            // kept as it is after the cast to short.
            BatteryVoltage = (short)test.RobotInfo.Battery_voltage;
            RobotType = (byte)test.RobotInfo.RobotType.GetHashCode();
            RobotModelID = (short)test.RobotInfo.ModelID;
            RobotBrandID = (byte)test.RobotInfo.BrandID;
            RobotConfiguration = (byte)test.RobotInfo.Robot_configuration;
            RobotSerialNumber = test.RobotInfo.RobotSerialNumber;
            MainboardSerial = test.RobotInfo.MainboardSerialNumber;
            PRD = test.RobotInfo.PRD;
            // RobotInfo and its GSMInfo are dereferenced directly, so both must be present on the
            // test or construction fails with a NullReferenceException.
            GSMRegion = test.RobotInfo.GSMInfo.Region;
            SoftwareVersionRelease = test.RobotInfo.Software_release_id;
            SoftwareVersionTest = (short)test.RobotInfo.Software_test_id;
            MonitorSoftwareVersionRelease = (short)test.RobotInfo.Monitor_release_id;
            MonitorSoftwareVersionTest = (short)test.RobotInfo.Monitor_test_id;
            UISoftwareVersion = (short)test.RobotInfo.UI_software_id;
            BLESoftwareVersion = (short)test.RobotInfo.BLE_software_id;
            TestLoop = test.LoopID;
            TestRunTime = test.Test_run_time;
            TestVersion = test.Version;
            // FailCommand is read here and again further down without a null check, so the test
            // must carry a FailCommand object even when nothing failed.
            FailCommandID = test.FailCommand.CommandId;

            // Each reason is followed by a newline, and Trim then drops the trailing newline. For
            // reasons "A" and "B" this gives "A", then a newline, then "B". An empty reason list
            // gives an empty string. Trim also strips whitespace at the outer ends of the first
            // and last reasons.
            string failReasons = "";
            foreach (string reason in test.TestFailReasons)
            {
                failReasons = failReasons + reason + Environment.NewLine;
            }
            FailReason = failReasons.Trim();

            DockingStationSerialNumber = test.RobotInfo.BSSerialNumber;
            FailedTestCommandID = test.FailCommand.TestCommandId;
            FailedCommandName = test.FailCommand.CommandName;
            GSMSerialNumber = test.RobotInfo.GSMInfo.SerialNumber;
            UISerialNumber = test.RobotInfo.UISerialNumber;
            FrontboardSerialNumber = test.RobotInfo.FrontboardSerialNumber;
            // Stored as true only when the machine both has a cobot and has it enabled; in every
            // other case it is false, never null.
            CobotEnabled = MachineInfo.CobotEnabled && MachineInfo.HaveCobot;
            // TestCycle is not assigned in this constructor, so results built from a test leave it
            // null.
            TestStartTime = test.TestStartTime;

            ClientTestResultDetailsList = new List<ClientTestResultDetail>();
            // Produces one detail per pair of a performed command and one of its parameters.
            // Commands whose Command_performed is false are skipped, and a performed command with
            // no parameters adds nothing. For example, two performed commands with three and zero
            // parameters yield three details.
            foreach (TestCommand command in test.TestCommands.FindAll(comm => comm.Command_performed))
            {
                foreach (TestCommandParam param in command.TestCommandParams)
                {
                    ClientTestResultDetail detail = new ClientTestResultDetail(test, command, param);
                    ClientTestResultDetailsList.Add(detail);
                }
            }
        }

        public ClientTestResult()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Creating a row of the given table filled with this result.
        /// </summary>
        private DataRow GetRow(DataTable table)
        {
            // NewRow creates a row with the table's columns but does not add it; the caller must
            // add it. The table passed in needs every column named below, because indexing a
            // missing column name throws.
            _row = table.NewRow();
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_ID] = ClientID;
            // Nullable values other than TestCycle are boxed as they stand. A null stays a null
            // reference, and the row may reject it where DBNull is expected, so check how the table
            // treats null before relying on an unset ProjectID, TestLoop, TestRunTime, TestVersion,
            // FailCommandID, FailedTestCommandID, CobotEnabled or TestStartTime.
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PROJECT_ID] = ProjectID;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE] = RobotType;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_ID] = TestID;
            // Turns the stored text back into a DateTime with the same format and culture that the
            // Test constructor used to write it.
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT_DATE] = DateTime.ParseExact(ResultDate, RESULT_DATE_FORMAT, CultureInfo.InvariantCulture);
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_RESULT] = Result;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CLIENT_VERSION] = ClientVersion;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_STATION_NAME] = StationName;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_CONNECTION_TYPE] = ConnectionType;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_AMBIENT_TEMPERATURE] = AmbientTemperature;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BATTERY_VOLTAGE] = BatteryVoltage;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_MODEL_ID] = RobotModelID;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_BRAND_ID] = RobotBrandID;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_CONFIGURATION] = RobotConfiguration;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_ROBOT_SERIAL_NUMBER] = RobotSerialNumber;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MAINBOARD_SERIAL] = MainboardSerial;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_PRD] = PRD;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_REGION] = GSMRegion;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_RELEASE] = SoftwareVersionRelease;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_SOFTWARE_VERSION_TEST] = SoftwareVersionTest;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_RELEASE] = MonitorSoftwareVersionRelease;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_MONITOR_SOFTWARE_VERSION_TEST] = MonitorSoftwareVersionTest;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SOFTWARE_VERSION] = UISoftwareVersion;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_BLE_SOFTWARE_VERSION] = BLESoftwareVersion;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_LOOP] = TestLoop;
            // Casting to object makes the ?? test the boxed value. A null TestCycle becomes
            // DBNull.Value, which the row accepts as an empty cell; this is the path taken for
            // every result built by the Test constructor.
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_CYCLE] = (object)TestCycle ?? DBNull.Value;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_RUN_TIME] = TestRunTime;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_VERSION] = TestVersion;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_COMMAND_ID] = FailCommandID;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAIL_REASON] = FailReason;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_DOCKING_STATION_SERIAL_NUMBER] = DockingStationSerialNumber;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_Failed_Test_Command_ID] = FailedTestCommandID;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FAILED_COMMAND_NAME] = FailedCommandName;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_GSM_SERIAL_NUMBER] = GSMSerialNumber;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_UI_SERIAL_NUMBER] = UISerialNumber;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_FRONT_BOARD_SERIAL_NUMBER] = FrontboardSerialNumber;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_COBOT_ENABLED] = CobotEnabled;
            _row[SQL_SERVER_CLIENT_TEST_RESULT_TABLE_COLUMN_TEST_START_TIME] = TestStartTime;
            // The returned row is detached; it only becomes part of the table once it is added to
            // Rows.
            return _row;
        }

        /// <summary>
        /// Getting a table holding this test result.
        /// </summary>
        public DataTable GetTestResultTable()
        {
            // Each call builds a new table holding exactly one row. Calling it again gives an
            // independent table, and it also replaces _row.
            DataTable table = InitNewTable();
            table.Rows.Add(GetRow(table));
            return table;
        }

        /// <summary>
        /// Getting a table holding all result details. Details that can't be added are skipped.
        /// </summary>
        public DataTable GetResultDetailsTable()
        {
            // The schema comes from ClientTestResultDetail, so each detail's GetRow has to fill
            // columns defined there rather than the ones in this class.
            DataTable table = ClientTestResultDetail.InitNewTable();
            foreach (ClientTestResultDetail detail in ClientTestResultDetailsList)
            {
                // Any exception while building or adding a detail's row drops only that detail.
                // The returned table can therefore hold fewer rows than
                // ClientTestResultDetailsList, and nothing reports which details were left out.
                try
                {
                    table.Rows.Add(detail.GetRow(table));
                }
                catch (Exception)
                {
                }
            }
            return table;
        }

        /// <summary>
        /// Getting a table holding the BIT test results of all details that have one.
        /// </summary>
        public DataTable GetBITTestResult()
        {
            // Details without a BITTestResult contribute no row. Unlike the detail table, there is
            // no try/catch here, so an exception from a BIT row propagates to the caller and no
            // table is returned.
            DataTable table = BITTestResult.InitNewTable();
            foreach (ClientTestResultDetail detail in ClientTestResultDetailsList)
            {
                if (detail.BITTestResult != null)
                    table.Rows.Add(detail.BITTestResult.GetRow(table));
            }
            return table;
        }
    }
}
