/*
 * Reconciles end-of-line test results with the product records reached through dataBaseAPI. It
 * reads successful EOL test rows and matches each robot serial against a spreadsheet on the
 * desktop. For each match it finds or creates the product and its GSM, mainboard, docking station
 * and submodule parts. Parts are tied to the product in three steps: a relation row, a procedure
 * row, then a replace record joining the two. Rows are handled one at a time, and a failing row is
 * skipped without stopping the rest. At the end the number of rows not completed is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Threading;
using Infra;
using Infra.Interfaces;
using DalneRel;
using Newtonsoft.Json;
using Infra.Model;
using static Infra.Model.DalneRelTypes;
using AutoMapper;
using System.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Diagnostics;

namespace Server
{
    public partial class PrividorCode
    {
        #region Code for new EOL devices
        /// <summary>
        /// Runs three reads before the main loop: the station names, a list of mainboard serials
        /// for NewProductionGetMainboardRevision, and the result rows to process. The spreadsheet
        /// is loaded once, so every row is matched against the same in-memory table. Nothing is
        /// returned; the effects are the writes made through the NewProduction calls and the log
        /// lines.
        /// </summary>
        public void NewProductionUpdateRKProductsFromEOLResult(IDataBaseAPI dataBaseAPI)
        {
            // Selects the distinct station names of successful test rows with a nonempty robot
            // serial. It uses the same test and command filter as the main query below.
            DataTable dtEOLWorkstations = dataBaseAPI.SendQuery("Select Distinct(CTR.StationName)FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] CTR Left Join[VELTEVEX_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID\tLeft Join[VELTEVEX_PC_COMMON].[dbo].[BITTestResult] BTR On BTR.ClientTestResultDetailsID = CTRD.ClientTestResultDetailsID\tLeft join[DALRONO_GRR_DB].[dbo].[ProductConfigurations] PC on PC.PartNumber = CTR.PRD\twhere CTR.Result = 'Finish_Success' and CTR.RobotSerialNumber <> '' and ((CTR.TestID = 321 and(CTRD.TestCommandID = 14906 Or CTRD.TestCommandID = 3964)) OR (CTR.TestID = 241 and CTRD.TestCommandID = 1833)) ", 240);
            foreach (DataRow workstationRow in dtEOLWorkstations.Rows)
            {
                // Each name is passed to GetEOLWorkstationID, and the branch for a zero ID is
                // empty. So this pass achieves whatever that call does. The same call is made
                // again for each row inside the main loop.
                if (GetEOLWorkstationID(workstationRow["StationName"].ToString()) == 0)
                {

                }
            }

            // Mainboard serials of successful tests whose measured-result JSON contains the
            // pattern in the query, ordered by result ID. The list is handed unchanged to
            // NewProductionGetMainboardRevision for every row.
            List<string> ProductsFactoryRevision = new List<string>();
            DataTable dtFactoryRevisioin = dataBaseAPI.SendQuery("Select CTR.MainboardSerial FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] CTR Join[VELTEVEX_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID where CTR.TestID = 234 and CTRD.TestCommandID = 1589\tand CTR.Result = 'Finish_Success' and CTRD.MeasuredResultJSON Like('%\"Measured_result\":\"5\"%') and CTRD.ClientTestResultID In(Select ClientTestResultID FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] where TestID = 234) Order by CTR.ClientTestResultID", 240);
            foreach (DataRow revisionRow in dtFactoryRevisioin.Rows)
            {
                ProductsFactoryRevision.Add(revisionRow[0].ToString());
            }

            // Interpolated into the query below. It stays 0 in this method, so the filter admits
            // every result with a positive ClientTestResultID.
            int lastClientTestResultDetailsID = 0;
            // DISTINCT applies to the whole column list, not just RobotSerialNumber, so one robot
            // can appear in several rows, for example once per joined BIT result. Rows come in
            // ClientTestResultID order and each is processed in full. A later row for the same
            // robot therefore goes through the same lookups and inserts again.
            DataTable dtRCEOL = dataBaseAPI.SendQuery("Select Distinct(CTR.RobotSerialNumber),BTR.OutputParameters, BTR.BITNumber, PC.GSMEnable, BTR.Pass, CTR.* FROM[VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] CTR" +
                                        " Left Join[VELTEVEX_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID" +
                                        "\tLeft Join[VELTEVEX_PC_COMMON].[dbo].[BITTestResult] BTR On BTR.ClientTestResultDetailsID = CTRD.ClientTestResultDetailsID" +
                                        "\tLeft join[DALRONO_GRR_DB].[dbo].[ProductConfigurations] PC on PC.PartNumber = CTR.PRD\t" +
                        $"where CTR.Result = 'Finish_Success' and CTR.RobotSerialNumber <> '' and CTR.ClientTestResultID > {lastClientTestResultDetailsID}" +
                                        "and ((CTR.TestID = 321 and(CTRD.TestCommandID = 14906 Or CTRD.TestCommandID = 3964)) OR (CTR.TestID = 241 and CTRD.TestCommandID = 1833)) Order by CTR.ClientTestResultID", 240);

            ExcelAPI excelApi = new ExcelAPI();

            // The spreadsheet path is built from the current user's desktop folder. The sheet name
            // must match the one given to both Excel calls.
            string filePathEOLTRACKING = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Temp\Prod\EOL.xlsx";
            string sheet = "DataSheet";
            excelApi.Create_excel_application(sheet, true);
            // Supplies the per-robot columns used later: Robot Serial, GSM, MainboardVersion, M.B
            // Serial, Docking Station and the nine submodule columns.
            DataTable dtExcelCreationParts = excelApi.Get_sheet_data_to_data_table(filePathEOLTRACKING, sheet);

            // Starts at the total and is decremented only at the end of a completed row, so the
            // final log shows how many rows were skipped or threw. For example, with 10 rows of
            // which 2 have no spreadsheet match, it ends at 2.
            int rowCount = dtRCEOL.Rows.Count;
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Restarted after each progress log. The Duration printed for a row is therefore the
            // time spent on the row before it; for the first row it is the time since this point.
            Stopwatch stopwatchSingle = Stopwatch.StartNew();
            // Both generation spots increment the counter before testing a serial. So on the first
            // use in a call the first serial tried is E04TB00000001.
            int generateGSMSerialCounter = 0;
            foreach (DataRow rcRow in dtRCEOL.Rows)
            {
                // Any exception from here on abandons the current row and moves to the next one,
                // and rowCount is not decremented for it.
                try
                {
                    //Get Results
                    DateTime TestTime = new DateTime();
                    DateTime TestUtcTime = new DateTime().ToUniversalTime();
                    string ProductSerialNumber = "", MainboardSerial = "";
                    string DockingStationSerialNumber = "";
                    int ClientTestResultID =0;
                    string Result = "";
                    string GSMRegion = "";
                    int GSMBITNumber = 0;
                    string GSMBitString = "";
                    int BLESoftwareVersion = 0;
                    int SoftwareVersionRelease = 0;
                    int SoftwareVersionTest = 0;
                    int MonitorSoftwareVersionRelease = 0;
                    int MonitorSoftwareVersionTest = 0;
                    int UISoftwareVersion = 0;
                    bool BITPass = false;
                    // Fields are read in order, and a failure stops the reads at that point.
                    // Values read before it are kept, and the rest keep the defaults above. For
                    // example, if BLESoftwareVersion is not stored as a short, its cast throws and
                    // SoftwareVersionRelease through BITPass stay 0 and false, while the serials
                    // and IDs are already set.
                    try
                    {
                        TestTime = DateTime.Parse(rcRow["ResultDate"].ToString());
                        TestUtcTime = DateTime.Parse(rcRow["TestUTCTime"].ToString());
                        ProductSerialNumber = rcRow["RobotSerialNumber"].ToString().ToUpper();
                        MainboardSerial = rcRow["MainboardSerial"].ToString().ToUpper();
                        // A DBNull docking serial becomes empty, which later sends the row to the
                        // spreadsheet-only docking branch.
                        DockingStationSerialNumber = rcRow["DockingStationSerialNumber"] != DBNull.Value ? rcRow["DockingStationSerialNumber"].ToString().ToUpper() : "";
                        // The value is unboxed as long first, because a boxed long cannot be cast
                        // straight to int. The narrowing to int then keeps the low 32 bits.
                        ClientTestResultID = (int)(long)rcRow["ClientTestResultID"];
                        Result = rcRow["Result"].ToString();
                        GSMRegion = rcRow["GSMRegion"].ToString();
                        // A missing BIT row from the left join gives DBNull. That maps to 0 and
                        // skips the GSM section below.
                        GSMBITNumber = rcRow["BITNumber"] == DBNull.Value ? 0: (int)rcRow["BITNumber"];
                        GSMBitString = rcRow["OutputParameters"] == DBNull.Value ? "" : rcRow["OutputParameters"].ToString();
                        // These unboxing casts need the exact column types: short for most version
                        // fields and int for SoftwareVersionRelease. Any other type, or DBNull,
                        // throws.
                        BLESoftwareVersion = (short)rcRow["BLESoftwareVersion"];
                        SoftwareVersionRelease = (int)rcRow["SoftwareVersionRelease"];
                        SoftwareVersionTest = (short)rcRow["SoftwareVersionTest"];
                        MonitorSoftwareVersionRelease = (short)rcRow["MonitorSoftwareVersionRelease"];
                        MonitorSoftwareVersionTest = (short)rcRow["MonitorSoftwareVersionTest"];
                        UISoftwareVersion = (short)rcRow["UISoftwareVersion"];
                        // BITPass is true only when the Pass text is exactly 1. The GSM tester
                        // branch may overwrite it.
                        if (rcRow["Pass"] != DBNull.Value && rcRow["Pass"].ToString() == "1")
                            BITPass = true;
                    }
                    catch
                    {
                    }
                    // Here rowCount is the number of rows not yet completed, this one included.
                    Logger.Log.Info($"Update new Product, remaining = {rowCount},Duration = {stopwatchSingle.Elapsed}, Serial = {ProductSerialNumber}, ClientTestResultID = {ClientTestResultID}");
                    stopwatchSingle.Restart();
                    // Contains is a substring test, so serial AB12 also matches a sheet row whose
                    // Robot Serial is XAB123. More than one match sends the row to the skip branch
                    // further down.
                    EnumerableRowCollection<DataRow> query = dtExcelCreationParts.AsEnumerable().Where(r => r.Field<string>("Robot Serial").Contains(ProductSerialNumber));
                    DataTable resultRC = new DataTable();
                    // CopyToDataTable throws on an empty sequence, hence the count check. With no
                    // match, resultRC stays an empty table without columns.
                    if (query.Count() > 0)
                    {
                        resultRC = query.CopyToDataTable();
                    }

                    // With no spreadsheet match there is no row 0, so the indexer throws and the
                    // outer catch skips this test row. Every row past this point has at least one
                    // match.
                    DataRow dataRow = resultRC.Rows[0];

                    // Looked up from the station column of the current result. The ID is used for
                    // the final-test, GSM, mainboard and docking procedures, while submodule
                    // procedures pass 0.
                    int EOLWorkstationID = GetEOLWorkstationID(rcRow["StationName"].ToString());

                    //GSM
                    int GSMTypeID = 0;
                    int GSMRegionID = 0;
                    int GSMPartID = 0;
                    // Runs only when the joined BIT number is nonzero. Otherwise GSMTypeID,
                    // GSMRegionID and GSMPartID stay 0 and no GSM relation is made.
                    if (GSMBITNumber != 0)
                    {
                        string MainboardSerialNumper = "";
                        // IMEI and SIM ID are both extracted from the same BIT number and output
                        // text. They are the keys for the tester query and for
                        // NewProductionGetGSMPart.
                        string GSMIMEI = NewProductionGetIMEIFromGSMBIT(dataBaseAPI, GSMBITNumber, GSMBitString);
                        string GSMIMSI = NewProductionGetSimIDFromGSMBIT(dataBaseAPI, GSMBITNumber, GSMBitString);
                        if (GSMBITNumber == 12)
                        {
                            // Matches on either the SIM or the IMEI value, newest test first, so
                            // row 0 is the latest run. Single quotes in the values are doubled to
                            // keep them inside the SQL literals, and a null value becomes an empty
                            // string.
                            DataTable dtGetTestAssemblyResult = dataBaseAPI.SendQuery("Select * FROM [SW_TEST_STATION_FT_RC_GSM_TESTER].[dbo].[Test Result] Where [Database Version:] = 'Gsm_EU_RKv1' and ([Sim 1 - 70 2 1] = '" + (GSMIMSI ?? "").Replace("'", "''") + "' Or" +
                                                                            "[Imei 1 - 74 2 1] = '" + (GSMIMEI ?? "").Replace("'", "''") + "') order by[Test End Time:] desc", 240);

                            int GSMStatus = 0;
                            // Region text EU maps to Globals.GSM.EU; any other text, empty
                            // included, maps to ROE.
                            int GSMRegionNew = GSMRegion=="EU" ? (int)Globals.GSM.EU : (int)Globals.GSM.ROE;
                            // With no tester row, Rows[0] throws and the whole result row is
                            // skipped. Otherwise BITPass becomes whether the latest tester status
                            // reads Passed, and the GSM status code follows it.
                            BITPass = dtGetTestAssemblyResult.Rows[0]["Test Status:"].ToString() == "Passed";
                            if (!BITPass)
                            {
                                GSMStatus = (int)GSMStatuses.FAILED;
                            }else
                            {
                                GSMStatus = (int)GSMStatuses.PASS;
                            }
                            // Converted with ToUniversalTime, so a parsed time without a zone is
                            // treated as local time.
                            DateTime GSMTestUtcTime = DateTime.Parse(dtGetTestAssemblyResult.Rows[0]["Test End Time:"].ToString()).ToUniversalTime();
                            MainboardSerialNumper = dtGetTestAssemblyResult.Rows[0]["Mainboard S/N:"].ToString();
                            // The prefix check is case-sensitive. For example, a tester serial
                            // 12345 becomes E0412345 before the lookup.
                            if (!MainboardSerialNumper.StartsWith("Eo4"))
                            {
                                MainboardSerialNumper = "E04"+ MainboardSerialNumper;
                            }
                            // A GSM part is looked up or created here only when both the prefixed
                            // and the raw tester serial already exist as GSM parts.
                            int GSM_MainboardPartID = NewProductionGetPartID(dataBaseAPI, MainboardSerialNumper, (int)DalneRelTypes.ModuleTypes.GSM);
                            if (GSM_MainboardPartID != 0)
                            {
                                if (NewProductionGetPartID(dataBaseAPI, dtGetTestAssemblyResult.Rows[0]["Mainboard S/N:"].ToString(), (int)DalneRelTypes.ModuleTypes.GSM) != 0)
                                {
                                    // Looks up by IMEI and SIM ID with an empty serial. When
                                    // nothing is found, a serial is generated and the part is
                                    // stored with the tester status, pass flag, tester end time
                                    // and the region from the GSMRegion text.
                                    DataRow GSMModuleTempTemp = NewProductionGetGSMPart(dataBaseAPI, "", GSMIMEI, GSMIMSI);
                                    if (GSMModuleTempTemp == null)
                                    {
                                        generateGSMSerialCounter++;
                                        while (NewProductionGetPartID(dataBaseAPI, "E04TB" + generateGSMSerialCounter.ToString("00000000"), (int)DalneRelTypes.ModuleTypes.GSM) != 0)
                                            generateGSMSerialCounter++;
                                        // Generated serials are "E04TB" plus an eight-digit
                                        // counter, e.g. counter 5 gives "E04TB00000005". The
                                        // counter starts at zero on every call of this method
                                        // and skips the serials already stored.
                                        MainboardSerialNumper = "E04TB" + generateGSMSerialCounter.ToString("00000000");
                                        Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {generateGSMSerialCounter}, GSMSerial = {MainboardSerialNumper}");
                                        GSMPartID = NewProductionAddPart(dataBaseAPI, MainboardSerialNumper, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.GSM, GSMStatus, BITPass, GSMTestUtcTime, GSMIMSI, GSMIMEI, null, 1, GSMRegionNew);
                                    } else
                                    {
                                        MainboardSerialNumper = GSMModuleTempTemp["PartSerialNumber"].ToString();
                                        GSMPartID = (int)GSMModuleTempTemp["PartID"];
                                    }
                                }
                            }
                        }
                        // This lookup runs for every nonzero BIT number and adds the spreadsheet
                        // GSM serial as a key. Its PartID, read a few lines down, is the one the
                        // rest of the row uses in place of any ID set in the branch above.
                        DataRow GSMModule = NewProductionGetGSMPart(dataBaseAPI, dataRow["GSM"].ToString(), GSMIMEI, GSMIMSI);
                        if (GSMModule == null)
                        {
                            generateGSMSerialCounter++;
                            while (NewProductionGetPartID(dataBaseAPI, "E04TB" + generateGSMSerialCounter.ToString("00000000"), (int)DalneRelTypes.ModuleTypes.GSM) != 0)
                                generateGSMSerialCounter++;
                            MainboardSerialNumper = "E04TB" + generateGSMSerialCounter.ToString("00000000");
                            Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {generateGSMSerialCounter}, GSMSerial = {MainboardSerialNumper}");
                            int _new_gsm_region;
                            // Region is chosen from the SIM ID prefix: 8901 gives ROE, anything
                            // else EU. The part is stored with status 0 and a default time, then
                            // read back by IMEI and SIM ID so the fields below come from the
                            // stored row. If the read-back finds nothing, the PartID access throws
                            // and the row is skipped.
                            if (GSMIMSI.StartsWith("8901"))
                                _new_gsm_region = (int)Globals.GSM.ROE;
                            else
                                _new_gsm_region = (int)Globals.GSM.EU;

                            GSMPartID = NewProductionAddPart(dataBaseAPI, MainboardSerialNumper , (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.GSM, 0, BITPass, new DateTime().ToUniversalTime(), GSMIMSI, GSMIMEI, null, 1, _new_gsm_region);
                            GSMModule = NewProductionGetGSMPart(dataBaseAPI, "", GSMIMEI, GSMIMSI);
                        }
                        GSMPartID = (int)GSMModule["PartID"];
                        GSMTypeID = (int)GSMModule["GSMTypeID"];
                        // A stored region wins. Only a DBNull region falls back to the same 8901
                        // prefix rule used when adding a part.
                        if (GSMModule["GSMRegionID"] == DBNull.Value)
                        {
                            if (GSMIMSI.StartsWith("8901"))
                                GSMRegionID = (int)Globals.GSM.ROE;
                            else
                                GSMRegionID = (int)Globals.GSM.EU;
                        }
                         else 
                            GSMRegionID = (int)GSMModule["GSMRegionID"];
                    }

                    //Robot
                    int ProductID = NewProductionCheckProductExist(dataBaseAPI, ProductSerialNumber);
                    // A missing product is created from the configuration found by the PRD part
                    // number, stamped with the test UTC time. If that insert also yields 0, the
                    // row is abandoned without touching rowCount.
                    if (ProductID == 0)
                    {
                        int ProductCongigurableID = NewProductionGetProductConfigurationID(dataBaseAPI, rcRow["PRD"].ToString());
                        ProductID = NewProductionAddProduct(dataBaseAPI, ProductSerialNumber, ProductCongigurableID, TestUtcTime);
                        if (ProductID == 0)
                        {
                            continue;
                        }
                    }

                    //Mainboard
                    int MainboardPartId = NewProductionGetMainboardRevision(dataBaseAPI, ProductSerialNumber , ProductsFactoryRevision, MainboardSerial);
                    // When NewProductionGetMainboardRevision returns 0, a numeric MainboardVersion
                    // cell is used instead; for example 3 gives 3, and text that does not parse
                    // leaves 0. This value goes to NewProductionAddProductRobot and is not used as
                    // a part ID.
                    if (MainboardPartId == 0)
                    {
                        int factoryRevision;
                        if (int.TryParse(dataRow["MainboardVersion"].ToString(), out factoryRevision))
                        {
                            MainboardPartId = factoryRevision;
                        }
                    }

                    // Stores the per-test robot record: GSM type and region (0 without GSM), the
                    // mainboard value above, the six software version numbers and the test time.
                    // Its ID links the final-test procedure below.
                    int ProductRobotID = NewProductionAddProductRobot(dataBaseAPI, ProductID, GSMTypeID, MainboardPartId, BLESoftwareVersion, SoftwareVersionRelease, SoftwareVersionTest, MonitorSoftwareVersionRelease, MonitorSoftwareVersionTest, UISoftwareVersion, GSMRegionID, TestUtcTime);

                    int ProductStatus = (int)ProductLifeCycleStatuses.LAST_TEST;
                    // Marks the product LAST_TEST at the test time. The returned value is passed
                    // on to NewProductionAddUpdateProductProcedure.
                    int UpdatePStatusResult = NewProductionUpdateProductStatus(dataBaseAPI, ProductID, ProductStatus, TestUtcTime);

                    // The query returns only Finish_Success rows, so unless the reads above
                    // stopped early, the same text is mapped on each row. The status is reused for
                    // every procedure the row creates.
                    int ProcedureStastus = NewProductionGetProcedureStatus(Result);
                    int ProcedureTypeID = (int)ProcedureTypes.FinalTest;
                    int ResourceTypeID = (int)DalneRelTypes.ResourseTypes.Station;

                    // Final-test procedure at the station, carrying both the UTC time and the
                    // local result time.
                    int mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, EOLWorkstationID, ProcedureStastus, TestUtcTime, TestTime);

                    // Joins the final-test procedure to the robot record and the status update
                    // result.
                    int UpdatePResult = NewProductionAddUpdateProductProcedure(dataBaseAPI, mProcedureID, ProductRobotID, UpdatePStatusResult);

                    //Repleacement procedure
                    ProcedureTypeID = (int)ProcedureTypes.ReplacePart;
                    // From here every procedure is a ReplacePart one. Each part is linked by
                    // adding the product-part relation, then a procedure, then the replace record
                    // that joins the two IDs, so both must exist before the last call.
                    if (GSMPartID != 0)
                    {
                        int GSMUpdateRelation = NewProductionAddProductPart(dataBaseAPI, GSMPartID, ProductID, TestUtcTime);
                        mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, EOLWorkstationID, ProcedureStastus, TestUtcTime, TestTime);
                        int ApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, GSMUpdateRelation, ProductID, GSMPartID, default(int?));
                    }

                    // Tries the serial from the test row, then the spreadsheet M.B Serial. If that
                    // serial is also unknown, it is inserted with module type 2 and NULL text
                    // fields. In both fallback cases MainboardSerial is replaced by the
                    // spreadsheet value.
                    int MainboardPartID = NewProductionGetPartID(dataBaseAPI, MainboardSerial, (int)DalneRelTypes.ModuleTypes.Mainboard);
                    if (MainboardPartID == 0)
                    {
                        MainboardPartID = NewProductionGetPartID(dataBaseAPI, resultRC.Rows[0]["M.B Serial"].ToString(), (int)DalneRelTypes.ModuleTypes.Mainboard);
                        if (MainboardPartID == 0)
                        {
                            MainboardSerial = resultRC.Rows[0]["M.B Serial"].ToString();
                            MainboardPartID = NewProductionAddPart(dataBaseAPI, MainboardSerial, (int)Globals.PartType.Subassemblies, 2, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                            Logger.Log.Info($"Insert new Mainboard,MainboardPartID = {MainboardPartID}, Serial = {MainboardSerial}");
                        } else
                        {
                            MainboardSerial = resultRC.Rows[0]["M.B Serial"].ToString();
                        }
                    }
                    // The mainboard relation and procedure are made for every row that gets this
                    // far, before the single-match check.
                    int MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, MainboardPartID, ProductID, TestUtcTime);
                    mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, EOLWorkstationID, ProcedureStastus, TestUtcTime, TestTime);
                    int MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, MainboardPartID, default(int?));

                    // Only a single spreadsheet match goes on to the docking station and
                    // submodules. Several matches leave through continue, and the row is not
                    // counted as completed.
                    if (resultRC.Rows.Count == 1)
                    {
                        //Docking
                        if (!string.IsNullOrEmpty(DockingStationSerialNumber))
                        {
                            // The test-row serial is tried as is, then with EO turned into E0; for
                            // example EO3-1234 becomes E03-1234. Replace changes every EO in the
                            // string, not only the prefix.
                            int DockingStationPartID = NewProductionGetPartID(dataBaseAPI, DockingStationSerialNumber, (int)DalneRelTypes.ModuleTypes.DockingStation);
                            if (DockingStationPartID == 0)
                            {
                                if (DockingStationSerialNumber.ToUpper().StartsWith("EO"))
                                {
                                    DockingStationSerialNumber = DockingStationSerialNumber.Replace("EO", "E0");
                                    DockingStationPartID = NewProductionGetPartID(dataBaseAPI, DockingStationSerialNumber, (int)DalneRelTypes.ModuleTypes.DockingStation);
                                }
                            }
                            // If the serial is still unknown, the spreadsheet Docking Station
                            // serial is tried; when that one exists, it becomes the serial used.
                            if (DockingStationPartID == 0)
                            {
                                DockingStationPartID = NewProductionGetPartID(dataBaseAPI, resultRC.Rows[0]["Docking Station"].ToString().ToUpper(), (int)DalneRelTypes.ModuleTypes.DockingStation);
                                if (DockingStationPartID != 0)
                                {
                                    DockingStationSerialNumber = resultRC.Rows[0]["Docking Station"].ToString().ToUpper();
                                } else
                                {
                                    // Otherwise a part is created. An E03 test serial is inserted
                                    // as a docking station, and looked up again if the insert
                                    // returns 0. Failing that, an E03 spreadsheet serial is looked
                                    // up or inserted. Any other test serial is inserted with the
                                    // Subassemblies value in the module-type argument.
                                    if (DockingStationSerialNumber.ToUpper().StartsWith("EO")) {
                                        DockingStationSerialNumber = DockingStationSerialNumber.Replace("EO", "E0");
                                    }
                                    if (DockingStationSerialNumber.ToUpper().StartsWith("E03"))
                                    {
                                        DockingStationPartID = NewProductionAddPart(dataBaseAPI, DockingStationSerialNumber, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.DockingStation, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                        if (DockingStationPartID == 0)
                                        {
                                            DockingStationPartID = NewProductionGetPartID(dataBaseAPI, DockingStationSerialNumber, (int)DalneRelTypes.ModuleTypes.DockingStation);
                                        }
                                    } else if (resultRC.Rows[0]["Docking Station"].ToString().ToUpper().StartsWith("E03"))
                                    {
                                        DockingStationSerialNumber = resultRC.Rows[0]["Docking Station"].ToString().ToUpper();
                                        DockingStationPartID = NewProductionGetPartID(dataBaseAPI, DockingStationSerialNumber, (int)DalneRelTypes.ModuleTypes.DockingStation);
                                        if (DockingStationPartID == 0)
                                        {
                                            DockingStationPartID = NewProductionAddPart(dataBaseAPI, DockingStationSerialNumber, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.DockingStation, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                        }
                                    }
                                    else
                                    {
                                        DockingStationPartID = NewProductionAddPart(dataBaseAPI, DockingStationSerialNumber, (int)Globals.PartType.Subassemblies, (int)Globals.PartType.Subassemblies, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                    }
                                }
                            }

                            // The relation and its procedure use whichever ID the steps above
                            // ended with.
                            int DockRelation = NewProductionAddProductPart(dataBaseAPI, DockingStationPartID, ProductID, TestUtcTime);
                            mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, EOLWorkstationID, ProcedureStastus, TestUtcTime, TestTime);
                            int DockApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, DockRelation, ProductID, DockingStationPartID, default(int?));
                        } else if (!string.IsNullOrEmpty(resultRC.Rows[0]["Docking Station"].ToString().ToUpper())) {
                            // With no docking serial in the test row, the spreadsheet serial is
                            // only looked up, never inserted. The relation therefore gets 0 when
                            // that serial is unknown.
                            DockingStationSerialNumber = resultRC.Rows[0]["Docking Station"].ToString().ToUpper();
                            int DockingStationPartID = NewProductionGetPartID(dataBaseAPI, DockingStationSerialNumber, (int)DalneRelTypes.ModuleTypes.DockingStation);
                            int DockRelation = NewProductionAddProductPart(dataBaseAPI, DockingStationPartID, ProductID, TestUtcTime);
                            mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, EOLWorkstationID, ProcedureStastus, TestUtcTime, TestTime);
                            int DockApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, DockRelation, ProductID, DockingStationPartID, default(int?));
                        }
                        // Submodule serials come from nine spreadsheet columns. Empty cells are
                        // skipped, and the rest are upper-cased with every SN and colon removed;
                        // for example sn:B01-55 becomes B01-55.
                        List<string> SubModules = new List<string>();
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["UI S/N"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["UI S/N"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["BatterySN"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["BatterySN"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Power Suplly"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Power Suplly"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Front Board"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Front Board"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Drive motor left"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Drive motor left"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Drive motor right"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Drive motor right"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Mowing motor"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Mowing motor"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Mowing motor left"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Mowing motor left"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        if (!string.IsNullOrEmpty(resultRC.Rows[0]["Mowing motor right"].ToString()))
                            SubModules.Add(resultRC.Rows[0]["Mowing motor right"].ToString().ToUpper().Replace("SN", "").Replace(":", ""));
                        foreach (string SubModule in SubModules)
                        {
                            string Module = SubModule;
                            // Every letter O becomes the digit 0 before the prefix tests, so
                            // MO3-77 is read as M03-77 and COD12 as C0D12.
                            if (Module.Contains("O"))
                            {
                                Module = Module.Replace("O", "0");
                            }
                            // The prefix tests run in this order, and the first match decides the
                            // module type; a serial matching none is ignored. Each branch looks
                            // the part up under its type, inserts it when unknown, and links it
                            // through a ReplacePart procedure with station ID 0.
                            if (Module.StartsWith("BHF") || Module.StartsWith("B01") || Module.StartsWith("B02") || Module.StartsWith("B03") || Module.StartsWith("B04") || Module.StartsWith("B05") || Module.StartsWith("MTDBHP") || Module.StartsWith("C0D") || Module.StartsWith("HP") || Module.StartsWith("IES"))
                            {
                                int CAPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.ChargeCable);
                                if (CAPartID == 0)
                                {
                                    CAPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.ChargeCable, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, CAPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, CAPartID, default(int?));
                            }
                            else if (Module.StartsWith("1P") || Module.StartsWith("2P") || Module.StartsWith("P0") || Module.StartsWith("PSY"))
                            {
                                int PSPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.PowerSupply);
                                if (PSPartID == 0)
                                {
                                    PSPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.PowerSupply, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, PSPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, PSPartID, default(int?));
                            }
                            else if (Module.StartsWith("E02"))
                            {
                                int MWPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.MowingMotor);
                                if (MWPartID == 0)
                                {
                                    MWPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.MowingMotor, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, MWPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, MWPartID, default(int?));
                            }
                            else if (Module.StartsWith("M01") || Module.StartsWith("M02"))
                            {
                                // M01 and M02 are stored under ModuleTypes.RightMotor; M03 and M04
                                // below go under ModuleTypes.LeftMotor.
                                int MLeftPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.RightMotor);
                                if (MLeftPartID == 0)
                                {
                                    MLeftPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.RightMotor, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, MLeftPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, MLeftPartID, default(int?));
                            }
                            else if (Module.StartsWith("M03") || Module.StartsWith("M04"))
                            {
                                int MRightPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.LeftMotor);
                                if (MRightPartID == 0)
                                {
                                    MRightPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.LeftMotor, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, MRightPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, MRightPartID, default(int?));
                            }
                            else if (Module.StartsWith("E09"))
                            {
                                // E09 serials go under RearMowingMotor, while E02 above goes under
                                // MowingMotor.
                                int MRearPartID = NewProductionGetPartID(dataBaseAPI, Module, (int)DalneRelTypes.ModuleTypes.RearMowingMotor);
                                if (MRearPartID == 0)
                                {
                                    MRearPartID = NewProductionAddPart(dataBaseAPI, Module, (int)Globals.PartType.Subassemblies, (int)DalneRelTypes.ModuleTypes.RearMowingMotor, 0, false, new DateTime().ToUniversalTime(), "NULL", "NULL", "NULL");
                                }
                                MainboardUpdateRelation = NewProductionAddProductPart(dataBaseAPI, MRearPartID, ProductID, TestUtcTime);
                                mProcedureID = NewProductionAddProcedure(dataBaseAPI, ProcedureTypeID, ResourceTypeID, 0, ProcedureStastus, TestUtcTime, TestTime);
                                MainboardApplyResult = NewProductionAddReplacePartProcedure(dataBaseAPI, mProcedureID, MainboardUpdateRelation, ProductID, MRearPartID, default(int?));
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                    // Reached only by a row that passed every step. It counts the row as done and
                    // pauses 5 ms before the next one.
                    rowCount--;
                    Thread.Sleep(5);
                }
                catch (Exception)
                {
                }
            }

            // In the final log, remaining is the number of rows that were skipped or threw.
            // Duration covers only the loop, since the stopwatch started after the spreadsheet was
            // read.
            stopwatch.Stop();
            stopwatchSingle.Stop();
            Logger.Log.Info($"***************** Update Base Staions END ***************** , remaining = {rowCount},Duration = {stopwatch.Elapsed}");
        }
        #endregion End EOL for new Devices
    }
}
