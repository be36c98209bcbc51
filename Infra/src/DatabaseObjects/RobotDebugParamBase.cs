/*
 * Turns one row of a debug-parameters table into a RobotDebugParamBase. The scalar columns are
 * copied under the same guard as the sibling row classes: the column must exist and must not be
 * DBNull, otherwise the property keeps its default. The numbered columns Param1, Param2 and so on
 * are then read in order into DebugData as DebugParametersType entries, and repeated names are
 * flagged. DebugParametersType starts with empty strings and false flags, and the row reader fills
 * only Name and Is_duplicated.
 */
using System;
using System.Collections.Generic;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// One parameter entry. Because the constructor sets the defaults below, an entry never holds
    /// null strings unless a caller assigns one.
    /// </summary>
    public class DebugParametersType
    {
        public bool   Show_param;
        public string Name;
        public string Value;
        public bool   Is_duplicated;

        public DebugParametersType()
        {
            Show_param    = false;
            Name          = string.Empty;
            Value         = string.Empty;
            Is_duplicated = false;
        }
    }

    public class RobotDebugParamBase
    {
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_PARAMETERS_ID = "DebugParametersID";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROBOT_TYPE          = "RobotType";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_TYPE          = "DebugType";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROW_PREFIX          = "RowPrefix";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_NUMBER    = "DebugRowNumber";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_NAME          = "DebugName";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_PARAM_COUNT= "DebugRowParamCount";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_STRING        = "DebugString";
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_GROUP_NAME    = "DebugGroupName";
        /// <summary>
        /// Param is a prefix: the row reader appends 1 to 50 to it to form the names Param1 through
        /// Param50.
        /// </summary>
        public const string SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_PARAM               = "Param";

        public int          DebugParametersID               { get; set; }
        public RobotType    RobotType                       { get; set; }
        public int          DebugType                       { get; set; }
        public string       RowPrefix                       { get; set; }
        public int          DebugRowNumber                  { get; set; }
        public string       DebugName                       { get; set; }
        public int          DebugRowParamCount              { get; set; }
        public string       DebugString                     { get; set; }
        /// <summary>
        /// Receives the value of the DebugGroupName column.
        /// </summary>
        public string       DebugGruopName                  { get; set; }
        public List<DebugParametersType>
                            DebugData                       { get; set; }

        public RobotDebugParamBase()
        {
        }

        public RobotDebugParamBase(System.Data.DataRow dataRow)
        {
            try
            {
                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_PARAMETERS_ID)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_PARAMETERS_ID] != System.DBNull.Value))
                    this.DebugParametersID = (int)((long)dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_PARAMETERS_ID]);

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROBOT_TYPE)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROBOT_TYPE] != System.DBNull.Value))
                    this.RobotType = (RobotType)dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROBOT_TYPE];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_TYPE)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_TYPE] != System.DBNull.Value))
                    this.DebugType = (int)dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_TYPE];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROW_PREFIX)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROW_PREFIX] != System.DBNull.Value))
                    this.RowPrefix = dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_ROW_PREFIX].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_NUMBER)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_NUMBER] != System.DBNull.Value))
                    this.DebugRowNumber = (int)dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_NUMBER];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_NAME)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_NAME] != System.DBNull.Value))
                    this.DebugName = dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_NAME].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_PARAM_COUNT)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_PARAM_COUNT] != System.DBNull.Value))
                    this.DebugRowParamCount = (int)dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_ROW_PARAM_COUNT];
                
                  if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_STRING)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_STRING] != System.DBNull.Value))
                    this.DebugString = dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_STRING].ToString();

                 if (dataRow.Table.Columns.Contains(SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_GROUP_NAME)
                    && (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_GROUP_NAME] != System.DBNull.Value))
                    this.DebugGruopName = dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_DEBUG_GROUP_NAME].ToString();


                // DebugData is always replaced with a new list, so it is empty rather than null
                // when Param1 is DBNull.
                this.DebugData = new List<DebugParametersType>();

                // Reads Param1 upward and stops at the first DBNull, so a gap ends the list. These
                // columns are read without a Contains check, so the row must define every Param
                // column up to that first null (at most Param50), or the indexer throws. For
                // example, Param1 "A", Param2 "B", Param3 "A" and Param4 DBNull give three
                // entries, with only the third marked as duplicated; Param5 onward is never read.
                for (int i = 1; i <= 50; i++)
                {
                    if (dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_PARAM + i.ToString()] != System.DBNull.Value)
                    {
                        // Duplicates are found by ordinal, case-sensitive string equality against
                        // the entries already added, so the first occurrence of a name is never
                        // flagged.
                        var is_duplicated = DebugData.Find(name => name.Name == dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_PARAM + i.ToString()].ToString()) != null ? true : false;
                        DebugData.Add(new DebugParametersType() { Name = dataRow[SQL_SERVER_DEBUG_PARAMETERS_TABLE_COLUMN_PARAM + i.ToString()].ToString(), Is_duplicated = is_duplicated });
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Any exception, including one from a missing Param column, reaches the caller
                // with its type unchanged.
                throw exc;
            }
        }
    }
}
