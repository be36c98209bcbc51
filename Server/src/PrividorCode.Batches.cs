/*
 * Reads robot production data from Excel workbooks under Temp\Prod on the current user's desktop
 * and writes batch and end-of-line records to SQL Server through IDataBaseAPI. The two batch
 * builders walk a sheet row by row and keep one open batch in local variables. A batch closes when
 * the batch time, part number or model name changes, or when the serial stops ending with the
 * row's batch number; the closed batch then becomes a procedure, a PRCProductBatches row and
 * updated Products rows. The EOL updater loads every product, finds its passing end-of-line test
 * by platform, and then either inserts a ProductRobots row or rewrites EOLTime on the rows that
 * exist. The query helpers defined here catch their own exceptions and return null, 0 or a default
 * DateTime instead.
 */
using Infra.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using static Server.Logger;

namespace Server
{
    public partial class PrividorCode
    {
        /// <summary>
        /// Groups consecutive rows of the "RK Models" sheet into product batches and links each
        /// robot's Products row to its batch. Rows are compared only with the row before them, so
        /// the sheet's row order decides batch membership.
        /// </summary>
        public void NewProductionBuildIsraelRKBatches(IDataBaseAPI dataBaseAPI)
        {
            ExcelAPI excelAPI = new ExcelAPI();
            string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + $"\\Temp\\Prod\\IsraelBatches.xlsx";
            string sheetName = $"RK Models";
            excelAPI.Create_excel_application(sheetName, true);
            // The loop reads columns ID, RobotSerial, PartNumber, ModelName, Region, Batch Time
            // and BatchID from this table. If a column is missing, every row throws and the catch
            // skips that row.
            DataTable result = excelAPI.Get_sheet_data_to_data_table(fileName, sheetName);
            // totalRows is counted down once per handled row and only feeds the "Remaining" figure
            // in the log lines.
            int totalRows = result.Rows.Count;
            Stopwatch newProductionStopWatch = Stopwatch.StartNew();
            Stopwatch newProductionIndividualStopWatch = Stopwatch.StartNew();
            Log.Info($"***************** Build Israel Batches Start ***************** , Total rows = {totalRows}");
            int _ID = 0;
            string _robotSerialNumber, _partNumber, _modelName, _regions;
            int _batchID;
            // endBatchTime holds the previous row's batch time. Until the row with ID 1 sets it,
            // it is default(DateTime).
            DateTime batchTime, endTime, endBatchTime = new DateTime();
            // The last*, firstSerialNumber, producedCount and serialNumbers variables together
            // describe the batch that is still open. They persist across loop iterations and are
            // reset only when a batch is closed.
            string lastSerialNumber = "";
            string lastPartNumber = "";
            string lastModelName = "";
            int producedCount = 0;
            string firstSerialNumber = "";
            int productBatchID = 0;
            List<string> serialNumbers = new List<string>();
            foreach (DataRow row in result.Rows)
            {
                try
                {
                    // On a failed parse TryParse sets _ID to 0, so such a row is never treated as
                    // the first row.
                    if (!int.TryParse(row["ID"].ToString(), out _ID))
                    {
                        // Error
                    }
                    if (row["RobotSerial"] == DBNull.Value || string.IsNullOrEmpty(row["RobotSerial"].ToString()))
                    {
                    }
                    _robotSerialNumber = row["RobotSerial"].ToString();
                    if (row["PartNumber"] == DBNull.Value || string.IsNullOrEmpty(row["PartNumber"].ToString()))
                    {
                    }
                    _partNumber = row["PartNumber"].ToString();

                    if (row["ModelName"] == DBNull.Value || string.IsNullOrEmpty(row["ModelName"].ToString()))
                    {
                    }
                    _modelName = row["ModelName"].ToString();
                    if (row["Region"] == DBNull.Value || string.IsNullOrEmpty(row["Region"].ToString()))
                    {
                        _regions = "";
                    }
                    else
                        _regions = row["Region"].ToString();

                    // A failed parse leaves batchTime at DateTime.MinValue. That value is then
                    // compared with the previous row's time like any other.
                    if (!DateTime.TryParse(row["Batch Time"].ToString(), out batchTime))
                    {
                        //Error
                    }
                    endTime = batchTime;
                    // The first character of BatchID is dropped before parsing, so "X07" becomes 7
                    // and its leading zero is lost. An empty cell makes Remove throw, and the
                    // catch skips the row.
                    if (!int.TryParse(row["BatchID"].ToString().Remove(0, 1), out _batchID))
                    {
                        // Error
                    }
                    Log.Info($"Update Batches ID {_ID}, Remaining = {totalRows}, Robot serial {_robotSerialNumber}");
                    // The row with ID 1 seeds the open batch without any comparison, because there
                    // is no previous row to compare it with.
                    if (_ID == 1)
                    {
                        firstSerialNumber = _robotSerialNumber;
                        serialNumbers.Add(_robotSerialNumber);
                        lastSerialNumber = _robotSerialNumber; // save the last serial number
                        endBatchTime = batchTime;
                        lastPartNumber = _partNumber;
                        lastModelName = _modelName;
                        totalRows--;
                        producedCount++;
                        continue;
                    }
                    // A new batch starts when any one test differs from the previous row. Example:
                    // BatchID "X07" gives "7", so serial "...1207" passes the suffix test and
                    // "...1210" forces a close.
                    if ((endBatchTime != batchTime || lastPartNumber != _partNumber || lastModelName != _modelName) || !(_robotSerialNumber.EndsWith(_batchID.ToString()))) // If one of the otions found
                    {
                        if (producedCount != serialNumbers.Count)
                        {
                            // Error
                        }
                        // The closed batch's own time, endBatchTime from the previous row, is used
                        // as both the start and end of its procedure. The current row's time is
                        // not used.
                        int operationProceduresID = NewProductionAddProcedure(dataBaseAPI, 2, 100, 17, 1, endBatchTime, endBatchTime);
                        // The part number is taken from the closed batch, not from the row that
                        // triggered the close.
                        int productConfigurationID = NewProductionGetProductConfiguration(dataBaseAPI, lastPartNumber);
                        // The start and end dates come from the earliest and latest passing test
                        // times of the closed batch's serials. If no test is found, they fall back
                        // to default(DateTime).
                        DateTime startDateUTC = NewProductionGetBatchStartDate(dataBaseAPI, serialNumbers);
                        DateTime endDateUTC = NewProductionGetBatchEndDate(dataBaseAPI, serialNumbers);
                        // producedCount is passed both as the planned count and as the produced
                        // count.
                        productBatchID = NewProductionInsertNewBatch(dataBaseAPI, operationProceduresID, productConfigurationID, producedCount, firstSerialNumber, lastSerialNumber, producedCount, startDateUTC, endDateUTC);
                        Log.Info($"End Batch, Batch ID = {productBatchID}, ID {_ID}, Remaining = {totalRows},");
                        // Every serial in the closed batch is pointed at the batch ID returned by
                        // the insert. Apostrophes are doubled to keep the SQL literal intact.
                        foreach(string serial in serialNumbers)
                        {
                            if(!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].Products set ProductBatchID = {productBatchID} where ProductSerialNumber = '{serial?.Replace("'", "''")}'"))
                                {
                                    // Error
                                }
                        }
                        // The current row opens the next batch as its only member, so it is
                        // counted once and not again in the else branch.
                        lastSerialNumber = _robotSerialNumber;
                        producedCount = 1;
                        serialNumbers = new List<string>();
                        serialNumbers.Add(_robotSerialNumber);
                        firstSerialNumber = _robotSerialNumber;
                    }
                    else
                    {
                        producedCount++;
                        serialNumbers.Add(_robotSerialNumber);
                    }

                    // This runs after both branches so that the next row is compared with this
                    // one.
                    lastSerialNumber = _robotSerialNumber;
                    endBatchTime = batchTime;
                    lastPartNumber = _partNumber;
                    lastModelName = _modelName;
                    totalRows--;
                }
                catch (Exception ex)
                {

                }
            }
            // The logged duration is measured from before the first row to here and includes all
            // the database round trips.
            newProductionStopWatch.Stop();
            newProductionIndividualStopWatch.Stop();
            Log.Info($"***************** Build Israel Batches END ***************** , remaining = {totalRows},Duration = {newProductionStopWatch.Elapsed}");
        }
        
        /// <summary>
        /// Same algorithm as the RK builder, but it reads the "RT Models" sheet. A change to the
        /// batch-boundary rule or the column names has to be made in both methods.
        /// </summary>
        public void NewProductionBuildIsraelRTBatches(IDataBaseAPI dataBaseAPI)
        {
            ExcelAPI excelAPI = new ExcelAPI();
            string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + $"\\Temp\\Prod\\IsraelBatches.xlsx";
            string sheetName = $"RT Models";
            excelAPI.Create_excel_application(sheetName, true);
            // The sheet needs the same headers as the RK sheet. A missing column makes each row
            // throw, and the row is dropped silently.
            DataTable result = excelAPI.Get_sheet_data_to_data_table(fileName, sheetName);
            int totalRows = result.Rows.Count;
            Stopwatch newProductionStopWatch = Stopwatch.StartNew();
            Stopwatch newProductionIndividualStopWatch = Stopwatch.StartNew();
            Log.Info($"***************** Build Israel Batches Start ***************** , Total rows = {totalRows}");
            int _ID = 0;
            string _robotSerialNumber, _partNumber, _modelName, _regions;
            int _batchID;
            // endBatchTime starts as default(DateTime) and is first set by the row whose ID is 1.
            DateTime batchTime, endTime, endBatchTime = new DateTime();
            string lastSerialNumber = "";
            string lastPartNumber = "";
            string lastModelName = "";
            int producedCount = 0;
            string firstSerialNumber = "";
            int productBatchID = 0;
            List<string> serialNumbers = new List<string>();
            foreach (DataRow row in result.Rows)
            {
                try
                {
                    if (!int.TryParse(row["ID"].ToString(), out _ID))
                    {
                        // Error
                    }
                    if (row["RobotSerial"] == DBNull.Value || string.IsNullOrEmpty(row["RobotSerial"].ToString()))
                    {
                    }
                    _robotSerialNumber = row["RobotSerial"].ToString();
                    if (row["PartNumber"] == DBNull.Value || string.IsNullOrEmpty(row["PartNumber"].ToString()))
                    {
                    }
                    _partNumber = row["PartNumber"].ToString();

                    if (row["ModelName"] == DBNull.Value || string.IsNullOrEmpty(row["ModelName"].ToString()))
                    {
                    }
                    _modelName = row["ModelName"].ToString();
                    if (row["Region"] == DBNull.Value || string.IsNullOrEmpty(row["Region"].ToString()))
                    {
                        _regions = "";
                    }
                    else
                        _regions = row["Region"].ToString();

                    if (!DateTime.TryParse(row["Batch Time"].ToString(), out batchTime))
                    {
                        //Error
                    }
                    endTime = batchTime;
                    // The leading character is stripped here too, so only the digits after it take
                    // part in the serial-suffix test.
                    if (!int.TryParse(row["BatchID"].ToString().Remove(0, 1), out _batchID))
                    {
                        // Error
                    }
                    Log.Info($"Update Batches ID {_ID}, Remaining = {totalRows}, Robot serial {_robotSerialNumber}");
                    // Seeding depends on a row with ID 1. Rows before it are compared against
                    // empty part and model values.
                    if (_ID == 1)
                    {
                        firstSerialNumber = _robotSerialNumber;
                        serialNumbers.Add(_robotSerialNumber);
                        lastSerialNumber = _robotSerialNumber; // save the last serial number
                        endBatchTime = batchTime;
                        lastPartNumber = _partNumber;
                        lastModelName = _modelName;
                        totalRows--;
                        producedCount++;
                        continue;
                    }
                    // All four conditions are checked against the previous row only, not against
                    // the first row of the batch.
                    if ((endBatchTime != batchTime || lastPartNumber != _partNumber || lastModelName != _modelName) || !(_robotSerialNumber.EndsWith(_batchID.ToString()))) // If one of the otions found
                    {
                        if (producedCount != serialNumbers.Count)
                        {
                            // Error
                        }
                        // The same constant procedure arguments are used as on the RK sheet. Only
                        // the times and serials differ between the two builders.
                        int operationProceduresID = NewProductionAddProcedure(dataBaseAPI, 2, 100, 17, 1, endBatchTime, endBatchTime);
                        int productConfigurationID = NewProductionGetProductConfiguration(dataBaseAPI, lastPartNumber);
                        DateTime startDateUTC = NewProductionGetBatchStartDate(dataBaseAPI, serialNumbers);
                        DateTime endDateUTC = NewProductionGetBatchEndDate(dataBaseAPI, serialNumbers);
                        // The returned batch ID is then written to each serial's Products row
                        // below.
                        productBatchID = NewProductionInsertNewBatch(dataBaseAPI, operationProceduresID, productConfigurationID, producedCount, firstSerialNumber, lastSerialNumber, producedCount, startDateUTC, endDateUTC);
                        Log.Info($"End Batch, Batch ID = {productBatchID}, ID {_ID}, Remaining = {totalRows},");
                        foreach (string serial in serialNumbers)
                        {
                            if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].Products set ProductBatchID = {productBatchID} where ProductSerialNumber = '{serial?.Replace("'", "''")}'"))
                            {
                                // Error
                            }
                        }
                        lastSerialNumber = _robotSerialNumber;
                        producedCount = 1;
                        // A fresh list is created instead of clearing the old one, so the serials
                        // already written are not touched again.
                        serialNumbers = new List<string>();
                        serialNumbers.Add(_robotSerialNumber);
                        firstSerialNumber = _robotSerialNumber;
                    }
                    else
                    {
                        producedCount++;
                        serialNumbers.Add(_robotSerialNumber);
                    }

                    lastSerialNumber = _robotSerialNumber;
                    endBatchTime = batchTime;
                    lastPartNumber = _partNumber;
                    lastModelName = _modelName;
                    // totalRows is decremented here and in the ID 1 branch, so every row that does
                    // not throw lowers it once.
                    totalRows--;
                }
                catch (Exception ex)
                {

                }
            }
            newProductionStopWatch.Stop();
            newProductionIndividualStopWatch.Stop();
            Log.Info($"***************** Build Israel Batches END ***************** , remaining = {totalRows},Duration = {newProductionStopWatch.Elapsed}");
        }
       

        /// <summary>
        /// For each product in the database, finds its passing end-of-line test and records the
        /// result in ProductRobots. A new row is inserted with versions, BIT status and GSM region,
        /// or EOLTime is refreshed on existing rows. Platform 4 reads the client test tables,
        /// platform 5 reads the test-station table, and other platforms are only logged.
        /// </summary>
        public void NewProductionUpdateEOLTime(IDataBaseAPI dataBaseAPI)
        {

            #region Get The EOL Data
            ExcelAPI excelAPI = new ExcelAPI();
            string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + $"\\Temp\\Prod\\EOL.xlsx";
            string sheetName = $"DataSheet";
            excelAPI.Create_excel_application(sheetName, true);
            // The EOL workbook is used only as a fallback source of MainboardVersion. Its rows are
            // matched by the "Robot Serial" column.
            DataTable result = excelAPI.Get_sheet_data_to_data_table(fileName, sheetName);
            #endregion
            #region Failed MainBoards
            List<string> failedMainboardSerialNumbers = new List<string>();
            // Collects mainboard serials from successful runs of one test whose detail JSON
            // contains a measured result of "5". The list is handed to
            // NewProductionGetMainboardRevision for every RK robot that needs a new ProductRobots
            // row.
            DataTable result1 = dataBaseAPI.SendQuery("Select CTR.MainboardSerial FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] CTR Join[VELTEVEX_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID where CTR.TestID = 234 and CTRD.TestCommandID = 1589	and CTR.Result = 'Finish_Success' and CTRD.MeasuredResultJSON Like('%\"Measured_result\":\"5\"%') and CTRD.ClientTestResultID In(Select ClientTestResultID FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] where TestID = 234) Order by CTR.ClientTestResultID", 240);
            foreach (DataRow row1 in result1.Rows)
            {
                failedMainboardSerialNumbers.Add(row1[0].ToString());
            }
            #endregion
            #region Get The ROBOT Serial needs to be updated

            // The join gives each product row its PlatformID. The RK and RT fallbacks also read
            // MainboardVersion from this joined row when the workbook has no match.
            DataTable robots = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Products P Left join[DALRONO_GRR_DB].[dbo].ProductConfigurations PC On PC.ProductConfigurationID = p.ProductConfigurationID",240);
            int totalRows = robots.Rows.Count;
            Stopwatch newProductionStopWatch = Stopwatch.StartNew();
            Stopwatch newProductionStopWatchIndividual = Stopwatch.StartNew();
            #endregion
            Log.Info($"***************** Update EOL time Start ***************** , Total rows = {totalRows}");
            int clientTestResultID = 0;
            string _EOLTime = "";
            string MainboardSerial = "";
            string _robotSerialNumber;
            int _platformID;
            int productID;
            int productRobotID = 0;
            string _region = "";
            string GSMRegionName = "";
            int GSMRegion, BITStatus, MainboardVersion;
            int _BLESoftwareVersion, _SWSoftwareVersionRelease, _SWSoftwareVersionTest, _MonitorSoftwareVersionRelease, _MonitorSoftwareVersionTest, _UISoftwareVersion;
            // EOLTime is declared outside the loop, so each branch must assign it before use. Both
            // TryParse calls do this even when parsing fails.
            DateTime EOLTime = new DateTime();
            foreach (DataRow robot in robots.Rows)
            {
                try
                {
                    // The per-robot stopwatch is restarted here so each logged Duration covers
                    // only the current robot.
                    newProductionStopWatchIndividual.Restart();
                    // A failed parse leaves productID at 0, and the ProductRobots lookup then runs
                    // with ProductID = 0.
                    if (!int.TryParse(robot["ProductID"].ToString(), out productID))
                    {
                    }
                    if (robot["ProductSerialNumber"] == DBNull.Value || string.IsNullOrEmpty(robot["ProductSerialNumber"].ToString()))
                    {
                    }
                    _robotSerialNumber = robot["ProductSerialNumber"].ToString();

                    #region Get Platform Information
                    if (!int.TryParse(robot["PlatformID"].ToString(), out _platformID))
                    {
                    }
                    #endregion
                    if (_platformID == 4)// RK
                    {
                        #region Get The EOL Data
                        // Returns the most recent successful run of either RK end-of-line test for
                        // this serial, or null when there is none or the query fails.
                        DataRow clientTestResultDataRow = NewProductionGetRKEOLData(dataBaseAPI, _robotSerialNumber);
                        #endregion

                        #region Continue in case the EOL for the ROBOT was not found
                        // This early exit does its own logging and counting down, because continue
                        // skips the shared log line at the end of the loop.
                        if (clientTestResultDataRow == null) // EOL not found for this robot
                        {
                            Log.Info($"Update Robot serial {_robotSerialNumber},Duration {newProductionStopWatchIndividual.Elapsed}, Remaining = {totalRows},");
                            totalRows--;
                            continue;
                        }
                        #endregion

                        #region Extract The EOL Data
                        // The test result ID is needed later to look up this run's BIT results.
                        if (!int.TryParse(clientTestResultDataRow["ClientTestResultID"].ToString(), out clientTestResultID))
                        {
                            //Error
                        }
                        // TestUTCTime is stored as read, with no time-zone conversion, unlike the
                        // RT path.
                        if (!DateTime.TryParse(clientTestResultDataRow["TestUTCTime"].ToString(), out EOLTime))
                        {
                            EOLTime = new DateTime();
                        }
                        #endregion
                        #region Update The Product Robots
                        // The existing ProductRobots rows for this product decide the branch. With
                        // none, a full row is inserted; otherwise only EOLTime is updated.
                        DataTable productRobot = dataBaseAPI.SendQuery($"Select * From [DALRONO_GRR_DB].[dbo].ProductRobots where ProductID = {productID}",240);
                        if (productRobot == null || productRobot.Rows.Count == 0) // Need to add a new ProductRobot
                        {
                            if (clientTestResultDataRow["MainboardSerial"] == DBNull.Value || string.IsNullOrEmpty(clientTestResultDataRow["MainboardSerial"].ToString()))
                            {
                                // Error
                            }
                            // The mainboard serial is upper-cased before it goes to the revision
                            // lookup together with the failed-mainboard list.
                            MainboardSerial = clientTestResultDataRow["MainboardSerial"].ToString().ToUpper();
                            // A result of 0 means the revision could not be found. The workbook,
                            // and then the product row, are tried next.
                            MainboardVersion = NewProductionGetMainboardRevision(dataBaseAPI, _robotSerialNumber, failedMainboardSerialNumbers, MainboardSerial);
                            if (MainboardVersion == 0) // Failed to get Mainboard Version.
                            {
                                // The match uses Contains, so serial "123" also matches a workbook
                                // value of "A1234". A blank "Robot Serial" cell yields null,
                                // Contains then throws, and the robot is skipped by the outer
                                // catch.
                                var result9 = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber));
                                DataRow mainboardVersionRow;
                                // One match or several both take the first matching row. With no
                                // match, the product row from the database query is used.
                                if (result9.Count() == 1)
                                {
                                    mainboardVersionRow = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber)).CopyToDataTable().Rows[0];

                                }
                                else if (result9.Count() > 1)
                                {
                                    mainboardVersionRow = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber)).CopyToDataTable().Rows[0];

                                }
                                else
                                {
                                    mainboardVersionRow = robot;
                                }
                                int num;
                                // If the value does not parse, MainboardVersion stays 0 and that
                                // value is inserted.
                                if (int.TryParse(mainboardVersionRow["MainboardVersion"].ToString(), out num))
                                {
                                    MainboardVersion = num;
                                }
                                else
                                {
                                    //Error
                                }

                                if (MainboardVersion == 0) // Could not TryParse the value.
                                {
                                    //Error
                                }
                            }
                            // These unboxing casts need the exact column types: short for most and
                            // int for SoftwareVersionRelease. A DBNull or a different type throws,
                            // and the outer catch skips the robot.
                            _BLESoftwareVersion = (short)clientTestResultDataRow["BLESoftwareVersion"];
                            _SWSoftwareVersionRelease = (int)clientTestResultDataRow["SoftwareVersionRelease"];
                            _SWSoftwareVersionTest = (short)clientTestResultDataRow["SoftwareVersionTest"];
                            _MonitorSoftwareVersionRelease = (short)clientTestResultDataRow["MonitorSoftwareVersionRelease"];
                            _MonitorSoftwareVersionTest = (short)clientTestResultDataRow["MonitorSoftwareVersionTest"];
                            _UISoftwareVersion = (short)clientTestResultDataRow["UISoftwareVersion"];

                            // The comparison is exact and case-sensitive, so "eu" or a padded
                            // value maps to 0.
                            GSMRegionName = clientTestResultDataRow["GSMRegion"].ToString();
                            if (GSMRegionName == "EU")
                                GSMRegion = 1;
                            else if (GSMRegionName == "US")
                                GSMRegion = 2;
                            else
                                GSMRegion = 0;

                            // Fetches the BIT numbers recorded by three test commands within this
                            // single test run.
                            DataTable BITTestResultDataTable = dataBaseAPI.SendQuery($"Select BTR.BITNumber FROM [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] CTR Join[VELTEVEX_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID " +
                               $" Join[VELTEVEX_PC_COMMON].[dbo].[BITTestResult] BTR On BTR.ClientTestResultDetailsID = CTRD.ClientTestResultDetailsID " +
                                $"where CTR.ClientTestResultID = {clientTestResultID} and (CTRD.TestCommandID = 14906 Or CTRD.TestCommandID = 3964 Or CTRD.TestCommandID = 1833)",240); // 12 or 21 or 24
                            // With no BIT result, GSMRegion is also reset to 0, overriding the
                            // region read from the GSMRegion column.
                            if (BITTestResultDataTable.Rows.Count == 0)
                            {
                                BITStatus = 0;
                                GSMRegion = 0;
                            }
                            else if (BITTestResultDataTable.Rows.Count == 1)
                            {
                                // BITNumber 12 maps to status 1, and 21 or 24 map to 2. For
                                // example, a stored 21 becomes 2, and any other value becomes 0.
                                if (!int.TryParse(BITTestResultDataTable.Rows[0]["BITNumber"].ToString(), out BITStatus))
                                {
                                    // Error
                                }
                                if (BITStatus == 12)
                                    BITStatus = 1;
                                else if (BITStatus == 24 || BITStatus == 21)
                                    BITStatus = 2;
                                else
                                    BITStatus = 0;
                            }
                            else
                            {
                                // Error
                                if (!int.TryParse(BITTestResultDataTable.Rows[0]["BITNumber"].ToString(), out BITStatus))
                                {
                                    // Error
                                }
                                // With several BIT rows only the first is used. The query has no
                                // ORDER BY, so which row comes first is not fixed.
                                if (BITStatus == 12)
                                    BITStatus = 1;
                                else if (BITStatus == 21 || BITStatus == 24)
                                    BITStatus = 2;
                                else
                                    BITStatus = 0;
                            }
                            // The ID returned by the insert is kept in productRobotID, but this
                            // method does not use it further.
                            productRobotID = NewProductionAddProductRobot(dataBaseAPI, productID, BITStatus, MainboardVersion, _BLESoftwareVersion, _SWSoftwareVersionRelease, _SWSoftwareVersionTest, _MonitorSoftwareVersionRelease, _MonitorSoftwareVersionTest, _UISoftwareVersion, GSMRegion, EOLTime);
                        }
                        else
                        {
                            if (productRobot.Rows.Count != 1)
                            {
                                // Error
                            }
                            // Every ProductRobots row of the product gets the same EOLTime. Their
                            // other columns are left unchanged.
                            foreach (DataRow productRobotRow in productRobot.Rows)
                            {
                                if (!int.TryParse(productRobotRow["ProductRobotID"].ToString(), out productRobotID))
                                {
                                    //Error
                                }
                                if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].[ProductRobots] set EOLTime = '{EOLTime.ToString("yyyy - MM - dd HH: mm:ss: fff")}' Where ProductRobotID = {productRobotID}"))
                                {
                                    // Error
                                }
                            }
                        }
                        #endregion

                    }
                    else if (_platformID == 5) // RT
                    {
                        #region Get The EOL Data
                        // Returns a passing test-station record for this serial, or null. The
                        // query has no ORDER BY, so with several passes the row returned is not
                        // fixed.
                        DataRow clientTestResultDataRow = NewProductionGetRTEOLTime(dataBaseAPI, _robotSerialNumber);
                        #endregion
                        // The workbook match works the same way as on the RK path: substring
                        // matching, and the first row when there are several.
                        var result2 = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber));
                        DataRow _ClientTestResultDataRow;
                        if (result2.Count() == 1)
                        {
                            _ClientTestResultDataRow = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber)).CopyToDataTable().Rows[0];

                        }
                        else if (result2.Count() > 1)
                        {
                            _ClientTestResultDataRow = result.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(_robotSerialNumber)).CopyToDataTable().Rows[0];

                        }
                        else
                        {
                            _ClientTestResultDataRow = robot;
                        }
                        // The robot is skipped only when neither the test-station record nor a
                        // workbook row exists. This skip bypasses the final log line and the
                        // countdown.
                        if (clientTestResultDataRow == null && result2.Count() == 0) // EOL not found for this robot
                        {
                            continue;
                        }
                        #region Extract The EOL Data
                        // Test-station column names include the trailing colon. A failed parse
                        // sets EOLTime to DateTime.MinValue.
                        if (!DateTime.TryParse(clientTestResultDataRow["Test End Time:"].ToString(), out EOLTime))
                        {
                            //Error
                        }

                        // ToUniversalTime treats the parsed value as local time when its Kind is
                        // Unspecified, so the stored EOLTime is shifted by the machine's UTC
                        // offset.
                        EOLTime = EOLTime.ToUniversalTime();
                        #endregion

                        #region Update The Product Robots
                        DataTable productRobot = dataBaseAPI.SendQuery($"Select * From [DALRONO_GRR_DB].[dbo].ProductRobots where ProductID = {productID}",240);
                        if (productRobot == null || productRobot.Rows.Count == 0) // Need to add a new ProductRobot
                        {
                            // These defaults are inserted whenever the test-station columns below
                            // fail to parse. For RT they are kept as they are.
                            MainboardVersion = 0;
                            _BLESoftwareVersion = 57;
                            _SWSoftwareVersionRelease = 0;
                            _SWSoftwareVersionTest = 0;
                            _MonitorSoftwareVersionRelease = 0; //? Not RT
                            _MonitorSoftwareVersionTest = 0; //? Not RT
                            _UISoftwareVersion = 0; //? Not RT
                            GSMRegion = 0; //? Not RT
                            // Get the MainboardVersion
                            if (!int.TryParse(clientTestResultDataRow["Robot Configuration 3 1 - 3 2 1"].ToString(), out MainboardVersion))
                            {
                                // MainboardVersion is tried from two test-station columns in turn,
                                // and then from the workbook or product row. If all three fail, it
                                // is 0.
                                if (!int.TryParse(clientTestResultDataRow["Robot Configuration 3 1 - Mainboard Version 1"].ToString(), out MainboardVersion))
                                {
                                    if (!int.TryParse(_ClientTestResultDataRow["MainboardVersion"].ToString(), out MainboardVersion)) // TryParse failed
                                    {
                                    }
                                }
                            }

                            // Get the Software Version Release and Test.
                            if (!int.TryParse(clientTestResultDataRow["Load FT SW Version 36 1 - 36 1 1"].ToString(), out _SWSoftwareVersionRelease))
                            {
                                // Error
                            }
                            // A failed parse resets the value to 0, overwriting the default set
                            // above.
                            if (!int.TryParse(clientTestResultDataRow["Load FT SW Version 36 1 - 36 2 1"].ToString(), out _SWSoftwareVersionTest))
                            {
                                // Error
                            }
                            if (MainboardVersion == 0)
                            {
                                // Error
                            }
                            // If the Robot was FD (FactoryDefault) the entry will be different
                            if (!int.TryParse(clientTestResultDataRow["Factory Default SW 2 1 - 2 8 1"].ToString(), out int _FactDefault))
                            {
                                //Error
                            }
                            // The prefix of the GSM test value decides both BITStatus and
                            // GSMRegion. For example, a value starting "8935" gives BITStatus 2
                            // and GSMRegion 1, and an empty value gives 0 for both.
                            string gsmRegion = clientTestResultDataRow["GSM Test 1 - 65 2 1"].ToString();
                            if (string.IsNullOrEmpty(gsmRegion)) // Cannot find what region was the GSM/Sim Test set to.
                            {
                                BITStatus = 0;
                                GSMRegion = 0;
                            }
                            else
                            {
                                if (gsmRegion.StartsWith("8997"))
                                {
                                    BITStatus = 1;
                                    GSMRegion = 1; // EU
                                }
                                else if (gsmRegion.StartsWith("8935"))
                                {
                                    BITStatus = 2;
                                    GSMRegion = 1; // EU
                                }
                                else if (gsmRegion.StartsWith("8901"))
                                {
                                    BITStatus = 2;
                                    GSMRegion = 2; // US
                                }
                                else
                                {
                                    BITStatus = 0;
                                    GSMRegion = 0;
                                }
                            }
                            // The same insert helper as on the RK path, given RT-specific defaults
                            // for the monitor and UI versions.
                            productRobotID = NewProductionAddProductRobot(dataBaseAPI, productID, BITStatus, MainboardVersion, _BLESoftwareVersion, _SWSoftwareVersionRelease, _SWSoftwareVersionTest, _MonitorSoftwareVersionRelease, _MonitorSoftwareVersionTest, _UISoftwareVersion, GSMRegion, EOLTime);


                        }
                        else
                        {
                            // As on the RK path, only EOLTime is updated on existing rows, using
                            // the UTC-converted time.
                            foreach (DataRow productRobotRow in productRobot.Rows)
                            {
                                if (!int.TryParse(productRobotRow["ProductRobotID"].ToString(), out productRobotID))
                                {
                                    //Error
                                }
                                if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].[ProductRobots] set EOLTime = '{EOLTime.ToString("yyyy - MM - dd HH: mm:ss: fff")}' Where ProductRobotID = {productRobotID}"))
                                {
                                    // Error
                                }

                            }
                        }
                        #endregion

                    }
                    else
                    {
                        // Other platforms make no database changes; they only reset EOLTime and
                        // are logged and counted below.
                        EOLTime = new DateTime();
                    }
                    // Adds a 5 ms pause per handled robot, so 1,000 robots add about 5 seconds to
                    // the run.
                    Thread.Sleep(5);
                    Log.Info($"Update Robot serial {_robotSerialNumber},Duration {newProductionStopWatchIndividual.Elapsed}, Remaining = {totalRows},");
                    totalRows--;
                }
                catch (Exception ex)
                {

                }
            }
            newProductionStopWatch.Stop();
            newProductionStopWatchIndividual.Stop();
            // The end banner reuses the batch builders' text, so a search for the END line also
            // finds those runs.
            Log.Info($"***************** Build Israel Batches END ***************** , remaining = {totalRows},Duration = {newProductionStopWatch.Elapsed}");

        }

        /// <summary>
        /// Looks up the latest successful end-of-line run for an RK serial, taken from either of
        /// two test IDs and ordered by TestUTCTime newest first.
        /// </summary>
        public DataRow NewProductionGetRKEOLData(IDataBaseAPI dataBaseAPI, string productSerialNumber)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Apostrophes are doubled for the SQL literal. A null serial interpolates as an
                // empty string and only matches rows whose serial is ''.
                stringBuilder.AppendLine($"Select TOP(1) * From [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] Where(TestID = 321 or TestID = 241) and Result = 'Finish_Success' and RobotSerialNumber = '{productSerialNumber?.Replace("'", "''")}'ORDER BY TestUTCTime DESC ");
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                if (queryData == null || queryData.Rows.Count == 0)
                {
                    //Error
                    return null;
                }
                if (queryData.Rows.Count > 1)
                {
                    //Error
                    return null;
                }
                // The caller reads ClientTestResultID, TestUTCTime, MainboardSerial, GSMRegion and
                // the version columns from this row.
                return queryData.Rows[0];
            }
            catch (Exception ex)
            {
                // Any exception returns null, the same as "not found", so callers cannot tell the
                // two apart.
                return null;
            }
        }


        /// <summary>
        /// Returns one passing record for an RT serial from the test-station table. Callers read
        /// its bracketed, colon-suffixed column names directly.
        /// </summary>
        public DataRow NewProductionGetRTEOLTime(IDataBaseAPI dataBaseAPI, string productSerialNumber)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // TOP(1) without ORDER BY returns any one passing row, not necessarily the latest.
                stringBuilder.AppendLine($"Select Top(1) * FROM [SW_TEST_STATION_FT_RT_ROBOT].[dbo].[Test Result]  Where [Test Status:] = 'Passed' and [Robot S/N:] = '{productSerialNumber?.Replace("'", "''")}'");
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                if (queryData == null || queryData.Rows.Count == 0 || queryData.Rows[0][0] == null)
                {
                    //Error
                    return null;
                }
                if (queryData.Rows.Count > 1)
                {
                    //Error
                    return null;
                }
                // Any exception is reported as null, the same as a missing record.
                return queryData.Rows[0];
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Inserts one PRCProductBatches row inside a T-SQL transaction and returns the new
        /// identity. A return of 0 means the insert failed or nothing came back.
        /// </summary>
        public int NewProductionInsertNewBatch(IDataBaseAPI dataBaseAPI, int procedureID, int productConfigurationID, int count, string firstSerialNumber, string lastSerialNumber, int producedCount, DateTime startUTCDateTime, DateTime endUTCDateTime)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("begin");
                stringBuilder.AppendLine("begin try");
                stringBuilder.AppendLine("BEGIN TRAN");
                stringBuilder.AppendLine("declare @ProductBatchID int");
                // The column list and the values appended below must stay in the same order,
                // because the values are matched by position.
                stringBuilder.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRCProductBatches]
											([ProcedureID]
											,[ProductConfigurationID]
											,[Count]
											,[FirstSerialNumber]
											,[LastSerialNumber]
											,[ProducedCount]
											,[ProduceStartTime]
											,[ProduceEndTime]) VALUES (");
                stringBuilder.AppendLine($"{procedureID}");
                stringBuilder.AppendLine($",{productConfigurationID}");
                stringBuilder.AppendLine($",{count}");
                // Serials are quoted with their apostrophes doubled. A null serial becomes ''.
                stringBuilder.AppendLine($",'{firstSerialNumber?.Replace("'", "''")}'");
                stringBuilder.AppendLine($",'{lastSerialNumber?.Replace("'", "''")}'");
                stringBuilder.AppendLine($",{producedCount}");
                stringBuilder.AppendLine($",'{startUTCDateTime.ToString("yyyy - MM - dd HH: mm:ss: fff")}'");
                stringBuilder.AppendLine($",'{endUTCDateTime.ToString("yyyy - MM - dd HH: mm:ss: fff")}'");
                stringBuilder.AppendLine($")");
                // SCOPE_IDENTITY returns only the identity created in this batch's scope, so
                // identities created by triggers on other tables do not affect the result.
                stringBuilder.AppendLine("set @ProductBatchID = SCOPE_IDENTITY()");
                stringBuilder.AppendLine("select @ProductBatchID");
                // On any SQL error the catch block rolls back the open transaction and rethrows.
                // SendQuery then fails and the C# catch returns 0.
                stringBuilder.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
                // The single result cell is the new batch ID, read through the int variable so
                // that the cast below succeeds.
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                // An empty result table makes Rows[0] throw, and the catch turns that into 0.
                if (queryData == null || queryData.Rows[0][0] == null || (int)queryData.Rows[0][0] == 0)
                {
                    //Error
                    return 0;
                }
                return (int)queryData.Rows[0][0];
            }
            catch (Exception ex)
            {
                return 0;
            }

        }
        /// <summary>
        /// Finds the configuration for a part number and returns the first column of the first
        /// matching row. The caller relies on that first column being the configuration ID.
        /// </summary>
        public int NewProductionGetProductConfiguration(IDataBaseAPI dataBaseAPI, string PartNumber)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Select * means the result depends on the table's column order. With duplicate
                // part numbers the row returned is not fixed.
                stringBuilder.AppendLine($"Select * From [DALRONO_GRR_DB].[dbo].[ProductConfigurations] Where PartNumber = '{PartNumber?.Replace("'", "''")}'");
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                // No matching row makes Rows[0] throw, and the catch returns 0.
                if (queryData == null || queryData.Rows[0][0] == null || (int)queryData.Rows[0][0] == 0)
                {
                    //Error
                    return 0;
                }
                return (int)queryData.Rows[0][0];
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the earliest successful end-of-line test time across a batch's serials, or
        /// default(DateTime) when none is found or the query fails.
        /// </summary>
        public DateTime NewProductionGetBatchStartDate(IDataBaseAPI dataBaseAPI, List<string> serialNumbers)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // The serials are joined into an OR list inside parentheses. With an empty list
                // the parentheses enclose nothing, SQL Server rejects the query, and the catch
                // returns default(DateTime).
                stringBuilder.AppendLine("Select Top(1) TestUTCTime From [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] Where (TestID = 321 or TestID = 241) and Result = 'Finish_Success' and (");
                foreach (string serial in serialNumbers)
                {
                    stringBuilder.AppendLine($"RobotSerialNumber = '{serial?.Replace("'", "''")}'");
                    // The separator is skipped by comparing each value with the last serial, so "
                    // Or " goes between neighbours and not after the final one.
                    if (serial != serialNumbers.Last())
                        stringBuilder.AppendLine(" Or " + Environment.NewLine);
                }
                // Ascending order with TOP(1) selects the earliest matching test time.
                stringBuilder.AppendLine(") ORDER BY TestUTCTime ASC");
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                if (queryData == null || queryData.Rows.Count == 0 || queryData.Rows[0][0] == null)
                {
                    return new DateTime();
                }
                // The value is turned into text and parsed back, so it goes through the current
                // culture's date format.
                if (!DateTime.TryParse(queryData.Rows[0][0].ToString(), out DateTime date))
                {
                    return new DateTime();
                }
                return date;
            }
            catch (Exception ex)
            {
                return new DateTime();
            }
        }
        /// <summary>
        /// Same query as the start-date lookup, but ordered newest first, so it returns the latest
        /// successful test time of the batch.
        /// </summary>
        public DateTime NewProductionGetBatchEndDate(IDataBaseAPI dataBaseAPI, List<string> serialNumbers)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Uses the same test IDs and success filter as the start-date query, so the two
                // dates describe the same set of runs.
                stringBuilder.AppendLine("Select Top(1) TestUTCTime From [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] Where (TestID = 321 or TestID = 241) and Result = 'Finish_Success' and (");
                foreach (string serial in serialNumbers)
                {
                    stringBuilder.AppendLine($"RobotSerialNumber = '{serial?.Replace("'", "''")}'");
                    if (serial != serialNumbers.Last())
                        stringBuilder.AppendLine(" Or " + Environment.NewLine);
                }
                // Descending order with TOP(1) selects the latest matching test time.
                stringBuilder.AppendLine(") ORDER BY TestUTCTime DESC");
                DataTable queryData = dataBaseAPI.SendQuery(stringBuilder.ToString(),240);
                if (queryData == null || queryData.Rows.Count == 0 || queryData.Rows[0][0] == null)
                {
                    return new DateTime();
                }
                if (!DateTime.TryParse(queryData.Rows[0][0].ToString(), out DateTime date))
                {
                    return new DateTime();
                }
                return date;
            }
            catch (Exception ex)
            {
                // Any failure returns default(DateTime), which the batch insert then writes as the
                // produce end time.
                return new DateTime();
            }
        }
    }
}
