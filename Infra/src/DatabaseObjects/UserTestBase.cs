/*
 * Maps one user test row onto a UserTestBase: each column is copied only when the row's table
 * contains it and its value is not null, so rows from queries returning any subset of columns
 * still load, with the rest left at their defaults. The column name constants are public, and the
 * constructor reads only some of them. The text columns, such as Models, AllowedUsers and
 * Hashtags, are stored as raw strings without any parsing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// Fetch one user test's data from SQL sever into this class.
    /// </summary>
    public class UserTestBase
    {
        /// <summary>
        /// Names of the user test table columns, matched exactly by the DataRow lookups below.
        /// </summary>
        public const string SQL_SERVER_USER_TEST_TABLE_COLUMN_USER_TEST_ID = "UserTestID",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ID = "TestID",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_NAME = "TestName",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_ROBOT_TYPE = "RobotType",            
            SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ORDER_ID = "TestOrderID",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_TEST = "IsTest",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_CALIBRATION = "IsCalibration",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_TEST = "IsBITTest",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_CALIBRATION = "IsBITCalibration",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_ALLOWED_USERS = "AllowedUsers",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_HASHTAGS = "Hashtags",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_MIN_API_VERSION = "MinAPIVersion",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_MAX_API_VERSION = "MaxAPIVersion",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_MIN_SW_VERSION = "MinSWVersion",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_MAX_SW_VERSION = "MaxSWVersion",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_MODELS = "Models",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_COMMENTS = "Comments",
            SQL_SERVER_USER_TEST_TABLE_COLUMN_UNAVALIABLE_CONNECTION_TYPE = "UnavailableConnectionType";

        public int UserTestID { get; set; }
        public int TestID { get; set; }
        public RobotType RobotType { get; set; }
        public string Models { get; set; }
        public int TestOrderID { get; set; }
        public bool IsTest { get; set; }
        public bool IsCalibration { get; set; }
        public bool IsBITTest { get; set; }        
        public bool IsBITCalibration { get; set; }        
        public string AllowedUsers { get; set; }
        public string Hashtags { get; set; }
        /// <summary>
        /// Raw text from the UnavailableConnectionType column; note that the property name differs
        /// from the column name.
        /// </summary>
        public string UnavailableConnection { get; set; }//List of the unavailbale connection type        

        /// <summary>
        /// Leaves IDs at 0, flags false and strings null.
        /// </summary>
        public UserTestBase() { }

        

        /// <summary>
        /// Every typed read is an unboxing cast, so each column's SQL type must match: bigint for
        /// UserTestID, int for TestID and TestOrderID, smallint for RobotType and bit for the
        /// flags. A mismatch throws InvalidCastException.
        /// </summary>
        public UserTestBase(DataRow dataRow)
        {
            try
            {

                // UserTestID is unboxed as Int64 and then narrowed to int, so IDs beyond the int
                // range do not fit.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_USER_TEST_ID) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_USER_TEST_ID] != DBNull.Value)
                    UserTestID = (int)((Int64)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_USER_TEST_ID]);
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ID) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ID] != DBNull.Value)
                    TestID = (int)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ID];
                // RobotType is unboxed as short before conversion to the enum, so a smallint value
                // of 2 becomes the RobotType member whose value is 2.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_ROBOT_TYPE) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_ROBOT_TYPE] != DBNull.Value)
                    RobotType = (RobotType)(short)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_ROBOT_TYPE];                
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_MODELS) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_MODELS] != DBNull.Value)
                    Models = dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_MODELS].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ORDER_ID) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ORDER_ID] != DBNull.Value)
                    TestOrderID = (int)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_TEST_ORDER_ID];
                // Each flag is false unless its column is present, non-null and true; a null bit
                // and a missing column both read as false.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_TEST) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_TEST] != DBNull.Value)
                    IsTest = (bool)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_TEST];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_CALIBRATION) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_CALIBRATION] != DBNull.Value)
                    IsCalibration = (bool)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_CALIBRATION];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_TEST) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_TEST] != DBNull.Value)
                    IsBITTest = (bool)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_TEST];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_CALIBRATION) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_CALIBRATION] != DBNull.Value)
                    IsBITCalibration = (bool)dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_IS_BIT_CALIBRATION];                
                // AllowedUsers and Hashtags keep the column text as is; no splitting into users or
                // tags is done here.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_ALLOWED_USERS) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_ALLOWED_USERS] != DBNull.Value)
                    AllowedUsers = dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_ALLOWED_USERS].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_HASHTAGS) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_HASHTAGS] != DBNull.Value)
                    Hashtags = dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_HASHTAGS].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_USER_TEST_TABLE_COLUMN_UNAVALIABLE_CONNECTION_TYPE) && dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_UNAVALIABLE_CONNECTION_TYPE] != DBNull.Value)
                    UnavailableConnection = dataRow[SQL_SERVER_USER_TEST_TABLE_COLUMN_UNAVALIABLE_CONNECTION_TYPE].ToString();
            }
            catch (Exception exc)
            {
                // Any exception raised above is passed on, so a bad row fails construction instead
                // of yielding a partly filled object.
                throw exc;
            }
        }
    }         
}
