/*
 * Maintenance routines that repair production and translation data, working row by row with SQL
 * strings sent through IDataBaseAPI and progress written to Logger.
 * NewProductionAddMissedRKGSMModule reads GSM modules from a Desktop workbook and adds the missing
 * ones to Parts through NewProductionAddPart. The two backfill routines find part-type 7 rows that
 * have no UpdatePartID yet. They read the newest tester record for each from one of two result
 * tables and create the procedure, update-part and build-part records for it.
 * UploadLokalizeTranslations merges a Desktop workbook into the Translations table and exports the
 * rows whose English differs. FixRobotMessagesTranslations drives BuildMessageExcel, which cleans
 * message texts through FixAndUpdateTranMessage and exports validated translations that are absent
 * from the workbook.
 */
using Infra.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;

namespace Server
{
    public partial class PrividorCode
    {

        /// <summary>
        /// Adds a Parts record for each GSM module in the workbook unless a stored part already has
        /// the same serial, IMEI and SimID. A module gets a generated serial when its sheet serial
        /// is empty, or when that serial already belongs to a part with a different IMEI and SimID.
        /// Each row runs in its own try block, so an exception drops that row and the loop
        /// continues with the next.
        /// </summary>
        public void NewProductionAddMissedRKGSMModule(IDataBaseAPI dataBaseAPI)
        {
            ExcelAPI excelAPI = new ExcelAPI();
            string inputFileName = "Missing GSM serials";
            string inputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Temp\Prod\" + inputFileName + ".xlsx";
            string worksheetName = "Worksheet1";
            excelAPI.Create_excel_application("sheet1", true);
            // Columns are read by header name; if a column is missing, the indexer throws. In the
            // loop that only drops the row, but at the dedupe step below a missing IMEI or
            // TestResults column ends the whole method.
            DataTable ExelMissedGSMSerialsLokalizeTable = excelAPI.Get_sheet_data_to_data_table(inputPath, worksheetName);
            // OrderByDescending replaces the IMEI sort, and because LINQ sorts are stable, rows
            // with equal TestResults keep IMEI order. The group then keeps, per IMEI, the row
            // whose TestResults sorts highest. For example, two rows for one IMEI with "Failed"
            // and "Finish_Success" keep the Finish_Success row, since 'i' sorts after 'a'.
            // CopyToDataTable throws when the sheet has no rows.
            ExelMissedGSMSerialsLokalizeTable = (from r in ExelMissedGSMSerialsLokalizeTable.AsEnumerable().OrderBy(a => a.Field<string>("IMEI")).OrderByDescending(a => a.Field<string>("TestResults"))
                                                 group r by r.Field<string>("IMEI") into g select g.First()).CopyToDataTable();

            Stopwatch stopWatch = Stopwatch.StartNew();
            Stopwatch stopWatchPerLeft = Stopwatch.StartNew();

            // Counts down as rows finish and only appears as Remaining in log text; rows that
            // throw or hit an earlier continue path still reduce it, but rows that throw do not.
            int TotalRecords = ExelMissedGSMSerialsLokalizeTable.Rows.Count;
            // Local and reset to 0 on every call, so generated serials start again from 1 each
            // time the method runs.
            int GSMGeneratedID = 0;
            foreach (DataRow dr in ExelMissedGSMSerialsLokalizeTable.Rows)
            {
                try
                {
                    int ID;
                    // A non-numeric ID leaves ID at 0; the value only appears in log lines.
                    int.TryParse(dr["ID"].ToString(), out ID);

                    string RobotSerial = dr["RobotSerial"].ToString();
                    string GSMSerial = dr["GSMSerial"].ToString();
                    int ClientTestResultID;
                    int.TryParse(dr["ClientTestResultID"].ToString(), out ClientTestResultID);
                    int TesterClientTestResultID;
                    if (!string.IsNullOrEmpty(dr["TesterClientTestResultID"].ToString()))
                    {
                        int.TryParse(dr["TesterClientTestResultID"].ToString(), out TesterClientTestResultID);
                    }
                    string TestResults = dr["TestResults"].ToString();
                    string StationName = dr["StationName"].ToString();
                    int TestID;
                    int.TryParse(dr["TestID"].ToString(), out TestID);
                    DateTime TesterDateTime;
                    DateTime.TryParse(dr["TesterDateTime"].ToString(), out TesterDateTime);

                    DateTime UTCDateTime;
                    // When the UTC column does not parse, the tester time is converted instead.
                    // TryParse gives DateTime's default value when that also fails.
                    if (!DateTime.TryParse(dr["UTCDateTime"].ToString(), out UTCDateTime))
                    {
                        UTCDateTime = TesterDateTime.ToUniversalTime();
                    }


                    string IMEI = dr["IMEI"].ToString();
                    string SimID = dr["SimID"].ToString();


                    int BITID;
                    int.TryParse(dr["BITID"].ToString(), out BITID);
                    // ToUpper makes the match case-insensitive, so "true", "True" and "TRUE" all
                    // count.
                    bool ExistinOP = dr["Exist in OP"].ToString().ToUpper() == "TRUE";

                    // These fixed IDs are passed to every NewProductionAddPart call below;
                    // PartSerialNumber is overwritten only on the generated-serial paths.
                    string PartSerialNumber = "";
                    int PartTypeID = 4;
                    int PartResultID = 7;
                    int PartProcedureID = 2;


                    int GSMTypeID = 0;
                    // The type comes from the SimID prefix alone; for example, "8901…" gives 2.
                    // Any other prefix, or an empty SimID, leaves 0.
                    if (SimID.StartsWith("8935"))
                        GSMTypeID = 1;//Rkv2
                    else if (SimID.StartsWith("8901"))
                        GSMTypeID = 2;//Jalvemex

                    // Matches a part on any one of IMEI, SimID or serial, and each test skips
                    // empty stored values. Single quotes are doubled so the text stays inside its
                    // SQL literal.
                    string conditions = "Select * " +
                        $"From [DALRONO_GRR_DB].[dbo].Parts Where (IMEI is not null and IMEI <> '' and IMEI = '{IMEI.Replace("'", "''")}') Or (SimID is not null and SimID <> '' and SimID = '{SimID.Replace("'", "''")}') Or (PartSerialNumber is not null and PartSerialNumber <> '' and PartSerialNumber = '{GSMSerial.Replace("'", "''")}')";

                    DataTable GsmPartTble = dataBaseAPI.SendQuery(conditions, 240);
                    // Only the first returned row is compared, even when the OR conditions match
                    // several parts.
                    if (GsmPartTble.Rows.Count != 0)
                    {
                        string PartSerialNumberDB = GsmPartTble.Rows[0]["PartSerialNumber"].ToString();
                        string IMEIDB = GsmPartTble.Rows[0]["IMEI"].ToString();
                        string GSMSerialDB = GsmPartTble.Rows[0]["SimID"].ToString();

                        // All three values equal means the module is already stored, so nothing is
                        // written and the row only counts down.
                        if (PartSerialNumberDB == GSMSerial && IMEIDB == IMEI && GSMSerialDB == SimID)
                        {
                            TotalRecords--;
                            continue;
                        }
                        else if (PartSerialNumberDB == GSMSerial && IMEIDB != IMEI && GSMSerialDB != SimID)
                        {
                            // Only the exact, case-sensitive text Finish_Success gives part result
                            // 2 and Successful true; anything else gives 5 and false.
                            int PartResult = TestResults == "Finish_Success" ? 2 : 5;
                            bool? Successful = TestResults == "Finish_Success" ? true : false;

                            GSMGeneratedID++;
                            // The counter is padded to eight digits after the fixed prefix; for
                            // example, GSMGeneratedID 12 gives "E05TB00000012".
                            PartSerialNumber = "E05TB" + GSMGeneratedID.ToString("00000000");
                            Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID},Remaining= {TotalRecords}, GSMSerial = {PartSerialNumber} ,ID = {ID}");
                            int newPartID = NewProductionAddPart(dataBaseAPI, PartSerialNumber, PartTypeID, PartResultID, PartResult, Successful , UTCDateTime, SimID, IMEI, null, PartProcedureID , GSMTypeID);

                            TotalRecords--;

                            continue;
                        }
                    }
                    
                    // An empty sheet serial also gets a generated one, but the part is always
                    // stored with result 0 and Successful false, whatever TestResults says.
                    if (string.IsNullOrEmpty(GSMSerial))
                    {
                        int PartResult = 0;
                        bool? Successful = false;

                        GSMGeneratedID++;
                        PartSerialNumber = "E05TB" + GSMGeneratedID.ToString("00000000");
                        Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID},Remaining= {TotalRecords}, GSMSerial = {PartSerialNumber} ,ID = {ID}");
                        int newPartID = NewProductionAddPart(dataBaseAPI, PartSerialNumber, PartTypeID, PartResultID, PartResult, Successful, UTCDateTime, SimID, IMEI, null, PartProcedureID, GSMTypeID);

                        TotalRecords--;

                        continue;
                       
                    }

                    // Reached when no part matched, or when a part matched in a combination not
                    // handled above; the module is added under the sheet's own serial.
                    int NewPartResult = TestResults == "Finish_Success" ? 2 : 5;
                    bool ? NewSuccessful = TestResults == "Finish_Success" ? true : false;
                    int NewPartID = NewProductionAddPart(dataBaseAPI, GSMSerial, PartTypeID, PartResultID, NewPartResult, NewSuccessful, UTCDateTime, SimID, IMEI, null, PartProcedureID, GSMTypeID);

                    Logger.Log.Info($"Add new GSM Module PartID = {NewPartID},Remaining= {TotalRecords}, GSMSerial = {GSMSerial} ,ID = {ID}, ClientTestResultID ={ClientTestResultID}");
                    TotalRecords--;
                }
                catch
                {

                }
            }

            stopWatch.Stop();
            stopWatchPerLeft.Stop();
            Logger.Log.Info($"Changed Translations:{Environment.NewLine}");
        }

        /// <summary>
        /// Backfills procedure records for PartRobots rows whose UpdatePartID is still null. For
        /// part type 7 it takes the newest tester result found for the GSM module and creates the
        /// procedure and update-part records. It then stamps the new ID on PartRobots, and also
        /// creates a build-part record when the joined row has none.
        /// </summary>
        public void NewProductionAddMissedPartRobotProcedures(IDataBaseAPI dataBaseAPI)
        {
            DataTable SqlSearchTable = dataBaseAPI.SendQuery("Select * from [DALRONO_GRR_DB].[dbo].PartRobots PR Join [DALRONO_GRR_DB].[dbo].Parts P On PR.PartID = P.PartID Where PR.UpdatePartID is null", 240);

            Stopwatch stopWatch = Stopwatch.StartNew();
            Stopwatch stopWatchPerLeft = Stopwatch.StartNew();

            int TotalRecords = SqlSearchTable.Rows.Count;
            foreach (DataRow dr in SqlSearchTable.Rows)
            {
                try
                {
                    int PartID = 0;
                    string PartSerialNumber = string.Empty;
                    int PartTypeID = 0;
                    int ProcedureResult = 0;
                    DateTime ProcedureUTCTime = new DateTime();
                    DateTime ProcedureLocalTime = new DateTime();
                    int ProcedureID = 0;
                    int BuildPartID = 0;
                    int NewBuildPartID = 0;


                    int GSMTypeID = 0;

                    string StationName = "";

                    string SIMID = string.Empty;
                    string IMEI = string.Empty;

                    int WorkstationID = 0;


                    // A PartID, PartTypeID or GSMTypeID that does not parse becomes 0. A GSMTypeID
                    // other than 1 or 2 skips both lookups, so the procedure is still created with
                    // WorkstationID 0, result 0 and default times.
                    int.TryParse(dr["PartID"].ToString(), out PartID);

                    PartSerialNumber = dr["PartSerialNumber"].ToString();


                    int.TryParse(dr["PartTypeID"].ToString(), out PartTypeID);


                    int.TryParse(dr["GSMTypeID"].ToString(), out GSMTypeID);

                    SIMID = dr["SimID"].ToString();

                    IMEI = dr["IMEI"].ToString();


                    // Rows of any other part type do nothing but count down.
                    if (PartTypeID == 7)
                    {
                        if (GSMTypeID == 2)//JALVEMEX
                        {
                            // Top(1) with ClientTestResultID descending takes the newest test
                            // recorded for this part serial.
                            DataTable JalvemexRecordTbl = dataBaseAPI.SendQuery($"Select Top(1) * FROM [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289" +
                                        $"and GSMSerialNumber = '{PartSerialNumber.Replace("'", "''")}'Order by ClientTestResultID desc", 240);

                            // Without exactly one record, the procedure is created with
                            // WorkstationID 0, result 1 and both times left at DateTime's default
                            // value.
                            if (JalvemexRecordTbl == null || JalvemexRecordTbl.Rows.Count != 1)
                            {
                                WorkstationID = 0;
                                ProcedureResult = 1;
                            }
                            else
                            {
                                StationName = JalvemexRecordTbl.Rows[0]["StationName"].ToString().Trim();
                                WorkstationID = GetGSMJalvemexTesterWorkstationID(StationName);
                                // Each time comes straight from the record; a value that does not
                                // parse stays at DateTime's default value.
                                DateTime.TryParse(JalvemexRecordTbl.Rows[0]["TestUTCTime"].ToString(), out ProcedureUTCTime);
                                DateTime.TryParse(JalvemexRecordTbl.Rows[0]["ResultDate"].ToString(), out ProcedureLocalTime);

                                // Procedure results use 1 for Finish_Success and 2 for anything
                                // else, which differs from the 2/5 part results used when parts
                                // are added.
                                ProcedureResult = JalvemexRecordTbl.Rows[0]["Result"].ToString() == "Finish_Success" ? 1 : 2;

                            }
                        }
                        else if (GSMTypeID == 1)//RK
                        {
                            // Matches on either SimID or IMEI with no TOP clause. Any count other
                            // than one, including several matching tests, takes the fallback
                            // branch.
                            DataTable RkRecordTbl = dataBaseAPI.SendQuery($"Select * FROM [SW_TEST_STATION_FT_RC_GSM_TESTER].[dbo].[Test Result] Where [Database Version:] = 'Gsm_EU_RKv1'" +
                                $" and ([Sim 1 - 70 2 1] = '{SIMID.Replace("'", "''")}' Or[Imei 1 - 74 2 1] = '{IMEI.Replace("'", "''")}') order by[Test End Time:] desc", 240);

                            if (RkRecordTbl == null || RkRecordTbl.Rows.Count != 1)
                            {
                                WorkstationID = 0;
                                ProcedureResult = 1;
                            }
                            else
                            {
                                WorkstationID = 0;

                                DateTime.TryParse(RkRecordTbl.Rows[0]["Test End Time:"].ToString(), out ProcedureLocalTime);
                                // TryParse returns an Unspecified time, which ToUniversalTime
                                // treats as the server's local time; for example, 10:00 at a UTC+2
                                // offset becomes 08:00 UTC.
                                ProcedureUTCTime = ProcedureLocalTime.ToUniversalTime() ;

                                // Only the exact status text Passed counts as result 1.
                                ProcedureResult = RkRecordTbl.Rows[0]["Test Status:"].ToString() == "Passed" ? 1 : 2;
                            }

                        }

                        // The returned procedure ID is what links the update-part record created
                        // next.
                        ProcedureID = NewProductionAddProcedure(dataBaseAPI, 8, 2, WorkstationID, ProcedureResult, ProcedureUTCTime, ProcedureLocalTime);
                        // BuildPartID is still 0 when passed here; the returned ID is the value
                        // written to PartRobots.UpdatePartID.
                        BuildPartID =  NewProductionAddUpdatePartProcedure(dataBaseAPI, ProcedureID, BuildPartID, 0);
                        
                        // Setting UpdatePartID keeps the row out of the next run's query; if this
                        // update fails, the row is selected again next time.
                        if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].PartRobots Set UpdatePartID = {BuildPartID} Where PartID = {PartID}"))
                        {

                        }


                        // A build-part record is made only when the joined row has no BuildPartID.
                        // It gets its own procedure with the same workstation, result and times,
                        // and its ID is written back to Parts.
                        if (dr["BuildPartID"] == DBNull.Value || string.IsNullOrEmpty(dr["BuildPartID"].ToString()))
                        {
                            ProcedureID = NewProductionAddProcedure(dataBaseAPI, 1, 2, WorkstationID, ProcedureResult, ProcedureUTCTime, ProcedureLocalTime);
                            NewBuildPartID = NewProductionAddBuildPartProcedure(dataBaseAPI, ProcedureID, 0);
                            if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].Parts Set BuildPartID = {NewBuildPartID} Where PartID = {PartID}"))
                            {

                            }
                        }
                        
                    }

                    TotalRecords--;
                }
                catch
                {

                }
            }

            stopWatch.Stop();
            stopWatchPerLeft.Stop();
            Logger.Log.Info($"Update  PartRobots Finished{Environment.NewLine}");
        }
        /// <summary>
        /// Same backfill as NewProductionAddMissedPartRobotProcedures, but driven by
        /// PartStatusHistory rows with a null UpdatePartID. The query names its tables without a
        /// database prefix, so they resolve in the connection's default database.
        /// </summary>
        public void NewProductionAddMissedBuildPartProcedures(IDataBaseAPI dataBaseAPI)
        {
            DataTable SqlSearchTable = dataBaseAPI.SendQuery("Select * from PartStatusHistory PSH Join Parts P On PSH.PartID = P.PartID Where PSH.UpdatePartID is null ", 240);

            Stopwatch stopWatch = Stopwatch.StartNew();
            Stopwatch stopWatchPerLeft = Stopwatch.StartNew();

            int TotalRecords = SqlSearchTable.Rows.Count;

            foreach (DataRow dr in SqlSearchTable.Rows)
            {
                try
                {
                    int PartID = 0;
                    string PartSerialNumber = string.Empty;
                    int PartTypeID = 0;
                    int ProcedureLocationID = 0;
                    int ProcedureResult = 0;
                    DateTime ProcedureUTCTime = new DateTime();
                    DateTime ProcedureLocalTime = new DateTime();
                    int ProcedureID = 0;
                    int BuildPartID = 0;
                    int NewBuildPartID = 0;


                    int GSMTypeID = 0;
                    
                    string StationName = "";

                    // As in the PartRobots routine, IDs that do not parse become 0, and a
                    // GSMTypeID other than 1 or 2 creates the procedure with location 0, result 0
                    // and default times.
                    int.TryParse(dr["PartID"].ToString(), out PartID);

                    PartSerialNumber = dr["PartSerialNumber"].ToString();

                    int.TryParse(dr["PartTypeID"].ToString(), out PartTypeID);

                    int.TryParse(dr["GSMTypeID"].ToString(), out GSMTypeID);
                    if (PartTypeID == 7)
                    {
                        // JALVEMEX lookup keeps the newest tester result for the part serial.
                        if (GSMTypeID == 2)//JALVEMEX
                        {
                            DataTable JalvemexRecordTbl = dataBaseAPI.SendQuery($"Select Top(1) * FROM [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289" +
                                        $"and GSMSerialNumber = '{PartSerialNumber.Replace("'", "''")}'Order by ClientTestResultID desc", 240);

                            // Without exactly one record, location 0, result 1 and default times
                            // are used.
                            if (JalvemexRecordTbl == null || JalvemexRecordTbl.Rows.Count != 1)
                            {
                                ProcedureLocationID = 0;
                                ProcedureResult = 1;
                            }
                            else
                            {
                                StationName = JalvemexRecordTbl.Rows[0]["StationName"].ToString().Trim();
                                ProcedureLocationID = GetGSMJalvemexTesterWorkstationID(StationName);
                                DateTime.TryParse(JalvemexRecordTbl.Rows[0]["TestUTCTime"].ToString(), out ProcedureUTCTime);
                                DateTime.TryParse(JalvemexRecordTbl.Rows[0]["ResultDate"].ToString(), out ProcedureLocalTime);

                                // 1 for Finish_Success and 2 otherwise, the same mapping as the
                                // PartRobots routine.
                                ProcedureResult = JalvemexRecordTbl.Rows[0]["Result"].ToString() == "Finish_Success" ? 1 : 2;
                            }

                        }
                        else if(GSMTypeID == 1)//RK
                        {
                            

                            string SIMID = "";
                            string IMEI = "";
                            // The RK filter is built from the local SIMID and IMEI declared just
                            // above. Only a result of exactly one row is used.
                            DataTable RkRecordTbl = dataBaseAPI.SendQuery($"Select * FROM [SW_TEST_STATION_FT_RC_GSM_TESTER].[dbo].[Test Result] Where [Database Version:] = 'Gsm_EU_RKv1'" +
                                $" and ([Sim 1 - 70 2 1] = '{SIMID.Replace("'", "''")}' Or[Imei 1 - 74 2 1] = '{IMEI.Replace("'", "''")}') order by[Test End Time:] desc", 240);

                            if (RkRecordTbl == null || RkRecordTbl.Rows.Count != 1)
                            {
                                ProcedureLocationID = 0;
                                ProcedureResult = 1;
                            }
                            else
                            {
                                ProcedureLocationID = 0;

                                DateTime.TryParse(RkRecordTbl.Rows[0]["Test End Time:"].ToString(), out ProcedureLocalTime);
                                // Treated as local time before conversion, as in the PartRobots
                                // routine.
                                ProcedureUTCTime = ProcedureLocalTime.ToUniversalTime();

                                ProcedureResult = RkRecordTbl.Rows[0]["Test Status:"].ToString() == "Passed" ? 1 : 2;
                            }

                        }


                        // ProcedureLocationID plays the role WorkstationID has in the PartRobots
                        // routine.
                        ProcedureID = NewProductionAddProcedure(dataBaseAPI, 8, 2, ProcedureLocationID, ProcedureResult, ProcedureUTCTime, ProcedureLocalTime);
                        BuildPartID = NewProductionAddUpdatePartProcedure(dataBaseAPI, ProcedureID, BuildPartID, 0);
                       
                        if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].PartRobots Set UpdatePartID = {BuildPartID} Where PartID = {PartID}"))
                        {

                        }

                        // Creates a build-part record only when the joined row has no BuildPartID,
                        // and writes its ID back to Parts.
                        if (dr["BuildPartID"] == DBNull.Value || string.IsNullOrEmpty(dr["BuildPartID"].ToString()))
                        {
                            ProcedureID = NewProductionAddProcedure(dataBaseAPI, 1, 2, ProcedureLocationID, ProcedureResult, ProcedureUTCTime, ProcedureLocalTime);
                            NewBuildPartID = NewProductionAddBuildPartProcedure(dataBaseAPI, ProcedureID, 0);
                            if (!dataBaseAPI.RunQuery($"Update [DALRONO_GRR_DB].[dbo].Parts Set BuildPartID = {NewBuildPartID} Where PartID = {PartID}"))
                            {

                            }
                        }


                    }

                    TotalRecords--;
                }
                catch
                {

                }
            }

            stopWatch.Stop();
            stopWatchPerLeft.Stop();
            Logger.Log.Info($"Update  PartRobots Finished{Environment.NewLine}");
            
        }
        /// <summary>
        /// Merges a translation workbook into the Translations table, keyed by TranslationsID.
        /// Missing IDs are inserted. Existing rows get their eight non-English languages and three
        /// validation flags overwritten. Rows whose stored English differs from the sheet are
        /// collected in transChanges, then logged and written to a new Excel sheet once the loop
        /// ends.
        /// </summary>
        public void UploadLokalizeTranslations(IDataBaseAPI dataBaseAPI)
        {
            ExcelAPI excelAPI = new ExcelAPI();
            string inputFileName = "Zalvefen_2.0 280422 1312";
            string inputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Temp\Trans\" + inputFileName + ".xlsx";
            string worksheetName = "Worksheet";
            excelAPI.Create_excel_application(worksheetName, true);
            DataTable LokalizeTable = excelAPI.Get_sheet_data_to_data_table(inputPath, worksheetName);
            DataTable DBTable = new DataTable();
            // Counts down only for rows that finish; rows with a non-numeric key or an exception
            // are not subtracted.
            int TotalTransRecords = LokalizeTable.Rows.Count;

            Stopwatch stopWatch = Stopwatch.StartNew();
            Stopwatch stopWatchPerLeft = Stopwatch.StartNew();
            List<TransChanges> transChanges = new List<TransChanges>();
            foreach (DataRow dr in LokalizeTable.Rows)
            {
                try
                {
                    string Key = dr["Key"].ToString();
                    int KeyID;
                    // Rows whose Key is not an integer, such as blank rows, are skipped.
                    if (!int.TryParse(Key, out KeyID))
                    {
                        continue;
                    }
                    string en = dr["en"].ToString();
                    string da = dr["da"].ToString();
                    string nl = dr["nl"].ToString();
                    string fr = dr["fr"].ToString();
                    string de = dr["de"].ToString();
                    string it = dr["it"].ToString();
                    string no = dr["no"].ToString();
                    string es = dr["es"].ToString();
                    string sv = dr["sv"].ToString();
                    string pl = dr["pl"].ToString();

                    // Key is put in unquoted, but it has already parsed as an int, so the WHERE
                    // compares numbers.
                    DBTable = dataBaseAPI.SendQuery($"Select * from[VELTEVEX_PC_COMMON].[dbo].[Translations] where TranslationsID = {Key}", 240);
                    if(DBTable.Rows.Count == 0)
                    {
                        // The value list follows the column order (English, German, Dutch, French,
                        // Swedish, Norwegian, Danish, Italian, Spanish), so the two lists must
                        // change together. TranslationsID is not in the column list, so the
                        // sheet's Key is not stored with the new row.
                        if (!dataBaseAPI.RunQuery($"INSERT INTO [VELTEVEX_PC_COMMON].[dbo].[Translations] ([Controller Name],[Max Width],[English],[German],[Dutch],[French],[Swedish],[Norwegian],[Danish],[Italian],[Spanish],[Font Weight],[Font Family],[Font Style],[Font Stretch],[Font Size],[English Validation],[English Update],[For Transleted],[First Validation]) VALUES ('',0, N'{en.Replace("'", "''")}', N'{de.Replace("'", "''")}', N'{nl.Replace("'", "''")}', N'{fr.Replace("'", "''")}', N'{sv.Replace("'", "''")}', N'{no.Replace("'", "''")}', N'{da.Replace("'", "''")}', N'{it.Replace("'", "''")}', N'{es.Replace("'", "''")}', '','','','','',1,1,1,1)"))
                        {
                            
                        }
                        Logger.Log.Info($"Translations Not Exist - inserted, remaining = {TotalTransRecords},Duration = {stopWatchPerLeft.Elapsed}, ID= {Key}");
                    }
                    else if (DBTable.Rows[0]["English"].ToString() == en)
                    {
                        // Exact English match: only the other languages and the flags change, and
                        // nothing is recorded in transChanges.
                        if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations] set German = N'{de.Replace("'", "''")}',Dutch = N'{nl.Replace("'", "''")}',French = N'{fr.Replace("'", "''")}',Swedish = N'{sv.Replace("'", "''")}',Norwegian = N'{no.Replace("'", "''")}',Danish = N'{da.Replace("'", "''")}',Italian = N'{it.Replace("'", "''")}',Spanish = N'{es.Replace("'", "''")}',[English Validation] = 1,[For Transleted] = 1,[First Validation] = 1 where TranslationsID = {Key}"))
                        {

                        }
                        Logger.Log.Info($"Update Translations, remaining = {TotalTransRecords},Duration = {stopWatchPerLeft.Elapsed}, ID= {Key}");
                        
                    }
                    else if(DBTable.Rows[0]["English"].ToString().ToLower() == en.ToLower())
                    {
                        // Case-only difference, for example stored "Save" and sheet "save". The
                        // stored English is kept, and the pair is recorded.
                        if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations] set German = N'{de.Replace("'", "''")}',Dutch = N'{nl.Replace("'", "''")}',French = N'{fr.Replace("'", "''")}',Swedish = N'{sv.Replace("'", "''")}',Norwegian = N'{no.Replace("'", "''")}',Danish = N'{da.Replace("'", "''")}',Italian = N'{it.Replace("'", "''")}',Spanish = N'{es.Replace("'", "''")}',[English Validation] = 1,[For Transleted] = 1,[First Validation] = 1 where TranslationsID = {Key}"))
                        {

                        }
                        transChanges.Add(new TransChanges(Key, DBTable.Rows[0]["English"].ToString(), en));
                        Logger.Log.Info($"Update Translations - CASE SENSITIVE ISSUE," + $"DB English {DBTable.Rows[0]["English"].ToString()}, Loakalize = {en} ,remaining = {TotalTransRecords},Duration = {stopWatchPerLeft.Elapsed}, ID= {Key}");

                    }
                    else if (DBTable.Rows[0]["English"].ToString().Trim() == en.Trim())
                    {
                        // Only this branch overwrites English, using the sheet's text as is. For
                        // example, stored "Cancel " with sheet "Cancel" fails the first two tests,
                        // matches after Trim, and becomes "Cancel".
                        if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations] set English =  N'{en.Replace("'", "''")}',German = N'{de.Replace("'", "''")}',Dutch = N'{nl.Replace("'", "''")}',French = N'{fr.Replace("'", "''")}',Swedish = N'{sv.Replace("'", "''")}',Norwegian = N'{no.Replace("'", "''")}',Danish = N'{da.Replace("'", "''")}',Italian = N'{it.Replace("'", "''")}',Spanish = N'{es.Replace("'", "''")}',[English Validation] = 1,[For Transleted] = 1,[First Validation] = 1 where TranslationsID = {Key}"))
                        {

                        }
                        transChanges.Add(new TransChanges(Key, DBTable.Rows[0]["English"].ToString(), en));
                        Logger.Log.Info($"Update Translations - TRIMMING ISSUE," + $"DB English {DBTable.Rows[0]["English"].ToString()}, Loakalize = {en}, remaining = {TotalTransRecords},Duration = {stopWatchPerLeft.Elapsed}, ID= {Key}");
                    }
                    else
                    {
                        // No test matched, for example stored "Hello " with sheet "hello", since
                        // neither ToLower nor Trim alone equalizes them. The stored English is
                        // kept, and the pair is recorded for review.
                        if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations] set German = N'{de.Replace("'", "''")}',Dutch = N'{nl.Replace("'", "''")}',French = N'{fr.Replace("'", "''")}',Swedish = N'{sv.Replace("'", "''")}',Norwegian = N'{no.Replace("'", "''")}',Danish = N'{da.Replace("'", "''")}',Italian = N'{it.Replace("'", "''")}',Spanish = N'{es.Replace("'", "''")}',[English Validation] = 1,[For Transleted] = 1,[First Validation] = 1 where TranslationsID = {Key}"))
                        {

                        }
                        transChanges.Add(new TransChanges(Key, DBTable.Rows[0]["English"].ToString(), en));
                        Logger.Log.Info($"Update Translations - ENGLISH NOT MATCH,"+ $"DB English {DBTable.Rows[0]["English"].ToString()}, Loakalize = {en}, remaining = {TotalTransRecords},Duration = {stopWatchPerLeft.Elapsed}, ID= {Key}");
                       
                    }

                    TotalTransRecords--;
                    // Restarting per row makes the logged Duration the time spent on the previous
                    // row, not the total time.
                    stopWatchPerLeft.Restart();
                    // A 5 ms pause between rows spaces out the database calls.
                    System.Threading.Thread.Sleep(5);
                }
                catch
                {

                }
            }

            stopWatch.Stop();
            stopWatchPerLeft.Stop();
            Logger.Log.Info($"Changed Translations:{Environment.NewLine}");
            foreach (TransChanges trans in transChanges)
            {
                Logger.Log.Info($"ID = " + trans.ID + " , DB English = " + trans.DBEnglish + ", Lokalize English = " + trans.LoakalizeEnglish + " ");
            }
            Logger.Log.Info($"All Translations updated, Duration = {stopWatch.Elapsed}, Total Rows = {LokalizeTable.Rows.Count}");

            // A second Excel instance receives the change report. The header and each change go
            // through Add_row with the same arguments.
            excelAPI = new ExcelAPI();
            excelAPI.Create_excel_application(worksheetName, true);
            string[] ExcelArray = new string[3];
            ExcelArray[0] = "ID";
            ExcelArray[1] = "DB English";
            ExcelArray[2] = "Loakalize English";
            excelAPI.Add_row(1, ExcelArray.ToList(), true, 0);
            foreach (TransChanges trans in transChanges)
            {
                // The one array is refilled for every change; ToList copies it into a new list on
                // each call, so earlier rows are not altered.
                ExcelArray[0] = trans.ID;
                ExcelArray[1] = trans.DBEnglish;
                ExcelArray[2] = trans.LoakalizeEnglish;
                excelAPI.Add_row(1, ExcelArray.ToList(), true, 0);
            }
        }

        /// <summary>
        /// Runs BuildMessageExcel over five text columns in turn: Message and MessageDetailed of
        /// RobotMessages, TestDescription and WhenToRun of Test, and UserMessage of TestCommand.
        /// All five passes share one Excel instance and the workbook loaded here, so their export
        /// rows land in the same sheet.
        /// </summary>
        public void FixRobotMessagesTranslations(IDataBaseAPI dataBaseAPI)
        {
            ExcelAPI excelAPI = new ExcelAPI();
            string inputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Temp\Trans\Zalvefen2_27_3_2-22_8_54_PM.xlsx";
            string worksheetName = "Worksheet";
            excelAPI.Create_excel_application(worksheetName, true);
            DataTable LokalizeTable = excelAPI.Get_sheet_data_to_data_table(inputPath, worksheetName);


            #region FixAndOrUpdate Messages
            string ColumnName = "Message";
            string DBName = "[VELTEVEX_PC_COMMON].[dbo].[RobotMessages]";
            // This filter applies to the two RobotMessages passes; the later passes clear it and
            // read every row.
            string Conditions = $"where RobotType = 4 Or RobotType = 5";
            string IdColumn = "RobotMessagesID";

            BuildMessageExcel (dataBaseAPI, excelAPI, LokalizeTable, DBName, Conditions, ColumnName, IdColumn);


            // DBName, Conditions and IdColumn keep their previous values; only the column changes.
            ColumnName = "MessageDetailed";
            BuildMessageExcel(dataBaseAPI, excelAPI, LokalizeTable, DBName, Conditions, ColumnName, IdColumn);


            ColumnName = "TestDescription";
            DBName = "[Zalvefen.Dev.1.0.0.197].[dbo].[Test]";
            Conditions = $"";
            IdColumn = "TestID";
            BuildMessageExcel(dataBaseAPI, excelAPI, LokalizeTable, DBName, Conditions, ColumnName, IdColumn);


            // The WhenToRun pass reuses the Test table and TestID column set for TestDescription,
            // so the order of these assignments matters.
            Conditions = $"";
            ColumnName = "WhenToRun";
            BuildMessageExcel(dataBaseAPI, excelAPI, LokalizeTable, DBName, Conditions, ColumnName, IdColumn);
       


            ColumnName = "UserMessage";
            Conditions = $"";
            IdColumn = "TestCommandID";
            DBName = "[Zalvefen.Dev.1.0.0.197].[dbo].[TestCommand]";
            BuildMessageExcel(dataBaseAPI, excelAPI, LokalizeTable, DBName, Conditions, ColumnName, IdColumn);
            #endregion
        }

        /// <summary>
        /// For each row of the given table, FixAndUpdateTranMessage first normalizes the text and
        /// makes sure a validated translation exists. Then, when exactly one Translations row
        /// matches the normalized English and the original text is absent from the workbook's en
        /// column, that translation is written to Excel.
        /// </summary>
        private void BuildMessageExcel(IDataBaseAPI dataBaseAPI, ExcelAPI excelAPI, DataTable LokalizeTable, string DBName, string Conditions, string ColumnName, string IdColumn)
        {
            // Slot layout: 0 ID, 1 English, then Danish, Dutch, French, German, Italian and
            // Norwegian in 2–7. Slot 8 is always blank, and Spanish and Swedish go in 9–10. Slot
            // 11 is never assigned.
            string[] ExcelArray = new string[12];
            DataTable DBTable = new DataTable();
            // Conditions is appended as given, so an empty string selects every row of the table.
            DataTable RobotMessagesTable = dataBaseAPI.SendQuery($"Select * FROM {DBName} {Conditions}", 240);
            int TotalRobotMessagesRecords = RobotMessagesTable.Rows.Count;

            Stopwatch stopWatch = Stopwatch.StartNew();
            foreach (DataRow RobotMessagesDr in RobotMessagesTable.Rows)
            {
                try
                {
                    string RobotMessagesEnglish = RobotMessagesDr[ColumnName].ToString();
                    int RobotMessagesId;
                    // A non-numeric ID skips the row without counting it down, unlike an empty
                    // text below.
                    if (!int.TryParse(RobotMessagesDr[IdColumn].ToString(), out RobotMessagesId))
                    {
                        continue;
                    }
                    if(string.IsNullOrEmpty(RobotMessagesEnglish))
                    {
                        TotalRobotMessagesRecords--;
                        continue;
                    }

                    // Limits the rewrite in FixAndUpdateTranMessage to this one row.
                    string conditions = $" where {IdColumn} = {RobotMessagesId}";
                    string TrimRobotMessagesEnglish = FixAndUpdateTranMessage(dataBaseAPI, RobotMessagesEnglish, DBName, conditions, ColumnName);

                    // Looks up by the text FixAndUpdateTranMessage returned. Zero or several
                    // matches add nothing to the sheet, but the row still counts down.
                    DBTable = dataBaseAPI.SendQuery($"Select * from[VELTEVEX_PC_COMMON].[dbo].[Translations] where English = '{TrimRobotMessagesEnglish.Replace("'", "''")}'", 240);
                    if (DBTable.Rows.Count == 1)
                    {
                        bool IsExistInLockalizeFile = false;
                        // Linear scan of the workbook for every row. It compares the original,
                        // untrimmed text with en exactly and case-sensitively.
                        foreach (DataRow LokalizeTableDr in LokalizeTable.Rows)
                        {
                            if (LokalizeTableDr["en"].ToString() == RobotMessagesEnglish)
                            {
                                IsExistInLockalizeFile = true;
                                break;
                            }
                        }

                        // Only translations missing from the workbook are exported, one Excel row
                        // each.
                        if (!IsExistInLockalizeFile)
                        {

                            ExcelArray[0] = DBTable.Rows[0]["TranslationsID"].ToString();
                            ExcelArray[1] = TrimRobotMessagesEnglish;
                            ExcelArray[2] = DBTable.Rows[0]["Danish"].ToString();
                            ExcelArray[3] = DBTable.Rows[0]["Dutch"].ToString();
                            ExcelArray[4] = DBTable.Rows[0]["French"].ToString();
                            ExcelArray[5] = DBTable.Rows[0]["German"].ToString();
                            ExcelArray[6] = DBTable.Rows[0]["Italian"].ToString();
                            ExcelArray[7] = DBTable.Rows[0]["Norwegian"].ToString();
                            ExcelArray[8] = "";
                            ExcelArray[9] = DBTable.Rows[0]["Spanish"].ToString();
                            ExcelArray[10] = DBTable.Rows[0]["Swedish"].ToString();
                            excelAPI.Add_row(1, ExcelArray.ToList(), true, 0);
                        }
                        else
                        {
                            ExcelArray[0] = DBTable.Rows[0]["TranslationsID"].ToString();
                            ExcelArray[1] = TrimRobotMessagesEnglish;
                            ExcelArray[2] = DBTable.Rows[0]["Danish"].ToString();
                            ExcelArray[3] = DBTable.Rows[0]["Dutch"].ToString();
                            ExcelArray[4] = DBTable.Rows[0]["French"].ToString();
                            ExcelArray[5] = DBTable.Rows[0]["German"].ToString();
                            ExcelArray[6] = DBTable.Rows[0]["Italian"].ToString();
                            ExcelArray[7] = DBTable.Rows[0]["Norwegian"].ToString();
                            ExcelArray[8] = "";
                            ExcelArray[9] = DBTable.Rows[0]["Spanish"].ToString();
                            ExcelArray[10] = DBTable.Rows[0]["Swedish"].ToString();
                        }
                    }
                    TotalRobotMessagesRecords--;

                    // Duration is the time for this row alone, because the stopwatch restarts
                    // right after.
                    Logger.Log.Info($"Upload Translations, remaining = {TotalRobotMessagesRecords},Duration = {stopWatch.Elapsed}");
                    stopWatch.Restart();
                }
                catch(Exception exp)
                {
                    
                }
                System.Threading.Thread.Sleep(2);//to get sql access.
            }
            stopWatch.Stop();
        }

        /// <summary>
        /// Decides whether the stored message needs rewriting: outer whitespace, the text NULL, or
        /// a slash before a quote all trigger an update of that column. It then makes sure the
        /// resulting English exists once in Translations with all three validation flags set,
        /// renaming or adding a row when needed. It returns the text the caller uses for its own
        /// lookup.
        /// </summary>
        private string FixAndUpdateTranMessage(IDataBaseAPI dataBaseAPI, string message, string DBName, string Conditions, string ColumnName)
        {
            string TrimRobotMessagesEnglish = string.Empty;
            DataTable DBTable = new DataTable();
            //Update Robot Messages
            bool bUpdate = false;
            // Outer whitespace marks the row for rewriting; for example, "  Start " is stored back
            // as "Start".
            if (message != message.Trim())
            {
                bUpdate = true;
                TrimRobotMessagesEnglish = message.Trim();
            }

            if (message.Contains("NULL"))
            {
                bUpdate = true;
            }

            if (message.Contains("/\""))
            {
                bUpdate = true;
            }

            if (bUpdate)
            {
                if (!dataBaseAPI.RunQuery($"update {DBName} set {ColumnName} = N'{TrimRobotMessagesEnglish.Replace("'", "''")}' {Conditions}"))
                {

                }
            }
            else
                TrimRobotMessagesEnglish = message;

            // The lookup uses the same text this method returns.
            DBTable = dataBaseAPI.SendQuery($"Select * from [VELTEVEX_PC_COMMON].[dbo].[Translations] where English = '{TrimRobotMessagesEnglish.Replace("'", "''")}'", 240);
            if (DBTable.Rows.Count == 1)
            {
                string TranslationsID = DBTable.Rows[0]["TranslationsID"].ToString();

                // DBNull counts as false. The casts expect bit columns returned as bool; any other
                // type throws, and the caller's catch then drops the row.
                bool EnglishValidation = DBTable.Rows[0]["English Validation"] != DBNull.Value ? (bool)DBTable.Rows[0]["English Validation"] : false;
                bool ForTransleted = DBTable.Rows[0]["For Transleted"] != DBNull.Value ? (bool)DBTable.Rows[0]["For Transleted"] : false;
                bool FirstValidation = DBTable.Rows[0]["First Validation"] != DBNull.Value ? (bool)DBTable.Rows[0]["First Validation"] : false;
                // The flags are written only when at least one is false, which saves an update for
                // rows that are already validated.
                if (!(EnglishValidation && ForTransleted != false && FirstValidation))
                {

                    if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations]  set [English Validation] = 1,[For Transleted] = 1,[First Validation] = 1 where TranslationsID = {TranslationsID}"))
                    {

                    }
                }
            }
            else if (DBTable.Rows.Count == 0)
            {
                // No row has the cleaned text, so the lookup is retried with the original message.
                // For example, a row stored as "  Start " is renamed to "Start" and flagged. When
                // the retry also finds zero or several rows, a new row is added. When the first
                // lookup finds several rows, nothing is changed.
                DBTable = dataBaseAPI.SendQuery($"Select * from[VELTEVEX_PC_COMMON].[dbo].[Translations] where English = '{message.Replace("'", "''")}'", 240);
                if (DBTable.Rows.Count == 1)
                {
                    string TransID = DBTable.Rows[0]["TranslationsID"].ToString();
                    TransID = DBTable.Rows[0]["TranslationsID"].ToString();

                    if (!dataBaseAPI.RunQuery($"update [VELTEVEX_PC_COMMON].[dbo].[Translations]  set English = N'{TrimRobotMessagesEnglish.Replace("'", "''")}',[English Validation] = 1,[For Transleted] = 1,[First Validation] = 1  where TranslationsID = {TransID}"))
                    {

                    }
                }
                else
                    updaloadTranslation(dataBaseAPI, TrimRobotMessagesEnglish);
            }

            // The caller uses this value both for its Translations lookup and as the English
            // written to the export sheet.
            return TrimRobotMessagesEnglish;
        }

        /// <summary>
        /// Adds a Translations row for an English text that has none, with its three validation
        /// flags set.
        /// </summary>
        private void updaloadTranslation(IDataBaseAPI dataBaseAPI, string english)
        {
            dataBaseAPI.AddRow("Translations", new[] { "English", "English Validation", "For Transleted", "First Validation" }, new[] { english, "1", "1", "1" });
        }
    }
}
