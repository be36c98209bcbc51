/*
 * Turns one BIT command outcome into a flat record and then into a DataRow. The constructor reads
 * the command's Bit_results, its timing and the test's robot type and loop, and stores the
 * parameter and error collections as compact JSON text. InitNewTable builds the matching column
 * schema, and GetRow fills a new row of that schema from the properties. A caller builds the table
 * once, calls GetRow for each result, and adds the returned rows to the table itself.
 */
using Newtonsoft.Json;
using System;
using System.Data;

namespace Infra.Testing.TestResult
{
    /// <summary>
    /// One built-in self-test result, turned into a row of the table built by InitNewTable.
    /// </summary>
    public class BITTestResult
    {
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_TEST_RESULT_ID = "BITTestResultID";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_ID = "BITID";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_ID = "TestID";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_COMMAND_ID = "TestCommandID";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_NUMBER = "BITNumber";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_PASS = "Pass";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_NUMBER = "ErrorNumber";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_INPUT_PARAMETERS = "InputParameters";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_OUTPUT_PARAMETERS = "OutputParameters";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_MESSAGES = "ErrorMessages";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_LOOP_ID = "LoopID";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_END_TIME = "BITEndTime";
        private const string SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_DURATION = "Duration";

        public long BITID { get; set; }

        public int RobotType { get; set; }

        public int BITNumber { get; set; }
        /// <summary>
        /// ClientTestResultDetailsID and ClientID have no column in InitNewTable and are not
        /// written by GetRow.
        /// </summary>
        public long ClientTestResultDetailsID { get; set; }

        public int TestID { get; set; }

        public long TestCommandID { get; set; }

        /// <summary>
        /// Pass is a plain bool, so GetRow always writes true or false to its column, never DBNull.
        /// </summary>
        public bool Pass { get; set; }

        public int? ErrorNumber { get; set; }

        /// <summary>
        /// These three hold the JSON text produced by the constructor; with the parameterless
        /// constructor they stay null until set.
        /// </summary>
        public string InputParameters { get; set; }
        public string OutputParameters { get; set; }

        public string ErrorMessages { get; set; }

        public int? LoopID { get; set; }
        public short ClientID { get; set; }
        public DateTime? BITEndTime { get; set; }
        /// <summary>
        /// Duration is a TimeSpan to match the TimeSpan column InitNewTable adds, not a number of
        /// seconds or milliseconds.
        /// </summary>
        public TimeSpan? Duration { get; set; }

        /// <summary>
        /// Holds only the row from the latest GetRow call; each call replaces it.
        /// </summary>
        private DataRow _row;

        /// <summary>
        /// Column names and types must match those GetRow writes; the ID constant has no column
        /// added here.
        /// </summary>
        public static DataTable InitNewTable()
        {
            // Columns are added with DataTable defaults, so each one allows DBNull, which GetRow
            // relies on when writing nullable values.
            DataTable dataTable = new DataTable();

            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_ID, typeof(long));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_ID, typeof(int));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_COMMAND_ID, typeof(long));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE, typeof(int));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_NUMBER, typeof(int));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_PASS, typeof(bool));
            // The column type is plain int; a missing error number is carried as DBNull, not by
            // the column type.
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_NUMBER, typeof(int));

            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_INPUT_PARAMETERS, typeof(string));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_OUTPUT_PARAMETERS, typeof(string));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_MESSAGES, typeof(string));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_LOOP_ID, typeof(int));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_END_TIME, typeof(DateTime));
            dataTable.Columns.Add(SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_DURATION, typeof(TimeSpan));

            return dataTable;
        }

        /// <summary>
        /// Serializer settings used for the parameter and error JSON columns; dictionaries are
        /// written through DictionaryAsArrayResolver.
        /// </summary>
        private JsonSerializerSettings settings = new JsonSerializerSettings { Formatting = Formatting.None, ContractResolver = new DictionaryAsArrayResolver() };
       
        /// <summary>
        /// Leaves every property at its default: numbers zero, Pass false, and strings and
        /// nullables null.
        /// </summary>
        public BITTestResult()
        {
        }

        /// <summary>
        /// Reads most values from command.Bit_results, so that must be non-null; only RobotType and
        /// LoopID come from the test.
        /// </summary>
        public BITTestResult(Test test, TestCommand command)
        {
            BITID = command.Bit_results.Bitid;
            TestID = command.TestId;
            TestCommandID = command.TestCommandId;
            // Stores the hash code of RobotType as the int column value.
            RobotType = test.RobotType.GetHashCode();
            BITNumber = command.Bit_results.Bitnumber;
            Pass = command.Bit_results.TestPassed;
            // Cast to int, so ErrorNumber is always set from this constructor even though it is
            // nullable.
            ErrorNumber = (int)command.Bit_results.RecivedErrorID;
            // A null list still serializes, to the four-character text null, so the column
            // receives that string rather than DBNull.
            InputParameters = JsonConvert.SerializeObject(command.Bit_results.InputParametersList, settings);
            OutputParameters = JsonConvert.SerializeObject(command.Bit_results.OutputParametersList, settings);
            ErrorMessages = JsonConvert.SerializeObject(command.Bit_results.RecivedErrors, settings);
            LoopID = test.LoopID;
            // End time and duration come from the command itself, not from Bit_results.
            BITEndTime = command.CommandEndTime;
            Duration = command.Duration;
        }

        /// <summary>
        /// The row is created from the given table but not added to it; the caller must add it.
        /// </summary>
        public DataRow GetRow(DataTable table)
        {
            // NewRow gives a detached row with the table's schema, so indexing by these names
            // throws if the table lacks any of them, as with a table not built by InitNewTable.
            _row = table.NewRow();
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_ID] = BITID;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_ID] = TestID;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_TEST_COMMAND_ID] = TestCommandID;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ROBOT_TYPE] = RobotType;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_NUMBER] = BITNumber;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_PASS] = Pass;
            // A null nullable here, as with LoopID, end time and duration, is stored as DBNull.
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_NUMBER] = (object)ErrorNumber ?? DBNull.Value;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_INPUT_PARAMETERS] = InputParameters;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_OUTPUT_PARAMETERS] = OutputParameters;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_ERROR_MESSAGES] = ErrorMessages;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_LOOP_ID] = (object)LoopID ?? DBNull.Value;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_BIT_END_TIME] = (object)BITEndTime ?? DBNull.Value;
            _row[SQL_SERVER_BIT_TEST_RESULT_TABLE_COLUMN_DURATION] = (object)Duration ?? DBNull.Value;
            // Returns the same object that is kept in _row.
            return _row;
        }
    }
}
