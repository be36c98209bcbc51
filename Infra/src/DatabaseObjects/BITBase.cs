/*
 * Represents one row of the BIT table, with one property per column, and fills those properties
 * from a System.Data DataRow in its second constructor. Each column name comes from a private
 * constant. The constructor reads each column, skips DBNull so the property keeps its default, and
 * converts the rest by unboxing, ToString or int.Parse. Five columns are checked with
 * Columns.Contains first and may be absent from the table, while every other column must exist.
 * The parameterless constructor leaves every property at its default.
 */
using System;
using System.Data;
using System.Linq;

namespace Infra.DatabaseObjects {
    public class BITBase {
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_ID = "BITID";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_CONFIGURATION = "RobotConfiguration";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_NUMBER = "BITNumber";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_TYPE = "BITType";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_TEST_NAME = "TestName";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_INPUT_PARAMETERS = "InputParameters";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_OUTPUT_PARAMETERS = "OutputParameters";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_ERROR_MESSAGES = "ErrorMessages";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_USER_MESSAGES = "UserMessages";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_RELEASE_ID = "SoftwareReleaseID";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_TEST_ID = "SoftwareTestID";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_MAINBOARD_ID = "MainboardID";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_API_VERSION_ID = "APIVersionID";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_RESULTS_DEFINITION = "BITResultsDefinition";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_GROUP = "BITErrorGroup";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_PREAMBLE = "ErrorPreamble";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_INPUT_TIMEOUT_INDEX = "BITInputTimeoutIndex";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_COBOT_COMMANDS = "CobotCommands";
        private const string SQL_SERVER_BIT_TABLE_COLUMN_GSM_TYPT = "GSMType";
        /// <summary>
        /// The BITStages column feeds the TestStages property, not a property of the same name.
        /// </summary>
        private const string SQL_SERVER_BIT_TABLE_COLUMN_BIT_STAGES = "BITStages";

        public int BITID { get; set; }
        public RobotType RobotType { get; set; }
        public string RobotConfiguration { get; set; }
        public int BITNumber { get; set; }
        public BITType BITType { get; set; }
        public string TestName { get; set; }
        public string InputParameters { get; set; }
        public string OutputParameters { get; set; }
        public string ErrorMessages { get; set; }
        public string UserMessages { get; set; }
        public string TestStages { get; set; }
        public int SoftwareReleaseID { get; set; }
        public int SoftwareTestID { get; set; }
        public string MainboardID { get; set; }
        public int APIVersionID { get; set; }
        public string BITResultsDefinition { get; set; }
        public string BITErrorGroup { get; set; }
        /// <summary>
        /// The setter is protected, so outside the DataRow constructor only derived classes can
        /// assign ErrorPreamble.
        /// </summary>
        public string ErrorPreamble { get; protected set; }
        public int BITInputTimeoutIndex { get; set; }
        public string CobotCommands { get; set; }
        public GSMType GSMTypeEnum { get; set; }

        #region Constructors
        public BITBase() { }

        public BITBase(DataRow dataRow) {
            try {
                // BITID is unboxed as long and then narrowed to int, so the column must hold a
                // boxed 64-bit integer; any other boxed type throws InvalidCastException, and in
                // the default unchecked context a value beyond the int range wraps.
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ID] != DBNull.Value) BITID = (int)(long)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ID];
                // RobotType and BITType are cast straight from the boxed object, which only
                // succeeds when the stored value unboxes to the enum's underlying type.
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_TYPE] != DBNull.Value) RobotType = (RobotType)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_TYPE];
                // Unlike BITID, BITNumber and the other int columns are unboxed directly as int,
                // so they must hold 32-bit values.
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_NUMBER] != DBNull.Value) BITNumber = (int)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_NUMBER];
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_CONFIGURATION] != DBNull.Value) RobotConfiguration = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ROBOT_CONFIGURATION].ToString();
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_TEST_NAME] != DBNull.Value) TestName = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_TEST_NAME].ToString();
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_INPUT_PARAMETERS] != DBNull.Value) InputParameters = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_INPUT_PARAMETERS].ToString();
                // An empty string is treated like DBNull, so OutputParameters stays null rather
                // than becoming ""; InputParameters above has no such check and can end up empty.
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_OUTPUT_PARAMETERS] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_OUTPUT_PARAMETERS].ToString() != "")) OutputParameters = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_OUTPUT_PARAMETERS].ToString();
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ERROR_MESSAGES] != DBNull.Value) ErrorMessages = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_ERROR_MESSAGES].ToString();
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_USER_MESSAGES] != DBNull.Value) UserMessages = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_USER_MESSAGES].ToString();
                // When the table lacks the BITStages column the read is skipped instead of
                // throwing, and TestStages stays null.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_TABLE_COLUMN_BIT_STAGES))
                    if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_STAGES] != DBNull.Value)) TestStages = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_STAGES].ToString();
                // The value passes the empty-string test through ToString but is then unboxed as
                // int, so it must still be stored as a 32-bit integer.
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_RELEASE_ID] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_RELEASE_ID].ToString() != "")) SoftwareReleaseID = (int)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_RELEASE_ID];
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_TEST_ID] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_TEST_ID].ToString() != "")) SoftwareTestID = (int)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_SOFTWARE_TEST_ID];
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_MAINBOARD_ID] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_MAINBOARD_ID].ToString() != "")) MainboardID = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_MAINBOARD_ID].ToString();
                // APIVersionID is the only number parsed from text: ToString followed by int.Parse
                // accepts any stored type whose text is a valid integer, such as the string "3" or
                // a long 3, and throws FormatException otherwise.
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_API_VERSION_ID] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_API_VERSION_ID].ToString() != "")) APIVersionID = int.Parse(dataRow[SQL_SERVER_BIT_TABLE_COLUMN_API_VERSION_ID].ToString());
                if (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_TYPE] != DBNull.Value) BITType = (BITType)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_TYPE];
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_RESULTS_DEFINITION] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_RESULTS_DEFINITION].ToString() != "")) BITResultsDefinition = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_RESULTS_DEFINITION].ToString();
                // BITErrorGroup, ErrorPreamble, CobotCommands and GSMType are likewise guarded by
                // Columns.Contains, so tables without them still load.
                if ((dataRow.Table.Columns.Contains(SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_GROUP)) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_GROUP] != DBNull.Value)) BITErrorGroup = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_GROUP].ToString();
                if ((dataRow.Table.Columns.Contains(SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_PREAMBLE)) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_PREAMBLE] != DBNull.Value)) ErrorPreamble = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_ERROR_PREAMBLE].ToString();
                if ((dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_INPUT_TIMEOUT_INDEX] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_INPUT_TIMEOUT_INDEX].ToString() != "")) BITInputTimeoutIndex = (int)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_BIT_INPUT_TIMEOUT_INDEX];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_TABLE_COLUMN_COBOT_COMMANDS) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_COBOT_COMMANDS] != DBNull.Value) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_COBOT_COMMANDS].ToString() != "")) CobotCommands = dataRow[SQL_SERVER_BIT_TABLE_COLUMN_COBOT_COMMANDS].ToString();
                // GSMType is unboxed as int and then converted to the enum, so the column must
                // hold a 32-bit integer; any int is accepted, even one with no named GSMType
                // member.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_TABLE_COLUMN_GSM_TYPT) && (dataRow[SQL_SERVER_BIT_TABLE_COLUMN_GSM_TYPT] != DBNull.Value)) GSMTypeEnum = (GSMType)(int)dataRow[SQL_SERVER_BIT_TABLE_COLUMN_GSM_TYPT];
            }
            catch (Exception ex) {
                // Any failure, such as a missing required column or a value of the wrong type,
                // reaches the caller, so no partly filled object is handed back.
                throw ex;
            }
        }
        #endregion
    }
}
