/*
 * Builds a zone area record from one ADO.NET DataRow by checking each known column name in turn
 * and copying its value into the matching property. A column is read only when the row's table has
 * it and its value is not DBNull, so a query may select any subset of these columns. Integer and
 * enum columns are unboxed directly, while the two area text columns go through ToString. A failed
 * cast ends construction with an exception.
 */
using System;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// Row-mapped zone area record. Columns that are absent or DBNull leave the property at its
    /// default: 0 for numbers, null for strings.
    /// </summary>
    public class OperationZonesAreaBase
    {
        #region SQL Server Table Columns

        /// <summary>
        /// These names are the only link between table columns and properties. The properties use
        /// slightly different names, such as OperationZonesAreaID for the column
        /// OperationZoneAreaID, so renaming a property does not change which column it reads.
        /// </summary>
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_OPERATION_ZONE_AREA_ID = "OperationZoneAreaID";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ROBOT_TYPE = "RobotType";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ZONE_AREA_ID = "ZoneAreaID";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER = "AreaSquareMeter";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET = "AreaSquareFeet";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MIN = "AreaSquareMeterMin";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MAX = "AreaSquareMeterMax";     
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MIN = "AreaSquareFeetMin";
        private const string SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MAX = "AreaSquareFeetMax";
        
        #endregion

        #region Property
        
        public int OperationZonesAreaID { get; set; }
        public RobotType RobotType { get; set; }
        public int ZonesAreaID { get; set; }
        public string AreaSquareMeter { get; set; }
        public string AreaSquareFeet { get; set; }
        public int AreaSquareMeterMin { get; set; }
        public int AreaSquareMeterMax { get; set; }
        public int AreaSquareFeetMin { get; set; }
        public int AreaSquareFeetMax { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every property at its default, for records built in code rather than read from a
        /// row.
        /// </summary>
        public OperationZonesAreaBase()
        {
        }

        /// <summary>
        /// Assigns properties one column at a time, in the order written. If one cast throws, the
        /// exception leaves the constructor and no object is returned, so the earlier assignments
        /// are lost with it. A null row fails with NullReferenceException at the first access of
        /// its Table.
        /// </summary>
        public OperationZonesAreaBase(System.Data.DataRow dataRow)
        {
            try
            {
                // Contains is checked first because indexing a DataRow by a column name its table
                // lacks throws ArgumentException. The DBNull test compares references, which works
                // because DBNull.Value is a single shared instance.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_OPERATION_ZONE_AREA_ID)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_OPERATION_ZONE_AREA_ID] != System.DBNull.Value))
                    this.OperationZonesAreaID = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_OPERATION_ZONE_AREA_ID];

                // The cast unboxes the stored object, so it succeeds only when the value's runtime
                // type matches RobotType's underlying type. Any number of that type is accepted,
                // whether or not it names a defined member: a stored 7 becomes (RobotType)7 even
                // if no member has that value.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ROBOT_TYPE)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ROBOT_TYPE] != System.DBNull.Value))
                    this.RobotType = (RobotType)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ROBOT_TYPE];

                // Unboxing with (int) requires the column to hold a boxed Int32. A long, short or
                // decimal value throws InvalidCastException, which is rethrown below.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ZONE_AREA_ID)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ZONE_AREA_ID] != System.DBNull.Value))
                    this.ZonesAreaID = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_ZONE_AREA_ID];

                // The area text columns are copied through ToString, so any column type is
                // accepted and stored as text.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER] != System.DBNull.Value))
                    this.AreaSquareMeter = dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER].ToString();

                // As with the meter text, a decimal 12.5 in this column would be stored as the
                // text 12.5, formatted by the current culture.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET] != System.DBNull.Value))
                    this.AreaSquareFeet = dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET].ToString();

                // The min and max pairs are copied independently. Nothing here checks that min is
                // not greater than max, or that the meter and feet ranges agree.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MIN)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MIN] != System.DBNull.Value))
                    this.AreaSquareMeterMin = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MIN];

                // A max of 0 can mean either a stored zero or an absent or DBNull column, since
                // both leave the default.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MAX)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MAX] != System.DBNull.Value))
                    this.AreaSquareMeterMax = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_METER_MAX];

                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MIN)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MIN] != System.DBNull.Value))
                    this.AreaSquareFeetMin = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MIN];
                
                if (dataRow.Table.Columns.Contains(SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MAX)
                    && (dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MAX] != System.DBNull.Value))
                    this.AreaSquareFeetMax = (int)dataRow[SQL_SERVER_OPERATION_ZONE_AREA_TABLE_COLUMN_AREA_SQUARE_FEET_MAX];

            }
            catch (System.Exception exc)
            {
                throw exc;
            }
        }

        #endregion
    }
}
