/*
 * Turns one row of a view-parameters result set into a type name, a JSON payload and an ID. All
 * three columns must exist in the row, since the indexer throws when a column is missing. They are
 * copied only together: if any of them is DBNull or an empty string, none is set and the object
 * keeps its defaults.
 */
using System;

namespace Infra.DatabaseObjects
{
    public class SystemViewParameterBase
    {
        public const string SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_ID = "SystemViewParametersID";
        public const string SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_DATA_OBJECT_BASE_JSON = "ViewDataObjectBaseJSON";
        public const string SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_SYSTEM_VIEW_TYPE = "Type";

        public int SystemViewParametersID { get; set; }
        public string Type { get; set; }
        public string ViewDataObjectBaseJSON { get; set; }

        public SystemViewParameterBase() { }
        public SystemViewParameterBase(System.Data.DataRow dataRow)
        {
            try
            {
                // All-or-nothing guard, so a partially filled row never produces a half-populated
                // object.
                if (dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_SYSTEM_VIEW_TYPE] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_SYSTEM_VIEW_TYPE].ToString() != "" && dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_DATA_OBJECT_BASE_JSON] != DBNull.Value
                    && dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_DATA_OBJECT_BASE_JSON].ToString() != "" && dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_ID] != DBNull.Value && dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_ID].ToString() != "")
                {
                    // Builds an assembly-qualified type name, e.g. a stored value "Chart" becomes
                    // "Infra.ViewDataObject.Chart, Infra", in the form Type.GetType accepts.
                    Type = "Infra.ViewDataObject." + dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_SYSTEM_VIEW_TYPE].ToString() + ", Infra";
                    ViewDataObjectBaseJSON = dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_DATA_OBJECT_BASE_JSON].ToString();
                    // The cell must hold a boxed Int64 for the first unbox to succeed; it is then
                    // narrowed to int, so 42L becomes 42.
                    SystemViewParametersID = (int)(long)dataRow[SQL_SERVER_SYSTEM_VIEW_PARAMETERS_TABLE_ID];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
