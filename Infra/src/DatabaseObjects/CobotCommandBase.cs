/*
 * Maps one row of the cobot commands table onto an object. Public constants name the columns, and
 * the DataRow constructor copies each non-DBNull column into a field or property, leaving the
 * default for null ones. No column is guarded by Columns.Contains, so every named column must
 * exist in the table or the indexer throws, and that exception is rethrown to the caller. The
 * parameterless constructor leaves all members at their defaults.
 */
using System;
using System.Data;

namespace Infra.DatabaseObjects {
    public class CobotCommandBase {
        /// <summary>
        /// The column-name constants are public, so other code can refer to the same names this
        /// constructor reads.
        /// </summary>
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COBOT_COMMANDS_ID = "CobotCommandsID";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FUNCTION_ID = "FunctionID";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PROCEDURE_ID = "ProcedureID";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SYNODOR_PROGRAM_NAME = "SynodorProgramName";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SELTALIX_PROGRAM_NAME = "SeltaLixProgramName";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COMMENTS = "Comments";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_TIMEOUT = "Timeout";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SEND_OK_BUTTON = "SendOKButton";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_DELAY = "Delay";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_RETRY = "Retry";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FAILFUNCTIONID = "FailFunctionID";
        public const string SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PASSFUNCTIONID = "PassFunctionID";

        /// <summary>
        /// ID, FunctionID, ProcedureID, FailFunctionID and PassFunctionID are public fields rather
        /// than properties, so code that inspects only properties, such as reflection through
        /// GetProperties, will not see them.
        /// </summary>
        public int ID;
        public int FunctionID;
        public int ProcedureID;
        public string SynodorProgramName { get; set; }
        public string SeltaLixProgramName { get; set; }
        public int Timeout { get; set; }
        public int Delay { get; set; }
        public int Retry { get; set; }
        public bool SendOkButton { get; set; }
        public string Comments { get; set; }
        public int FailFunctionID;
        public int PassFunctionID;

        public CobotCommandBase() { }

        public CobotCommandBase(DataRow dataRow) {
            try {
                // The ID column must hold a boxed 64-bit integer, since it is unboxed as long
                // before being narrowed to int; the other int columns are unboxed directly as int.
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COBOT_COMMANDS_ID] != DBNull.Value) ID = (int)(long)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COBOT_COMMANDS_ID];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FUNCTION_ID] != DBNull.Value) FunctionID = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FUNCTION_ID];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PROCEDURE_ID] != DBNull.Value) ProcedureID = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PROCEDURE_ID];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SYNODOR_PROGRAM_NAME] != DBNull.Value) SynodorProgramName = dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SYNODOR_PROGRAM_NAME].ToString();
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SELTALIX_PROGRAM_NAME] != DBNull.Value) SeltaLixProgramName = dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SELTALIX_PROGRAM_NAME].ToString();
                // SendOKButton must be stored as a boxed bool; a numeric 0 or 1 throws
                // InvalidCastException rather than converting.
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SEND_OK_BUTTON] != DBNull.Value) SendOkButton = (bool)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_SEND_OK_BUTTON];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COMMENTS] != DBNull.Value) Comments = dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_COMMENTS].ToString();
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_TIMEOUT] != DBNull.Value) Timeout = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_TIMEOUT];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_DELAY] != DBNull.Value) Delay = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_DELAY];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_RETRY] != DBNull.Value) Retry = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_RETRY];
                // FailFunctionID and PassFunctionID keep 0 when their columns are DBNull, so after
                // loading a stored 0 cannot be told apart from a missing value.
                if(dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FAILFUNCTIONID] != DBNull.Value ) FailFunctionID = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_FAILFUNCTIONID];
                if (dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PASSFUNCTIONID] != DBNull.Value ) PassFunctionID = (int)dataRow[SQL_SERVER_COBOT_COMMANDS_TABLE_COLUMN_PASSFUNCTIONID];
            }
            catch (Exception ex) {
                // Rethrows whatever the reads raised, such as a missing column or a wrongly typed
                // value, so construction fails as a whole.
                throw ex;
            }
        }
    }
}
