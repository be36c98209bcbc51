/*
 * Moves production data from Excel sheets and older test tables into the product database by
 * building T-SQL text and sending it through IDataBaseAPI. Two public routines read a sheet from a
 * Temp\Prod folder on the desktop and update or insert products, procedures and build records row
 * by row. Two others walk test-command tables and rewrite keys in place. Four private helpers each
 * insert one row inside a try/transaction block and return its new identity, or 0 when nothing
 * usable comes back; the rest look up parts and pull IMEI and SIM strings out of JSON name/value
 * lists. Per-row errors are caught and the loop moves on, so a run can end with some rows written
 * and others not.
 */
namespace Server
{
  using System;
  using Infra;
  using System.Data;
  using Infra.General_Classes;
  using MtdDownloadOperations;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using log4net;
  using Google.Protobuf;
  using System.Collections.Generic;
  using System.Text;
  using Newtonsoft.Json;
  using System.Net.Mail;
  using Infra.Interfaces;
  using OfficeOpenXml;
  using WebAPIAccess;
  using Atlassian.Jira;

  public partial class PrividorCode
  {
    /// <summary>
    /// Reads serial, local time and UTC time from each row of the UpdateRobotDatetime sheet. It
    /// rewrites the product's build time and the times of its linked procedures, all in one SQL
    /// batch. Every row's statements sit inside a single BEGIN TRAN, so a failing statement rolls
    /// back the whole sheet's changes, not just one row.
    /// </summary>
    public void NewProductionUpdateProductDatetime(IDataBaseAPI dataBaseAPI)
    {
      ExcelAPI excelAPI = new ExcelAPI();
      string fileName = "UpdateRobotDatetime";
      string sheet_name = "Sheet1";
      // The workbook must exist at Desktop\Temp\Prod\UpdateRobotDatetime.xlsx for the current
      // user, with a sheet named Sheet1.
      string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\Temp\\Prod\\" + fileName + ".xlsx";
      excelAPI.Create_excel_application(sheet_name, true);
      DataTable dt_Excel = excelAPI.Get_sheet_data_to_data_table(filePath, sheet_name);
      int numOfRows = dt_Excel.Rows.Count;
      Stopwatch stopwatch0 = Stopwatch.StartNew();
      Stopwatch stopwatch = Stopwatch.StartNew();
      var sb = new StringBuilder();
      sb.AppendLine(@"begin");
      sb.AppendLine(@"begin try");
      sb.AppendLine(@"BEGIN TRAN");
      foreach (DataRow rowQuery in dt_Excel.Rows)
      {
        try
        {

          // All three values are read and parsed before anything is appended. A row whose date
          // text fails to parse throws here, adds no statements, and the empty catch moves on to
          // the next row.
          var serial = rowQuery["Serial"].ToString();
          var localTime = DateTime.Parse(rowQuery["LoaclDatetime"].ToString());
          var UTCTime = DateTime.Parse(rowQuery["UTCDatetime"].ToString());
          sb.AppendLine(@"UPDATE [DALRONO_GRR_DB].[dbo].[Products] SET ");
          // BuildDateTime takes the UTC time, not the local one. The custom format string, spaces
          // included, is copied as written into the literal that SQL Server has to parse.
          sb.AppendLine(@"[BuildDateTime] = N'" + UTCTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "' ");
          // Single quotes in the serial are doubled so the value stays inside the N'...' literal.
          // For example, the serial A'1 becomes N'A''1'.
          sb.AppendLine(@"Where ProductSerialNumber = N'" + serial.Replace("'", "''") + "' ");
          sb.AppendLine(Environment.NewLine);


          // This second statement reaches procedures through PRCBuildProducts from the product
          // with this serial. Every matching procedure gets the same UTC and local times, plus the
          // server's current UTC time.
          sb.AppendLine(@"UPDATE PRC SET ");

          sb.AppendLine(@"PRC.UTCDatetime = N'" + UTCTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "' ");

          sb.AppendLine(@",PRC.LocalDatetime = N'" + localTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "' ");
          sb.AppendLine(@",PRC.ServerUTCDatetime = SYSUTCDATETIME() ");
          sb.AppendLine(@"FROM[DALRONO_GRR_DB].[dbo].[Products] AS PR ");
          sb.AppendLine(@"JOIN[DALRONO_GRR_DB].[dbo].[PRCBuildProducts] as BP On BP.ProductID = PR.ProductID ");
          sb.AppendLine(@"Join[DALRONO_GRR_DB].[dbo].[Procedures] as PRC On PRC.ProcedureID = BP.ProcedureID ");
          sb.AppendLine(@"Where PR.ProductSerialNumber = N'" + serial.Replace("'", "''") + "' ");

        }
        catch
        {
        }
      }
      // Closes the batch. On any error the catch block rolls back if a transaction is still open
      // and rethrows with THROW, so the error reaches RunQuery instead of being hidden inside SQL.
      sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
      // An exception from RunQuery is caught and dropped, so the finishing log line is written
      // whether or not the batch committed.
      try
      {
        dataBaseAPI.RunQuery(sb.ToString());
      }
      catch (Exception)
      {
      }
      stopwatch0.Stop();
      stopwatch.Stop();
      Logger.Log.Info($"Finish all in {stopwatch0.Elapsed}");

    }
    /// <summary>
    /// Inserts one new product for each row of the "All" sheet of AllserialsExeptRK1000: first a
    /// procedure, then the product, then a build record. Each of the three is sent as its own batch
    /// with its own transaction, so a failure at a later step leaves that row's earlier inserts
    /// committed.
    /// </summary>
    public void NewProductionBuildProducts(IDataBaseAPI dataBaseAPI)
    {
      ExcelAPI excelAPI = new ExcelAPI();
      string fileName = "AllserialsExeptRK1000";
      string sheet_name = "All";
      string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\Temp\\Prod\\" + fileName + ".xlsx";
      excelAPI.Create_excel_application(sheet_name, true);
      DataTable dt_Excel = excelAPI.Get_sheet_data_to_data_table(filePath, sheet_name);
      int numOfRows = dt_Excel.Rows.Count;
      Stopwatch stopwatch0 = Stopwatch.StartNew();
      Stopwatch stopwatch = Stopwatch.StartNew();

      var sb = new StringBuilder();
      foreach (DataRow rowQuery in dt_Excel.Rows)
      {
        try
        {
          // The Date, Serial and PartNumber columns are required. A missing column or unparsable
          // date throws before any insert, and the catch skips the row entirely.
          var DALRONODatetime = DateTime.Parse(rowQuery["Date"].ToString());
          var serial = rowQuery["Serial"].ToString();
          var PartNumber = rowQuery["PartNumber"].ToString();
          var procudureID = 0;
          var productConfigurationID = 0;
          var productID = 0;
          // The same formatted text is used for the procedure and for the build record, so both
          // rows carry identical timestamps.
          var insertDatetime = DALRONODatetime.ToString("yyyy - MM - dd HH: mm:ss: fff");
          sb = new StringBuilder();
          ///Create Procedure
          sb.AppendLine(@"begin");
          sb.AppendLine(@"begin try");
          sb.AppendLine(@"BEGIN TRAN");
          sb.AppendLine(@"declare @ProcedureID int");
          sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[Procedures] 
											([ProcedureTypeID],
										     [ClientID],
											 [Datetime]) VALUES (");
          sb.AppendLine(@"2");
          sb.AppendLine(@",100");
          sb.AppendLine(@",N'" + insertDatetime + "'");
          sb.AppendLine(@")");
          // SCOPE_IDENTITY is captured before COMMIT and selected. SendQuery hands that selected
          // value back as Rows[0][0].
          sb.AppendLine(@"set @ProcedureID = SCOPE_IDENTITY()");
          sb.AppendLine(@"select @ProcedureID");
          sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
          DataTable procedureDataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
          if (procedureDataTable != null && procedureDataTable.Rows[0][0] != null)
          {
            // The unboxing cast needs a boxed int. A DBNull result passes the != null test but
            // throws here, which skips the rest of the row after the procedure has already
            // committed.
            procudureID = (int)procedureDataTable.Rows[0][0];
          }

          //Product Configuration
          procedureDataTable = dataBaseAPI.SendQuery("Select * from [DALRONO_GRR_DB].[dbo].[ProductConfigurations] where [PartNumber] = '" + PartNumber.Replace("'", "''") + "'", 240);
          // Only the first column of the first matching row is used, read as a boxed short, so
          // this relies on the ID being the first column of Select *. When no configuration
          // matches, productConfigurationID stays 0 and the product is still inserted with 0.
          if (procedureDataTable != null && procedureDataTable.Rows.Count > 0 && procedureDataTable.Rows[0][0] != null)
          {
            productConfigurationID = (short)procedureDataTable.Rows[0][0];
          }

          //Product
          sb = new StringBuilder();
          sb.AppendLine(@"begin ");
          sb.AppendLine(@"begin try ");
          sb.AppendLine(@"BEGIN TRAN ");
          sb.AppendLine(@"declare @ProductID int ");
          sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[Products]
											 ([ProductSerialNumber]
											 ,[ProductConfigurationID])VALUES (");
          // The serial gets the same quote doubling as in the configuration lookup, so for example
          // A'1 is stored as A'1.
          sb.AppendLine(@"N'" + serial.Replace("'", "''") + "'");
          sb.AppendLine($",{productConfigurationID}");
          sb.AppendLine(@")");
          sb.AppendLine(@"set @ProductID = SCOPE_IDENTITY()");
          sb.AppendLine(@"select @ProductID");
          sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
          procedureDataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
          if (procedureDataTable != null && procedureDataTable.Rows[0][0] != null)
          {
            // productID is not passed to any later insert; it only appears in the progress log
            // line.
            productID = (int)procedureDataTable.Rows[0][0];
          }

          //PRC Build Product
          sb = new StringBuilder();
          sb.AppendLine(@"begin ");
          sb.AppendLine(@"begin try ");
          sb.AppendLine(@"BEGIN TRAN ");
          sb.AppendLine(@"declare @PRBuildProductID int ");
          sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRBuildProducts]
											([ProcedureID]
											,[ProductSerialNumber]
											,[Datetime])VALUES (");
          // The build record links to the procedure by procudureID and to the product by serial
          // number, not by productID. If the procedure insert returned nothing, procudureID is
          // still 0 here.
          sb.AppendLine($"{procudureID}");
          sb.AppendLine(@",N'" + serial.Replace("'", "''") + "'");
          sb.AppendLine(@",N'" + insertDatetime + "'");
          sb.AppendLine(@")");
          sb.AppendLine(@"set @PRBuildProductID = SCOPE_IDENTITY()");
          sb.AppendLine(@"select @PRBuildProductID");
          sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
          procedureDataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
          // The result is read with no null or row-count check. An exception here falls into the
          // row's catch after all three inserts have committed, which skips the log line and the
          // counter decrement.
          var runPRBuildProducts = (int)procedureDataTable.Rows[0][0];

          // remaining is logged before it is decremented. On a 10-row sheet the first line shows
          // 10 and the last successful row shows 1, and rows that fail never decrease it.
          Logger.Log.Info($"Insert New Robot, remaining = {numOfRows},Duration = {stopwatch.Elapsed}, Serial = {serial}, PartNumber = {PartNumber}, ProductID= {productID}");
          numOfRows--;
          // Restarting after each row makes Duration the time for a single row, while stopwatch0
          // keeps the total for the final log line.
          stopwatch.Restart();
          Thread.Sleep(5);
        }
        catch
        {
        }

      }
      stopwatch0.Stop();
      stopwatch.Stop();
      Logger.Log.Info($"Finish all in {stopwatch0.Elapsed}");
    }
    /// <summary>
    /// For each TestCommandParams row, finds the TestCommand rows with the same TestID, CommandID
    /// and LoopID and repairs the params row's TestCommandID. Each change is its own RunQuery with
    /// no surrounding transaction, so a run that stops partway leaves the earlier rows changed.
    /// </summary>
    public void NewProductionFixOldTestingKeys(IDataBaseAPI dataBaseAPI)
    {
      var dtTestCommands = dataBaseAPI.SendQuery("Select * FROM [Robotests.Dev.1.0.0.114].[dbo].[TestCommandParams]",240);
      foreach (DataRow rowTestCommand in dtTestCommands.Rows)
      {
        try
        {
          var TestID = (int)rowTestCommand["TestID"];
          var CommandID = (int)rowTestCommand["CommandID"];
          // (int)(long) first unboxes a bigint value as long and then narrows it. A direct (int)
          // cast on a boxed long throws InvalidCastException.
          var TestCommandParamsID = (int)(long)rowTestCommand["TestCommandParamsID"];
          var LoopID = (int)rowTestCommand["LoopID"];
          var dtTestCommand = dataBaseAPI.SendQuery($"Select * FROM [Robotests.Dev.1.0.0.114].[dbo].[TestCommand] Where TestID ={TestID} and CommandID = {CommandID} and LoopID = {LoopID}",240);

          // When the key is null it is set to the first match's ID. With no match, Rows[0] throws
          // and the catch skips the row, so the key stays null.
          if (rowTestCommand["TestCommandID"] == DBNull.Value)
          {
            var TestCommandID = (int)(long)dtTestCommand.Rows[0]["TestCommandID"];
            dataBaseAPI.RunQuery($"UPdate [Robotests.Dev.1.0.0.114].[dbo].[TestCommandParams] set  TestCommandID = {TestCommandID} Where TestCommandParamsID = {TestCommandParamsID}");
          }
          else
          {
            var TestCommandID = (int)(long)rowTestCommand["TestCommandID"];
            // When a key already exists there are three cases. No match deletes the params row,
            // more than one match leaves it untouched, and exactly one match overwrites the key
            // only if it differs.
            if (dtTestCommand.Rows.Count == 0)
            {
              dataBaseAPI.RunQuery($"Delete FROM [Robotests.Dev.1.0.0.114].[dbo].[TestCommandParams] Where TestCommandParamsID = {TestCommandParamsID}");
            }
            else if (dtTestCommand.Rows.Count > 1)
            {
            }
            else
            {
              var TestCommandNewID = (int)(long)dtTestCommand.Rows[0]["TestCommandID"];
              if (TestCommandID != TestCommandNewID)
              {
                dataBaseAPI.RunQuery($"UPdate [Robotests.Dev.1.0.0.114].[dbo].[TestCommandParams] set  TestCommandID = {TestCommandNewID} Where TestCommandParamsID = {TestCommandParamsID}");
              }
            }
          }

        }
        catch (Exception)
        {

        }

      }

    }
    /// <summary>
    /// Copies APIMessageType into BITID for each TestCommand row with TestDeviceID 1,
    /// CommandFunctionID 3 and APIMessageID 3, using one update per row. A row whose APIMessageType
    /// is DBNull or not a bigint fails the cast and is skipped.
    /// </summary>
    public void NewProductionOldTestingAddCommandBITID(IDataBaseAPI dataBaseAPI)
    {
      var dtTestCommands = dataBaseAPI.SendQuery("Select * FROM [Robotests.Dev.1.0.0.114].[dbo].[TestCommand] Where TestDeviceID = 1 and CommandFunctionID = 3 and APIMessageID = 3",240);
      foreach (DataRow rowTestCommand in dtTestCommands.Rows)
      {
        try
        {
          var TestCommandID = (int)(long)rowTestCommand["TestCommandID"];
          var newBIT = (int)(long)rowTestCommand["APIMessageType"];

          dataBaseAPI.RunQuery($"UPdate [Robotests.Dev.1.0.0.114].[dbo].[TestCommand] set  BITID = {newBIT} Where TestCommandID = {TestCommandID}");
        }
        catch (Exception)
        {
        }
      }
    }
  
    /// <summary>
    /// Maps result text to a status number: Finish_Success gives 1, Finish_Fail or Exception gives
    /// 2, Canceled or InProgress gives 3, and anything else, null included, gives 0. The
    /// comparisons are ordinal and case-sensitive, so "finish_success" gives 0.
    /// </summary>
    public int NewProductionGetProcedureStatus(string testResult)
    {
      if (testResult == "Finish_Success")
        return 1;
      else if (testResult == "Finish_Fail" || testResult == "Exception")
        return 2;
      else if (testResult == "Canceled" || testResult == "InProgress")
        return 3;
      else
        return 0;
    }
    /// <summary>
    /// Inserts a ProductRobots row holding the versions and the EOL time, and returns the new ID.
    /// It returns 0 when SendQuery gives back null, when the identity is 0, or when an exception
    /// occurs, which is logged through DebugExceptionCategory.Bug. Every value is an int or a
    /// formatted date, so no quote doubling is needed.
    /// </summary>
    private int NewProductionAddProductRobot(IDataBaseAPI dataBaseAPI, int productID, int gSMTypeID, int productMainboardRevisionID, int bluetoothSWVersion, int controllerMajorVersion, int controllerMinorVersion, int monitorMajorVersion, int monitorMinorVersion, int uIMinorVersion, int gSMRegionID, DateTime eolUTCTime)
    {
      try
      {
        var sb = new StringBuilder();
        sb.AppendLine(@"begin");
        sb.AppendLine(@"begin try");
        sb.AppendLine(@"BEGIN TRAN");
        sb.AppendLine(@"declare @ProductRobotID int");
        sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[ProductRobots]
											([ProductID]
											,[GSMTypeID]
											,[ProductMainboardRevisionID]
											,[BluetoothSWVersion]
											,[ControllerMajorVersion]
											,[ControllerMinorVersion]
											,[MonitorMajorVersion]
											,[MonitorMinorVersion]
											,[UIMinorVersion]
											,[GSMRegionID]
											,[EOLTime]) VALUES (");
        sb.AppendLine($"{productID}");
        sb.AppendLine($",{gSMTypeID}");
        sb.AppendLine($",{productMainboardRevisionID}");
        sb.AppendLine($",{bluetoothSWVersion}");
        sb.AppendLine($",{controllerMajorVersion}");
        sb.AppendLine($",{controllerMinorVersion}");
        sb.AppendLine($",{monitorMajorVersion}");
        sb.AppendLine($",{monitorMinorVersion}");
        sb.AppendLine($",{uIMinorVersion}");
        sb.AppendLine($",{gSMRegionID}");
        // The EOL time goes into a plain '...' literal rather than the N'...' used in the public
        // routines, with the same custom format.
        sb.AppendLine(@",'" + eolUTCTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
        sb.AppendLine(@")");
        sb.AppendLine(@"set @ProductRobotID = SCOPE_IDENTITY()");
        sb.AppendLine(@"select @ProductRobotID");
        sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
        DataTable productdataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
        // A DBNull identity passes the != null test but fails the (int) cast. That exception lands
        // in the catch, so the method returns 0 in that case too.
        if (productdataTable != null && productdataTable.Rows[0][0] != null && (int)productdataTable.Rows[0][0] != 0)
        {
          return (int)productdataTable.Rows[0][0];
        }
        else
        {
          return 0;
        }
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add ProductRobot", ex);
        return 0;
      }
    }
    /// <summary>
    /// Finds the Parts row for a GSM part by IMEI or SIM ID, using the part serial number to choose
    /// when several rows match. Returns null when nothing matches or when more than three rows
    /// match.
    /// </summary>
    private DataRow NewProductionGetGSMPart(IDataBaseAPI dataBaseAPI, string partSerialNumber, string imei, string simID)
    {
      try
      {
        var sb = new StringBuilder();

        // A null imei or simID becomes an empty string through ?. and concatenation. The IMEI <>
        // '' and SimID <> '' conditions then stop that side of the OR from matching anything.
        DataTable productdataTable = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Parts Where (IMEI is not null and IMEI <> '' and IMEI = '" + imei?.Replace("'", "''") + "') Or (SimID is not null and SimID <> '' and SimID = '" + simID?.Replace("'", "''") + "') ", 240);
        
        if (productdataTable == null || productdataTable.Rows.Count == 0)
          return null;
        // With two rows, it returns the one whose PartSerialNumber equals the argument when
        // exactly one of them does. If both or neither match, it queries by IMEI alone and returns
        // the row when that gives exactly one. If the IMEI query gives several rows, control falls
        // through to the final return of the combined query's first row.
        if (productdataTable.Rows.Count == 2)
        {
          var serial1 = productdataTable.Rows[0]["PartSerialNumber"].ToString();
          var serial2 = productdataTable.Rows[1]["PartSerialNumber"].ToString();
          if (serial1 == partSerialNumber && serial2 != partSerialNumber)
          {
            return productdataTable.Rows[0];
          }
          else if (serial1 != partSerialNumber && serial2 == partSerialNumber)
          {
            return productdataTable.Rows[1];
          }
          else
          {
            var productdataTableIMEI = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Parts Where IMEI is not null and IMEI <> '' and IMEI = '" + imei?.Replace("'", "''") + "'", 240);
            if (productdataTableIMEI == null || productdataTableIMEI.Rows.Count == 0)
              return null;
            if (productdataTableIMEI.Rows.Count == 1)
              return productdataTableIMEI.Rows[0];
          }
        }
        // With three rows only the first two serials are compared. When neither or both of them
        // match, the first row is returned.
        if (productdataTable.Rows.Count == 3)
        {
          var serial1 = productdataTable.Rows[0]["PartSerialNumber"].ToString();
          var serial2 = productdataTable.Rows[1]["PartSerialNumber"].ToString();
          var serial3 = productdataTable.Rows[2]["PartSerialNumber"].ToString();
          if (serial1 == partSerialNumber && serial2 != partSerialNumber)
          {
            return productdataTable.Rows[0];
          }
          else if (serial1 != partSerialNumber && serial2 == partSerialNumber)
          {
            return productdataTable.Rows[1];
          }
          else
          {
            return productdataTable.Rows[0];
          }
        }
        // Four or more matches return null. A single match skips every branch and reaches the
        // final return.
        if (productdataTable.Rows.Count > 3)
        {
          return null;
        }
        return productdataTable.Rows[0];
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add procedure", ex);
        return null;
      }
    }
    /// <summary>
    /// Returns the PartID of the single part with the given type and serial. It returns 0 for no
    /// match, more than one match, an empty or null serial (excluded by the &lt;&gt; '' condition),
    /// or any exception.
    /// </summary>
    private int NewProductionGetPartID(IDataBaseAPI dataBaseAPI, string partSerialNumber, int partTypeID)
    {
      try
      {
        var sb = new StringBuilder();
        DataTable productdataTable = dataBaseAPI.SendQuery($"Select * From [DALRONO_GRR_DB].[dbo].Parts Where PartTypeID = {partTypeID} and PartSerialNumber <> '' and PartSerialNumber = '{partSerialNumber?.Replace("'", "''")}'", 240);

        if (productdataTable == null || productdataTable.Rows.Count == 0)
          return 0;
        if (productdataTable.Rows.Count > 1)
          return 0;
        // PartID must come back as a boxed int; any other type throws and ends in the catch with
        // 0.
        return (int)productdataTable.Rows[0]["PartID"];
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add procedure", ex);
        return 0;
      }
    }
    /// <summary>
    /// Builds a 15-character IMEI string from a JSON list of name/value pairs. The list positions
    /// are chosen by bitID first, then by searching for the name "IMEI 1" at fixed positions.
    /// Returns "" when nothing fits.
    /// </summary>
    private string NewProductionGetIMEIFromGSMBIT(IDataBaseAPI dataBaseAPI, int bitID, string outputParams)
    {
      var IMEI = "";
      try
      {
        var jsonSerializerSettings = new JsonSerializerSettings();
        jsonSerializerSettings.Formatting = Formatting.None;
        jsonSerializerSettings.ContractResolver = new DictionaryAsArrayResolver();
        // The list is indexed purely by position below, so its element order decides which values
        // form the IMEI.
        var deserializedOutputParams = JsonConvert.DeserializeObject<List<NameValue>>(outputParams, jsonSerializerSettings);

        if (bitID == 12)
        {
          // Four values padded to 4, 4, 4 and 3 digits give 15 characters. For example, 1, 2, 3
          // and 4 give "0001"+"0002"+"0003"+"004" = "000100020003004". For bitIDs 12 and 21
          // neither the names nor -32768 are checked.
          IMEI = deserializedOutputParams[10].Value.ToString("0000") + deserializedOutputParams[11].Value.ToString("0000") + deserializedOutputParams[12].Value.ToString("0000") + deserializedOutputParams[13].Value.ToString("000");
        }
        else if (bitID == 21)
        {
          IMEI = deserializedOutputParams[7].Value.ToString("0000") + deserializedOutputParams[8].Value.ToString("0000") + deserializedOutputParams[9].Value.ToString("0000") + deserializedOutputParams[10].Value.ToString("000");
        }
        else if (bitID == 24)
        {
          // bitID 24 is only used when position 21 is named "IMEI 1" and none of positions 21 to
          // 24 holds -32768. Otherwise IMEI stays "" and the fallback below runs.
          if (deserializedOutputParams[21].Name == "IMEI 1")
          {
            if (deserializedOutputParams[21].Value != -32768 && deserializedOutputParams[22].Value != -32768 &&
              deserializedOutputParams[23].Value != -32768 && deserializedOutputParams[24].Value != -32768)
              IMEI = deserializedOutputParams[21].Value.ToString("0000") + deserializedOutputParams[22].Value.ToString("0000") + deserializedOutputParams[23].Value.ToString("0000") + deserializedOutputParams[24].Value.ToString("000");
          }
        }
        // Any result that is not exactly 15 characters triggers the fallback; a value above 9999,
        // or a negative one such as -5 formatted as "-0005", widens its group. The fallback looks
        // for "IMEI 1" at positions 11, then 12, then 22, and takes four values from the first
        // hit. Its result is returned without a new length check, and if no name matches, the
        // first-pass string is returned as it was.
        if (String.IsNullOrEmpty(IMEI) || IMEI.Length != 15)
        {
          if (deserializedOutputParams[11].Name == "IMEI 1")
          {
            if (deserializedOutputParams[11].Value != -32768 && deserializedOutputParams[12].Value != -32768 &&
              deserializedOutputParams[13].Value != -32768 && deserializedOutputParams[14].Value != -32768)
              IMEI = deserializedOutputParams[11].Value.ToString("0000") + deserializedOutputParams[12].Value.ToString("0000") + deserializedOutputParams[13].Value.ToString("0000") + deserializedOutputParams[14].Value.ToString("000");
          }
          else if (deserializedOutputParams[12].Name == "IMEI 1")
          {
            if (deserializedOutputParams[12].Value != -32768 && deserializedOutputParams[13].Value != -32768 &&
              deserializedOutputParams[14].Value != -32768 && deserializedOutputParams[15].Value != -32768)
              IMEI = deserializedOutputParams[12].Value.ToString("0000") + deserializedOutputParams[13].Value.ToString("0000") + deserializedOutputParams[14].Value.ToString("0000") + deserializedOutputParams[15].Value.ToString("000");
          }
          else if (deserializedOutputParams[22].Name == "IMEI 1")
          {
            if (deserializedOutputParams[22].Value != -32768 && deserializedOutputParams[23].Value != -32768 &&
              deserializedOutputParams[24].Value != -32768 && deserializedOutputParams[25].Value != -32768)
              IMEI = deserializedOutputParams[22].Value.ToString("0000") + deserializedOutputParams[23].Value.ToString("0000") + deserializedOutputParams[24].Value.ToString("0000") + deserializedOutputParams[25].Value.ToString("000");
          }
        }
        return IMEI;
      }
      catch (Exception ex)
      {
        // An exception, such as a list shorter than an index needs or null JSON, returns IMEI as
        // it stood. That is "" or a first-pass string that failed the length check.
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Get IMEI ", ex);
        return IMEI;
      }
    }
    /// <summary>
    /// Uses the same scheme as the IMEI reader to build a 20-character SIM ID from five values,
    /// each padded to four digits. bitID 12 reads positions 5 to 9, bitID 21 reads 2 to 6, and
    /// bitID 24 reads 17 to 21 behind a name check.
    /// </summary>
    private string NewProductionGetSimIDFromGSMBIT(IDataBaseAPI dataBaseAPI, int bitID, string outputParams)
    {
      var SimID = "";
      try
      {
        var jsonSerializerSettings = new JsonSerializerSettings();
        jsonSerializerSettings.Formatting = Formatting.None;
        jsonSerializerSettings.ContractResolver = new DictionaryAsArrayResolver();
        var deserializedOutputParams = JsonConvert.DeserializeObject<List<NameValue>>(outputParams, jsonSerializerSettings);

        if (bitID == 12)
        {
          // Five groups of four give 20 characters. For example, 1, 2, 3, 4 and 5 give
          // "00010002000300040005". The name and -32768 checks apply only for bitID 24 and the
          // fallback.
          SimID = deserializedOutputParams[5].Value.ToString("0000") + deserializedOutputParams[6].Value.ToString("0000") + deserializedOutputParams[7].Value.ToString("0000") + deserializedOutputParams[8].Value.ToString("0000") + deserializedOutputParams[9].Value.ToString("0000");
        }
        else if (bitID == 21)
        {
          SimID = deserializedOutputParams[2].Value.ToString("0000") + deserializedOutputParams[3].Value.ToString("0000") + deserializedOutputParams[4].Value.ToString("0000") + deserializedOutputParams[5].Value.ToString("0000") + deserializedOutputParams[6].Value.ToString("0000");
        }
        else if (bitID == 24)
        {
          // This checks the name at index 17 and reads from index 17 through 21. So the field
          // called "SIM Id 1" is the first of the five taken.
          if (deserializedOutputParams[17].Name == "SIM Id 1")
          {
            if (deserializedOutputParams[17].Value != -32768 && deserializedOutputParams[18].Value != -32768 &&
              deserializedOutputParams[19].Value != -32768 && deserializedOutputParams[20].Value != -32768 && deserializedOutputParams[21].Value != -32768)
              SimID = deserializedOutputParams[17].Value.ToString("0000") + deserializedOutputParams[18].Value.ToString("0000") + deserializedOutputParams[19].Value.ToString("0000") + deserializedOutputParams[20].Value.ToString("0000") + deserializedOutputParams[21].Value.ToString("0000");
          }
        }
        // The fallback looks for "SIM Id 1" at positions 6, then 7, then 16, and reads five values
        // starting there. Its result is not length-checked again.
        if (String.IsNullOrEmpty(SimID) || SimID.Length != 20)
        {
          if (deserializedOutputParams[6].Name == "SIM Id 1")
          {
            if (deserializedOutputParams[6].Value != -32768 && deserializedOutputParams[7].Value != -32768 &&
              deserializedOutputParams[8].Value != -32768 && deserializedOutputParams[9].Value != -32768 && deserializedOutputParams[10].Value != -32768)
              SimID = deserializedOutputParams[6].Value.ToString("0000") + deserializedOutputParams[7].Value.ToString("0000") + deserializedOutputParams[8].Value.ToString("0000") + deserializedOutputParams[9].Value.ToString("0000") + deserializedOutputParams[10].Value.ToString("0000");
          }
          else if (deserializedOutputParams[7].Name == "SIM Id 1")
          {
            if (deserializedOutputParams[7].Value != -32768 && deserializedOutputParams[8].Value != -32768 &&
              deserializedOutputParams[9].Value != -32768 && deserializedOutputParams[10].Value != -32768 && deserializedOutputParams[11].Value != -32768)
              SimID = deserializedOutputParams[7].Value.ToString("0000") + deserializedOutputParams[8].Value.ToString("0000") + deserializedOutputParams[9].Value.ToString("0000") + deserializedOutputParams[10].Value.ToString("0000") + deserializedOutputParams[11].Value.ToString("0000");
          }
          else if (deserializedOutputParams[16].Name == "SIM Id 1")
          {
            if (deserializedOutputParams[16].Value != -32768 && deserializedOutputParams[17].Value != -32768 &&
              deserializedOutputParams[18].Value != -32768 && deserializedOutputParams[19].Value != -32768 && deserializedOutputParams[20].Value != -32768)
              SimID = deserializedOutputParams[16].Value.ToString("0000") + deserializedOutputParams[17].Value.ToString("0000") + deserializedOutputParams[18].Value.ToString("0000") + deserializedOutputParams[19].Value.ToString("0000") + deserializedOutputParams[20].Value.ToString("0000");
          }
        }
        return SimID;
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Get IMEI ", ex);
        // On an exception, whatever SimID held at that point is returned: "" or the first-pass
        // string.
        return SimID;
      }
    }
    /// <summary>
    /// Inserts a ProductStatusHistory row for the product with the given status and UTC time, and
    /// returns the new ID. It returns 0 on a null result, a zero identity, a DBNull identity or any
    /// exception.
    /// </summary>
    private int NewProductionUpdateProductStatus(IDataBaseAPI dataBaseAPI, int productID, int productStatusID, DateTime utcDatetime)
    {
      try
      {
        var sb = new StringBuilder();
        sb.AppendLine(@"begin");
        sb.AppendLine(@"begin try");
        sb.AppendLine(@"BEGIN TRAN");
        sb.AppendLine(@"declare @ProductStatusHistoryID int");
        sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[ProductStatusHistory]
											([ProductID]
											,[ProductStatusID]
											,[Datetime]) VALUES (");
        sb.AppendLine($"{productID}");
        sb.AppendLine($",{productStatusID}");
        sb.AppendLine(@",'" + utcDatetime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
        sb.AppendLine(@")");
        sb.AppendLine(@"set @ProductStatusHistoryID = SCOPE_IDENTITY()");
        sb.AppendLine(@"select @ProductStatusHistoryID");
        sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
        DataTable productdataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
        if (productdataTable != null && productdataTable.Rows[0][0] != null && (int)productdataTable.Rows[0][0] != 0)
        {
          return (int)productdataTable.Rows[0][0];
        }
        else
        {
          return 0;
        }
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add ProductRobot", ex);
        return 0;
      }
    }
    /// <summary>
    /// Inserts a PRCUpdateProduct row tying a procedure to a ProductRobots ID and a
    /// ProductStatusHistory ID, and returns the new ID or 0. The IDs are inserted as given with no
    /// check, so a 0 passed in for either is written as 0.
    /// </summary>
    private int NewProductionAddUpdateProductProcedure(IDataBaseAPI dataBaseAPI, int procedureID, int productRobotID, int productStatusHistoryID)
    {
      try
      {
        var sb = new StringBuilder();
        sb.AppendLine(@"begin");
        sb.AppendLine(@"begin try");
        sb.AppendLine(@"BEGIN TRAN");
        sb.AppendLine(@"declare @UpdateProductID int");
        sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRCUpdateProduct]
											([ProcedureID]
											,[ProductRobotID]
											,[ProductStatusHistoryID]) VALUES (");
        sb.AppendLine($"{procedureID}");
        sb.AppendLine($",{productRobotID}");
        sb.AppendLine($",{productStatusHistoryID}");
        sb.AppendLine(@")");
        sb.AppendLine(@"set @UpdateProductID = SCOPE_IDENTITY()");
        sb.AppendLine(@"select @UpdateProductID");
        sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
        DataTable productdataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
        if (productdataTable != null && productdataTable.Rows[0][0] != null && (int)productdataTable.Rows[0][0] != 0)
        {
          return (int)productdataTable.Rows[0][0];
        }
        else
        {
          return 0;
        }
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add procedure", ex);
        return 0;
      }
    }
    /// <summary>
    /// Inserts a ProductParts row linking a part to a product at the given UTC time, and returns
    /// the new ID. It returns 0 under the same conditions as the other insert helpers.
    /// </summary>
    private int NewProductionAddProductPart(IDataBaseAPI dataBaseAPI, int partID, int productID, DateTime utcDatetime)
    {
      try
      {
        var sb = new StringBuilder();
        sb.AppendLine(@"begin");
        sb.AppendLine(@"begin try");
        sb.AppendLine(@"BEGIN TRAN");
        sb.AppendLine(@"declare @ProductPartID int");
        sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[ProductParts]
											([PartID]
											,[ProductID]
											,[Datetime]) VALUES (");
        sb.AppendLine($"{partID}");
        sb.AppendLine($",{productID}");
        sb.AppendLine(@",'" + utcDatetime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
        sb.AppendLine(@")");
        sb.AppendLine(@"set @ProductPartID = SCOPE_IDENTITY()");
        sb.AppendLine(@"select @ProductPartID");
        sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");
        DataTable productdataTable = dataBaseAPI.SendQuery(sb.ToString(), 240);
        if (productdataTable != null && productdataTable.Rows[0][0] != null && (int)productdataTable.Rows[0][0] != 0)
        {
          return (int)productdataTable.Rows[0][0];
        }
        else
        {
          return 0;
        }
      }
      catch (Exception ex)
      {
        DebugExceptionCategory.Bug(Logger.Log, $"BUG Add procedure", ex);
        return 0;
      }
    }
  }
}
