/*
 * Maps one suggested action row onto a TestSuggestedActionBase, copying the ID, message and
 * priority when each column exists and is not null. A derived class can instead supply these three
 * values directly through the protected constructor.
 */
using System;
using System.Linq;

using System.ComponentModel.DataAnnotations;
using System.Data;

namespace Infra.DatabaseObjects
{
    // Fetch one suggested action's data from SQL sever into this class.
    public class TestSuggestedActionBase
    {
        // SQL server Table column
        private const string SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_BIT_SUGGESTED_ACTION_ID = "BITSuggestedActionID";
        private const string SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_PRIORITY = "Priority";
        private const string SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_MESSAGE = "Message";
        
        public int BITSuggestedActionsID { get; set; }
        public string Message { get; set; }
        public int Priority { get; set; }
 
        /// <summary>
        /// Callable only from derived classes; the priority defaults to 0 when the caller leaves it
        /// out.
        /// </summary>
        protected TestSuggestedActionBase(int bITSuggestedActionsID, string message, int priority = 0)
        {
            this.BITSuggestedActionsID = bITSuggestedActionsID;
            this.Message = message;
            this.Priority = priority;
        }

        /// <summary>
        /// Leaves the ID and priority at 0 and the message null.
        /// </summary>
        public TestSuggestedActionBase() { }

        public TestSuggestedActionBase(DataRow dataRow)
        {
            try
            {
                // The ID column must hold a 64-bit value, unboxed as Int64 and narrowed to int,
                // while Priority below must be an int column; a mismatch throws
                // InvalidCastException.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_BIT_SUGGESTED_ACTION_ID) && dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_BIT_SUGGESTED_ACTION_ID] != DBNull.Value)
                    BITSuggestedActionsID = (int)((Int64)dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_BIT_SUGGESTED_ACTION_ID]);
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_MESSAGE) && dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_MESSAGE] != DBNull.Value)
                    Message = dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_PRIORITY) && dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_PRIORITY] != DBNull.Value)
                    Priority = (int)dataRow[SQL_SERVER_BIT_SUGGESTED_ACTION_TABLE_COLUMN_PRIORITY];
            }
            catch (Exception exc)
            {
                // Cast failures reach the caller through this rethrow, so no partly filled object
                // is returned.
                throw exc;
            }
        }

    }
}
