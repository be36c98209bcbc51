/*
 * Holds one empty DataTable per statistics record type, each with named columns for the fields to
 * be sent. It also holds a parameter dictionary and a list of output-parameter names for a stored
 * procedure. The constructor only builds the tables and their columns; rows and parameter values
 * are added elsewhere. Every column is added by name only, so ADO.NET gives it the string type.
 */
using System.Collections.Generic;
using System.Data;

namespace Infra.AppStatistics
{
    public class SQLAppStatisticTableType
    {
        /// <summary>
        /// One table for the shared AppStatistics data and one for each detail record type.
        /// </summary>
        public DataTable TVP_AppStatistics;
        public DataTable TVP_TestProcessDetail;
        public DataTable TVP_ProgrammingProcessDetail;
        public DataTable TVP_FactoryDefaultProcessDetail;
        public DataTable TVP_MainboardReplacementProcessDetail;
        public DataTable TVP_FrontboardReplacementProcessDetail;
        public DataTable TVP_AppicationLoadedDetail;
        /// <summary>
        /// Stored-procedure input parameters, keyed by name; empty after construction.
        /// </summary>
        public Dictionary<string, object> Proc_parameters;
        /// <summary>
        /// Names of stored-procedure output parameters; empty after construction.
        /// </summary>
        public List<string> Stored_proc_output_param;
        
        /// <summary>
        /// Each table starts with its columns and no rows.
        /// </summary>
        public SQLAppStatisticTableType()
        {
            Proc_parameters = new Dictionary<string, object>();
            Stored_proc_output_param = new List<string>();
            
            TVP_AppStatistics = new DataTable();
            TVP_TestProcessDetail = new DataTable();
            TVP_ProgrammingProcessDetail = new DataTable();
            TVP_FactoryDefaultProcessDetail = new DataTable();
            TVP_MainboardReplacementProcessDetail = new DataTable();
            TVP_FrontboardReplacementProcessDetail = new DataTable();
            TVP_AppicationLoadedDetail = new DataTable();

            // Most column names match AppStatistics fields. Log has no same-named column and
            // LogLink has no same-named field. AppStatisticsID, ProcessDetailsID,
            // PerformUTCDateTime and WorkOnline have no column here.
            TVP_AppStatistics.Columns.Add("ClientID");
            TVP_AppStatistics.Columns.Add("ProjectID");
            TVP_AppStatistics.Columns.Add("AppVersion");
            TVP_AppStatistics.Columns.Add("Region");
            TVP_AppStatistics.Columns.Add("UserName");
            TVP_AppStatistics.Columns.Add("UserType");
            TVP_AppStatistics.Columns.Add("DealerID");
            TVP_AppStatistics.Columns.Add("UserID");
            TVP_AppStatistics.Columns.Add("RobotType");
            TVP_AppStatistics.Columns.Add("RobotSerialNumber");
            TVP_AppStatistics.Columns.Add("ProcessID");
            TVP_AppStatistics.Columns.Add("Pass");
            TVP_AppStatistics.Columns.Add("LogLink");
            TVP_AppStatistics.Columns.Add("RobotSWVersion");
            TVP_AppStatistics.Columns.Add("ConnectionType");
            TVP_AppStatistics.Columns.Add("BatteryVoltage");
            TVP_AppStatistics.Columns.Add("RuningTime");
            TVP_AppStatistics.Columns.Add("PerformDateTime");

            // These columns follow the field order of TestProcessDetail.
            TVP_TestProcessDetail.Columns.Add("TestName");
            TVP_TestProcessDetail.Columns.Add("TestID");
            TVP_TestProcessDetail.Columns.Add("TimeoutReached");
            TVP_TestProcessDetail.Columns.Add("TestStopped");           
            TVP_TestProcessDetail.Columns.Add("TestCaceled");
            TVP_TestProcessDetail.Columns.Add("FailedReason");
            TVP_TestProcessDetail.Columns.Add("ClientTestResultID");
            TVP_TestProcessDetail.Columns.Add("IsTest");
            TVP_TestProcessDetail.Columns.Add("IsCalibration");
            
            // Every ProgrammingProcessDetail field has a column of the same name except
            // ManualProgramming. IsManual is the only column without a field of the same name.
            TVP_ProgrammingProcessDetail.Columns.Add("UpToDate");
            TVP_ProgrammingProcessDetail.Columns.Add("BrickMode");
            TVP_ProgrammingProcessDetail.Columns.Add("FailedReason");
            TVP_ProgrammingProcessDetail.Columns.Add("IsManual");
            TVP_ProgrammingProcessDetail.Columns.Add("RetryCount");
            TVP_ProgrammingProcessDetail.Columns.Add("ControllerResult");
            TVP_ProgrammingProcessDetail.Columns.Add("MonitorResult");
            TVP_ProgrammingProcessDetail.Columns.Add("UIResult");
            TVP_ProgrammingProcessDetail.Columns.Add("ControllerOldVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("MonitorOldVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("UIOldVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("ControllerNewVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("MonitorNewVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("UINewVersion");
            TVP_ProgrammingProcessDetail.Columns.Add("GetUserSettingsSuccess");
            TVP_ProgrammingProcessDetail.Columns.Add("SetUserSettingsSuccess");
            TVP_ProgrammingProcessDetail.Columns.Add("FactoryDefaultSuccess");
            TVP_ProgrammingProcessDetail.Columns.Add("SetDateTimeSuccess");
            TVP_ProgrammingProcessDetail.Columns.Add("Port");

            // Holds only the type and the name. FactoryDefaultProcessDetailID has no column.
            TVP_FactoryDefaultProcessDetail.Columns.Add("FactoryDefaultType");
            TVP_FactoryDefaultProcessDetail.Columns.Add("FactoryDefaultName");

            // Columns match the MainboardReplacementProcessDetail fields by name, with two
            // exceptions. ModelID has no same-named column, but there is a Model column. The
            // record's own ID has no column.
            TVP_MainboardReplacementProcessDetail.Columns.Add("MainboardSerialNumber");
            TVP_MainboardReplacementProcessDetail.Columns.Add("MainboardVersion");
            TVP_MainboardReplacementProcessDetail.Columns.Add("ICPPass");
            TVP_MainboardReplacementProcessDetail.Columns.Add("EOLPass");
            TVP_MainboardReplacementProcessDetail.Columns.Add("Model");
            TVP_MainboardReplacementProcessDetail.Columns.Add("SoftwareID");
            TVP_MainboardReplacementProcessDetail.Columns.Add("BrandID");
            TVP_MainboardReplacementProcessDetail.Columns.Add("BLEName");
            TVP_MainboardReplacementProcessDetail.Columns.Add("FailedReason");
            TVP_MainboardReplacementProcessDetail.Columns.Add("SoftwareUpdateRequired");
            TVP_MainboardReplacementProcessDetail.Columns.Add("UpdateERPSuccess");
            TVP_MainboardReplacementProcessDetail.Columns.Add("FactoryDefaultSuccess");
            TVP_MainboardReplacementProcessDetail.Columns.Add("SetDateTimeSuccess");
            TVP_MainboardReplacementProcessDetail.Columns.Add("ClearCalibrationsSuccess");

            // A single column for the front-board record's only own field.
            TVP_FrontboardReplacementProcessDetail.Columns.Add("BLEName");

            // Application-start columns. AppicationLoadedDetailID has no column.
            TVP_AppicationLoadedDetail.Columns.Add("PrimaryScreenWidth");
            TVP_AppicationLoadedDetail.Columns.Add("PrimaryScreenHeight");
            TVP_AppicationLoadedDetail.Columns.Add("DPI");
            TVP_AppicationLoadedDetail.Columns.Add("ScreenCount");
            TVP_AppicationLoadedDetail.Columns.Add("Language");
            TVP_AppicationLoadedDetail.Columns.Add("Windows");
        }
    }
}
