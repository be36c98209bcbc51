/*
 * Reads production test results from SQL Server and turns them into part records.
 * NewProductionGetRKGSMData decodes SIM and IMEI digits from BIT output parameters and looks them
 * up among existing parts. Depending on the BIT number, it then inserts missing parts or writes
 * the unmatched ones to an Excel sheet, and it returns the decoded records.
 * NewProductionEnterRKMainboardTester feeds mainboard tester rows into
 * NewProductionUpdatePartsFromTesterResult. For each row, that method creates a part with a build
 * procedure and a first status history entry when none exists, then records a procedure, a part
 * update, a status history entry and an update-part procedure. Each write helper sends one T-SQL
 * batch wrapped in TRY and a transaction that rolls back and rethrows, and reports any exception
 * through DebugExceptionCategory.Bug before returning 0 or false.
 */
using Infra.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Server
{
    public partial class PrividorCode
    {
        /// <summary>
        /// Builds one NewProductionGSMData per qualifying robot test row, decoding SimID and IMEI
        /// from the BIT output parameters by fixed positions that differ per BIT number (12, 21 or
        /// 24). Other BIT numbers are skipped. Only BIT 12 inserts missing parts. BIT 21 and 24
        /// only list unmatched parts in the Excel sheet.
        /// </summary>
        public List<NewProductionGSMData> NewProductionGetRKGSMData(IDataBaseAPI dataBaseAPI)
        {
            // Returned as is, so callers get an empty list, not null, when the query yields
            // nothing or every row is skipped.
            List<NewProductionGSMData> newProductionGSMData = new List<NewProductionGSMData>();
            // Selects successful runs with a non-empty robot serial whose product configuration
            // has GPSEnabled = 1, limited to two TestID and TestCommandID combinations. Ordering
            // by ClientTestResultID makes the log lines and Excel rows follow that id order.
            string sqlText = "Select Distinct(CTR.RobotSerialNumber), " +
                             "   CTR.ClientTestResultID, " +
                             "   CTR.GSMRegion, " +
                             "   BTR.OutputParameters, " +
                             "   BITNumber FROM[MTD_PC_COMMON].[dbo].[ClientTestResult] CTR " +
                             "Left Join[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID " +
                             "Left Join[MTD_PC_COMMON].[dbo].[BITTestResult] BTR On BTR.ClientTestResultDetailsID = CTRD.ClientTestResultDetailsID " +
                             "join[DALRONO_GRR_DB].[dbo].[ProductConfigurations] PC on PC.PartNumber = CTR.PRD " +
                             "	where CTR.Result = 'Finish_Success' and CTR.RobotSerialNumber <> '' and PC.GPSEnabled = 1 " +
                             "	and " +
                             "		( " +
                             "		(CTR.TestID = 321 and(CTRD.TestCommandID = 14906 Or CTRD.TestCommandID = 3964)) OR " +
                             "      (CTR.TestID = 241 and CTRD.TestCommandID = 1833) " +
                             "		) " +
                             "	Order by CTR.ClientTestResultID";
            // The second argument, 240, is the same value passed to every SendQuery call in this
            // file.
            DataTable dt = dataBaseAPI.SendQuery(sqlText, 240);

            // Returns before the Excel application is created, so no sheet is opened when there is
            // nothing to process.
            if (dt == null || dt.Rows.Count == 0)
                return newProductionGSMData;

            // CountSave supplies the ID column of each Excel row and grows only when a BIT 21 or
            // 24 part is not found. CountDontSave counts the BIT 21 and 24 parts that were found.
            int CountSave = 0, CountDontSave = 0;
            // Counts down once per data row so each log line shows how many rows are still left.
            int remaining = dt.Rows.Count;

            ExcelAPI ctrExcel = new ExcelAPI();
            // The 13 header names fix the column order that every later row array follows: index
            // 10 is IMEI, 11 is SimID and 12 is the BIT number as text.
            ctrExcel.Create_excel_application("sheet1", true);
            string[] row = new string[]{ "ID",
                    "RobotSerial",
                    "GSMSerial",
                    "ClientTestResultID",
                    "TesterClientTestResultID",
                    "TestResults",
                    "StationName",
                    "TestID",
                    "TesterDateTime",
                    "UTCDateTime",
                    "IMEI",
                    "SimID",
                    "BITID"
            };
            // ToList copies the array, so the in-place writes to row in the BIT 24 branch do not
            // alter the header that was already passed.
            ctrExcel.Add_row(1, row.ToList(), true);

            foreach (DataRow dataRow in dt.Rows)
            {
                // Any exception inside a row, such as a failed unboxing cast or a parameter index
                // past the list end, lands in the empty catch at the bottom. The row is then
                // dropped and the loop moves on.
                try
                {
                    // Decremented before any check, so rows that are later skipped still count
                    // down.
                    remaining--;

                    NewProductionGSMData tempNewProductionGSMData = new NewProductionGSMData();

                    // The column must come back boxed as a long. Unboxing any other type throws,
                    // and the row is skipped.
                    int clientTestResultID = (int)((long)dataRow["ClientTestResultID"]);
                    tempNewProductionGSMData.RobotSerial = dataRow["RobotSerialNumber"].ToString();
                    tempNewProductionGSMData.BIToutputParam = dataRow["OutputParameters"].ToString();

                    // When BITNumber is NULL, BitID keeps its initial value. Unless that value is
                    // 12, 21 or 24, the row reaches the final else and is skipped.
                    if (dataRow["BITNumber"] != DBNull.Value)
                        tempNewProductionGSMData.BitID = ((int)dataRow["BITNumber"]);

                    // Only the exact strings "EU" and "US" set GSMRegion (to 1 and 2). Any other
                    // text leaves the field at its initial value.
                    string gsmRegion = dataRow["GSMRegion"].ToString();
                    if (gsmRegion == "EU") tempNewProductionGSMData.GSMRegion = 1;
                    else if (gsmRegion == "US") tempNewProductionGSMData.GSMRegion = 2;

                    Logger.Log.Info($"Remaining {remaining}," +
                        $"BIT ID {tempNewProductionGSMData.BitID}, " +
                        $"Robot Serial {tempNewProductionGSMData.RobotSerial}, " +
                        $"ClientTestResultID = {clientTestResultID}," +
                        $"Region {gsmRegion}");

                    // BIT 12 sets GSMTypeID 1 and is the only branch that inserts a new part when
                    // no match exists.
                    if (tempNewProductionGSMData.BitID == 12)
                    {
                        tempNewProductionGSMData.GSMTypeID = 1;

                        // The same serializer settings, with DictionaryAsArrayResolver, are built
                        // in each BIT branch to read OutputParameters as a list of NameValue.
                        JsonSerializerSettings settings = new JsonSerializerSettings
                        {
                            Formatting = Formatting.None,
                            ContractResolver = new Infra.DictionaryAsArrayResolver()
                        };

                        // Parameters are read by list position, not by name. A list with fewer
                        // than 14 entries throws here and the row is skipped.
                        List<Infra.General_Classes.NameValue> parameters = JsonConvert.DeserializeObject<List<Infra.General_Classes.NameValue>>(tempNewProductionGSMData.BIToutputParam, settings);

                        // Each value is padded to at least four digits and the five groups are
                        // joined. For example, 89, 1234, 5, 678 and 9012 give
                        // "00891234000506789012", 20 characters. A value above 9999 widens its
                        // group.
                        tempNewProductionGSMData.SimID =
                            parameters[5].Value.ToString("0000") +
                            parameters[6].Value.ToString("0000") +
                            parameters[7].Value.ToString("0000") +
                            parameters[8].Value.ToString("0000") +
                            parameters[9].Value.ToString("0000");
                        // The last group uses "000", so three four-digit groups plus three digits
                        // give 15 characters. For example, 35, 1200, 7 and 42 give
                        // "003512000007042".
                        tempNewProductionGSMData.IMEI =
                            parameters[10].Value.ToString("0000") +
                            parameters[11].Value.ToString("0000") +
                            parameters[12].Value.ToString("0000") +
                            parameters[13].Value.ToString("000");

                        // A part of type 7 matches when either its IMEI or its SimID equals the
                        // decoded value, so one shared identifier is enough.
                        sqlText = $"Select * From [DALRONO_GRR_DB].[dbo].Parts Where PartTypeID = 7 And (IMEI = '{tempNewProductionGSMData.IMEI}' Or SimID = '{tempNewProductionGSMData.SimID}')";
                        DataTable tempDT = dataBaseAPI.SendQuery(sqlText, 240);

                        // Treated as not found when there is no table, no rows, or a first cell of
                        // 0. A DBNull cell is not equal to null and makes the int cast throw,
                        // which skips the row. Exactly one match goes to the next branch. More
                        // than one match reaches the final else and the record is dropped.
                        if (tempDT == null || tempDT.Rows.Count == 0 || tempDT.Rows[0][0] == null || (int)tempDT.Rows[0][0] == 0)
                        {
                            // Falls back to the station tester results: the most recent passed
                            // record whose first or second SIM column matches SimID, or whose
                            // first or second IMEI column matches IMEI.
                            sqlText = "Select " +
                                "Top(1) * " +
                                "FROM[SW_TEST_STATION_FT_RC_GSM_TESTER].[dbo].[Test Result] " +
                                $"Where [Test Status:] =  'Passed' and (" +
                                $"[Sim 1 - 70 1 1] = '{tempNewProductionGSMData.SimID}' " +
                                $"Or [Sim 1 - 70 2 1] = '{tempNewProductionGSMData.SimID}' " +
                                $"Or [Imei 1 - 74 1 1] = '{tempNewProductionGSMData.IMEI}' " +
                                $"Or [Imei 1 - 74 2 1] = '{tempNewProductionGSMData.IMEI}') " +
                                " Order by [Test End Time:] DESC";
                            // This result is used without a null check. A null table throws on
                            // Rows and the row is skipped.
                            tempDT = dataBaseAPI.SendQuery(sqlText, 240);

                            //From Station
                            if (tempDT.Rows.Count == 1)
                            {
                                // Top(1) limits the result to zero or one row. With none,
                                // PartSerial, the status and TestUTCTime keep their initial values
                                // for the insert below.
                                tempNewProductionGSMData.PartSerial = tempDT.Rows[0]["Mainboard S/N:"].ToString();
                                // TryParse writes DateTime.MinValue into the field when the text
                                // does not parse, and that value is then passed on as the tester
                                // time.
                                DateTime.TryParse(tempDT.Rows[0]["Test Start Time:"].ToString(), out tempNewProductionGSMData.TestUTCTime);

                                // The query already filtered on 'Passed', so the else branch runs
                                // only when the returned text is not exactly "Passed" in C# string
                                // comparison.
                                if (tempDT.Rows[0]["Test Status:"].ToString() == "Passed")
                                {
                                    tempNewProductionGSMData.PartStatusID = 2;
                                    tempNewProductionGSMData.PassTester = true;
                                }
                                else
                                {
                                    tempNewProductionGSMData.PartStatusID = 5;
                                    tempNewProductionGSMData.PassTester = false;
                                }
                            }

                            // The insert runs whether or not a station record was found, using
                            // platform 4, part type 7 and "NULL" for the MAC address so that
                            // column becomes SQL NULL. ProductID becomes the new PartID, or 0 if
                            // the insert failed.
                            tempNewProductionGSMData.ProductID =
                                NewProductionAddPart(dataBaseAPI,
                                    tempNewProductionGSMData.PartSerial,
                                    4,
                                    7,
                                    tempNewProductionGSMData.PartStatusID,
                                    tempNewProductionGSMData.PassTester,
                                    tempNewProductionGSMData.TestUTCTime,
                                    tempNewProductionGSMData.SimID,
                                    tempNewProductionGSMData.IMEI,
                                    "NULL",
                                    tempNewProductionGSMData.GSMTypeID,
                                    tempNewProductionGSMData.GSMRegion);
                        }
                        else if (tempDT.Rows.Count == 1)
                        {
                            // An unboxing failure on PartID is swallowed here, leaving ProductID
                            // unchanged while the record is still added.
                            try
                            {
                                tempNewProductionGSMData.ProductID = (int)tempDT.Rows[0]["PartID"];
                            }
                            catch { }
                        }
                        else
                            continue;
                    }
                    else if (tempNewProductionGSMData.BitID == 21)
                    {
                        // BIT 21 sets GSMTypeID 2 and never inserts parts. A part that is not
                        // found is written to Excel and is kept in the list only if the Excel
                        // write reports success.
                        tempNewProductionGSMData.GSMTypeID = 2;

                        JsonSerializerSettings settings = new JsonSerializerSettings
                        {
                            Formatting = Formatting.None,
                            ContractResolver = new Infra.DictionaryAsArrayResolver()
                        };

                        // This layout places SimID at positions 2–6 and IMEI at positions 7–10, so
                        // the list needs at least 11 entries.
                        List<Infra.General_Classes.NameValue> parameters = JsonConvert.DeserializeObject<List<Infra.General_Classes.NameValue>>(tempNewProductionGSMData.BIToutputParam, settings);

                        // Same padding rule as BIT 12, shifted three positions earlier in the
                        // list.
                        tempNewProductionGSMData.SimID =
                            parameters[2].Value.ToString("0000") +
                            parameters[3].Value.ToString("0000") +
                            parameters[4].Value.ToString("0000") +
                            parameters[5].Value.ToString("0000") +
                            parameters[6].Value.ToString("0000");
                        tempNewProductionGSMData.IMEI =
                            parameters[7].Value.ToString("0000") +
                            parameters[8].Value.ToString("0000") +
                            parameters[9].Value.ToString("0000") +
                            parameters[10].Value.ToString("000");

                        sqlText = $"Select * From [DALRONO_GRR_DB].[dbo].Parts Where PartTypeID = 7 And (IMEI = '{tempNewProductionGSMData.IMEI}' Or SimID = '{tempNewProductionGSMData.SimID}')";
                        DataTable tempDT = dataBaseAPI.SendQuery(sqlText, 240);

                        // Not found means the same as in the BIT 12 branch. When a part is found,
                        // only CountDontSave changes and the record is added to the list.
                        if (tempDT == null || tempDT.Rows.Count == 0 || tempDT.Rows[0][0] == null || (int)tempDT.Rows[0][0] == 0)
                        {
                            CountSave++;

                            // Looks up the newest successful tester run whose detail value equals
                            // the IMEI or the SimID, to fill the Excel columns for the unmatched
                            // part.
                            sqlText = "Select Top(1) CTR.GSMSerialNumber,CTR.StationName,CTR.ResultDate,CTR.TestUTCTime,CTR.TestID,CTR.ClientTestResultID,CTR.Result From" +
                                  "[MTD_PC_COMMON].[dbo].[ClientTestResult] CTR " +
                                  "Left Join[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID " +
                                  $"Where CTR.Result = 'Finish_Success' and CTRD.[Value] = '{tempNewProductionGSMData.IMEI}' Or CTRD.[Value] = '{tempNewProductionGSMData.SimID}'";
                            DataTable TesterDT = dataBaseAPI.SendQuery(sqlText, 240);

                            // With no tester row, the Excel row carries only the counter, robot
                            // serial, ClientTestResultID, IMEI, SimID and "21". Both outcomes of
                            // Add_row then continue, so this record is never returned.
                            if (TesterDT == null || TesterDT.Rows == null || TesterDT.Rows.Count == 0)
                            {
                                // The nulls keep each value under its header column: GSMSerial and
                                // the tester columns stay empty.
                                row = new string[] { CountSave.ToString(), tempNewProductionGSMData.RobotSerial, null, clientTestResultID.ToString(), null, null, null, null, null, null, tempNewProductionGSMData.IMEI, tempNewProductionGSMData.SimID.ToString(), "21" };
                                if (ctrExcel.Add_row(1, row.ToList(), true) == false)
                                    continue;

                                continue;
                            }

                            // Column order matches the header: the tester GSM serial,
                            // ClientTestResultID, result, trimmed station name, TestID and both
                            // dates fill indexes 2 to 9.
                            row = new string[] {
                                CountSave.ToString(),
                                tempNewProductionGSMData.RobotSerial,
                                TesterDT.Rows[0]["GSMSerialNumber"].ToString(),
                                clientTestResultID.ToString(),
                                TesterDT.Rows[0]["ClientTestResultID"].ToString(),
                                TesterDT.Rows[0]["Result"].ToString(),
                                TesterDT.Rows[0]["StationName"].ToString().Trim(),
                                TesterDT.Rows[0]["TestID"].ToString(),
                                TesterDT.Rows[0]["ResultDate"].ToString(),
                                TesterDT.Rows[0]["TestUTCTime"].ToString(),
                                tempNewProductionGSMData.IMEI,
                                tempNewProductionGSMData.SimID.ToString(),
                                "21" };
                            // A false return from Add_row drops the record. A true return falls
                            // through and adds it to the list.
                            if (ctrExcel.Add_row(1, row.ToList(), true) == false)
                                continue;
                        }
                        else
                            CountDontSave++;
                    }
                    else if (tempNewProductionGSMData.BitID == 24)
                    {
                        // BIT 24 sets no GSMTypeID, so records from this branch keep its initial
                        // value.
                        JsonSerializerSettings settings = new JsonSerializerSettings
                        {
                            Formatting = Formatting.None,
                            ContractResolver = new Infra.DictionaryAsArrayResolver()
                        };

                        List<Infra.General_Classes.NameValue> parameters = JsonConvert.DeserializeObject<List<Infra.General_Classes.NameValue>>(tempNewProductionGSMData.BIToutputParam, settings);

                        // Starting from empty strings means that any group containing the value
                        // -32768 leaves its identifier empty, which the length check below
                        // rejects.
                        tempNewProductionGSMData.SimID = "";
                        tempNewProductionGSMData.IMEI = "";
                        // SimID is built from positions 16–20 only when none of the five equals
                        // -32768. A single such value keeps SimID empty.
                        if (parameters[16].Value != -32768 && parameters[17].Value != -32768 && parameters[18].Value != -32768 && parameters[19].Value != -32768 && parameters[20].Value != -32768)
                            tempNewProductionGSMData.SimID =
                               parameters[16].Value.ToString("0000") +
                               parameters[17].Value.ToString("0000") +
                               parameters[18].Value.ToString("0000") +
                               parameters[19].Value.ToString("0000") +
                               parameters[20].Value.ToString("0000");
                        // IMEI uses positions 21–24 under the same rule, so the list must have at
                        // least 25 entries.
                        if (parameters[21].Value != -32768 && parameters[22].Value != -32768 && parameters[23].Value != -32768 && parameters[24].Value != -32768)
                            tempNewProductionGSMData.IMEI =
                                parameters[21].Value.ToString("0000") +
                                parameters[22].Value.ToString("0000") +
                                parameters[23].Value.ToString("0000") +
                                parameters[24].Value.ToString("000");

                        // Only a 20-character SimID and a 15-character IMEI go on. For example, a
                        // group value of 12345 makes SimID 21 characters, and the row is skipped.
                        if (tempNewProductionGSMData.SimID.Length != 20 || tempNewProductionGSMData.IMEI.Length != 15)
                            continue;

                        // Same either-identifier lookup of type 7 parts as the other branches.
                        sqlText = $"Select * From [DALRONO_GRR_DB].[dbo].Parts Where PartTypeID = 7 And (IMEI = '{tempNewProductionGSMData.IMEI}' Or SimID = '{tempNewProductionGSMData.SimID}')";
                        DataTable tempDT = dataBaseAPI.SendQuery(sqlText, 240);

                        if (tempDT == null || tempDT.Rows.Count == 0 || tempDT.Rows[0][0] == null || (int)tempDT.Rows[0][0] == 0)
                        {
                            CountSave++;

                            sqlText = "Select Top(1) CTR.GSMSerialNumber,CTR.StationName,CTR.ResultDate,CTR.TestUTCTime,CTR.TestID,CTR.ClientTestResultID,CTR.Result From" +
                                  "[MTD_PC_COMMON].[dbo].[ClientTestResult] CTR " +
                                  "Left Join[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID " +
                                  $"Where CTR.Result = 'Finish_Success' and CTRD.[Value] = '{tempNewProductionGSMData.IMEI}' Or CTRD.[Value] = '{tempNewProductionGSMData.SimID}'";
                            // Same tester lookup as in the BIT 21 branch.
                            DataTable TesterDT = dataBaseAPI.SendQuery(sqlText, 240);

                            if (TesterDT == null || TesterDT.Rows == null || TesterDT.Rows.Count == 0)
                            {
                                // Overwrites the current row array in place. Every array assigned
                                // to row has 13 slots, so indexes 0 to 12 are in range. The header
                                // is unaffected because it was copied by ToList.
                                row[0] = CountSave.ToString();
                                row[1] = tempNewProductionGSMData.RobotSerial;
                                row[2] = null;
                                row[3] = clientTestResultID.ToString();
                                row[4] = null;
                                row[5] = null;
                                row[6] = null;
                                row[7] = null;
                                row[8] = null;
                                row[9] = null;
                                row[10] = tempNewProductionGSMData.IMEI;
                                row[11] = tempNewProductionGSMData.SimID.ToString();
                                row[12] = "24";
                                // As in the BIT 21 branch, both outcomes continue, so this record
                                // is not returned.
                                if (ctrExcel.Add_row(1, row.ToList(), true) == false)
                                    continue;

                                continue;
                            }

                            // A fresh 13-slot array, filled in header column order with the tester
                            // values and "24".
                            row = new string[13];
                            row[0] = CountSave.ToString();
                            row[1] = tempNewProductionGSMData.RobotSerial;
                            row[2] = TesterDT.Rows[0]["GSMSerialNumber"].ToString();
                            row[3] = clientTestResultID.ToString();
                            row[4] = TesterDT.Rows[0]["ClientTestResultID"].ToString();
                            row[5] = TesterDT.Rows[0]["Result"].ToString();
                            row[6] = TesterDT.Rows[0]["StationName"].ToString().Trim();
                            row[7] = TesterDT.Rows[0]["TestID"].ToString();
                            row[8] = TesterDT.Rows[0]["ResultDate"].ToString();
                            row[9] = TesterDT.Rows[0]["TestUTCTime"].ToString();
                            row[10] = tempNewProductionGSMData.IMEI;
                            row[11] = tempNewProductionGSMData.SimID.ToString();
                            row[12] = "24";
                            // A false return drops the record. A true return falls through to the
                            // list.
                            if (ctrExcel.Add_row(1, row.ToList(), true) == false)
                                continue;
                        }
                        else
                            CountDontSave++;
                    }
                    else
                        continue;

                    // Reached for BIT 12 records that were inserted or matched exactly once, and
                    // for BIT 21 or 24 records that were found or whose Excel row was written
                    // successfully.
                    newProductionGSMData.Add(tempNewProductionGSMData);
                }
                catch (Exception)
                {
                }
            }
            return newProductionGSMData;
        }
        /// <summary>
        /// Inserts one Parts row and returns its new identity, or 0 when the result is empty, zero
        /// or any step throws. The string arguments use the literal "NULL" as a marker meaning SQL
        /// NULL.
        /// </summary>
        private int NewProductionAddPart(IDataBaseAPI dataBaseAPI, string partSerialNumber, int platformID,
            int partTypeID, int partStatusID, bool? passTester, DateTime? utcDateTime = null,
            string SimID = "NULL", string IMEI = "NULL", string MacAdress = "NULL",
            int? GSMTypeID = null, int? GSMRegionID = null)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();
                // A null time becomes the bare word NULL. Otherwise the time is formatted with the
                // pattern shown and wrapped in quotes. Null GSM type or region ids also become
                // NULL.
                string tempUTC = utcDateTime != null ? "'" + utcDateTime?.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'" : "NULL",
                                tempGSMTypeID = GSMTypeID != null ? GSMTypeID.ToString() : "NULL",
                                tempGSMRegionID = GSMRegionID != null ? GSMRegionID.ToString() : "NULL";
                // A value equal to "NULL" is emitted unquoted as SQL NULL. Any other value is
                // quoted with embedded quotes doubled, so O'B becomes 'O''B'. A C# null becomes ''
                // because concatenating null adds nothing.
                MacAdress = MacAdress == "NULL" ? MacAdress : "'" + MacAdress?.Replace("'", "''") + "'";
                SimID = SimID == "NULL" ? SimID : "'" + SimID?.Replace("'", "''") + "'";
                IMEI = IMEI == "NULL" ? IMEI : "'" + IMEI?.Replace("'", "''") + "'";

                sqlCommand = new StringBuilder();
                // The batch wraps the insert in TRY and a transaction. The CATCH block rolls back
                // any open transaction and rethrows, so a failed insert leaves no partial row.
                sqlCommand.AppendLine("begin ");
                //start a transaction
                sqlCommand.AppendLine("begin try ");
                sqlCommand.AppendLine("BEGIN TRAN ");

                // Declaring @PartID as int makes the final SELECT return an int column, which the
                // (int) unboxing below requires. SCOPE_IDENTITY itself returns a decimal type.
                sqlCommand.AppendLine("declare @PartID int");
                sqlCommand.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[Parts]
											([PartSerialNumber]
											,[PlatformID]
											,[PartTypeID]
											,[PartStatusID]
											,[PassTester]
											,[TesterDateTime]
											,[SimID]
											,[IMEI]
											,[MacAdress]
											,[GSMTypeID]
											,[GSMRegionID]
											)VALUES (");

                // The N prefix sends the serial as Unicode text. A null serial becomes N''.
                sqlCommand.AppendLine("N'" + partSerialNumber?.Replace("'", "''") + "'");//[PartSerialNumber]
                sqlCommand.AppendLine($",{platformID}");
                sqlCommand.AppendLine($",{partTypeID}");
                sqlCommand.AppendLine($",{partStatusID}");
                // Writes 1 for true and 0 for false, and 0 for null as well, because a Nullable
                // without a value hashes to 0.
                sqlCommand.AppendLine($",{passTester.GetHashCode()}");
                sqlCommand.AppendLine("," + tempUTC);
                sqlCommand.AppendLine("," + SimID);
                sqlCommand.AppendLine("," + IMEI);
                sqlCommand.AppendLine("," + MacAdress);
                sqlCommand.AppendLine("," + tempGSMTypeID);
                sqlCommand.AppendLine("," + tempGSMRegionID);

                sqlCommand.AppendLine(")");

                // SCOPE_IDENTITY returns the identity generated by this insert in this batch, so
                // inserts made elsewhere at the same moment do not affect it.
                sqlCommand.AppendLine("set @PartID = SCOPE_IDENTITY()");
                sqlCommand.AppendLine("select @PartID");

                sqlCommand.AppendLine(@"COMMIT
                                        end try
                                        begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                            end catch

                                end");

                DataTable resultDT = dataBaseAPI.SendQuery(sqlCommand.ToString(), 240);

                // An empty table throws on Rows[0] and reaches the catch, which also returns 0. A
                // returned 0 therefore covers both failure and no result.
                if (resultDT == null || resultDT.Rows[0][0] == null || (int)resultDT.Rows[0][0] == 0)
                {
                    return 0;
                }
                else
                    return (int)resultDT.Rows[0][0];
            }
            catch (Exception ex)
            {
                // Reports the exception through DebugExceptionCategory.Bug and returns 0, so
                // callers see failure only as a 0 id.
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return 0;
            }

        }

        /// <summary>
        /// Inserts a PRCBuildParts row holding only the procedure id and returns its new identity,
        /// or 0 on an empty result or any exception.
        /// </summary>
        private int NewProductionAddBuildPartProcedure(IDataBaseAPI dataBaseAPI, int procedureID, int partID)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();

                sqlCommand = new StringBuilder();
                sqlCommand.AppendLine("begin ");
                //start a transaction
                sqlCommand.AppendLine("begin try ");
                sqlCommand.AppendLine("BEGIN TRAN ");

                sqlCommand.AppendLine("declare @BuildPartID int");
                sqlCommand.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRCBuildParts]
												([ProcedureID]
												)VALUES (");

                sqlCommand.AppendLine($"{procedureID}");
                sqlCommand.AppendLine(")");

                sqlCommand.AppendLine("set @BuildPartID = SCOPE_IDENTITY()");
                sqlCommand.AppendLine("select @BuildPartID");

                sqlCommand.AppendLine(@"COMMIT
                                        end try
                                        begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                            end catch

                                end");

                DataTable resultDT = dataBaseAPI.SendQuery(sqlCommand.ToString(), 240);

                // Same return mapping as NewProductionAddPart: a 0 or missing result gives 0,
                // otherwise the new int id.
                if (resultDT == null || resultDT.Rows[0][0] == null || (int)resultDT.Rows[0][0] == 0)
                {
                    return 0;
                }
                return (int)resultDT.Rows[0][0];
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add BuildPartProcedure", ex);
                return 0;
            }

        }

        /// <summary>
        /// Inserts a PRCUpdateParts row holding only the procedure id and returns its new identity,
        /// or 0 on failure.
        /// </summary>
        private int NewProductionAddUpdatePartProcedure(IDataBaseAPI dataBaseAPI, int procedureID, int partStatusHistoryID, int partID)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();

                sqlCommand = new StringBuilder();
                sqlCommand.AppendLine("begin ");
                //start a transaction
                sqlCommand.AppendLine("begin try ");
                sqlCommand.AppendLine("BEGIN TRAN ");

                sqlCommand.AppendLine("declare @UpdatePartID int");
                sqlCommand.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRCUpdateParts]
											([ProcedureID])VALUES (");
                
                sqlCommand.AppendLine($"{procedureID}");
                sqlCommand.AppendLine(")");

                sqlCommand.AppendLine("set @UpdatePartID = SCOPE_IDENTITY()");
                sqlCommand.AppendLine("select @UpdatePartID");

                sqlCommand.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");

                DataTable resultDT = dataBaseAPI.SendQuery(sqlCommand.ToString(), 240);

                if (resultDT == null || resultDT.Rows[0][0] == null || (int)resultDT.Rows[0][0] == 0)
                {
                    return 0;
                }
                return (int)resultDT.Rows[0][0];
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add UpdatePartProcedure", ex);
                return 0;
            }
        }

        /// <summary>
        /// Appends one PartStatusHistory row for the part with the given status and time, and
        /// returns the new history id, or 0 on failure.
        /// </summary>
        private int NewProductionAddPartStatusHistory(IDataBaseAPI dataBaseAPI, int partID, int partStatusID, DateTime utcDateTime)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();

                sqlCommand = new StringBuilder();
                sqlCommand.AppendLine("begin ");
                //start a transaction
                sqlCommand.AppendLine("begin try ");
                sqlCommand.AppendLine("BEGIN TRAN ");

                sqlCommand.AppendLine("declare @PartStatusHistoryID int");
                sqlCommand.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PartStatusHistory]
												 ([PartID]
												 ,[PartStatusID]
												 ,[Datetime])VALUES (");

                sqlCommand.AppendLine($"{partID}");
                sqlCommand.AppendLine($",{partStatusID}");
                // The time goes out as a Unicode literal formatted with the same pattern as the
                // Parts insert, so both tables receive the same text shape.
                sqlCommand.AppendLine(",N'" + utcDateTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
                sqlCommand.AppendLine(")");

                sqlCommand.AppendLine("set @PartStatusHistoryID = SCOPE_IDENTITY()");
                sqlCommand.AppendLine("select @PartStatusHistoryID");

                sqlCommand.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");

                DataTable resultDT = dataBaseAPI.SendQuery(sqlCommand.ToString(), 240);

                if (resultDT == null || resultDT.Rows[0][0] == null || (int)resultDT.Rows[0][0] == 0)
                {
                    return 0;
                }
                return (int)resultDT.Rows[0][0];
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add PartStatusHistory", ex);
                return 0;
            }
        }

        /// <summary>
        /// Sets PartSerialNumber for one PartID in a transaction and returns what RunQuery reports,
        /// or false when building or running the batch throws.
        /// </summary>
        private bool NewProductionUpdatePartSerial(IDataBaseAPI dataBaseAPI, int partID, string partSerial)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();

                sqlCommand = new StringBuilder();
                sqlCommand.AppendLine("begin");

                sqlCommand.AppendLine("begin try");
                sqlCommand.AppendLine("BEGIN TRAN");

                sqlCommand.AppendLine("UPDATE [DALRONO_GRR_DB].[dbo].[Parts] SET");

                // Quotes in the serial are doubled. A null serial becomes an empty string literal.
                sqlCommand.AppendLine("[PartSerialNumber] = '" + partSerial?.Replace("'", "''") + "'");

                sqlCommand.AppendLine($"Where PartID = {partID}");


                sqlCommand.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");

                return dataBaseAPI.RunQuery(sqlCommand.ToString());
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return false;
            }
        }

        /// <summary>
        /// Overwrites the status, pass flag, tester time, SimID, IMEI, MAC address, GSM type and
        /// GSM region of one part. Each omitted optional argument writes SQL NULL to its column, so
        /// a caller passing only the required values clears those columns.
        /// </summary>
        private bool NewProductionUpdatePart(IDataBaseAPI dataBaseAPI, int partID, int partStatusID, bool passTester,
            DateTime? utcDateTime = null, string SimID = "NULL", string IMEI = "NULL", string MacAdress = "NULL", int? GSMTypeID = null, int? GSMRegionID = null)
        {
            try
            {
                StringBuilder sqlCommand = new StringBuilder();

                // The quotes are added around the formatted value, so it goes out as a quoted
                // literal.
                string tempUTC = utcDateTime != null ? "'" + utcDateTime?.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'" : "NULL",
                tempGSMTypeID = GSMTypeID != null ? GSMTypeID.Value.ToString() ?? "" : "NULL",
                tempGSMRegionID = GSMRegionID != null ? GSMRegionID.ToString() : "NULL";

                // Same "NULL" marker rule as the insert: the marker stays bare, other values are
                // quoted with embedded quotes doubled.
                MacAdress = MacAdress == "NULL" ? MacAdress : "'" + MacAdress?.Replace("'", "''") + "'";
                SimID = SimID == "NULL" ? SimID : "'" + SimID?.Replace("'", "''") + "'";
                IMEI = IMEI == "NULL" ? IMEI : "'" + IMEI?.Replace("'", "''") + "'";

                sqlCommand = new StringBuilder();
                sqlCommand.AppendLine("begin");

                sqlCommand.AppendLine("begin try");
                sqlCommand.AppendLine("BEGIN TRAN");

                sqlCommand.AppendLine("UPDATE [DALRONO_GRR_DB].[dbo].[Parts] SET");
                sqlCommand.AppendLine($"[PartStatusID] = {partStatusID}");
                // true writes 1 and false writes 0, since Boolean.GetHashCode returns those
                // values.
                sqlCommand.AppendLine($",[PassTester] = {passTester.GetHashCode()}");
                sqlCommand.AppendLine(",[TesterDateTime] = " + tempUTC);
                sqlCommand.AppendLine(",[SimID] = " + SimID);
                sqlCommand.AppendLine(",[IMEI] = " + IMEI);
                sqlCommand.AppendLine(",[MacAdress] = " + MacAdress);
                sqlCommand.AppendLine(",[GSMTypeID] = " + tempGSMTypeID);
                sqlCommand.AppendLine(",[GSMRegionID] = " + tempGSMRegionID);


                // Limits the update to one PartID. A PartID with no row updates nothing, and the
                // result depends only on what RunQuery reports.
                sqlCommand.AppendLine($"Where PartID = {partID}");

                sqlCommand.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");

                return dataBaseAPI.RunQuery(sqlCommand.ToString());
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return false;
            }
        }

        /// <summary>
        /// Replays tester result rows into part records. For each row it creates the part if
        /// needed, then logs a procedure, updates the part and adds status history.
        /// getWorkstationID maps a station name to its id, and serialColumnName names the column
        /// holding the part serial.
        /// </summary>
        private void NewProductionUpdatePartsFromTesterResult(IDataBaseAPI dataBaseAPI, DataTable TesterResult, 
            Func<string, int> getWorkstationID, string serialColumnName, int platformID, int partTypeID)
        {
            DateTime resultDate, testUTCTime;
            string serial;
            int productionProcedureID;
            int partID, buildPartID, updatePartStatusPartID, updatePartID;
            bool partExist;
            int clientTestResultID, workstationID, endProceductionStatusID;
            string resultStr;
            bool pass;
            int partStatusID, testResultID;

            // Counts down only after a row completes, so the final log value equals the number of
            // rows that threw.
            int remaining = TesterResult.Rows.Count;

            // watch times the whole run. tempWatch is restarted after each logged step to give the
            // per-row duration.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var tempWatch = System.Diagnostics.Stopwatch.StartNew();

            foreach (DataRow row in TesterResult.Rows)
            {
                try
                {
                    // DateTime.Parse throws on text it cannot read. That exception skips the row
                    // before remaining is decremented.
                    resultDate = DateTime.Parse(row["ResultDate"].ToString());
                    testUTCTime = DateTime.Parse(row["TestUTCTime"].ToString());

                    // The serial is upper-cased and one trailing apostrophe is removed, so "ab12'"
                    // becomes "AB12" before the lookup.
                    serial = row[serialColumnName].ToString().ToUpper();
                    if (serial.EndsWith("'")) serial = serial.Remove(serial.Length - 1, 1);

                    // Requires the column to be boxed as a long, the same as in
                    // NewProductionGetRKGSMData.
                    clientTestResultID = (int)((long)row["ClientTestResultID"]);

                    // Station names are resolved through the caller's delegate, so this method
                    // works for any tester that supplies a mapping.
                    workstationID = getWorkstationID(row["StationName"].ToString());

                    resultStr = row["Result"].ToString();
                    pass = resultStr == "Finish_Success";
                    // A pass maps to part status 2 and anything else maps to 5. These are the same
                    // two values the GSM path uses.
                    partStatusID = pass ? 2 : 5;

                    endProceductionStatusID = 2;

                    // Finish_Success maps to 1, Finish_Fail and Exception to 2, Canceled and
                    // InProgress to 3, and any other text to 0.
                    if (resultStr == "Finish_Success")
                        testResultID = 1;
                    else if (resultStr == "Finish_Fail" || resultStr == "Exception")
                        testResultID = 2;
                    else if (resultStr == "Canceled" || resultStr == "InProgress")
                        testResultID = 3;
                    else
                        testResultID = 0;

                    // Both 0 and -1 from the existence check are treated as no part.
                    partID = NewProductionCheckPartExist(dataBaseAPI, serial);
                    partExist = partID != 0 && partID != -1;

                    if (!partExist)
                    {
                        // The value 1 is only the input to NewProductionAddProcedure. Its return
                        // value replaces it and becomes the id linked to the build record.
                        productionProcedureID = 1;

                        productionProcedureID = NewProductionAddProcedure(dataBaseAPI, productionProcedureID,
                            endProceductionStatusID, workstationID, testResultID, testUTCTime, resultDate);

                        // A new part starts with status 1, passTester false and no tester time,
                        // SIM, IMEI, MAC or GSM ids, so those columns are NULL. If the insert
                        // fails, partID is 0 and the following calls receive 0.
                        partID = NewProductionAddPart(dataBaseAPI, serial, platformID, partTypeID, 1, false);
                        buildPartID = NewProductionAddBuildPartProcedure(dataBaseAPI, productionProcedureID, partID);

                        // Records status 1 at the test time, so the history begins with the
                        // creation before the update below adds the tested status.
                        updatePartStatusPartID = NewProductionAddPartStatusHistory(dataBaseAPI, partID, 1, testUTCTime);

                        Logger.Log.Info($"Build New Part, remaining = {remaining}," +
                            $"Duration = {tempWatch.Elapsed}, Serial = {serial}," +
                            $"PartID = {partID},BuildPartID = {buildPartID}," +
                            $"PartStatusHistoryID ={updatePartStatusPartID}, " +
                            $"ClientTestResultID = {clientTestResultID}");
                        tempWatch.Restart();
                    }

                    // Every row, new part or not, records a procedure started from the value 8,
                    // whose returned id is used for the update-part record.
                    productionProcedureID = 8;
                    productionProcedureID = NewProductionAddProcedure(dataBaseAPI, productionProcedureID,
                            endProceductionStatusID, workstationID, testResultID, testUTCTime, resultDate);
                    

                    // Only status, pass flag and time are passed, so SimID, IMEI, MAC and the GSM
                    // ids of the part are set to NULL by this call.
                    NewProductionUpdatePart(dataBaseAPI, partID, partStatusID, pass, testUTCTime);

                    // Adds the pass or fail status at the test time after the part update, so the
                    // latest history entry agrees with the part row.
                    updatePartStatusPartID = NewProductionAddPartStatusHistory(dataBaseAPI, partID, partStatusID, testUTCTime);
                    
                    updatePartID = NewProductionAddUpdatePartProcedure(dataBaseAPI, productionProcedureID, 
                                        updatePartStatusPartID, partID);

                    Logger.Log.Info($"Update Part, remaining = {remaining}," +
                            $"Duration = {tempWatch.Elapsed}, Serial = {serial}," +
                            $"PartID = {partID},UpdatePartID = {updatePartID}," +
                            $"PartStatusHistoryID ={updatePartStatusPartID}, " +
                            $"ClientTestResultID = {clientTestResultID}");
                    remaining--;
                    tempWatch.Restart();

                    // Pauses 5 ms per row. For example, 1000 rows add about 5 seconds to the run.
                    System.Threading.Thread.Sleep(5);
                }
                catch { }
            }

            watch.Stop();
            tempWatch.Stop();

            // Logged once after the loop. remaining here is the count of rows that threw before
            // finishing.
            Logger.Log.Info($"***************** Update Base Staions END ***************** , remaining = {remaining}," +
                $"Duration = {watch.Elapsed}");


           
        }

        /// <summary>
        /// Runs the mainboard tester import: it resolves every station name for TestID 290 or 234,
        /// loads their results in ClientTestResultID order and hands them to
        /// NewProductionUpdatePartsFromTesterResult.
        /// </summary>
        public void NewProductionEnterRKMainboardTester(IDataBaseAPI dataBaseAPI)
        {
            // The result is used without a null check, so a null table throws to the caller.
            DataTable TesterWorkstationsDT = dataBaseAPI.SendQuery("Select Distinct(StationName) FROM[MTD_PC_COMMON].[dbo].[ClientTestResult] where TestID = 290 Or TestID =  234",
                240);
            
            foreach (DataRow TesterWorkstationsDR in TesterWorkstationsDT.Rows)
            {
                // The returned id is discarded, so this loop matters only for what
                // GetMainboardTesterWorkstationID does with each name before the main pass.
                GetMainboardTesterWorkstationID(TesterWorkstationsDR["StationName"].ToString());
            }

            // Starting at 0 means the filter on ClientTestResultID does not narrow positive ids.
            int minClientTestResultID = 0;
            DataTable dtTesterResults = dataBaseAPI.SendQuery("Select * FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] "+
                $"where TestID = 290 Or TestID =  234 and ClientTestResultID > {minClientTestResultID}" +
                "Order by ClientTestResultID",
                240);

            int count = dtTesterResults.Rows.Count;
            Logger.Log.Info($"***************** Update Mainboards Start ***************** , Total = {count} rows");
           
            // Passes GetMainboardTesterWorkstationID as the station-to-id delegate, reads serials
            // from MainboardSerial, and uses platform 4 and part type 2 for any parts it creates.
            NewProductionUpdatePartsFromTesterResult(dataBaseAPI, dtTesterResults, GetMainboardTesterWorkstationID, "MainboardSerial",
                4, 2);
        }
    }
}
