/*
 * Turns a typed process record into two single-row table-valued parameters and hands them to one
 * stored procedure per process type, through the shared static database accessor. UploadStatistics
 * dispatches on the record's exact runtime type to a public Upload_ overload. That overload makes
 * a fresh SQLAppStatisticTableType, fills a common row with BuildAppStatisticsRow, and fills a
 * detail row from that type's own detail table. The matching private overload copies both rows
 * into their tables with BuildAppStatisticsTableType, registers the two output names and the two
 * tables in Proc_parameters, runs the procedure and judges success by how many values came back.
 * Failures reach callers as false rather than as exceptions, but whether and at what level they
 * are logged differs by process type.
 */
using Infra;
using Infra.AppStatistics;
using Infra.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;

namespace Server.Helpers
{
    /// <summary>
    /// Writes one service-job outcome to the statistics database. Each upload pairs one common
    /// statistics row with one process-detail row and sends both as table-valued parameters to a
    /// stored procedure.
    /// </summary>
    public static class AppStatisticsHelper
    {
        #region Members

        /// <summary>
        /// Every upload in this class goes through this one accessor, and it is assigned only in
        /// the static constructor, so all callers and threads share the same instance.
        /// </summary>
        private static IDataBaseAPI _dataBaseAPI;

        #endregion Members

        #region C'tor

        /// <summary>
        /// The database accessor is read once, when the type is first used. If reading it throws,
        /// every later use of this class throws TypeInitializationException.
        /// </summary>
        static AppStatisticsHelper()
        {
            _dataBaseAPI = DatabaseAccessors.StatisticsDataBaseAPI;
        }

        #endregion C'tor

        #region Private Methods

        /// <summary>
        /// Copies the values of a row into a new row of the target table, matching columns by name.
        /// The source row must have every column the target table has, or the indexer throws.
        /// </summary>
        private static void BuildAppStatisticsTableType(DataTable dataTable, DataRow appStatisticRow)
        {
            // NewRow gives a detached row with the target table's columns and default values; it
            // becomes part of the table only at the Rows.Add call after the loop.
            DataRow newRow = dataTable.NewRow();
            // The loop walks the target's columns, not the source's, so extra columns on the
            // source row are ignored. For example, with a source holding A, B and C and a target
            // holding A and B, only A and B are copied.
            foreach (DataColumn column in newRow.Table.Columns)
            {
                // In every call in this class, the source row was made by NewRow on the same table
                // it is copied into, so each column lookup here finds its column.
                newRow[column.ColumnName] = appStatisticRow[column.ColumnName];
            }
            dataTable.Rows.Add(newRow);
        }

        /// <summary>
        /// Fills the columns shared by every process type. The row is created but not added to a
        /// table here; BuildAppStatisticsTableType adds a copy of it later.
        /// </summary>
        private static DataRow BuildAppStatisticsRow(SQLAppStatisticTableType appStatisticTableType, AppStatistics appStatistic, ProcessType procType)
        {
            // NewRow gives the row the columns of TVP_AppStatistics. Each string-indexed
            // assignment below throws ArgumentException if that column name is not defined on the
            // table, and the public caller's catch then returns false.
            DataRow appStatisticsRow = appStatisticTableType.TVP_AppStatistics.NewRow();
            // If appStatistic is null, this first property read throws NullReferenceException, and
            // the public caller turns that into false.
            appStatisticsRow["ClientID"] = appStatistic.ClientID;
            appStatisticsRow["ProjectID"] = appStatistic.ProjectID;
            // The version is stored as its string form. A null AppVersion throws here, and the
            // upload returns false.
            appStatisticsRow["AppVersion"] = appStatistic.AppVersion.ToString();
            appStatisticsRow["Region"] = appStatistic.Region;
            appStatisticsRow["UserName"] = appStatistic.UserName;
            appStatisticsRow["UserType"] = appStatistic.UserType;
            appStatisticsRow["DealerID"] = appStatistic.DealerID;
            appStatisticsRow["UserID"] = appStatistic.UserID;
            appStatisticsRow["RobotType"] = appStatistic.RobotType;
            appStatisticsRow["RobotSerialNumber"] = appStatistic.RobotSerialNumber;
            // For an enum, GetHashCode returns its underlying integer value, so ProcessID stores
            // the numeric value of the ProcessType member.
            appStatisticsRow["ProcessID"] = procType.GetHashCode();
            appStatisticsRow["Pass"] = appStatistic.Pass;
            appStatisticsRow["LogLink"] = appStatistic.Log;
            appStatisticsRow["RobotSWVersion"] = appStatistic.RobotSWVersion;
            appStatisticsRow["ConnectionType"] = appStatistic.ConnectionType;
            appStatisticsRow["BatteryVoltage"] = appStatistic.BatteryVoltage;
            appStatisticsRow["RuningTime"] = appStatistic.RuningTime;
            appStatisticsRow["PerformDateTime"] = appStatistic.PerformDateTime;
            return appStatisticsRow;
        }

        /// <summary>
        /// Success means the procedure returned at least as many values as output parameters were
        /// requested, which is two. Any exception is logged at debug level and reported as false.
        /// </summary>
        private static bool Upload_test_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticrow, DataRow testProcessDetailrow)
        {
            try
            {
                // Proc_parameters receives the DataTable objects themselves, so what matters is
                // that both rows are in the tables before RunStoredProcedure runs.
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticrow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_TestProcessDetail, testProcessDetailrow);
                // Proc_parameters is added to with Add, so a second call on the same table type
                // would throw on the duplicate keys. A fresh SQLAppStatisticTableType is created
                // for each upload.
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                // The keys name the table-valued parameters the procedure receives, and the values
                // are the tables that now hold the copied rows.
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_TestProcessDetail", appStatisticTableType.TVP_TestProcessDetail);

                // The empty dictionary is replaced by the call's result on the next line. If that
                // call returns null, the Count read below throws NullReferenceException, and the
                // catch reports false.
                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertTestStatistic", appStatisticTableType.Proc_parameters, appStatisticTableType.Stored_proc_output_param);
                // Only the number of returned values is checked, not the values themselves. For
                // example, two values returned gives 2 >= 2, which is true; one value gives 1 >=
                // 2, which is false.
                if (ret.Count >= appStatisticTableType.Stored_proc_output_param.Count)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace, and the exception goes no
                // further: the caller sees just false.
                Logger.Log.Debug("No upload - " + ex.Message);
            }
            // Reached when the procedure returns fewer values than requested, or after an
            // exception was caught above.
            return false;
        }

        /// <summary>
        /// Any exception while building the rows, including a null AppStatisticsData, gives false
        /// and is not logged.
        /// </summary>
        public static bool Upload_test_result(TestProcessDetail testProcessDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                DataRow testStatisticsRow = BuildAppStatisticsRow(appStatisticTableType, testProcessDetail.AppStatisticsData, ProcessType.Test);
                // The detail row is created from TVP_TestProcessDetail, so its columns match when
                // it is copied back into that table.
                DataRow testProcessDetailrow = appStatisticTableType.TVP_TestProcessDetail.NewRow();
                testProcessDetailrow["TestName"] = testProcessDetail.TestName;
                testProcessDetailrow["TestID"] = testProcessDetail.TestID;
                testProcessDetailrow["TimeoutReached"] = testProcessDetail.TimeoutReached;
                testProcessDetailrow["TestStopped"] = testProcessDetail.TestStopped;
                // The column name is spelled as it is here, not as the property is. It has to
                // match the column defined on TVP_TestProcessDetail.
                testProcessDetailrow["TestCaceled"] = testProcessDetail.TestCanceled;
                testProcessDetailrow["FailedReason"] = testProcessDetail.FailedReason;
                testProcessDetailrow["ClientTestResultID"] = testProcessDetail.ClientTestResultID;
                testProcessDetailrow["IsTest"] = testProcessDetail.IsTest;
                testProcessDetailrow["IsCalibration"] = testProcessDetail.IsCalibration;
                // The private overload catches its own exceptions, so the catch below only covers
                // failures while the two rows are being built.
                return Upload_test_result(appStatisticTableType, testStatisticsRow, testProcessDetailrow);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as the test upload, using TVP_ProgrammingProcessDetail and
        /// usp_InsertProgrammingStatistic. Any exception is swallowed without logging and gives
        /// false.
        /// </summary>
        private static bool Upload_programming_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticrow, DataRow ProgrammingProcessDetailrow)
        {
            try
            {
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticrow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_ProgrammingProcessDetail, ProgrammingProcessDetailrow);
                // The two output names are requested here too, even though the success test below
                // needs only one of them returned.
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_ProgrammingProcessDetail", appStatisticTableType.TVP_ProgrammingProcessDetail);

                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertProgrammingStatistic", appStatisticTableType.Proc_parameters, appStatisticTableType.Stored_proc_output_param);
                // Unlike the other uploads, this one succeeds when the procedure returns any value
                // at all, not only when it returns both output values.
                if (ret.Count > 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            // Reached when the procedure returns no values, or after a swallowed exception.
            return false;
        }

        /// <summary>
        /// Builds the programming detail row, copying the per-component versions, results and
        /// settings flags from the record, then delegates to the private overload.
        /// </summary>
        public static bool Upload_programming_result(ProgrammingProcessDetail ProgrammingProcessDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                DataRow appStatisticrow = BuildAppStatisticsRow(appStatisticTableType, ProgrammingProcessDetail.AppStatisticsData, ProcessType.Programming);
                DataRow ProgrammingProcessDetailrow = appStatisticTableType.TVP_ProgrammingProcessDetail.NewRow();
                ProgrammingProcessDetailrow["UpToDate"] = ProgrammingProcessDetail.UpToDate;
                ProgrammingProcessDetailrow["BrickMode"] = ProgrammingProcessDetail.BrickMode;
                ProgrammingProcessDetailrow["FailedReason"] = ProgrammingProcessDetail.FailedReason;
                // The column is IsManual while the property is ManualProgramming; the string must
                // match the column defined on the detail table, not the property.
                ProgrammingProcessDetailrow["IsManual"] = ProgrammingProcessDetail.ManualProgramming;
                ProgrammingProcessDetailrow["RetryCount"] = ProgrammingProcessDetail.RetryCount;
                // The controller, monitor and UI each contribute a result, an old version and a
                // new version, stored as given with no comparison between them.
                ProgrammingProcessDetailrow["ControllerResult"] = ProgrammingProcessDetail.ControllerResult;
                ProgrammingProcessDetailrow["MonitorResult"] = ProgrammingProcessDetail.MonitorResult;
                ProgrammingProcessDetailrow["UIResult"] = ProgrammingProcessDetail.UIResult;
                ProgrammingProcessDetailrow["ControllerOldVersion"] = ProgrammingProcessDetail.ControllerOldVersion;
                ProgrammingProcessDetailrow["MonitorOldVersion"] = ProgrammingProcessDetail.MonitorOldVersion;
                ProgrammingProcessDetailrow["UIOldVersion"] = ProgrammingProcessDetail.UIOldVersion;
                ProgrammingProcessDetailrow["ControllerNewVersion"] = ProgrammingProcessDetail.ControllerNewVersion;
                ProgrammingProcessDetailrow["MonitorNewVersion"] = ProgrammingProcessDetail.MonitorNewVersion;
                ProgrammingProcessDetailrow["UINewVersion"] = ProgrammingProcessDetail.UINewVersion;
                ProgrammingProcessDetailrow["GetUserSettingsSuccess"] = ProgrammingProcessDetail.GetUserSettingsSuccess;
                ProgrammingProcessDetailrow["SetUserSettingsSuccess"] = ProgrammingProcessDetail.SetUserSettingsSuccess;
                ProgrammingProcessDetailrow["FactoryDefaultSuccess"] = ProgrammingProcessDetail.FactoryDefaultSuccess;
                ProgrammingProcessDetailrow["SetDateTimeSuccess"] = ProgrammingProcessDetail.SetDateTimeSuccess;
                ProgrammingProcessDetailrow["Port"] = ProgrammingProcessDetail.Port;
                return Upload_programming_result(appStatisticTableType, appStatisticrow, ProgrammingProcessDetailrow);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as the test upload, using TVP_FactoryDefaultProcessDetail and
        /// usp_InsertFactoryDefaultStatistic. It needs both output values to succeed, and swallows
        /// exceptions without logging.
        /// </summary>
        private static bool Upload_factory_defalt_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticRow, DataRow factoryDefaultProcessDetailrow)
        {
            try
            {
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticRow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_FactoryDefaultProcessDetail, factoryDefaultProcessDetailrow);
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_FactoryDefaultProcessDetail", appStatisticTableType.TVP_FactoryDefaultProcessDetail);

                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertFactoryDefaultStatistic", appStatisticTableType.Proc_parameters, appStatisticTableType.Stored_proc_output_param);
                // Both requested output values must come back: a count of 2 or more gives true.
                if (ret.Count >= appStatisticTableType.Stored_proc_output_param.Count)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// The detail row has only two columns, the reset type and a display form of the reset
        /// name.
        /// </summary>
        public static bool Upload_factory_defalt_result(FactoryDefaultProcessDetail factoryDefaultProcessDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                DataRow appStatisticRow = BuildAppStatisticsRow(appStatisticTableType, factoryDefaultProcessDetail.AppStatisticsData, ProcessType.Factory_default);
                DataRow factoryDefaultProcessDetailrow = appStatisticTableType.TVP_FactoryDefaultProcessDetail.NewRow();
                factoryDefaultProcessDetailrow["FactoryDefaultType"] = factoryDefaultProcessDetail.FactoryDefaultType;
                // Underscores in the name are replaced by spaces before it is stored, so "A_B"
                // becomes "A B". A null name throws here, and the method returns false.
                factoryDefaultProcessDetailrow["FactoryDefaultName"] = factoryDefaultProcessDetail.FactoryDefaultName.Replace("_", " ");
                // By this point the name has already been converted, so the stored value never
                // contains the underscores of the original.
                return Upload_factory_defalt_result(appStatisticTableType, appStatisticRow, factoryDefaultProcessDetailrow);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as the test upload, using TVP_MainboardReplacementProcessDetail
        /// and usp_InsertMainboardReplacementStatistic. It needs both output values, and swallows
        /// exceptions without logging.
        /// </summary>
        private static bool Upload_mainboard_replacement_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticRow,
            DataRow mainboardReplacementProcessDetailrow)
        {
            try
            {
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticRow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_MainboardReplacementProcessDetail, mainboardReplacementProcessDetailrow);
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_MainboardReplacementProcessDetail", appStatisticTableType.TVP_MainboardReplacementProcessDetail);

                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertMainboardReplacementStatistic", appStatisticTableType.Proc_parameters,
                    appStatisticTableType.Stored_proc_output_param);
                if (ret.Count >= appStatisticTableType.Stored_proc_output_param.Count)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Copies the mainboard identity, the pass flags and the follow-up step results into the
        /// detail row, then delegates to the private overload.
        /// </summary>
        public static bool Upload_mainboard_replacement_result(MainboardReplacementProcessDetail mainboardReplacementProcessDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                DataRow appStatisticRow = BuildAppStatisticsRow(appStatisticTableType, mainboardReplacementProcessDetail.AppStatisticsData, ProcessType.Mainboard_replacement);
                DataRow mainboardReplacementProcessDetailrow = appStatisticTableType.TVP_MainboardReplacementProcessDetail.NewRow();
                mainboardReplacementProcessDetailrow["MainboardSerialNumber"] = mainboardReplacementProcessDetail.MainboardSerialNumber;
                mainboardReplacementProcessDetailrow["MainboardVersion"] = mainboardReplacementProcessDetail.MainboardVersion;
                mainboardReplacementProcessDetailrow["ICPPass"] = mainboardReplacementProcessDetail.ICPPass;
                mainboardReplacementProcessDetailrow["EOLPass"] = mainboardReplacementProcessDetail.EOLPass;
                // The column is Model while the property read is ModelID; the string has to match
                // the table's column name.
                mainboardReplacementProcessDetailrow["Model"] = mainboardReplacementProcessDetail.ModelID;
                mainboardReplacementProcessDetailrow["SoftwareID"] = mainboardReplacementProcessDetail.SoftwareID;
                mainboardReplacementProcessDetailrow["BrandID"] = mainboardReplacementProcessDetail.BrandID;
                mainboardReplacementProcessDetailrow["BLEName"] = mainboardReplacementProcessDetail.BLEName;
                mainboardReplacementProcessDetailrow["FailedReason"] = mainboardReplacementProcessDetail.FailedReason;
                mainboardReplacementProcessDetailrow["SoftwareUpdateRequired"] = mainboardReplacementProcessDetail.SoftwareUpdateRequired;
                mainboardReplacementProcessDetailrow["UpdateERPSuccess"] = mainboardReplacementProcessDetail.UpdateERPSuccess;
                mainboardReplacementProcessDetailrow["FactoryDefaultSuccess"] = mainboardReplacementProcessDetail.FactoryDefaultSuccess;
                mainboardReplacementProcessDetailrow["SetDateTimeSuccess"] = mainboardReplacementProcessDetail.SetDateTimeSuccess;
                mainboardReplacementProcessDetailrow["ClearCalibrationsSuccess"] = mainboardReplacementProcessDetail.ClearCalibrationsSuccess;
                return Upload_mainboard_replacement_result(appStatisticTableType, appStatisticRow, mainboardReplacementProcessDetailrow);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as the test upload, using TVP_FrontboardReplacementProcessDetail
        /// and usp_InsertFrontboardReplacementStatistic. Unlike the other process types, it logs
        /// caught exceptions at error level.
        /// </summary>
        private static bool Upload_frontboard_replacement_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticRow, DataRow frontboardReplacementProcessDetailrow)
        {
            try
            {
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticRow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_FrontboardReplacementProcessDetail, frontboardReplacementProcessDetailrow);
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_FrontboardReplacementProcessDetail", appStatisticTableType.TVP_FrontboardReplacementProcessDetail);

                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertFrontboardReplacementStatistic", appStatisticTableType.Proc_parameters, appStatisticTableType.Stored_proc_output_param);
                // Success needs both requested outputs, so a count of 2 or more gives true.
                if (ret.Count >= appStatisticTableType.Stored_proc_output_param.Count)
                {
                    return true;
                }
            }
            catch(Exception ex)
            {
                // The exception is logged with its message only, and then false is returned below.
                Logger.Log.Error("Not upoaded - "+ ex.Message);
            }
            return false;
        }

        /// <summary>
        /// The detail row carries a single column, BLEName; all other data travels in the common
        /// row.
        /// </summary>
        public static bool Upload_frontboard_replacement_result(FrontboardReplacementProcessDetail frontboardReplacementProcessDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                DataRow appStatisticRow = BuildAppStatisticsRow(appStatisticTableType, frontboardReplacementProcessDetail.AppStatisticsData, ProcessType.Frontboard_Replacement);
                DataRow frontboardReplacementProcessDetailrow = appStatisticTableType.TVP_FrontboardReplacementProcessDetail.NewRow();
                frontboardReplacementProcessDetailrow["BLEName"] = frontboardReplacementProcessDetail.BLEName;
                return Upload_frontboard_replacement_result(appStatisticTableType, appStatisticRow, frontboardReplacementProcessDetailrow);
            }
            catch(Exception ex)
            {
                // This catch covers failures while building the rows, such as a null
                // AppStatisticsData. Upload failures are already logged and reported as false by
                // the private overload.
                Logger.Log.Error("Not upoaded result - " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike the other private uploads, this one does not return false on an exception. It
        /// wraps the exception and rethrows it, and the public overload catches it, logs it and
        /// returns false.
        /// </summary>
        private static bool Upload_application_loaded_result(SQLAppStatisticTableType appStatisticTableType, DataRow appStatisticRow, DataRow appicationLoadedDetailrow)
        {
            try
            {
                // The row copies and parameter setup match the other uploads. Only the exception
                // handling below differs.
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppStatistics, appStatisticRow);
                BuildAppStatisticsTableType(appStatisticTableType.TVP_AppicationLoadedDetail, appicationLoadedDetailrow);
                appStatisticTableType.Stored_proc_output_param = new List<string> { "@ProcessDetailsID", "@AppStatisticID" };
                appStatisticTableType.Proc_parameters.Add("TVP_AppStatistics", appStatisticTableType.TVP_AppStatistics);
                appStatisticTableType.Proc_parameters.Add("TVP_AppicationLoadedDetail", appStatisticTableType.TVP_AppicationLoadedDetail);

                var ret = new Dictionary<string, object>();
                ret = _dataBaseAPI.RunStoredProcedure("usp_InsertAppicationLoadedStatistic", appStatisticTableType.Proc_parameters, appStatisticTableType.Stored_proc_output_param);
                if (ret.Count >= appStatisticTableType.Stored_proc_output_param.Count)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The original exception becomes the InnerException, and its message is appended
                // after a fixed prefix, so the log written by the public overload contains both
                // texts.
                throw new Exception("Problem to construct dictionary - " + ex.Message, ex);
            }
            // Reached only when the procedure returns fewer than two values; exceptions never
            // reach this line because the catch rethrows.
            return false;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Picks the upload by the exact runtime type. A subclass of a listed type matches none of
        /// the branches and gives false. A null argument throws NullReferenceException.
        /// </summary>
        public static bool UploadStatistics(AppStatisticsBase statisticBase)
        {
            Type type = statisticBase.GetType();

            // Each branch compares with == against one concrete type, so at most one branch can
            // match and the order of the checks does not change the result.
            if (type == typeof(ApplicationLoadedDetail))
            {
                // The public overload called here catches the rethrown exception from its private
                // overload, so this branch also yields false rather than throwing.
                return Upload_application_loaded_result((ApplicationLoadedDetail)statisticBase);
            }
            else if (type == typeof(FactoryDefaultProcessDetail))
            {
                return Upload_factory_defalt_result((FactoryDefaultProcessDetail)statisticBase);
            }
            else if (type == typeof(FrontboardReplacementProcessDetail))
            {
                return Upload_frontboard_replacement_result((FrontboardReplacementProcessDetail)statisticBase);
            }
            else if (type == typeof(MainboardReplacementProcessDetail))
            {
                return Upload_mainboard_replacement_result((MainboardReplacementProcessDetail)statisticBase);
            }
            else if (type == typeof(ProgrammingProcessDetail))
            {
                return Upload_programming_result((ProgrammingProcessDetail)statisticBase);
            }
            else if (type == typeof(TestProcessDetail))
            {
                return Upload_test_result((TestProcessDetail)statisticBase);
            }

            // Any other runtime type, including AppStatisticsBase itself, returns false without
            // logging or touching the database.
            return false;
        }

        /// <summary>
        /// Catches exceptions from building the rows and the wrapped exception rethrown by the
        /// private overload, logs them at error level, and reports false.
        /// </summary>
        public static bool Upload_application_loaded_result(ApplicationLoadedDetail appicationLoadedDetail)
        {
            try
            {
                SQLAppStatisticTableType appStatisticTableType = new SQLAppStatisticTableType();
                // ProcessType.Application_loaded becomes the ProcessID stored in the common row,
                // the same way every other upload records its own process type.
                DataRow appStatisticrow = BuildAppStatisticsRow(appStatisticTableType, appicationLoadedDetail.AppStatisticsData, ProcessType.Application_loaded);
                DataRow appicationLoadedDetailrow = appStatisticTableType.TVP_AppicationLoadedDetail.NewRow();
                appicationLoadedDetailrow["PrimaryScreenWidth"] = appicationLoadedDetail.PrimaryScreenWidth;
                appicationLoadedDetailrow["PrimaryScreenHeight"] = appicationLoadedDetail.PrimaryScreenHeight;
                appicationLoadedDetailrow["DPI"] = appicationLoadedDetail.DPI;
                appicationLoadedDetailrow["ScreenCount"] = appicationLoadedDetail.ScreenCount;
                appicationLoadedDetailrow["Language"] = appicationLoadedDetail.Language;
                // The column is Windows while the property is Window; the string must match the
                // column defined on TVP_AppicationLoadedDetail.
                appicationLoadedDetailrow["Windows"] = appicationLoadedDetail.Window;
                return Upload_application_loaded_result(appStatisticTableType, appStatisticrow, appicationLoadedDetailrow);
            }
            catch(Exception ex)
            {
                // The log line carries the DPI value and the exception message. For a failure from
                // the private overload, that message starts with the wrapper's prefix followed by
                // the original text.
                Logger.Log.Error(string.Format("Details about {0} not uploaded - {1}", appicationLoadedDetail.DPI, ex.Message));
                return false;
            }
        }

        #endregion Public Methods
    }
}
