/*
 * Turns one row of a test-definition table into an object whose properties carry Display and
 * Browsable attributes that control how they are labelled, ordered or hidden in UI views. The
 * string constants are the column names the DataRow constructor looks up. For each property, the
 * constructor checks both that the column exists and that its value is not DBNull, so a result set
 * holding only some columns still loads, leaving the rest at their defaults. Each read unboxes the
 * value directly, so a column whose database type differs from what the code expects makes
 * construction fail. The protected parameterless constructor lets derived types be created without
 * a row.
 */
using System;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace Infra.DatabaseObjects
{
    public class TestBase
    {
        #region Constants

        #region SQL

        #region Tables

        #region Colunms

        #region sql server 

        /// <summary>
        /// Each constant must match the result-set column name; if it does not match, Contains
        /// fails and the matching property quietly keeps its default instead of raising an error.
        /// </summary>
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_ID = "TestID";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_NAME = "TestName";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_LOOPS = "RequiredLoops";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_TIME = "RequiredTime";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_TEXT = "ButtonText";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_IMAGE_PATH = "ButtonImagePath";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_MESSAGE = "TestMessage";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_IMAGE_PATH = "TestImagePath";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_INDICATION_ID = "IndicationID";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESCRIPTION = "TestDescription";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_WHEN_TO_RUN = "WhenToRun";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_VERSION = "TestVersion";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_DB = "SaveToDB";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_FILE = "SaveToFile";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BI_SHOW = "BIShow";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_LABEL_PRINTER_ENABLE = "LabelPrinterEnable";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_ENDING_FAILED_TEST_ID = "EndingFailedTestID";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_TEST_CONNECTION = "AutoTestConnection";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_CHARGE_CHECK = "AutoChargeCheck";
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESIGNER = "TestDesigner";
        /// <summary>
        /// This constant's value is the column read into the GSMType property; the constant name is
        /// used as it stands by the constructor.
        /// </summary>
        public const string SQL_SERVER_TEST_TYPE_TABLE_COLUMN_GSM_TYPT = "GSMType";
        #endregion

        #endregion

        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Id is only set by copying TestID in the row constructor, so both stay 0 when the TestID
        /// column is absent or null.
        /// </summary>
        public int Id { get; set; }
        public int TestID { get; set; }
        /// <summary>
        /// Display orders across the class run Name 1, TestDescription 2, RequiredLoops 3,
        /// RequiredTime 4, AutoTestConnection 5; properties without Display carry no order.
        /// </summary>
        [Display(Name = "Test Name", Order = 1)]
        public string Name { get; set; }
        [Display(Name = "Required Loops", Order = 3)]
        public int RequiredLoops { get; set; }
        [Display(Name = "Required Time", Order = 4)]
        public TimeSpan RequiredTime { get; set; }
        public string ButtonText { get; set; }
        public string ButtonImagePath { get; set; }
        public string TestMessage { get; set; }
        public string TestImagePath { get; set; }
        public int IndicationID { get; set; }
        [Display(Name = "Test Description", Order = 2)]
        public string TestDescription { get; set; }
        /// <summary>
        /// Browsable(false) hides this property from designers and property grids that honour the
        /// attribute; it still loads from the row.
        /// </summary>
        [Browsable(false)]
        public string WhenToRun { get; set; }
        public bool SaveToDB { get; set; }
        public bool SaveToFile { get; set; }
        public bool BIShow { get; set; }
        public int TestVersion { get; set; }
        public bool LabelPrinterEnable { get; set; }
        [Display(Name = "Auto Test Connection", Order = 5)]
        public bool AutoTestConnection { get; set; }
        [Browsable(false)]
        public int EndingFailedTestID { get; set; }
        public bool AutoChargeCheck { get; set; }
        public string TestDesigner { get; set; }
        /// <summary>
        /// Filled by casting an int column to the enum; the cast does not check that the number is
        /// a defined member, so any integer is stored.
        /// </summary>
        public GSMType GSMType { get; set; }

        #region C'tor

        /// <summary>
        /// Leaves every property at its type default; for subclasses that fill values themselves.
        /// </summary>
        protected TestBase() { }

        /// <summary>
        /// Reads each known column from the row independently, so their order in the result set
        /// does not matter and extra columns are ignored.
        /// </summary>
        public TestBase(DataRow dataRow)
        {
            // Any failed unboxing stops the constructor partway, so no half-filled instance
            // reaches the caller.
            try
            {
                // Both checks are needed: indexing a missing column throws, and unboxing DBNull to
                // int throws; e.g. a row with TestID null leaves TestID and Id at 0.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_ID) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_ID] == DBNull.Value))
                {
                    // Unboxing needs the boxed value to be exactly Int32, which an SQL int column
                    // gives; a bigint or smallint column would throw InvalidCastException.
                    TestID = (int)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_ID];
                    Id = TestID;
                }
                // String columns use ToString, which accepts any underlying type, unlike the
                // unboxing casts used for numbers and flags.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_NAME) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_NAME] == DBNull.Value))
                    Name = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_NAME].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_LOOPS) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_LOOPS] == DBNull.Value))
                    RequiredLoops = (int)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_LOOPS];
                // Needs a column that arrives as TimeSpan, such as an SQL time column; a datetime
                // column arrives as DateTime and the cast throws.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_TIME) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_TIME] == DBNull.Value))
                    RequiredTime = (TimeSpan)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_REQUIRED_TIME];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_TEXT) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_TEXT] == DBNull.Value))
                    ButtonText = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_TEXT].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_IMAGE_PATH) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_IMAGE_PATH] == DBNull.Value))
                    ButtonImagePath = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BUTTON_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_MESSAGE) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_MESSAGE] == DBNull.Value))
                    TestMessage = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_MESSAGE].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_IMAGE_PATH) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_IMAGE_PATH] == DBNull.Value))
                    TestImagePath = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_IMAGE_PATH].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_INDICATION_ID) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_INDICATION_ID] == DBNull.Value))
                    IndicationID = (int)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_INDICATION_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESCRIPTION) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESCRIPTION] == DBNull.Value))
                    TestDescription = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESCRIPTION].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_WHEN_TO_RUN) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_WHEN_TO_RUN] == DBNull.Value))
                    WhenToRun = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_WHEN_TO_RUN].ToString();
                // Bool unboxing needs an SQL bit column; a numeric 0/1 column would throw rather
                // than convert.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_DB) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_DB] == DBNull.Value))
                    SaveToDB = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_DB];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_FILE) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_FILE] == DBNull.Value))
                    SaveToFile = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_SAVE_TO_FILE];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BI_SHOW) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BI_SHOW] == DBNull.Value))
                    BIShow = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_BI_SHOW];
                // Same Int32 requirement as TestID; TestVersion stays 0 when the column is missing
                // or null.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_VERSION) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_VERSION] == DBNull.Value))
                    TestVersion = (int)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_VERSION];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_LABEL_PRINTER_ENABLE) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_LABEL_PRINTER_ENABLE] == DBNull.Value))
                    LabelPrinterEnable = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_LABEL_PRINTER_ENABLE];
                // The value is unboxed as long first, so this column must arrive as Int64, for
                // example an SQL bigint; an Int32 column throws here. The narrowing to int then
                // keeps only the low 32 bits in the default unchecked context, so 4294967297
                // becomes 1.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_ENDING_FAILED_TEST_ID) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_ENDING_FAILED_TEST_ID] == DBNull.Value))
                    EndingFailedTestID = (int)(long)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_ENDING_FAILED_TEST_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_TEST_CONNECTION) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_TEST_CONNECTION] == DBNull.Value))
                    AutoTestConnection = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_TEST_CONNECTION];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_CHARGE_CHECK) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_CHARGE_CHECK] == DBNull.Value))
                    AutoChargeCheck = (bool)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_AUTO_CHARGE_CHECK];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESIGNER) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESIGNER] == DBNull.Value))
                    TestDesigner = dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_TEST_DESIGNER].ToString();
                // The int column is unboxed and then cast to the enum; for example a stored 2
                // becomes whichever GSMType member has value 2, or an unnamed value if none does.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_TYPE_TABLE_COLUMN_GSM_TYPT) && !(dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_GSM_TYPT] == DBNull.Value))
                    this.GSMType = (GSMType)((int)dataRow[SQL_SERVER_TEST_TYPE_TABLE_COLUMN_GSM_TYPT]);

            }
            catch (Exception e)
            {
                // Hands any cast or lookup exception back to the caller, so the constructor either
                // finishes every assignment or produces no object.
                throw e;
            }
        }
        #endregion
    }
}
