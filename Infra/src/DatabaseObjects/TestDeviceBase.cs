/*
 * Maps one device row onto a TestDeviceBase, copying each of four columns only when the row's
 * table has it and its value is not null, so any subset of these columns loads and the rest keep
 * their defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace Infra.DatabaseObjects
{
    // Fetch one test's data from SQL sever into this class.
    public class TestDeviceBase
    {
        // SQL server Table column
        private const string SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_ID = "DeviceID",
            SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_TYPE = "DeviceType",
            SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_ROBOT_TYPE = "RobotType",
            SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_NAME = "DeviceName";

        public int TestDeviceID { get; set; }
        public DeviceType DeviceType { get; set; }
        public RobotType RobotType { get; set; }
        public string DeviceName { get; set; }

        public TestDeviceBase()
        {
        }

        /// <summary>
        /// Every column is optional; conversion errors are passed on to the caller by the rethrow
        /// below.
        /// </summary>
        public TestDeviceBase(DataRow dataRow)
        {
            try
            {
                // The ID is parsed from its text instead of being unboxed, so any integer column
                // type works; a bigint 42 becomes "42" and then 42.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_ID) && dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_ID] != DBNull.Value)
                    TestDeviceID = int.Parse(dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_ID].ToString());
                // DeviceType and RobotType must be smallint columns, because the value is unboxed
                // as short before the enum cast.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_TYPE) && dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_TYPE] != DBNull.Value)
                    DeviceType = (DeviceType)(short)dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_TYPE];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_ROBOT_TYPE) && dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_ROBOT_TYPE] != DBNull.Value)
                    RobotType = (RobotType)(short)dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_ROBOT_TYPE];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_NAME) && dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_NAME] != DBNull.Value)
                    DeviceName = dataRow[SQL_SERVER_TEST_DEVICE_TABLE_COLUMN_DEVICE_NAME].ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
    }
}
