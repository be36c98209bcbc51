/*
 * Maps one row of the test command parameters table onto a plain object: the row constructor
 * copies each column into a property, skipping database nulls so those properties keep their C#
 * defaults. The column name constants are public, so the same names serve both the lookups here
 * and any other code that works with this table. The first fourteen columns are read without
 * checking that they exist, so a row lacking any of them makes the constructor throw, while
 * InputMask, MaxRetry and BlackList are optional. Every typed read is an unboxing cast, so each
 * column's SQL type must match its cast exactly.
 */
using Infra.Testing;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace Infra.DatabaseObjects
{
    // Fetch one command param's data from SQL sever into this class.
    public class TestCommandParamBase
    {
        /// <summary>
        /// Column names as they appear in the parameters table; the constructor indexes the DataRow
        /// by these exact strings, so a renamed column must be renamed here too.
        /// </summary>
        public const string
            // SQL server Table column
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_COMMAND_PARAM_ID = "TestCommandParamsID",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_ID = "TestID",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_COMMAND_ID = "CommandID",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_LOOP_ID = "LoopID",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_INDEX = "ParamIndex",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_NAME = "ParamName",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MIN_EXPECTED_VALUE = "MinExpectedValue",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_EXPECTED_VALUE = "MaxExpectedValue",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_ANALIZE_FUNCTION = "AnalizeFunction",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIME = "SamplingTime",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_NUMBER = "SamplingNumber",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_DELAY = "SamplingDelay",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIMEOUT = "SamplingTimeout",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_REQUIRED_VALUE_MIN = "RequiredValueMin",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_REQUIRED_VALUE_MAX = "RequiredValueMax",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_EXPECTED_VALUES = "ExpectedValues",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_INPUT_MASK = "InputMask",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_RETRY = "MaxRetry",
            SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_BLACK_LIST = "BlackList";

        public int TestCommandParamID { get; set; }
        public int TestID { get; set; }
        public int CommandID { get; set; }
        public int _loopID { get; set; }
        public int ParamIndex { get; set; }

        /// <summary>
        /// The Display attributes give a label and an ordering to anything that reads
        /// DataAnnotations metadata; MinValue and MaxValue are nullable so a database null stays
        /// distinct from zero.
        /// </summary>
        [Display(Name = "Min Value", Order = 2)]
        public double? MinValue { get; set; }

        [Display(Name = "Max Value", Order = 3)]
        public double? MaxValue { get; set; }

        [Display(Name = "Name", Order = 0)]
        public string ParamName { get; set; }
        public ResultAnalizeFunction AnalizeFunction { get; set; }
        public int SamplingTime { get; set; }
        public int SamplingNumber { get; set; }

        [Display(Name = "Delay [mS]", Order = 0)]
        public int SamplingDelay { get; set; }
        /// <summary>
        /// Stays null when the SamplingTimeout column is null or 0, so these two cases look the
        /// same to anything reading this field.
        /// </summary>
        public int? _samplingTimeout = null;

        /// <summary>
        /// Set only by the row constructor; an empty string in the column is treated like a null
        /// and leaves this property null.
        /// </summary>
        public string ExpectedValues { get; private set; }

        public string InputMask { get; set; }

        /// <summary>
        /// Hidden from property grids and similar editors that honour the Browsable attribute.
        /// </summary>
        [Browsable(false)]
        public int MaxRetry { get; set; }

        /// <summary>
        /// Raw BlackList column text, kept unparsed and visible only to this class and derived
        /// classes.
        /// </summary>
        protected string BlackListString;


        /// <summary>
        /// Leaves every property at its default, for building instances without a database row.
        /// </summary>
        public TestCommandParamBase()
        {
            
        }

        /// <summary>
        /// Expects a row whose table has at least the fourteen unguarded columns; a missing one
        /// makes the DataRow indexer throw ArgumentException, and a value of the wrong boxed type
        /// throws InvalidCastException.
        /// </summary>
        public TestCommandParamBase(DataRow dataRow)
        {
            try
            {
                // This column must hold a 64-bit value: it is unboxed as Int64 and only then
                // narrowed to int, so an int-typed column would throw here.
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_COMMAND_PARAM_ID] != DBNull.Value)
                    TestCommandParamID = (int)((Int64)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_COMMAND_PARAM_ID]);
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_ID] != DBNull.Value)
                    TestID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_TEST_ID];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_COMMAND_ID] != DBNull.Value)
                    CommandID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_COMMAND_ID];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_LOOP_ID] != DBNull.Value)
                    _loopID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_LOOP_ID];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_INDEX] != DBNull.Value)
                    ParamIndex = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_INDEX];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_NAME] != DBNull.Value)
                    ParamName = dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_RESULT_NAME].ToString();
                // The value is unboxed as int before widening to double, so the expected-value
                // columns must be integer columns; a stored 5 becomes 5.0.
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MIN_EXPECTED_VALUE] != DBNull.Value)
                    MinValue = (double)(int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MIN_EXPECTED_VALUE];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_EXPECTED_VALUE] != DBNull.Value)
                    MaxValue = (double)(int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_EXPECTED_VALUE];
                // The boxed value must match the underlying type of ResultAnalizeFunction, or this
                // unboxing cast throws.
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_ANALIZE_FUNCTION] != DBNull.Value)
                    AnalizeFunction = (ResultAnalizeFunction)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_ANALIZE_FUNCTION];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIME] != DBNull.Value)
                    SamplingTime = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIME];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_NUMBER] != DBNull.Value)
                    SamplingNumber = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_NUMBER];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_DELAY] != DBNull.Value)
                    SamplingDelay = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_DELAY];
                // A timeout of 0 counts as not set; the column is unboxed twice, once for the test
                // and once for the assignment.
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIMEOUT] != DBNull.Value && (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIMEOUT] != 0)
                    _samplingTimeout = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_SAMPLING_TIMEOUT];
                if (dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_EXPECTED_VALUES] != DBNull.Value && dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_EXPECTED_VALUES].ToString() != string.Empty)
                    ExpectedValues = dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_EXPECTED_VALUES].ToString(); // as table of expected values
                // The last three columns are optional: Columns.Contains guards them, so rows from
                // tables without them still load.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_INPUT_MASK) && dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_INPUT_MASK] != DBNull.Value)
                    InputMask = dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_INPUT_MASK].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_RETRY) && dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_RETRY] != DBNull.Value)
                    MaxRetry = (int)dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_MAX_RETRY];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_BLACK_LIST) && dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_BLACK_LIST] != DBNull.Value)
                    BlackListString = dataRow[SQL_SERVER_TEST_COMMANDS_PARAMS_TABLE_COLUMN_BLACK_LIST].ToString();
            }

            catch (Exception exc)
            {
                // Any failure above is passed on to the caller, so no partly built object is
                // returned.
                throw exc;
            }
        }
    }
}
