/*
 * Builds a robot configuration record from one database row. Each of the four columns is copied
 * only when the row's table defines that column and its value is not DBNull. A missing or null
 * column leaves the property at its default: 0 for the integers, the enum's zero value for
 * RobotType, and null for MainboardVersion. The parameterless constructor returns an empty object
 * for callers that set the properties themselves.
 */
using System;

namespace Infra.DatabaseObjects
{
    public class RobotConfigurationBase
    {
        #region SQL Server Table Columns

        private const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ID = "RobotConfigurationID";
        private const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_MAINBOARD_VERSION = "MainboardVersion";
        private const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_CONFIGURATION_ID = "ConfigurationID";

        #endregion

        #region Property

        public int RobotConfigurationID { get; set; }
        public RobotType RobotType { get; set; }
        public string MainboardVersion { get; set; }
        public int ConfigurationID { get; set; }

        #endregion

        #region Constructor

        public RobotConfigurationBase()
        {
        }

        public RobotConfigurationBase(System.Data.DataRow dataRow)
        {
            try
            {
                // The ID is unboxed as long and then narrowed to int, so the column must supply a
                // 64-bit integer; a boxed int here throws InvalidCastException.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ID)
                    && (dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ID] != System.DBNull.Value))
                    this.RobotConfigurationID = (int)((long)dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ID]);

                // RobotType, by contrast, must arrive boxed as int before it is cast to the enum.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ROBOT_TYPE)
                    && (dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ROBOT_TYPE] != System.DBNull.Value))
                    this.RobotType = (RobotType)((int)dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_ROBOT_TYPE]);

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_MAINBOARD_VERSION)
                 && (dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_MAINBOARD_VERSION] != System.DBNull.Value))
                    this.MainboardVersion = dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_MAINBOARD_VERSION].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_CONFIGURATION_ID)
                 && (dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_CONFIGURATION_ID] != System.DBNull.Value))
                    this.ConfigurationID = (int)dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_CONFIGURATION_ID];
            }
            catch (System.Exception exc)
            {
                // Any failure, such as a bad cast, leaves the constructor and reaches the caller,
                // so no partly filled object is returned.
                throw exc;
            }
        }
        #endregion
    }
}
