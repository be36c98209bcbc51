/*
 * Copies client test results into a production database and turns legacy workstation names into
 * numeric workstation IDs. NewProductionCopyTests selects matching client records and runs a
 * stored procedure for each one. It then reads the staging table BITTempJSONTable and expands its
 * JSON input, output and error columns into one insert per value. Last, it clears the staging
 * table before moving on to the next record. Each Get...WorkstationID method covers one tester
 * type, so the same station name can give different IDs depending on which one is called. The
 * NewProduction helpers insert procedures and look up parts, products and mainboard revisions by
 * serial number, and EscapeSqlLiteral doubles quotes in text values spliced into SQL.
 */
using Infra;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Infra.General_Classes;
using Infra.Interfaces;
using Infra.Testing;

namespace Server
{
    public partial class PrividorCode
    {
        /// <summary>
        /// Maps a station name to its workstation ID for end-of-line tests. The input is trimmed,
        /// then compared exactly and case-sensitively, which is why spellings differing only in
        /// case are listed separately. Several aliases share one ID; for example " FT RK2 " trims
        /// to "FT RK2" and gives 60. Any unlisted name gives 0, and a null name throws from Trim.
        /// </summary>
        private int GetEOLWorkstationID(string workstationoldName)
        {
            // Trim removes only surrounding whitespace, so inner spacing and underscores must
            // match a case label exactly.
            switch (workstationoldName.Trim())
            {
                case "Prividor PC":
                case "Prividor_Release":
                case "PrividorPC":
                case "prividorTest":
                    return 15;

                case "CarmiStation":
                case "Test Station Carmi":
                    return 39;

                case "Alon's":
                case "Alon PC":
                    return 18;

                case "FT DEV":
                case "Rnd Dev":
                case "RND Lab":
                case "RND Dev":
                case "wqr":
                    return 54;

                case "FT RK1":
                case "FT RK1 New":
                case "rk":
                case "RK FT_1":
                case "RK FT1":
                    return 59;

                case "FT RK2":
                case "FT RK2 New":
                case "FTRK2":
                case "RK FT2":
                case "RK_FT2":
                case "RK_FT2_New":
                    return 60;

                case "FT RK3":
                case "FT RK3 New":
                case "FTRK3":
                case "RK FT3":
                case "RK FT3_New":
                    return 61;

                case "FT RK4":
                case "FT RK4 New":
                case "FT RK4_New":
                case "RK FT4":
                    return 62;

                case "FT RK5":
                case "FT RK5 New":
                case "RK FT5":
                case "RK_FT5_New":
                    return 63;

                case "FT RK6":
                case "FT RK6 New":
                case "FT RK-L6":
                case "RK FT6":
                    return 64;

                case "FT RK1 Usti":
                case "RK FT1 Usti":
                case "Usti RK EOL1":
                    return 65;

                case "RK FT2 Usti":
                case "Usti FT RK7":
                    return 66;

                case "RK FT3 Usti":
                    return 67;

                case "RK FT4 Usti":
                    return 68;

                case "RK FT5 Usti":
                    return 69;

                // 0 is the not-found result that callers receive for any unknown station.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same lookup scheme for base-station testers: trim, exact case-sensitive match, 0 when no
        /// label matches. Many development names collapse onto 18 here, so these IDs are not
        /// interchangeable with the EOL table above.
        /// </summary>
        private int GetBaseStationTesterWorkstationID(string workstationoldName)
        {

            switch (workstationoldName.Trim())
            {

                case "dror":
                case "Alon's":
                case "Alon PC":
                case "Alon Pc":
                case "Benny's":
                case "Benny":
                case "DS RK2":
                case "DS RK3":
                case "RK_DS1":
                case "RK DS1":
                case "RK DS3":
                case "DS RK1":
                case "E03VX444000456":
                    return 18;

                case "prividor":
                    return 15;

                case "VX DS RK7":
                    return 25;

                case "VX DS RK8":
                    return 26;

                case "TB DS RK1":
                    return 19;

                case "TB DS RK2":
                    return 20;

                case "TB DS RK3":
                    return 21;

                case "TB DS RK4":
                    return 22;

                default:
                    return 0;


            }

        }

        /// <summary>
        /// Mainboard-tester lookup. Names reused from other tables resolve differently here: "RK
        /// FT1" gives 8 here but 59 from GetEOLWorkstationID. Unknown names give 0.
        /// </summary>
        private int GetMainboardTesterWorkstationID(string workstationoldName)
        {

            switch (workstationoldName.Trim())
            {
                case "20999552":
                case "12314521452":
                case "RK ICP1":
                case "yy":
                case "dror":
                case "Dror":
                case "Alon's":
                case "Alon PC":
                case "Alon Pc":
                case "yab":
                case "GalGalonHaGalGalHamitGalggel":
                case "GalGalonHagalgalHamitgalgel":
                case "eng icp2":
                case "Eng ICP1":
                case "eng":
                case "Benny's":
                case "Benny":
                case "1234":
                case "E01VX442000447":
                case "3":
                case "Carmi PC":
                case "fshs":
                    return 14;

                case "Prividor PC":
                case "PrividorPC":
                    return 15;

                case "TB ICP RK5":
                case "RK ICP5":
                    return 1;

                case "TB ICP RK6":
                case "RK ICP6":
                    return 2;

                case "TB ICP RK7":
                case "RK ICP7":
                    return 3;

                case "TB ICP RK8":
                case "RK ICP8":
                    return 5;

                case "TB ICP RK9":
                    return 6;

                case "TB ICP RK10":
                    return 7;

                case "VX ICP RK1":
                case "RK FT1":
                case "ICP RK1":
                case "ICP RK Prod1":
                    return 8;

                case "VX ICP RK2":
                case "RK ICP2":
                case "RK FT2":
                case "ICP RK2":
                case "ICP RK Prod2":
                    return 9;

                case "VX ICP RK3":
                case "RK ICP3":
                case "ICP_RK3":
                case "ICP RK Prod3":
                    return 10;

                case "VX ICP RK4":
                case "RK ICP4":
                case "ICP RK4":
                    return 11;

                case "VX ICP RK11":
                    return 12;

                case "VX ICP RK12":
                    return 13;


                case "Usti ICP":
                    return 31;

                default:
                    return 0;

            }

        }

        /// <summary>
        /// UI-tester lookup with the same trim-then-exact-match rule; unlisted names give 0.
        /// </summary>
        private int GetUITesterWorkstationID(string workstationoldName)
        {
            switch (workstationoldName.Trim())
            {

                case "Alon's":
                case "Alon PC":
                case "Dror":
                case "E09VX502004425":
                case "20999552":
                case "1233412":
                    return 32;

                case "Benny's":
                case "Benny":
                    return 41;

                case "Prividor PC":
                    return 15;

                case "Carmi PC":
                    return 39;

                case "RK UI1":
                case "UI RK1":
                    return 33;

                case "RK UI2":
                case "UI RK2":
                    return 34;

                case "RK UI3":
                case "UI RK3":
                    return 35;

                case "RK UI4":
                case "UI RK4":
                    return 36;

                case "RK UI5":
                case "UI RK5":
                    return 37;

                case "RK UI_New":
                case "Upgrade Statin2":
                    return 38;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Front-board tester lookup; the development aliases here give the same IDs as in the UI
        /// table, and unknown names give 0.
        /// </summary>
        private int GetFrontBoardTesterWorkstationID(string workstationoldName)
        {
            switch (workstationoldName.Trim())
            {
                case "Alon's":
                case "Alon PC":
                case "Alon Pc":
                    return 32;

                case "Benny's":
                case "Benny":
                    return 41;

                case "Prividor PC":
                    return 15;

                case "Carmi PC":
                    return 39;

                case "Front RK1":
                case "Front_B1":
                case "FrontBoard RK1":
                case "FR FrontB RK1":
                    return 42;

                case "TB FB RK1":
                    return 43;

                case "TB FB RK2":
                    return 44;

                case "TB FB RK3":
                    return 45;

                case "VX FB RK4":
                    return 46;

                case "VX FB RK5":
                    return 47;

                case "VX FB RK6":
                    return 48;

                default:
                    return 0;

            }
        }

        /// <summary>
        /// GSM tester lookup; several unrelated aliases share 49, and unknown names give 0.
        /// </summary>
        private int GetGSMJalvemexTesterWorkstationID(string workstationoldName)
        {
            switch (workstationoldName.Trim())
            {
                case "Alon's":
                case "Alon PC":
                case "Alon Pc":
                case "yy":
                    return 32;

                case "Benny's":
                case "Benny":
                    return 41;

                case "dror":
                    return 53;

                case "Prividor PC":
                case "PrividorPC":
                    return 15;

                case "Carmi PC":
                    return 39;

                case "Eitan Tests":
                case "Eitan PC":
                    return 52;

                case "Gil's F":
                case "FR GSM Jalvemex1":
                case "GilF":
                case "Usti_GSM":
                case "20999552":
                    return 49;

                case "FR GSM Jalvemex2":
                    return 50;

                case "FR GSM Jalvemex3":
                    return 51;

                default:
                    return 0;

            }
        }

        /// <summary>
        /// Insert new Production Copy Tests
        /// </summary>
        /// <param name="dataBaseAPI"></param>
        /// <param name="bits"></param>
        public void NewProductionCopyTests( IDataBaseAPI dataBaseAPI, List<BIT> bits)
        {           
            // Inclusive bounds for the ResultDate filter in the query below; both are formatted
            // with the same pattern as the other date literals in this class.
            DateTime from = new DateTime(2022, 4, 4);
            DateTime to = new DateTime(2022, 4, 30);
            // Target database prefix for the stored procedure, the staging table and the three
            // result tables.
            string productionDatabaseName = "DALRONO_GRR_DB_BI";
            // Selects only the client records for one test and client inside the date window,
            // ordered by date, so records are copied in chronological order. 240 is passed as the
            // query timeout argument.
            DataTable clientTestResult = dataBaseAPI.SendQuery("Select *  FROM [VELTEVEX_PC_COMMON].[dbo].[ClientTestResult] Where TestID = 321 and ClientID = 2 and ResultDate >= '" + from.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'and ResultDate <= '"+ to.ToString("yyyy - MM - dd HH: mm:ss: fff") +"'Order by ResultDate", 240);
            // Counts down once per attempt, so the progress log can show how many records remain.
            var clientTestResultTotalCount = clientTestResult.Rows.Count;
            // sw times the whole run; sw1 is restarted for each record to give that record's
            // duration.
            var sw = Stopwatch.StartNew(); var sw1 = Stopwatch.StartNew();
            // Declared outside the loop so the log line after the retry loop can report the last
            // ID handled.
            int  clientTestResultID = 0;
            
            foreach (DataRow row in clientTestResult.Rows)
            {
                // Set only by the timeout handlers; while true, the same record is processed again
                // from the stored-procedure call onward.
                bool reTry = false;
                do
                {
                    try
                    {

                        clientTestResultTotalCount--;
                        sw1.Restart();
                        reTry = false;
                        // The column arrives boxed as a 64-bit value, so it must be unboxed as
                        // long before narrowing; a direct (int) unbox of a boxed long throws
                        // InvalidCastException.
                        clientTestResultID = (int)(long)row["ClientTestResultID"];
                        // Only the EOL table is consulted, so an unrecognised station is sent to
                        // the procedure as workstation 0.
                        int eolWorkstationID = GetEOLWorkstationID(row["StationName"].ToString());
                        // Every record is sent with these same constants; only the result ID and
                        // the workstation vary per call.
                        int clientVersionID = 2;
                        int testTypeID = 5;
                        int procedureTypeID = 6;
                        int newTestID = 1;
                        int clientVersionID1 = 2;


                        var ProcedureParams = new Dictionary<string, object>
                        {{"@ClientTestResultID", clientTestResultID},{"@WorkstationID", eolWorkstationID},{"@TestFailCauseID", clientVersionID},{"@TestTypeID", testTypeID},{"@ProcedureTypeID", procedureTypeID},{"@NewTestID", newTestID},{"@ClientVersionID", clientVersionID1}};
                        // Names of the output parameters requested back from the procedure.
                        var outputParamsList = new List<string>{ "@TestStatusID", "@ProcedureID", "@ProductID", "@PTestID","@TestFailureID", "@FailedTestCommandID", "@TestResultID"}; 
                        // Runs the procedure for this one client record before the staging table
                        // is read.
                        var execParams = dataBaseAPI.RunStoredProcedure(productionDatabaseName + ".[dbo].usp_EnterTestResults", ProcedureParams, outputParamsList);

                        // Reads every row in the staging table without a filter, which is why the
                        // table is emptied after each record: leftover rows would otherwise be
                        // copied again under the next record.
                        DataTable tempBits = dataBaseAPI.SendQuery("Select *  FROM " + productionDatabaseName + ".[dbo].[BITTempJSONTable]", 240);
                        int rows = 0;

                        foreach (DataRow tempBit in tempBits.Rows)
                        {
                            // BITResultID is unboxed directly as int, whereas BITID needs the
                            // long-then-int unboxing used for the client result ID.
                            int  bitResultID = (int)tempBit["BITResultID"];
                            int BITID = (int)(long)tempBit["BITID"];

                            string Inputs = tempBit["InputParameters"].ToString();
                            string Outputs = tempBit["OutputParameters"].ToString();
                            string ErrorMessages = tempBit["ErrorMessages"].ToString();

                            // Finds this BIT's definition in the caller-supplied list; its
                            // parameter lists give the ID for each input and output name. Find
                            // returns null when no BIT matches.
                            var bit = bits.Find(b => b.Bitid == BITID);
                            JsonSerializerSettings selializersettings = new JsonSerializerSettings();
                            selializersettings.Formatting = Newtonsoft.Json.Formatting.None;
                            // The same settings are used for all three JSON columns of this
                            // staging row.
                            selializersettings.ContractResolver = new DictionaryAsArrayResolver();
                            List<NameValue> inputs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NameValue>>(Inputs, selializersettings);
                            rows++;
                            // Progress counter within the current record, for example "3 of 10".
                            Logger.Log.Info(String.Format("Enter BIT Results. {0} of {1} BITID ={2}", rows, tempBits.Rows.Count, BITID));
                            foreach (var input in inputs)
                            {
                                try
                                {
                                    // The stored ID is the name's position in the BIT's declared
                                    // input list. With inputs [A, B, C], an input named B gets ID
                                    // 1, and a name not in the list gets -1 from FindIndex.
                                    var InputID = bit.InputParametersList.ToList().FindIndex(a => a.Name == input.Name);
                                    StringBuilder query = new StringBuilder();
                                    query.AppendLine("INSERT INTO " + productionDatabaseName + ".[dbo].[BITInputResults]\t\t\t\t\t\t\t\t\t\t\t([BITResultID],[ID],[Name],[Value]) VALUES (");
                                    query.AppendLine(string.Format("{0},", bitResultID));
                                    query.AppendLine(string.Format("{0},", InputID));
                                    query.AppendLine("'" + EscapeSqlLiteral(input.Name) + "',");
                                    // The N prefix makes a Unicode literal. string.Format turns a
                                    // null value into an empty string, so a null value is stored
                                    // as ''.
                                    query.AppendLine("N'" + EscapeSqlLiteral(string.Format("{0}", input.Value)) + "'");
                                    query.AppendLine(")");
                                    // Up to three attempts, stopping at the first true from
                                    // RunQuery. An exception leaves the loop at once and is caught
                                    // below, so that value is skipped and the next one is tried.
                                    bool isOk = false;
                                    for(int i = 0;i < 3; i ++)
                                    {
                                        isOk = dataBaseAPI.RunQuery(query.ToString());
                                        if (isOk)
                                            break;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // Outputs follow the input pattern, with IDs taken from the BIT's
                            // output parameter list.
                            List<NameValue> outputs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NameValue>>(Outputs, selializersettings);
                            foreach (var output in outputs)
                            {
                                try
                                {


                                // -1 when the output name is not in the BIT's declared output
                                // list.
                                var OutputID = bit.OutputParametersList.ToList().FindIndex(a => a.Name == output.Name);
                                StringBuilder query = new StringBuilder();
                                query.AppendLine("INSERT INTO " + productionDatabaseName + ".[dbo].[BITOutputResults] ([BITResultID],[ID],[Name],[Value]) VALUES (");
                                query.AppendLine(string.Format("{0},", bitResultID));
                                query.AppendLine(string.Format("{0},", OutputID));
                                query.AppendLine("'" + EscapeSqlLiteral(output.Name) + "',");
                                query.AppendLine("N'" + EscapeSqlLiteral(string.Format("{0}", output.Value)) + "'");
                                query.AppendLine(")");
                                    // Same three-attempt loop as for inputs; each output is
                                    // inserted on its own.
                                    bool isOk = false;
                                    for (int i = 0; i < 3; i++)
                                    {
                                        isOk = dataBaseAPI.RunQuery(query.ToString());
                                        if (isOk)
                                            break;
                                    }

                                }
                                catch(Exception)
                                { }
                            }

                            // Error entries carry their own ID, so no lookup against the BIT
                            // definition is needed.
                            List<IDMessage> errors = Newtonsoft.Json.JsonConvert.DeserializeObject<List<IDMessage>>(ErrorMessages, selializersettings);


                            // A null result from an empty or "null" error column becomes an empty
                            // list, so no error rows are written.
                            foreach (var error in errors ?? new List<IDMessage>())
                            {
                                try
                                {
                                    StringBuilder query = new StringBuilder();
                                    query.AppendLine("INSERT INTO " + productionDatabaseName + ".[dbo].[BITErrorResults]" +
                                         "\t([BITResultID] ,[ID],[Name]) VALUES (");
                                    query.AppendLine(string.Format("{0},", bitResultID));
                                    query.AppendLine(string.Format("{0},", error.ID));
                                    // Only the message text is quoted; the numeric ID is written
                                    // bare, like the result ID.
                                    query.AppendLine("'" + EscapeSqlLiteral(error.Message) + "'");
                                    query.AppendLine(")");


                                    bool isOk = false;
                                    for (int i = 0; i < 3; i++)
                                    {
                                        isOk = dataBaseAPI.RunQuery(query.ToString());
                                        if (isOk)
                                            break;
                                    }
                                }
                                catch(Exception)
                                { }
                            }
                        }
                        // Clears the staging table once all of this record's rows are copied,
                        // leaving it empty for the next record's procedure call.
                        dataBaseAPI.RunQuery("DELETE from " + productionDatabaseName + ".[dbo].[BITTempJSONTable]");

                    }
                    catch (TimeoutException)
                    {
                        // A timeout repeats the whole record, including the stored-procedure call,
                        // because the do-while loop runs again.
                        reTry = true;
                        Logger.Log.Info("Timeout exception");
                    }
                    catch (Exception e)
                    {
                        // SQL client timeouts surface as general exceptions, so they are
                        // recognised by message prefix and retried the same way.
                        if(e.Message.StartsWith("Execution Timeout Expired"))
                        {
                            Logger.Log.Info("Timeout exception");
                            reTry = true;
                        }
                        else
                        {
                            // Any other failure is logged and the staging table is cleared. There
                            // is no retry, so the loop moves on to the next client record.
                            DebugExceptionCategory.Bug(Logger.Log, "BUG Enter test result", e);
                            dataBaseAPI.RunQuery("DELETE from " + productionDatabaseName + ".[dbo].[BITTempJSONTable]");
                        }
                    }
                }
                while (reTry);
                // Written once per record after its final attempt, with the remaining count, that
                // record's time and the total elapsed time.
                Logger.Log.Info(String.Format("Enter New Test, Remaining = {0},Duration = {1},Totol = {2},ClientTestResultID = {3}", clientTestResultTotalCount, 
                    sw1.Elapsed,sw.Elapsed,clientTestResultID));
            }
        }
        
        /// <summary>
        /// Add the new procedure
        /// </summary>
        /// <param name="dataBaseAPI"></param>
        /// <param name="procedureTypeID"></param>
        /// <param name="clientVersionID"></param>
        /// <param name="WorkstationID"></param>
        /// <param name="procedureStatusID"></param>
        /// <param name="utcDateTime"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private int NewProductionAddProcedure(IDataBaseAPI dataBaseAPI, int procedureTypeID, int clientVersionID, int WorkstationID, int procedureStatusID, DateTime utcDateTime, DateTime dateTime)
        {
            // Adds one Procedures row and returns its identity, or 0 when nothing usable comes
            // back or any exception occurs. The SQL batch wraps the insert in a transaction: on a
            // SQL error, the catch block rolls back any open transaction and THROW passes the
            // error on to this method's catch.
            try
            {
                StringBuilder query = new StringBuilder();
                query.AppendLine("begin");
                query.AppendLine("begin try");
                query.AppendLine("BEGIN TRAN");
                query.AppendLine("declare @ProcedureID int");
                query.AppendLine("INSERT INTO [DALRONO_GRR_DB].[dbo].[Procedures] " +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t([ProcedureTypeID]," +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t [ClientVersionID]," +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t [WorkstationID]," +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t [ProcedureStatusID],\t" +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t [UTCDatetime]," +
                    "\r\n\t\t\t\t\t\t\t\t\t\t\t [LocalDatetime]) VALUES (");
                query.AppendLine(string.Format("{0}", procedureTypeID));
                query.AppendLine(string.Format(",{0}", clientVersionID));
                query.AppendLine(string.Format(",{0}", WorkstationID));
                query.AppendLine(string.Format(",{0}", procedureStatusID));
                query.AppendLine(",N'" + utcDateTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
                query.AppendLine(",N'" + dateTime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
                query.AppendLine(")");
                // SCOPE_IDENTITY gives the identity made by this insert in this scope. Storing it
                // in an int variable first makes the selected column an int, which the (int) cast
                // on the result needs.
                query.AppendLine("set @ProcedureID = SCOPE_IDENTITY()");
                query.AppendLine("select @ProcedureID");
                query.AppendLine("COMMIT\r\n" +
                    "                                       end try\r\n" +
                    "                                       begin catch\r\n" +
                    "\r\n" +
                    "\t                                        if @@TRANCOUNT > 0 ROLLBACK\r\n" +
                    "                                            ; throw;\r\n" +
                    "\r\n" +
                    "                                    end catch\r\n" +
                    "\r\n" +
                    "                                        end");

                System.Data.DataTable dt = dataBaseAPI.SendQuery(query.ToString(), 240);
                // A returned DBNull is not null here and fails the cast; that exception, like an
                // empty result set, ends in the catch and returns 0.
                if (dt != null && dt.Rows[0][0] != null && (int)dt.Rows[0][0] != 0)
                {

                    return (int)dt.Rows[0][0];
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return 0;
            }
        }

        /// <summary>
        /// Check if the part was created already
        /// </summary>
        /// <param name="dataBaseAPI"></param>
        /// <param name="partSerialNumber"></param>
        /// <returns></returns>
        private int NewProductionCheckPartExist(IDataBaseAPI dataBaseAPI, string partSerialNumber)
        {
            // Returns the PartID for a serial number, 0 when no row matches or its first column is
            // 0, and -1 when the query throws. Callers can therefore tell "not found" from "lookup
            // failed".
            try
            {
                StringBuilder query = new StringBuilder();

                // The serial number is quote-escaped and sent as a Unicode literal; only the first
                // matching row is used.
                System.Data.DataTable dt = dataBaseAPI.SendQuery("Select *  FROM [DALRONO_GRR_DB].[dbo].[Parts] where [PartSerialNumber] = N'" + EscapeSqlLiteral(partSerialNumber) + "'", 240);
                if (dt != null && dt.Rows.Count != 0 && dt.Rows[0][0] != null && (int)dt.Rows[0][0] != 0)
                    return (int)dt.Rows[0]["PartID"];
                else
                    return 0;
                    
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return -1;
            }
        }

        /// <summary>
        /// Check if the product was created already
        /// </summary>
        /// <param name="dataBaseAPI"></param>
        /// <param name="productSerialNumber"></param>
        /// <returns></returns>
        private int NewProductionCheckProductExist(IDataBaseAPI dataBaseAPI, string productSerialNumber)
        {
            // Same contract as the part check: ProductID when found, 0 when absent, -1 on an
            // exception.
            try
            {
                StringBuilder query = new StringBuilder();

                System.Data.DataTable dt = dataBaseAPI.SendQuery("Select *  FROM [DALRONO_GRR_DB].[dbo].[Products] where [ProductSerialNumber] = N'" + EscapeSqlLiteral(productSerialNumber) + "'", 240);
                if (dt != null && dt.Rows.Count != 0 && dt.Rows[0][0] != null && (int)dt.Rows[0][0] != 0)
                    return (int)dt.Rows[0]["ProductID"];
                else
                    return 0;

            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return -1;
            }
        }

        /// <summary>
        /// Get Mainboard revision
        /// </summary>
        /// <param name="dataBaseAPI"></param>
        /// <param name="productSerialNumber"></param>
        /// <param name="OldRKMVersion"></param>
        /// <param name="MainboardSerial"></param>
        /// <returns></returns>
        private int NewProductionGetMainboardRevision(IDataBaseAPI dataBaseAPI, string productSerialNumber,List<string> OldRKMVersion,string MainboardSerial)
        {
            // A mainboard serial in the given list returns 5 straight away, without a database
            // call and regardless of the product serial.
            if (OldRKMVersion.Contains(MainboardSerial)) 
                return 5;
            else
            {
                // Joins the product to its configuration to read the platform type. Exceptions
                // from this query are not caught here and reach the caller.
                System.Data.DataTable dt = dataBaseAPI.SendQuery("Select ProductConfigurations.PlatformTypeID FROM" +
                    "[DALRONO_GRR_DB].[dbo].Products Products " +
                    "Join[DALRONO_GRR_DB].[dbo].ProductConfigurations ProductConfigurations" +
                    " On ProductConfigurations.ProductConfigurationID = Products.ProductConfigurationID" +
                    " Where Products.ProductSerialNumber = '" + EscapeSqlLiteral(productSerialNumber) + "'", 240);
                if (dt != null && dt.Rows.Count != 0 && dt.Rows[0][0] != null && (int)dt.Rows[0][0] != 0)
                {
                    int platformTypeID = (int)dt.Rows[0]["PlatformTypeID"];
                    // Platform type 2 maps to revision 6 and 3 maps to 7. Any other type, or a
                    // product with no matching row, gives 0.
                    if (platformTypeID == 2)
                        return 6;
                    else if (platformTypeID == 3)
                        return 7;
                    else
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
           
            
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. A null input returns null, and concatenating that null into the
        /// query gives an empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
