/*
 * Maps one row of a robot-messages table onto a RobotMessageBase. Each of the eight properties is
 * set only when its column exists in the row's table and is not DBNull; absent or null columns
 * leave defaults such as 0, false and null. A second constructor builds a message directly from a
 * type, a text and a number without reading any row. The parameterless constructor yields an empty
 * object.
 */
using System;

namespace Infra.DatabaseObjects
{
    public class RobotMessageBase
    {
        #region SQL Server Table Columns

        /// <summary>
        /// The key column is named RobotMessagesID, while the property it fills is RobotMessageID.
        /// </summary>
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ID = "RobotMessagesID";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_MESSAGE_TYPE_ID = "RobotMessageTypeID";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_ID = "MessageID";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE = "Message";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_DETAILED = "MessageDetailed";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_TOOLTIP = "Tooltip";
        private const string SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_IS_FAILURE = "IsFailure";

        #endregion

        #region Property

        public int RobotMessageID { get; set; }
        public RobotType RobotType { get; set; }
        public RobotMessageType RobotMessageTypeID { get; set; }
        public int MessageID { get; set; }
        public string Message { get; set; }
        public string MessageDetailed { get; set; }
        public string Tooltip { get; set; }
        public bool IsFailure { get; set; }

        #endregion

        #region  Constructor
        /// <summary>
        /// Sets only the type, the text and MessageID; RobotMessageID, RobotMessageTypeID,
        /// MessageDetailed, Tooltip and IsFailure keep their defaults.
        /// </summary>
        public RobotMessageBase(RobotType type, string message, int messageID)
        {
            this.Message = message;
            this.RobotType = type;
            this.MessageID = messageID;
        }

        public RobotMessageBase()
        {
        }

        public RobotMessageBase(System.Data.DataRow dataRow)
        {
            try
            {
                // The key is unboxed as long and then narrowed, so the column must hold a 64-bit
                // integer; an int there throws InvalidCastException.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ID)
                    && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ID] != System.DBNull.Value))
                    this.RobotMessageID = (int)((long)dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ID]);

                // RobotType is unboxed as int first and then converted. RobotMessageTypeID below
                // is unboxed directly to its enum, so its boxed value must match that enum's
                // underlying type exactly.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_TYPE)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_TYPE] != System.DBNull.Value))
                    this.RobotType = (RobotType)((int)dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_TYPE]);

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_MESSAGE_TYPE_ID)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_MESSAGE_TYPE_ID] != System.DBNull.Value))
                    this.RobotMessageTypeID = (RobotMessageType)dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_ROBOT_MESSAGE_TYPE_ID];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_ID)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_ID] != System.DBNull.Value))
                    this.MessageID = (int)dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_ID];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE] != System.DBNull.Value))
                    this.Message = dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_DETAILED)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_DETAILED] != System.DBNull.Value))
                    this.MessageDetailed = dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_MESSAGE_DETAILED].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_TOOLTIP)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_TOOLTIP] != System.DBNull.Value))
                    this.Tooltip = dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_TOOLTIP].ToString();

                // Unboxed as bool, so the column must hold a boolean value, such as one read from
                // a bit column; a numeric 0 or 1 throws.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_IS_FAILURE)
                 && (dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_IS_FAILURE] != System.DBNull.Value))
                    this.IsFailure = (bool)dataRow[SQL_SERVER_ROBOT_MESSAGES_TABLE_COLUMN_IS_FAILURE];
            }
            catch (System.Exception exc)
            {
                // Errors such as a wrong-typed column reach the caller, and no object is produced.
                throw exc;
            }
        }
        #endregion
    }
}
