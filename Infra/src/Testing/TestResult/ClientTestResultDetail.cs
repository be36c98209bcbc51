/*
 * Turns one executed test command parameter into a flat result record and writes it into a
 * DataTable row. InitNewTable builds the fifteen-column schema from the named constants. The
 * three-argument constructor copies ids, names, timing and outcome out of the test, command and
 * parameter. GetRow copies those properties into a new row of the caller's table and writes DBNull
 * for absent nullable values. When the command carries a non-zero BIT id, a BITTestResult is built
 * alongside.
 */
using System;
using System.Data;

namespace Infra.Testing.TestResult
{
  public class ClientTestResultDetail
  {
    public long ClientTestResultID { get; set; }
    public int TestID { get; set; }
    public long TestCommandID { get; set; }
    public long TestCommandParamsID { get; set; }
    public string CommandName { get; set; }
    public string ParamName { get; set; }
    public string ResultType { get; set; }
    public string Value { get; set; }
    public TimeSpan? Duration { get; set; }
    public bool? Pass { get; set; }
    public int? Retries { get; set; }
    public int? FailCount { get; set; }
    public int? LoopID { get; set; }
    public string MeasuredResultJSON { get; set; }
    public DateTime TestUTCTime { get; set; }
    public DateTime? CommandEndTime { get; set; }
    public bool? IsBIT { get; set; }

    /// <summary>
    /// Set only when the three-argument constructor finds IsBIT true; otherwise it stays null.
    /// </summary>
    public BITTestResult BITTestResult;
    DataRow _row;
    DataTable _table;

    /// <summary>
    /// Column names shared by InitNewTable and GetRow, so a column and the row key that fills it
    /// cannot drift apart when one is renamed.
    /// </summary>
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_CLIENT_TEST_RESULT_ID = "ClientTestResultID";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_ID = "TestID";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_ID = "TestCommandID";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_PARAMS_ID = "TestCommandParamsID";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_NAME = "CommandName";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PARAM_NAME = "ParamName";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RESULT_TYPE = "ResultType";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_VALUE = "Value";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_DURATION = "Duration";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PASS = "Pass";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RETRIES = "Retries";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_FAIL_COUNT = "FailCount";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_LOOP_ID = "LoopID";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_END_TIME = "CommandEndTime";
    const string SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_IS_BIT = "IsBIT";

    /// <summary>
    /// Static, so callers can build the table that GetRow's rows belong to. Column order follows
    /// the Add calls. Columns accept DBNull by default, and GetRow relies on that for absent
    /// nullable values.
    /// </summary>
    public static DataTable InitNewTable()
    {
      DataTable dt = new DataTable();
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_CLIENT_TEST_RESULT_ID, typeof(long));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_ID, typeof(long));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_ID, typeof(int));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_PARAMS_ID, typeof(long));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_NAME, typeof(string));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PARAM_NAME, typeof(string));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RESULT_TYPE, typeof(string));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_VALUE, typeof(string));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_DURATION, typeof(TimeSpan));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PASS, typeof(bool));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RETRIES, typeof(int));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_FAIL_COUNT, typeof(int));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_LOOP_ID, typeof(int));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_END_TIME, typeof(DateTime));
      dt.Columns.Add(SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_IS_BIT, typeof(bool));
      return dt;
    }

    /// <summary>
    /// Leaves every property at its default, so the nullable ones and BITTestResult stay null.
    /// </summary>
    public ClientTestResultDetail()
    {
      _table = InitNewTable();
    }

    /// <summary>
    /// Reads each value once, so later changes to test, command or param don't reach this object.
    /// Every argument is dereferenced unconditionally, so a null one throws NullReferenceException.
    /// </summary>
    public ClientTestResultDetail(Test test, TestCommand command, TestCommandParam param)
    {
      BITTestResult = null;
      _table = InitNewTable();
      TestCommandParamsID = param.TestCommandParamsId;
      TestID = command.TestId;
      TestCommandID = command.TestCommandId;
      CommandName = command.CommandName;
      ParamName = param.ParamName;
      // ResultType records the name of the value's type and Value its string form, both taken from
      // the parameter's TestResult.
      ResultType = param.TestResult.GetValueType().Name;
      Value = param.TestResult.GetValueString();
      Duration = command.Duration;
      // A result with no verdict is recorded as failed: GetPass() returning null gives Pass =
      // false, so this constructor never leaves Pass null.
      Pass = param.TestResult.GetPass().HasValue ? param.TestResult.GetPass() : false;
      Retries = param.Retry_count;
      FailCount = command.FailedCount;
      LoopID = test.LoopID;
      CommandEndTime = command.CommandEndTime;
      // True only when Bit_results exists and its Bitid is non-zero. A Bitid of 0 gives IsBIT
      // false and no BITTestResult.
      IsBIT = command.Bit_results != null && command.Bit_results.Bitid != 0;
      if (IsBIT != null && IsBIT.Value == true)
      {
        BITTestResult = new BITTestResult(test, command);
      }
    }

    /// <summary>
    /// Builds the row from the given table's schema but doesn't add it, so the caller must add it
    /// to table.Rows. The row is also kept in _row, and each call replaces the previous one.
    /// </summary>
    public DataRow GetRow(DataTable table)
    {
      _row = table.NewRow();
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_PARAMS_ID] = TestCommandParamsID;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_ID] = TestID;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_TEST_COMMAND_ID] = TestCommandID;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_NAME] = CommandName;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PARAM_NAME] = ParamName;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RESULT_TYPE] = ResultType;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_VALUE] = Value;
      // A null nullable value is stored as DBNull here.
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_DURATION] = (object)Duration ?? DBNull.Value;
      // Boxing a Nullable that has no value gives a null reference, which is what lets ?? swap in
      // DBNull. When there is a value, the boxed bool, int, TimeSpan or DateTime is stored.
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_PASS] = (object)Pass ?? DBNull.Value;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_RETRIES] = (object)Retries ?? DBNull.Value;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_FAIL_COUNT] = (object)FailCount ?? DBNull.Value;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_LOOP_ID] = (object)LoopID ?? DBNull.Value;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_COMMAND_END_TIME] = (object)CommandEndTime ?? DBNull.Value;
      _row[SQL_SERVER_CLIENT_TEST_RESULT_DETAILS_TABLE_COLUMN_IS_BIT] = IsBIT;
      return _row;
    }
  }
}
