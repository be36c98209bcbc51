/*
 * Maintenance routines that read the test-results and translations databases. GetBumperTestResults
 * walks test result rows newest first, follows each one through a details row to a BIT result row,
 * and flattens the pass flag, error names and output parameters into a table written out as CSV.
 * Three routines load the fourth column of every Translations row. They then insert a Translations
 * row for each text from BITSuggestedAction or from selected BIT rows that no loaded entry
 * contains. Update_sw_translation copies one spreadsheet column into the Danish column of
 * Translations rows matched on English. Most per-row loops catch exceptions so one bad row does
 * not stop the rest.
 */
using Infra;
using Infra.General_Classes;
using Infra.Interfaces;
using Newtonsoft.Json;
using Server.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;


namespace Server
{
    public partial class PrividorCode
    {
        /// <summary>
        /// Builds a CSV of every result for test 241 and writes it to a fixed test.csv under
        /// ProgramData, replacing the previous file.
        /// </summary>
        public void GetBumperTestResults(IDataBaseAPI dataBaseAPI)
        {
            // Sorting newest first makes the CSV rows come out in descending date order.
            DataTable testResults = dataBaseAPI.SendQuery("SELECT [ClientTestResultID],[ResultDate],[RobotSerialNumber],[RobotModelID],[RobotBrandID]  FROM [MTD_PC_COMMON].[dbo].[ClientTestResult]where TestID = 241 Order by ResultDate desc", 240);
            DataTable resultsTable = new DataTable();

            // These six columns always come first; parameter columns are appended during the loop,
            // one per distinct parameter name, so the column set grows as rows are read.
            resultsTable.Columns.Add("Date");
            resultsTable.Columns.Add("Serial");
            resultsTable.Columns.Add("Brand");
            resultsTable.Columns.Add("Model");
            resultsTable.Columns.Add("Pass");
            resultsTable.Columns.Add("Errors");


            foreach (DataRow data in testResults.Rows)
            {
                try
                {

                    DataRow row = resultsTable.NewRow();
                    // The ID comes back boxed as a long, so it must be unboxed to long before
                    // narrowing to int; casting the boxed value straight to int would throw
                    // InvalidCastException.
                    int clientTestResultID = (int)(long)data["ClientTestResultID"];
                    DateTime date = (DateTime)data["ResultDate"];
                    // Formatted with the current culture, so the text in the CSV depends on the
                    // machine's regional settings.
                    row["Date"] = date.ToString();
                    row["Serial"] = data["RobotSerialNumber"];
                    row["Brand"] = data["RobotBrandID"];
                    row["Model"] = data["RobotModelID"];

                    // Looks up the detail row for command 1828 of this result, with the result ID
                    // concatenated into the SQL text.
                    string QueryClientTestResultDetails = "SELECT [ClientTestResultDetailsID] " +
                                                             ",[ClientTestResultID]" +
                                                             ",[TestCommandID] " +
                                                          "FROM[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] " +
                                                          "where ClientTestResultID = " + clientTestResultID.ToString() + " and TestCommandID = 1828";

                    DataTable ClientTestResultDetails = dataBaseAPI.SendQuery(QueryClientTestResultDetails, 240);
                    int testResultDetails = 0;


                    // A result with zero or several matching detail rows gets no output row at
                    // all.
                    if (ClientTestResultDetails.Rows.Count == 1)
                    {
                        /*get data*/
                        DataRow ClientTestResult = ClientTestResultDetails.Rows[0];
                        testResultDetails = (int)(long)ClientTestResult["ClientTestResultDetailsID"];

                        string query = "SELECT  [BITTestResultID]" +
                                          ",[Pass]" +
                                          ",[OutputParameters]" +
                                          ",[ErrorMessages]" +
                                      "FROM [MTD_PC_COMMON].[dbo].[BITTestResult] " +
                                      "Where ClientTestResultDetailsID = " + testResultDetails.ToString();

                        ClientTestResultDetails = dataBaseAPI.SendQuery(query, 240);

                        // The first BIT result row is used; if the query returns none, Rows[0]
                        // throws and the catch below logs it and moves on to the next result.
                        DataRow BITTestResult = ClientTestResultDetails.Rows[0];
                        /*deserializer jSon*/
                        var jSonSettings = new JsonSerializerSettings();
                        jSonSettings.Formatting = Formatting.None;
                        // Both JSON columns below are read with these settings as lists of
                        // name/value pairs.
                        jSonSettings.ContractResolver = new DictionaryAsArrayResolver();
                        string input = BITTestResult["OutputParameters"].ToString();

                        string InputParams = BITTestResult["OutputParameters"].ToString();
                        row["Pass"] = BITTestResult["Pass"];

                        // An empty or DBNull ErrorMessages cell becomes an empty string, which
                        // deserializes to null; the loop below treats that as an empty list.
                        List<NameValue> errorMessages = JsonConvert.DeserializeObject<List<NameValue>>(BITTestResult["ErrorMessages"].ToString(), jSonSettings);


                        string controllerStatus = "";

                        foreach (NameValue nameValue in errorMessages ?? new List<NameValue>())
                        {
                            // Each name is followed by ", ", so two errors A and B give "A, B, "
                            // with a trailing separator, and no errors give an empty string.
                            controllerStatus = controllerStatus + nameValue.Name + ", ";
                        }
                        row["Errors"] = controllerStatus;


                        // This list has no null guard: an empty OutputParameters cell makes the
                        // Count check throw, and the catch logs it, so the result gets no row.
                        List<NameValue> inputParameters = JsonConvert.DeserializeObject<List<NameValue>>(BITTestResult["OutputParameters"].ToString(), jSonSettings);


                        // Parameters are copied into columns only when the list does not hold
                        // exactly 10 entries; with exactly 10, the row is still added but its
                        // parameter columns stay empty.
                        if (inputParameters.Count != 10)
                        {


                            foreach (NameValue nameValue in inputParameters)
                            {
                                // A name first seen on a later row adds its column at that point;
                                // rows added earlier read that column back as DBNull, which is
                                // written as an empty CSV field.
                                if (!resultsTable.Columns.Contains(nameValue.Name))
                                {
                                    resultsTable.Columns.Add(nameValue.Name);
                                }
                                row[nameValue.Name] = nameValue.Value.ToString();
                            }
                        }
                        else
                        {
                        }

                        // The row is added only after all of its fields are set, so an exception
                        // above leaves no partial row in the table.
                        resultsTable.Rows.Add(row);
                    }
                    else
                    {
                    }
                }
                catch (Exception excption)
                {
                    // A failure on one result is logged, and the loop continues with the next
                    // result.
                    DebugExceptionCategory.Bug(Logger.Log, "Data error", excption);
                }
            }


            // Fields are joined with commas; a value containing a comma, quote or line break, such
            // as the Errors list, is wrapped in quotes so it stays in one CSV column.
            var fileContent = new StringBuilder();

            // The header follows column order, which matches ItemArray order below, including the
            // parameter columns added during the loop.
            var columnNames = resultsTable.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
            fileContent.AppendLine(string.Join(",", columnNames));

            foreach (DataRow row in resultsTable.Rows)
            {
                // Inner quotes are doubled inside the wrapping quotes, so a value 5"x is written
                // as "5""x" and the Errors text "A, B, " is written as "A, B, ".
                var fields = row.ItemArray.Select(field => field.ToString())
                    .Select(text => text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text);
                fileContent.AppendLine(string.Join(",", fields));
            }

            // The ProgramData folder must already exist, or WriteAllText throws
            // DirectoryNotFoundException, which this method does not catch.
            File.WriteAllText(@"C:\ProgramData\MTD" + "\\" + "test.csv", fileContent.ToString());

        }

        public void BitTestResultOrderCommandID(IDataBaseAPI dataBaseAPI)
        {
            try
            {

                DataTable resault_data_tb = dataBaseAPI.GetTable("BITTestResult", null);
                DataTable test_command_data_tb = dataBaseAPI.GetTable("TestCommand", null);

            }
            catch
            {

            }

        }

        /// <summary>
        /// Inserts a Translations row for each BITSuggestedAction row whose third-column text is
        /// not contained in any existing translation's fourth column; this loop has no catch, so
        /// any database error ends the whole run.
        /// </summary>
        public static void UpdateTranlationsBITSuggestedAction()
        {
            List<string> NewCorrectEnglish = new List<string>();
            List<string> AllEnglishTrans = new List<string>();


            // Only the fourth column of each Translations row is kept; DBNull cells become empty
            // strings, so the list never holds null.
            DataTable correctEnglish = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[Translations]", 240);

            foreach (DataRow connection in correctEnglish.Rows)
            {
                AllEnglishTrans.Add(connection[3].ToString());
            }
            DataTable BITSuggestedAction = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[BITSuggestedAction]", 240);
            foreach (DataRow connection in BITSuggestedAction.Rows)
            {
                // The match is an ordinal, case-sensitive substring test: an existing entry "Check
                // bumper sensor" already covers "bumper sensor", so no row is added for it, and an
                // empty text matches any entry.
                String result = AllEnglishTrans.FirstOrDefault(stringToCheck => stringToCheck.Contains(connection[2].ToString()));
                if (result != null)
                {

                }
                else
                {


                    // Only these two columns are given, and they pair by position with the values
                    // below.
                    string[] columns = new string[] {
                                           "English",
                                         "Controller Name",
                                     };

                    string[] data = new string[] {
                                          connection[2].ToString(),
                                          " "
                                     };

                    // The loaded list is not refreshed after an insert, so two suggested actions
                    // with the same text each insert their own row.
                    DatabaseAccessors.ClientDataBaseAPI.AddRow("Translations", columns, data, true, false, null);
                }

                NewCorrectEnglish.Add(connection[2].ToString());
            }

        }

        /// <summary>
        /// Uses the same substring matching, but only for five BIT rows chosen by first-column ID.
        /// For each one it reads the JSON message list in the eighth column and inserts unmatched
        /// messages with five column values.
        /// </summary>
        public static void UpdateErrorMessagesBITSuggestedAction()
        {
            List<string> NewCorrectEnglish = new List<string>();
            List<string> AllEnglishTrans = new List<string>();


            DataTable correctEnglish = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[Translations]", 240);
            foreach (DataRow connection in correctEnglish.Rows)
            {
                AllEnglishTrans.Add(connection[3].ToString());
            }
            DataTable BIT = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[BIT]", 240);
            foreach (DataRow connection in BIT.Rows)
            {
                try
                {
                    // The ID is compared in string form, so a numeric 71 in the first column
                    // matches "71".
                    if (connection[0].ToString() == "71" ||
                    connection[0].ToString() == "72" ||
                    connection[0].ToString() == "85" ||
                    connection[0].ToString() == "117" ||
                    connection[0].ToString() == "74")
                    {
                        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                        jsonSettings.Formatting = Formatting.None;
                        jsonSettings.ContractResolver = new DictionaryAsArrayResolver();
                        // If the cell deserializes to null, the foreach throws, and the catch logs
                        // it for this BIT row only.
                        List<IDMessage> errormessages = JsonConvert.DeserializeObject<List<IDMessage>>(connection[7].ToString(), jsonSettings);
                        foreach (IDMessage errormessage in errormessages)
                        {
                            // The list is not updated after an insert, so a message that repeats
                            // within or across BIT rows is inserted again each time.
                            String result = AllEnglishTrans.FirstOrDefault(stringToCheck => stringToCheck.Contains(errormessage.Message));
                            if (result != null)
                            {

                            }
                            else
                            {


                                string[] columns = new string[] {
                                           "English",
                                         "Controller Name",
                                         "Max Width",
                                         "English Validation",
                                         "For Transleted",

                                     };

                                // Values pair by position with the columns above: English gets the
                                // message, Controller Name a single space, Max Width 0, and the
                                // two flag columns 1.
                                string[] data = new string[] {
                                          errormessage.Message,
                                          " ",
                                          "0",
                                          "1",
                                          "1"

                                     };

                                DatabaseAccessors.ClientDataBaseAPI.AddRow("Translations", columns, data, true, false, null);

                            }
                        }
                        NewCorrectEnglish.Add(connection[2].ToString());
                    }
                }
                catch (Exception exception)
                {
                    DebugExceptionCategory.Bug(Logger.Log, "Bit error", exception);
                }
            }
        }
        /// <summary>
        /// Asks the user for a spreadsheet and reads its Languge_table sheet. For each row with a
        /// non-empty tenth column, it writes that value into the Danish column of Translations rows
        /// whose English equals the row's second column.
        /// </summary>
        public static void Update_sw_translation()
        {
            string path = "";
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            // If the dialog is cancelled, path stays empty and is still passed to the spreadsheet
            // reader below.
            if (fileDialog.ShowDialog() == true)
                path = fileDialog.FileName;


            DataTable translation_tb;
            ExcelAPI exel_api;

            translation_tb = new DataTable();

            exel_api = new ExcelAPI();
            // The Excel application must be created before any sheet can be read into a table.
            exel_api.Create_excel_application("sheet1", true);
            translation_tb = exel_api.Get_sheet_data_to_data_table(path, "Languge_table");

            foreach (DataRow translationRow in translation_tb.Rows)
            {
                try
                {
                    String[] CloumnusToUpdate = new string[] { "Danish" };
                    String[] ValusToUpdate = new string[] { translationRow[9].ToString() }; ;
                    String[] CloumnusWhereRef = new string[] { "English" };
                    String[] ValusWhereRef = new string[] { translationRow[1].ToString() };

                    // Rows with an empty tenth column are skipped, so the existing Danish value of
                    // their Translations row is left unchanged.
                    if (translationRow[9].ToString() == String.Empty)
                        continue;

                    // The English value from the sheet's second column selects the row, and the
                    // tenth-column value is written into Danish; any failure is dropped without
                    // logging.
                    Server.Manager.UpdateRow("Translations",
                                                         CloumnusToUpdate,
                                                         ValusToUpdate,
                                                         CloumnusWhereRef.ToList(),
                                                         ValusWhereRef.ToList());

                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Plain holder that pairs an ID with a DBEnglish text and a LoakalizeEnglish text, all set
        /// once by the constructor.
        /// </summary>
        public class TransChanges
        {
            public string ID;
            public string DBEnglish;
            public string LoakalizeEnglish;


            public TransChanges(string iD, string dBEnglish, string loakalizeEnglish)
            {
                ID = iD;
                DBEnglish = dBEnglish;
                LoakalizeEnglish = loakalizeEnglish;
            }
        }

        /// <summary>
        /// Same flow as UpdateErrorMessagesBITSuggestedAction for the same five BIT IDs. It reads
        /// the message list from the ninth column instead of the eighth and drops exceptions
        /// without logging them.
        /// </summary>
        public static void UserMessagesBITSuggestedAction()
        {
            List<string> NewCorrectEnglish = new List<string>();
            List<string> AllEnglishTrans = new List<string>();


            DataTable correctEnglish = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[Translations]", 240);
            foreach (DataRow connection in correctEnglish.Rows)
            {
                AllEnglishTrans.Add(connection[3].ToString());
            }
            DataTable BIT = DatabaseAccessors.ClientDataBaseAPI.SendQuery("SELECT * FROM [SW_GENERAL].[dbo].[BIT]", 240);
            foreach (DataRow connection in BIT.Rows)
            {
                try
                {
                    if (connection[0].ToString() == "71" ||
                    connection[0].ToString() == "72" ||
                    connection[0].ToString() == "85" ||
                    connection[0].ToString() == "117" ||
                    connection[0].ToString() == "74")
                    {

                        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                        jsonSettings.Formatting = Formatting.None;
                        jsonSettings.ContractResolver = new DictionaryAsArrayResolver();
                        // The ninth column holds the list here; a null result makes the foreach
                        // throw, and the silent catch skips this BIT row.
                        List<IDMessage> errormessages = JsonConvert.DeserializeObject<List<IDMessage>>(connection[8].ToString(), jsonSettings);
                        foreach (IDMessage errormessage in errormessages)
                        {
                            String result = AllEnglishTrans.FirstOrDefault(stringToCheck => stringToCheck.Contains(errormessage.Message));
                            if (result != null)
                            {

                            }
                            else
                            {


                                string[] columns = new string[] {
                                           "English",
                                         "Controller Name",
                                         "Max Width",
                                         "English Validation",
                                         "For Transleted",

                                     };

                                string[] data = new string[] {
                                          errormessage.Message,
                                          " ",
                                          "0",
                                          "1",
                                          "1"

                                     };

                                // Inserts with the same five columns and values as the
                                // error-message routine; the loaded list is not refreshed, so
                                // repeated messages are inserted again.
                                DatabaseAccessors.ClientDataBaseAPI.AddRow("Translations", columns, data, true, false, null);

                            }
                        }
                        NewCorrectEnglish.Add(connection[2].ToString());
                    }
                }
                catch
                {

                }
            }

        }


        public void DB_order()
        {
        }

        /// <summary>
        /// Plain field container for one production test record, holding robot and part serials,
        /// SIM and IMEI identifiers, BIT output, region and type IDs, pass state and test time.
        /// </summary>
        public class NewProductionGSMData
        {
            public string RobotSerial;
            public string PartSerial;
            public string SimID;
            public string IMEI;
            public string BIToutputParam;
            public int BitID;
            public int GSMRegion;
            public int GSMTypeID;
            public int ProductID;
            public bool PassTester;
            public int PartStatusID;
            public DateTime TestUTCTime;
        }

    }
}
