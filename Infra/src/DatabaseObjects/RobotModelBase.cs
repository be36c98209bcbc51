/*
 * Reads one row of a robot-model table into a RobotModelBase. Each of the seven columns is copied
 * only if the row's table defines it and its value is not DBNull, so missing data leaves 0, the
 * enum default or null. The parameterless constructor returns an empty instance to be filled by
 * hand.
 */
using System;

namespace Infra.DatabaseObjects
{
    public class RobotModelBase
    {
        #region SQL Server Table Columns

        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ID = "RobotModelID";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_MODEL_ID = "ModelID";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_NAME = "Name";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_PRODUCT_LINE_NAME = "ProductLineName";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_BRAND = "Brand";
        private const string SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_IMAGE_NAME = "ImageName";

        #endregion

        #region Property

        public int RobotModelID { get; set; }
        public RobotType RobotType { get; set; }
        public int ModelID { get; set; }
        public string Name { get; set; }
        public string ProductLineName { get; set; }
        public int Brand { get; set; }
        public string ImageName { get; set; }

        #endregion

        #region Constructor

        public RobotModelBase()
        {
        }

        /// <summary>
        /// The column checks are independent, so a row holding only some of these columns still
        /// builds an object, with the rest left at their defaults.
        /// </summary>
        public RobotModelBase(System.Data.DataRow dataRow)
        {
            try
            {
                // The key must be a boxed long, because it is unboxed to long before being
                // narrowed to int; other integer types throw InvalidCastException.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ID)
                  && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ID] != System.DBNull.Value))
                    this.RobotModelID = (int)((long)dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ID]);

                // Unboxed straight to RobotType, so the stored value must have the enum's
                // underlying type. RobotConfigurationBase and RobotMessageBase instead unbox it as
                // int first.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ROBOT_TYPE)
                    && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ROBOT_TYPE] != System.DBNull.Value))
                    this.RobotType = (RobotType)dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_ROBOT_TYPE];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_MODEL_ID)
                 && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_MODEL_ID] != System.DBNull.Value))
                    this.ModelID = (int)dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_MODEL_ID];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_NAME)
                 && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_NAME] != System.DBNull.Value))
                    this.Name = dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_NAME].ToString();

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_PRODUCT_LINE_NAME)
                 && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_PRODUCT_LINE_NAME] != System.DBNull.Value))
                    this.ProductLineName = dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_PRODUCT_LINE_NAME].ToString();

                // Brand is kept as a plain int and must arrive boxed as int.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_BRAND)
                 && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_BRAND] != System.DBNull.Value))
                    this.Brand = (int)dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_BRAND];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_IMAGE_NAME)
                 && (dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_IMAGE_NAME] != System.DBNull.Value))
                    this.ImageName = dataRow[SQL_SERVER_ROBOT_MODEL_TABLE_COLUMN_IMAGE_NAME].ToString();
            }
            catch (System.Exception exc)
            {
                // Any conversion error ends construction and propagates to the caller.
                throw exc;
            }
        }
        #endregion
    }
}
