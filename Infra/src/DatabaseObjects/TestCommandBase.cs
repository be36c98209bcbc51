/*
 * Holds one test-command record and turns a DataRow from a database query into typed members. The
 * string constants name the columns. The DataRow constructor checks each column in turn and skips
 * any column the row's table lacks or whose value is DBNull, so those members keep their defaults.
 * Most numeric columns are unboxed directly and must already carry the exact CLR type named by the
 * cast. Text columns go through ToString, and the two button columns are parsed into
 * DialogsUserButton values.
 */
using Infra.Dialog;
using Infra.Testing;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// Members mix auto-properties with public fields. Within this class the fields APIMessageType,
    /// SubAPIMessageType, _loopID and _maxCommunicationRetry are assigned only by the DataRow
    /// constructor, and callers read or write them directly like the properties.
    /// </summary>
    public class TestCommandBase
    {
        #region Sql server fields names
        /// <summary>
        /// Each constant is the exact column name the DataRow constructor looks up, so renaming one
        /// changes which column is read; it must match the query that produces the rows. LOOP_ID
        /// feeds _loopID, MAX_COMMUNICATION_RETRY feeds _maxCommunicationRetry, and
        /// PARAMETERS_STRING feeds CommandParanmeterString.
        /// </summary>
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_COMMAND_ID = "TestCommandID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_ID = "TestID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ID = "CommandID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_LOOP_ID = "LoopID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DEVICE_ID = "TestDeviceID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_FUNCTION_ID = "CommandFunctionID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_NAME = "CommandName";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_ID = "APIMessageID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_TYPE = "APIMessageType";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_SUB_API_MESSAGE_TYPE = "SubAPIMessageType";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAIT_FOR_RESULT = "WaitForResult";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS = "CommandParameters";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS_STRING = "CommandParameterString";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_USER_MESSAGE = "UserMessage";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_IMAGE_PATH = "ImagePath";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_NEXT_COMMAND = "PassNextCommand";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_NEXT_COMMAND = "FailNextCommand";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_USER_MESSAGE = "PassUserMessage";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_USER_MESSAGE = "FailUserMessage";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_IMAGE_PATH = "PassImagePath";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_IMAGE_PATH = "FailImagePath";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_OK_BUTTON_TEXT = "OkButtonText";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_TEXT = "CancelButtonText";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_COMMAND_ID = "InternalCommandID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_TEST_ID = "InternalTestID";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_COMMUNICATION_RETRY = "MaxCommunicationRetry";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_DELAY = "CommandDelay";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_STOP_TEST = "IsCancelButtonStopTest";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_BIT_COMMAND = "InternalBitCommand";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RESPONSE_TIMEOUT = "ResponseTimeout";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_FAILED_COUNT = "MaxFailedCount";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ERROR_GROUP = "CommandErrorGroup";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_MESSAGE = "WaitingMessage";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DESIGNER = "TestDesigner";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_IMAGE_PATH = "WaitingImagePath";
        public const string SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RETRY_MESSAGE = "RetryMessage";

        #endregion

        #region SQL server columns
        public int TestCommandID { get; set; }

        public int TestID { get; set; }

        /// <summary>
        /// BrowsableAttribute(false) hides this property from property grids and other components
        /// that honor the attribute. It still receives the CommandID column value like any other
        /// member.
        /// </summary>
        [Browsable(false)]
        public int CommandID { get; set; }

        public int TestDeviceID { get; set; }

        /// <summary>
        /// Unboxed straight from the column, so the stored value must be boxed as the enum's
        /// underlying type. A missing or DBNull column leaves the enum at its zero value.
        /// </summary>
        public CommandFunctions CommandFunctionID { get; set; }

        /// <summary>
        /// Display metadata gives this property order 0 and the caption "Command Name" for
        /// components that read DataAnnotations; CommandDelay uses order 2.
        /// </summary>
        [Display(Order = 0, Name = "Command Name")]
        public string CommandName { get; set; }

        public int _apiMessageID { get; set; }
        public int APIMessageType;
        /// <summary>
        /// A field rather than a property because the DataRow constructor passes it as an out
        /// argument to Byte.TryParse, which a property cannot be.
        /// </summary>
        public byte SubAPIMessageType;
        public int _loopID;
        [Browsable(false)]
        public int PassNextCommand { get; set; }
        /// <summary>
        /// Stored as text: the constructor takes the column's ToString result, so any column type
        /// is accepted here, whereas PassNextCommand needs a boxed int.
        /// </summary>
        public string _failNextCommand { get; set; }

        public string CommandParameters { get; set; }

        public string RetryMessage { get; set; }

        public string UserMessage { get; set; }

        public string ImagePath { get; set; }

        public string PassUserMessage { get; set; }

        public string PassImagePath { get; set; }

        public string FailUserMessage { get; set; }

        public string FailImagePath { get; set; }

        /// <summary>
        /// Holds a value only when the column text, with its spaces removed, parses to a
        /// DialogsUserButton member; otherwise construction fails rather than leaving a default.
        /// </summary>
        public DialogsUserButton OkButtonText { get; set; }

        public DialogsUserButton CancelButtonText { get; set; }

        public int InternalCommandID { get; set; }

        public int InternalTestID { get; set; }

        public bool WaitForResult { get; set; }

        /// <summary>
        /// Shown with the caption "Delay[ms]". The value is copied from the CommandDelay column
        /// with no unit conversion.
        /// </summary>
        [Display(Order = 2, Name = "Delay[ms]")]
        public int CommandDelay { get; set; }

        public bool IsCancelButtonStopTest { get; set; }

        public string InternalBitCommand { get; set; }

        /// <summary>
        /// The only nullable member: it stays null when the column is absent, DBNull or zero, so 0
        /// never appears here; a stored 5000 gives 5000.
        /// </summary>
        public int? _responseTimeout { get; set; }

        public int _maxFailedCount { get; set; }

        public string _commandErrorGroup { get; set; }

        public int _maxCommunicationRetry;
        
        public string CommandParanmeterString { get; set; }

        public string TestDesigner { get; set; }

        public string WaitingMessage { get; set; }

        public string WaitingImagePath { get; set; }
        #endregion

        /// <summary>
        /// Leaves every member at its default (0, null, false or the zero enum value) for callers
        /// that fill the object themselves.
        /// </summary>
        public TestCommandBase()
        {
        }

        /// <summary>
        /// Reads only the columns the row's table actually has, so rows from narrower queries are
        /// accepted and the missing members keep their defaults. Each member is set at most once,
        /// and the order of the checks does not change the result.
        /// </summary>
        public TestCommandBase(DataRow dataRow)
        {
            // Any failing cast or parse aborts construction and the exception reaches the caller,
            // so a row with a single wrongly typed column yields no object at all.
            try
            {
                // This column must hold a boxed long (an Int64 column), which is unboxed and then
                // narrowed to int. In an unchecked context, a value above int.MaxValue such as
                // 2147483648 becomes -2147483648.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_COMMAND_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_COMMAND_ID] != DBNull.Value)
                    TestCommandID = (int)(long)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_COMMAND_ID];
                // From here on, each numeric cast unboxes to int and succeeds only when the column
                // holds an Int32. A long or short column would throw InvalidCastException even for
                // small values.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_ID] != DBNull.Value)
                    TestID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ID] != DBNull.Value)
                    CommandID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_LOOP_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_LOOP_ID] != DBNull.Value)
                    _loopID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_LOOP_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DEVICE_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DEVICE_ID] != DBNull.Value)
                    TestDeviceID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DEVICE_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_FUNCTION_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_FUNCTION_ID] != DBNull.Value)
                    CommandFunctionID = (CommandFunctions)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_FUNCTION_ID];
                // Text columns use ToString on the stored object, so a non-string column is
                // converted rather than rejected.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_NAME) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_NAME] != DBNull.Value)
                    CommandName = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_NAME].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_ID] != DBNull.Value)
                    _apiMessageID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_TYPE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_TYPE] != DBNull.Value)
                    APIMessageType = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_API_MESSAGE_TYPE];
                // TryParse never throws here. Text that is not a whole number from 0 to 255 sets
                // SubAPIMessageType to 0, so "7" gives 7 but "300" gives 0, and a failed parse
                // looks the same as a stored 0.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_SUB_API_MESSAGE_TYPE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_SUB_API_MESSAGE_TYPE] != DBNull.Value)
                    Byte.TryParse(dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_SUB_API_MESSAGE_TYPE].ToString(), out SubAPIMessageType);
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_NEXT_COMMAND) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_NEXT_COMMAND] != DBNull.Value)
                    PassNextCommand = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_NEXT_COMMAND];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_NEXT_COMMAND) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_NEXT_COMMAND] != DBNull.Value)
                    _failNextCommand = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_NEXT_COMMAND].ToString();
                // The extra non-empty test means an empty string keeps CommandParameters null
                // instead of storing "".
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS] != DBNull.Value && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS].ToString() != string.Empty)
                {
                    CommandParameters = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS].ToString();
                }
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_USER_MESSAGE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_USER_MESSAGE] != DBNull.Value)
                    UserMessage = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_USER_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_IMAGE_PATH) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_IMAGE_PATH] != DBNull.Value)
                    ImagePath = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_USER_MESSAGE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_USER_MESSAGE] != DBNull.Value)
                    PassUserMessage = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_USER_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_IMAGE_PATH) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_IMAGE_PATH] != DBNull.Value)
                    PassImagePath = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PASS_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_USER_MESSAGE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_USER_MESSAGE] != DBNull.Value)
                    FailUserMessage = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_USER_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_IMAGE_PATH) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_IMAGE_PATH] != DBNull.Value)
                    FailImagePath = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_FAIL_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_OK_BUTTON_TEXT) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_OK_BUTTON_TEXT] != DBNull.Value)
                {
                    // Spaces are stripped before Enum.Parse, so stored text like "A B" is matched
                    // against a member named AB. The parse is case-sensitive and throws
                    // ArgumentException when nothing matches, which aborts the whole constructor.
                    // A numeric string is also accepted and becomes that enum value.
                    string st = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_OK_BUTTON_TEXT].ToString().Replace(" ", "");
                    OkButtonText = (DialogsUserButton)Enum.Parse(typeof(DialogsUserButton), st);
                }
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_TEXT) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_TEXT] != DBNull.Value)
                {
                    // Same conversion as the OK button column, applied to the cancel button text.
                    string st = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_TEXT].ToString().Replace(" ", "");
                    CancelButtonText = (DialogsUserButton)Enum.Parse(typeof(DialogsUserButton), st);
                }
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_COMMAND_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_COMMAND_ID] != DBNull.Value)
                    InternalCommandID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_COMMAND_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_TEST_ID) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_TEST_ID] != DBNull.Value)
                    InternalTestID = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_TEST_ID];
                // Like the other int columns, this one must hold an Int32; the value lands in the
                // public field _maxCommunicationRetry.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_COMMUNICATION_RETRY) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_COMMUNICATION_RETRY] != DBNull.Value)
                    _maxCommunicationRetry = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_COMMUNICATION_RETRY];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_DELAY) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_DELAY] != DBNull.Value)
                    CommandDelay = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_DELAY];
                // Unboxed as bool, so the column must have a Boolean data type; WaitForResult
                // below follows the same rule.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_STOP_TEST) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_STOP_TEST] != DBNull.Value)
                    IsCancelButtonStopTest = (bool)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_CANCEL_BUTTON_STOP_TEST];
                // InternalBitCommand is kept as the raw ToString text with no parsing, unlike the
                // enum button columns.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_BIT_COMMAND) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_BIT_COMMAND] != DBNull.Value)
                    InternalBitCommand = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_INTERNAL_BIT_COMMAND].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAIT_FOR_RESULT) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAIT_FOR_RESULT] != DBNull.Value)
                    WaitForResult = (bool)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAIT_FOR_RESULT];
                // The && chain is evaluated left to right, so the int unbox runs only after the
                // column is known to exist and be non-null. A zero timeout is treated like a
                // missing one.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RESPONSE_TIMEOUT) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RESPONSE_TIMEOUT] != DBNull.Value && (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RESPONSE_TIMEOUT] != 0)
                    _responseTimeout = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RESPONSE_TIMEOUT];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_FAILED_COUNT) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_FAILED_COUNT] != DBNull.Value)
                    _maxFailedCount = (int)dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_MAX_FAILED_COUNT];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ERROR_GROUP) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ERROR_GROUP] != DBNull.Value)
                    _commandErrorGroup = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_COMMAND_ERROR_GROUP].ToString();
                // The CommandParameterString column is copied into CommandParanmeterString;
                // CommandParameters above comes from a separate column.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS_STRING) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS_STRING] != DBNull.Value)
                    CommandParanmeterString = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_PARAMETERS_STRING].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DESIGNER) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DESIGNER] != DBNull.Value)
                    TestDesigner = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_TEST_DESIGNER].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_MESSAGE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_MESSAGE] != DBNull.Value)
                    WaitingMessage = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_IMAGE_PATH) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_IMAGE_PATH] != DBNull.Value)
                    WaitingImagePath = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_WAITING_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RETRY_MESSAGE) && dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RETRY_MESSAGE] != DBNull.Value)
                    RetryMessage = dataRow[SQL_SERVER_TEST_COMMANDS_TABLE_COLUMN_RETRY_MESSAGE].ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
