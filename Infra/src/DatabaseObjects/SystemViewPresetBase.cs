/*
 * Maps one row of a preset table onto a preset object: ID, robot type, name, preset text and a
 * user-preset flag. Unlike the parameter class, each column is checked and copied independently,
 * so any cell that is DBNull or empty leaves just that member at its default. Every column must
 * still exist in the row, because the indexer throws when a column is missing.
 */
using System;

namespace Infra.DatabaseObjects
{
    public class SystemViewPresetBase
    {
        public const string SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET_ID = "SystemViewPresetID";
        public const string SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_ROBOT_TYPE = "RobotType";
        public const string SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_NAME = "Name";
        public const string SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET = "Preset";
        public const string SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_IS_USER_PRESET = "IsUserPreset";

        public int SystemViewPresetID { get; set; }
        public int RobotType { get; set; }
        public string Name { get; set; }
        public string Preset { get; set; }
        /// <summary>
        /// Set from the IsUserPreset column; false when that cell is DBNull.
        /// </summary>
        public bool _isUserPreset { get; set; }

        public SystemViewPresetBase() { }

        public SystemViewPresetBase(System.Data.DataRow dataRow)
        {
            try
            {
                // The ID cell must be a boxed Int64; it is unboxed as long and then narrowed to
                // int.
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET_ID] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET_ID].ToString() != "")
                    this.SystemViewPresetID = (int)(long)dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET_ID];
                // RobotType, by contrast, must already be a boxed Int32, or the unbox throws
                // InvalidCastException.
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_ROBOT_TYPE] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_ROBOT_TYPE].ToString() != "")
                    this.RobotType = (int)dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_ROBOT_TYPE];
                // An empty string leaves Name null rather than "", so callers cannot tell an empty
                // name from a missing one.
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_NAME] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_NAME].ToString() != "")
                    this.Name = dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_NAME].ToString();
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET].ToString() != "")
                    this.Preset = dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_PRESET].ToString();
                // A bool never converts to an empty string ("True" or "False"), so for this column
                // only the DBNull check decides whether the flag is read.
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_IS_USER_PRESET] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_IS_USER_PRESET].ToString() != "")
                    this._isUserPreset = (bool)dataRow[SQL_SERVER_SYSTEM_VIEW_PRESET_TABLE_IS_USER_PRESET];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
