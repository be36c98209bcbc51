/*
 * Reconciles GSM part records in a parts database with test 289 results from a common test-result
 * database and with an Excel workbook that maps IMEIs to GSM serials.
 * NewProductionUpdateRKGSMData2 picks serials that test 289 recorded successfully more than once
 * and reads the two IMEIs and SIM values for each. It then uses the sheet's mapping to update
 * IMEIs, rename part serials, or add parts under sheet or generated serials.
 * NewProductionEnterRKGSMJalvemexTester rewrites tester serials that start with "EO", checks
 * station names, then hands every E05/E06 row of test 289 to
 * NewProductionUpdatePartsFromTesterResult. Both methods build SQL text by concatenation, doubling
 * single quotes in string values, and run it through the IDataBaseAPI passed in.
 */
using Infra;
using Infra.Interfaces;
using SolnoTo;
using Stateless;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static MTD.Server.QWERM.DAL.DALResult;
using System.Data.SqlClient;
using System.Reflection;

namespace Server
{
    public partial class PrividorCode
    {


        /// <summary>
        /// Works one serial at a time. A grouped query picks the candidate serials, then each
        /// serial gets its own queries and writes, so a failure on one serial leaves earlier
        /// serials already written. GSMGeneratedID and the sheet table are shared by every
        /// iteration. Nothing is returned; outcomes are only logged.
        /// </summary>
        public void NewProductionUpdateRKGSMData2(IDataBaseAPI dataBaseAPI)
        {
            // Joins results to details for test 289, command 3177, a non-empty value and a result
            // ID below 1059521, then groups by serial and keeps groups with more than one row.
            // COUNT counts joined rows, so a serial with two successful runs that each have one
            // 3177 detail row gets 2. Rows come back sorted by count, then serial.
            DataTable dataTable = dataBaseAPI.SendQuery("Select CTR.GSMSerialNumber,Count(CTR.GSMSerialNumber) as Count FROM" +
                "[MTD_PC_COMMON].[dbo].[ClientTestResult] CTR" +
        "\tJoin" +
        "[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID" +
        " where CTR.TestID = 289 and CTR.Result = 'Finish_Success' and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and CTR.ClientTestResultID < 1059521" +
        " and TestCommandID = 3177 and CTRD.Value <> '' and CTRD.ClientTestResultID In (Select ClientTestResultID FROM" +
        "[MTD_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID < 1059521)" +
        " Group by CTR.GSMSerialNumber Having Count(CTR.GSMSerialNumber) > 1" +
        " order by Count(CTR.GSMSerialNumber),CTR.GSMSerialNumber");

            // Maps each serial to its row count. GROUP BY yields each serial once, so Add never
            // meets a duplicate key. COUNT comes back as an int, which the (int) unbox needs.
            Dictionary<string, int> dictionaryGSM_Serial_Repetition = new Dictionary<string, int>();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                dictionaryGSM_Serial_Repetition.Add(dataRow["GSMSerialNumber"].ToString(), (int)dataRow["Count"]);
            }
            // Loads sheet "DataSheet" of the workbook under the desktop folder into EOL_DT. Every
            // later sheet lookup relies on its IMEI and GSM columns, and on IMEI cells holding
            // text.
            ExcelAPI excelAPI = new ExcelAPI();
            string excelFile = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Temp\Prod\EOL.xlsx";
            string excelSheet = "DataSheet";
            excelAPI.Create_excel_application(excelSheet);
            DataTable EOL_DT = excelAPI.Get_sheet_data_to_data_table(excelFile, excelSheet);
            // Counter for generated serials, shared by all branches and all serials in this call.
            // It is incremented before each use, so the first generated serial is "E05TB" plus 2
            // padded to eight digits: E05TB00000002, then E05TB00000003. It restarts at 1 on every
            // call, so a second run produces the same sequence again.
            int GSMGeneratedID = 1;
            int remaining = 0;
            foreach (var item in dictionaryGSM_Serial_Repetition)
            {
                // The empty catch turns any exception into the end of the current serial only.
                // Examples are indexing a row a query did not return, or unboxing DBNull. The loop
                // moves on to the next serial, keeping whatever writes were already made.
                try
                {
                    var GSM_Serial_Repetition_Key = item.Key;
                    var GSM_Serial_Repetition_number = item.Value;
                    remaining--;
                    Logger.Log.Info($"**************** Remaining {remaining}, GSMSerial = {GSM_Serial_Repetition_Key}");
                    // The grouped query only yields counts above 1, so this branch takes serials
                    // seen three or more times. Their results are not examined. A new GSM part is
                    // added under a generated serial with fixed SIM and IMEI literals, and the
                    // loop continues.
                    if (GSM_Serial_Repetition_number != 2)
                    {
                        ////Generate New GSM Number
                        GSMGeneratedID++;
                        Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                        string GSMGeneratedSerial = "E05TB" + GSMGeneratedID.ToString("00000000");
                        int b = NewProductionAddPart(dataBaseAPI, GSMGeneratedSerial, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), "89358151000001680738", "359205102250539", "NULL", 2, (int)GSMHW.Jalvemex);
                        if (b == 0)
                        {
                            ////It Fail
                        }
                        Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {GSMGeneratedSerial} ");
                        continue;
                    }
                    // Both per-serial queries repeat the grouped query's filters for this one
                    // serial and differ only in TestCommandID. Rows for 3177 are read below as SIM
                    // values, and rows for 3179 as IMEIs. Ordering by ClientTestResultID makes row
                    // 0 the earlier run and row 1 the later run in each table, which is how the
                    // two tables are paired.
                    DataTable dataTableOperation45 = dataBaseAPI.SendQuery("Select CTRD.ClientTestResultID,CTRD.ClientTestResultDetailsID,CTR.GSMSerialNumber, CTRD.CommandName,CTRD.[Value]" +
                        " FROM" +
                        " [MTD_PC_COMMON].[dbo].[ClientTestResult] CTR " +
                        "Join" +
                        "[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID" +
                        " where CTR.TestID = 289 and CTR.Result ='Finish_Success' and GSMSerialNumber = '" + GSM_Serial_Repetition_Key.Replace("'", "''") + "' " +
                        " and CTR.ClientTestResultID < 1059521 and TestCommandID = 3177 and CTRD.Value <> '' and CTRD.ClientTestResultID In (Select ClientTestResultID FROM" +
                        "[MTD_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID < 1059521) " +
                        "Order by CTR.ClientTestResultID");
                    DataTable dataTable1 = dataBaseAPI.SendQuery("  Select CTRD.ClientTestResultID,CTRD.ClientTestResultDetailsID,CTR.GSMSerialNumber, CTRD.CommandName,CTRD.[Value]" +
                        " FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] CTR Join" +
                        "[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID" +
                        " where CTR.TestID = 289 and CTR.Result ='Finish_Success' and GSMSerialNumber = '" + GSM_Serial_Repetition_Key.Replace("'", "''") + "' " +
                        " and CTR.ClientTestResultID < 1059521 and TestCommandID = 3179 and CTRD.Value <> '' and CTRD.ClientTestResultID In (Select ClientTestResultID FROM" +
                        "[MTD_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID < 1059521) " +
                        "Order by CTR.ClientTestResultID");

                    // The Parts row that currently holds this serial. Only its IMEI at row 0 is
                    // read; a serial with no Parts row throws there and is skipped through the
                    // catch.
                    DataTable dataPart = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Parts Where PartSerialNumber ='" + GSM_Serial_Repetition_Key.Replace("'", "''") + "'");
                    if (dataPart == null || dataPart.Rows.Count != 1)
                    {
                        ////DB arihgt now not complent
                    }

                    if (dataTable1.Rows.Count != GSM_Serial_Repetition_number)
                    {
                        ////Internal problem in the tester result
                    }

                    // Rows[0] and Rows[1] need at least two rows in each table; with fewer, the
                    // indexer throws and the catch skips the serial. FirstIMEI and Sim1 come from
                    // the earlier run, SecondIMEI and Sim2 from the later one.
                    string dbPartIMEI = dataPart.Rows[0]["IMEI"].ToString();
                    string FirstIMEI = dataTable1.Rows[0]["Value"].ToString();
                    string SecondIMEI = dataTable1.Rows[1]["Value"].ToString();
                    string Sim1 = dataTableOperation45.Rows[0]["Value"].ToString();
                    string Sim2 = dataTableOperation45.Rows[1]["Value"].ToString();

                    // Each IMEI is looked up across all Parts rows, so the row counts show whether
                    // the IMEI sits on no part, one part or several.
                    DataTable dataTableSerialByFirstIMEI = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Parts Where IMEI = '" + FirstIMEI.Replace("'", "''") + "'");

                    DataTable dataTableSerialBySecondIMEI = dataBaseAPI.SendQuery("Select * From [DALRONO_GRR_DB].[dbo].Parts Where IMEI = '" + SecondIMEI.Replace("'", "''") + "'");

                    // These flags record whether each IMEI already has a part. The case of more
                    // than one part is handled before the flags are used, so below they mean
                    // exactly one part.
                    bool A_DBFirstIMEI_RowsExist = dataTableSerialByFirstIMEI.Rows.Count != 0;
                    bool A_DBSecondIMEI_RowsExist = dataTableSerialBySecondIMEI.Rows.Count != 0;

                    var FirstDBIMEI = FirstIMEI;
                    var SecondDBIMEI = SecondIMEI;
                    string eolGsmByFirstIMEI = "";
                    string eolGsmBySecondIMEI = "";
                    string Serialgsm2 = "";
                    string Sim1_for_secondIMEI = "";
                    // Entered when either IMEI sits on more than one part. Only the case of
                    // exactly two parts for one IMEI is resolved, using the sheet to decide which
                    // part keeps the IMEI. Every outcome of this block ends at the continue below,
                    // so none of the one-to-one cases after it run.
                    if (dataTableSerialByFirstIMEI == null || dataTableSerialBySecondIMEI == null || dataTableSerialByFirstIMEI.Rows.Count > 1 || dataTableSerialBySecondIMEI.Rows.Count > 1)
                    {
                        // Here the second IMEI sits on two parts, Rows[0] and Rows[1] of its
                        // table.
                        if (dataTableSerialBySecondIMEI.Rows.Count == 2)
                        {
                            // A sheet row matches when its IMEI cell contains the IMEI anywhere in
                            // its text, and the first match supplies the GSM serial. With no
                            // match, the serial stays an empty string.
                            var rowsByFirstDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(FirstDBIMEI)).ToList();
                            if (rowsByFirstDBIMEI.Count != 0)
                            {
                                eolGsmByFirstIMEI = rowsByFirstDBIMEI[0]["GSM"].ToString();
                            }

                            var rowsBySecondDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(SecondDBIMEI)).ToList();
                            if (rowsBySecondDBIMEI.Count != 0)
                            {
                                eolGsmBySecondIMEI = rowsBySecondDBIMEI[0]["GSM"].ToString();
                            }

                            // The sheet may tie the first IMEI to the serial of part Rows[0] and
                            // the second IMEI to Rows[1]. Then part Rows[0] gets the first IMEI
                            // and Sim1 from the earlier run, and once the update applies, Rows[1]
                            // is the only holder of the second IMEI. The WHERE also requires
                            // PartTypeID 7, so a part of another type is left unchanged.
                            if (eolGsmByFirstIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString() && eolGsmBySecondIMEI == dataTableSerialBySecondIMEI.Rows[1]["PartSerialNumber"].ToString())
                            {
                                int partIDToUpdate = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                if (!dataBaseAPI.RunQuery($"Update[DALRONO_GRR_DB].[dbo].Parts Set IMEI = '{FirstDBIMEI.Replace("'", "''")}', SimID = '{Sim1.Replace("'", "''")}' Where PartTypeID = 7 and PartID = {partIDToUpdate}"))
                                {
                                    ////It Fail
                                }
                            }
                            else if (eolGsmByFirstIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString() && String.IsNullOrEmpty(eolGsmBySecondIMEI))
                            {
                                // Same update when the sheet has no row for the second IMEI but
                                // still ties the first IMEI to part Rows[0].
                                int partIDToUpdate = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                if (!dataBaseAPI.RunQuery($"Update[DALRONO_GRR_DB].[dbo].Parts Set IMEI = '{FirstDBIMEI.Replace("'", "''")}', SimID = '{Sim1.Replace("'", "''")}' Where PartTypeID = 7 and PartID = {partIDToUpdate}"))
                                {
                                    ////It Fail
                                }
                            }
                            else
                            {
                                ////Unexpecte senario
                            }
                        }
                        else if (dataTableSerialByFirstIMEI.Rows.Count == 2)
                        {
                            // Mirror case, where the first IMEI sits on two parts. Only when the
                            // sheet ties each IMEI to the part in the same position is anything
                            // written; the partial match accepted above is not accepted here.
                            var rowsByFirstDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(FirstDBIMEI)).ToList();
                            if (rowsByFirstDBIMEI.Count != 0)
                            {
                                eolGsmByFirstIMEI = rowsByFirstDBIMEI[0]["GSM"].ToString();
                            }

                            var rowsBySecondDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(SecondDBIMEI)).ToList();
                            if (rowsBySecondDBIMEI.Count != 0)
                            {
                                eolGsmBySecondIMEI = rowsBySecondDBIMEI[0]["GSM"].ToString();
                            }

                            if (eolGsmByFirstIMEI == dataTableSerialByFirstIMEI.Rows[0]["PartSerialNumber"].ToString() && eolGsmBySecondIMEI == dataTableSerialByFirstIMEI.Rows[1]["PartSerialNumber"].ToString())
                            {
                                // Part Rows[1] gets the later run's IMEI and SIM, leaving Rows[0]
                                // as the only holder of the first IMEI.
                                int partIDToUpdate = (int)dataTableSerialByFirstIMEI.Rows[1]["PartID"];
                                if (!dataBaseAPI.RunQuery($"Update[DALRONO_GRR_DB].[dbo].Parts Set IMEI = '{SecondDBIMEI.Replace("'", "''")}', SimID = '{Sim2.Replace("'", "''")}' Where PartTypeID = 7 and PartID = {partIDToUpdate}"))
                                {
                                    ////It Fail
                                }
                            }
                            else
                            {
                                ////Unexpecte senario
                            }
                        }

                        else
                        {
                            ///Unexpecte senario
                        }
                        continue;
                    }
                    // Each IMEI sits on exactly one part, so there is nothing to add and the
                    // serial is done. When neither IMEI is on any part, no branch writes anything
                    // either.
                    if (A_DBFirstIMEI_RowsExist && A_DBSecondIMEI_RowsExist)
                    {
                        continue;
                    }
                    else if (!A_DBFirstIMEI_RowsExist && !A_DBSecondIMEI_RowsExist)
                    {

                    }
                    else if (A_DBFirstIMEI_RowsExist && !A_DBSecondIMEI_RowsExist)
                    {


                        // Only the first IMEI has a part, so a part is built for the second IMEI.
                        // Row 1 of the IMEI table is the later run, and its ClientTestResultID
                        // picks the 3177 row from that same run, so the SIM pairs with that IMEI.
                        // The unbox needs a boxed long, hence the double cast; the 1059521 ID
                        // cutoff keeps the value inside int range.
                        int OperationDetailsIDImei = (int)(long)dataTable1.Rows[1]["ClientTestResultID"];
                        foreach (DataRow HW in dataTableOperation45.Rows)
                        {
                            if ((int)(long)HW["ClientTestResultID"] == OperationDetailsIDImei)
                            {
                                Sim1_for_secondIMEI = HW["Value"].ToString();
                                break;
                            }
                        }
                        if (String.IsNullOrEmpty(Sim1_for_secondIMEI) || Sim1_for_secondIMEI.Length != 20)
                        {
                            ////Internal error
                        }
                        // The hardware type comes from the SIM prefix. "8901" gives SIMCom, and
                        // "8935" or anything else gives Jalvemex, so Jalvemex is the default.
                        int Jalvemex = 0;
                        if (Sim1_for_secondIMEI.StartsWith("8935"))
                        {
                            Jalvemex = (int)GSMHW.Jalvemex;
                        }
                        else if (Sim1_for_secondIMEI.StartsWith("8901"))
                        {
                            Jalvemex = (int)GSMHW.SIMCom;
                        }
                        else
                        {
                            Jalvemex = (int)GSMHW.Jalvemex;
                        }





                        // Sheet serials for both IMEIs, found with the same contains-match as
                        // above.
                        var rowsByFirstDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(FirstDBIMEI)).ToList();
                        if (rowsByFirstDBIMEI.Count != 0)
                        {
                            eolGsmByFirstIMEI = rowsByFirstDBIMEI[0]["GSM"].ToString();
                        }

                        var rowsBySecondDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(SecondDBIMEI)).ToList();
                        if (rowsBySecondDBIMEI.Count != 0)
                        {
                            eolGsmBySecondIMEI = rowsBySecondDBIMEI[0]["GSM"].ToString();
                        }


                        if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                        {
                            // The sheet knows the first IMEI and agrees with the serial of the
                            // part holding it, so that part is confirmed and only the second IMEI
                            // needs a part. If the sheet's serial for the first IMEI differs from
                            // that part's serial, nothing is written.
                            if (eolGsmByFirstIMEI == dataTableSerialByFirstIMEI.Rows[0]["PartSerialNumber"].ToString())
                            {
                                if (!String.IsNullOrEmpty(eolGsmBySecondIMEI))
                                {
                                    // The sheet's serial for the second IMEI is used when present.
                                    // Otherwise the next generated one is used; for example,
                                    // GSMGeneratedID going from 4 to 5 gives E05TB00000005.
                                    Serialgsm2 = eolGsmBySecondIMEI;
                                }
                                else
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }
                                // The new part carries the second IMEI, the SIM from the same run
                                // and the hardware value chosen from the SIM prefix.
                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, SecondDBIMEI, "NULL", 2, Jalvemex); ;
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDImei}  ");
                            }
                            else
                            {
                                ////There is a problem with machine testers 
                            }
                        }
                        else
                        {
                            // With no sheet entry for the first IMEI, the existing part is not
                            // checked, and the second IMEI gets its part the same way.
                            if (!String.IsNullOrEmpty(eolGsmBySecondIMEI))
                            {
                                Serialgsm2 = eolGsmBySecondIMEI;
                            }
                            else
                            {
                                GSMGeneratedID++;
                                Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                            }
                            int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, SecondDBIMEI, "NULL", 2, Jalvemex); ;
                            Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDImei}  ");
                        }
                    }
                    else if (!A_DBFirstIMEI_RowsExist && A_DBSecondIMEI_RowsExist)
                    {
                        // Mirror of the branch above: only the second IMEI has a part. The SIM is
                        // taken from the run at row 0, the one that reported the first IMEI,
                        // because that IMEI is the one that gets a new part.
                        int OperationDetailsIDSim = (int)(long)dataTable1.Rows[0]["ClientTestResultID"];
                        foreach (DataRow HW in dataTableOperation45.Rows)
                        {
                            if ((int)(long)HW["ClientTestResultID"] == OperationDetailsIDSim)
                            {
                                Sim1_for_secondIMEI = HW["Value"].ToString();
                                break;
                            }
                        }
                        if (String.IsNullOrEmpty(Sim1_for_secondIMEI) || Sim1_for_secondIMEI.Length != 20)
                        {
                            ////Internal error
                        }

                        // Same SIM-prefix mapping as in the branch above.
                        int Jalvemex = 0;
                        if (Sim1_for_secondIMEI.StartsWith("8935"))
                        {
                            Jalvemex = (int)GSMHW.Jalvemex;
                        }
                        else if (Sim1_for_secondIMEI.StartsWith("8901"))
                        {
                            Jalvemex = (int)GSMHW.SIMCom;
                        }
                        else
                        {
                            Jalvemex = (int)GSMHW.Jalvemex;
                        }
                        var rowsByFirstDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(FirstDBIMEI)).ToList();
                        if (rowsByFirstDBIMEI.Count != 0)
                        {
                            eolGsmByFirstIMEI = rowsByFirstDBIMEI[0]["GSM"].ToString();
                        }

                        var rowsBySecondDBIMEI = EOL_DT.AsEnumerable().Where(r => r.Field<string>("IMEI").Contains(SecondDBIMEI)).ToList();
                        if (rowsBySecondDBIMEI.Count != 0)
                        {
                            eolGsmBySecondIMEI = rowsBySecondDBIMEI[0]["GSM"].ToString();
                        }

                        // The cases below split on which IMEIs the sheet knows. In each case the
                        // part holding the second IMEI is Rows[0] of its table, and every new part
                        // gets the first IMEI.
                        if (!String.IsNullOrEmpty(eolGsmByFirstIMEI) && !String.IsNullOrEmpty(eolGsmBySecondIMEI))
                        {
                            // The sheet confirms the existing part's serial for the second IMEI,
                            // so that part stays and a part is added for the first IMEI.
                            if (eolGsmBySecondIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                            {
                                // If the sheet gives both IMEIs the same serial, the existing part
                                // already has it, so a generated serial is used instead of a
                                // second copy.
                                if (eolGsmBySecondIMEI == eolGsmByFirstIMEI)
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }
                                else if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                {
                                    Serialgsm2 = eolGsmByFirstIMEI;
                                }
                                else
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }

                                // b, the value returned for the added part, is only logged. The
                                // ClientTestResultID in the log is the run the SIM came from.
                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }
                            else if (eolGsmByFirstIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                            {
                                if (dataTableSerialByFirstIMEI.Rows[0]["PartSerialNumber"].ToString() == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                                {
                                    ////both of them are the same, can't be the IMEI contect so one is enough
                                }
                                int PartID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                int PartStatusID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"];
                                bool IsScraped = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"]!=(int)PartStatus.Available;
                                DateTime TesterTestDateTime = (DateTime)dataTableSerialBySecondIMEI.Rows[0]["TesterDateTime"];
                                string Sim2Date = dataTableSerialBySecondIMEI.Rows[0]["SimID"].ToString();
                                if (!NewProductionUpdatePartSerial(dataBaseAPI, PartID, eolGsmBySecondIMEI))
                                {
                                    ////It fail
                                }
                                Logger.Log.Info($"Fix GSM Serial From {dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString()} to {eolGsmBySecondIMEI}, PartID = {PartID}");


                                if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                {
                                    Serialgsm2 = eolGsmByFirstIMEI;
                                }
                                else
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }

                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }

                            else
                            {
                                // When the sheet's serials match neither side of the existing
                                // part, the new part takes this fixed serial rather than one from
                                // GSMGeneratedID. The counter does not advance, so the log shows
                                // its last value.
                                Serialgsm2 = "E05TB52211350";
                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }
                        }
                        else if (String.IsNullOrEmpty(eolGsmByFirstIMEI) && !String.IsNullOrEmpty(eolGsmBySecondIMEI))
                        {
                            // The sheet knows only the second IMEI. When it matches the existing
                            // part, the first IMEI gets a part under a generated serial, because
                            // the sheet offers none for it.
                            if (eolGsmBySecondIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                            {
                                if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                {
                                    Serialgsm2 = eolGsmByFirstIMEI;
                                }
                                else
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }

                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }
                            else
                            {
                                if (eolGsmByFirstIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                                {
                                    int PartID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                    int PartStatusID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"];
                                    bool IsScraped = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"] != (int)PartStatus.Available;
                                    DateTime TesterTestDateTime = (DateTime)dataTableSerialBySecondIMEI.Rows[0]["TesterDateTime"];
                                    string Sim2Date = dataTableSerialBySecondIMEI.Rows[0]["SimID"].ToString();
                                    if (!NewProductionUpdatePartSerial(dataBaseAPI, PartID, eolGsmBySecondIMEI))
                                    {
                                        ////It fail
                                    }
                                    Logger.Log.Info($"Fix GSM Serial From {dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString()} to {eolGsmBySecondIMEI}, PartID = {PartID}");

                                    if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                    {
                                        Serialgsm2 = eolGsmByFirstIMEI;
                                    }
                                    else
                                    {
                                        GSMGeneratedID++;
                                        Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                        Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                    }

                                    int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                    Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");

                                }
                                else if (!String.IsNullOrEmpty(eolGsmByFirstIMEI) || !String.IsNullOrEmpty(eolGsmBySecondIMEI))
                                {
                                    // Reached when the existing part's serial is not empty and
                                    // differs from the sheet's serial for the second IMEI. The
                                    // part's current serial is saved in eolGsmByFirstIMEI, the
                                    // part is renamed to the sheet serial, and a new part for the
                                    // first IMEI takes the old serial. Example: part X holding the
                                    // second IMEI, with the sheet giving Y, becomes Y, and a new
                                    // part X with the first IMEI is added.
                                    int PartID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                    int PartStatusID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"];
                                    bool IsScraped = (int)dataTableSerialBySecondIMEI.Rows[0]["PartStatusID"] != (int)PartStatus.Available;
                                    // These casts run before any write, so a DBNull in
                                    // PartStatusID or TesterDateTime throws and skips the serial
                                    // with nothing changed.
                                    DateTime TesterTestDateTime = (DateTime)dataTableSerialBySecondIMEI.Rows[0]["TesterDateTime"];
                                    string Sim2Date = dataTableSerialBySecondIMEI.Rows[0]["SimID"].ToString();
                                    eolGsmByFirstIMEI = dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString();
                                    if (!NewProductionUpdatePartSerial(dataBaseAPI, PartID, eolGsmBySecondIMEI))
                                    {
                                        ////It fail
                                    }
                                    Logger.Log.Info($"Fix GSM Serial From {dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString()} to {eolGsmBySecondIMEI}, PartID = {PartID}");

                                    // If the saved serial is empty, a generated serial is used
                                    // instead.
                                    if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                    {
                                        Serialgsm2 = eolGsmByFirstIMEI;
                                    }
                                    else
                                    {
                                        GSMGeneratedID++;
                                        Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                        Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                    }

                                    int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                    if (b == 0)
                                    {
                                        ////It Fail
                                    }
                                    Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                                }

                            }

                        }
                        else if (!String.IsNullOrEmpty(eolGsmByFirstIMEI) && String.IsNullOrEmpty(eolGsmBySecondIMEI))
                        {
                            // The sheet gives the existing part's serial to the first IMEI and has
                            // nothing for the second. The part, which holds the second IMEI, is
                            // first renamed to a generated serial, freeing its old serial for the
                            // new part that carries the first IMEI. Example: part S with the
                            // second IMEI becomes E05TB00000007, and a new part S with the first
                            // IMEI is added. The log shows the generated serial, not S.
                            if (eolGsmByFirstIMEI == dataTableSerialBySecondIMEI.Rows[0]["PartSerialNumber"].ToString())
                            {
                                GSMGeneratedID++;
                                Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                int PartID = (int)dataTableSerialBySecondIMEI.Rows[0]["PartID"];
                                if (!NewProductionUpdatePartSerial(dataBaseAPI, PartID, Serialgsm2))
                                {
                                    ////It Fail
                                }
                                int b = NewProductionAddPart(dataBaseAPI, eolGsmByFirstIMEI, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }
                            else if (eolGsmByFirstIMEI != dataTableSerialBySecondIMEI.Rows[0]["SimID"].ToString())
                            {
                                ////Busyness seneraio ,not expected
                                if (!String.IsNullOrEmpty(eolGsmByFirstIMEI))
                                {
                                    // Otherwise, unless the sheet serial equals the existing
                                    // part's SimID text, the sheet serial goes on a new part for
                                    // the first IMEI. This serial is non-empty here, so no serial
                                    // is generated. The existing part is left as it is.
                                    Serialgsm2 = eolGsmByFirstIMEI;
                                }
                                else
                                {
                                    GSMGeneratedID++;
                                    Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                                    Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                                }

                                int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                                if (b == 0)
                                {
                                    ////It Fail
                                }
                                Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                            }
                            else
                            {

                            }
                        }
                        else if (String.IsNullOrEmpty(eolGsmByFirstIMEI) && String.IsNullOrEmpty(eolGsmBySecondIMEI))
                        {
                            // The sheet knows neither IMEI, so the first IMEI's part gets a
                            // generated serial and the existing part is left alone.
                            GSMGeneratedID++;
                            Logger.Log.Info($"****************Generate new GSM Module GSMGeneratedID = {GSMGeneratedID}");
                            Serialgsm2 = "E05TB" + GSMGeneratedID.ToString("00000000");
                            int b = NewProductionAddPart(dataBaseAPI, Serialgsm2, (int)GSM_Serial_Status.GSM_in_Success, (int)PartType.GSM, 0, false, new DateTime().ToUniversalTime(), Sim1_for_secondIMEI, FirstDBIMEI, "NULL", 2, Jalvemex);
                            if (b == 0)
                            {
                                ////It Fail
                            }
                            Logger.Log.Info($"Generate new GSM Module PartID = {b},GSMGeneratedID = {GSMGeneratedID},GSMGeneratedSerial = {Serialgsm2},ClientTestResultID ={OperationDetailsIDSim}  ");
                        }
                        else
                        {

                        }
                    }
                }
                catch (Exception)
                {
                }


            }
        }

        /// <summary>
        /// Runs in a fixed order: serial cleanup in the tester table, a station-name pass, then one
        /// bulk handoff. The cleanup must come first, because the final query selects serials
        /// starting with E05 or E06, and the rewritten rows only match after the rewrite.
        /// </summary>
        public void NewProductionEnterRKGSMJalvemexTester(IDataBaseAPI dataBaseAPI)
        {
            // Finds test 289 results whose serial starts with E followed by the letter O. Whether
            // lowercase serials also match depends on the column's collation.
            DataTable dataTable = dataBaseAPI.SendQuery
                ("Select ClientTestResultID,GSMSerialNumber FROM" +
                "[MTD_PC_COMMON].[dbo].[ClientTestResult] Where TestID = 289 And GSMSerialNumber Like('EO%') ");
            foreach (DataRow dataRow in dataTable.Rows)
            {
                int GSM_TesterID = (int)(long)dataRow["ClientTestResultID"];
                string GSM_Serial = dataRow["GSMSerialNumber"].ToString();
                // ToUpper then Replace rewrites every "EO" in the serial, not only the prefix:
                // "eo5TB" becomes "EO5TB" and then "E05TB". The new value is written as an N''
                // literal with quotes doubled, and a failed update just moves on to the next row.
                GSM_Serial = GSM_Serial.ToUpper().Replace("EO", "E0");
                var query = $"Update[MTD_PC_COMMON].[dbo].[ClientTestResult] Set GSMSerialNumber = N'{GSM_Serial.Replace("'", "''")}' Where ClientTestResultID = {GSM_TesterID}";
                if (!dataBaseAPI.RunQuery(query))
                {
                    continue;
                }
            }
            // Every distinct station that ran test 289 goes through
            // GetGSMJalvemexTesterWorkstationID, the same lookup handed to the bulk update below.
            // A result of 0 is where a station name the lookup does not map would show up; nothing
            // else is done with the IDs here.
            var dataTableUniqueWorkstation = dataBaseAPI.SendQuery("Select Distinct(StationName) FROM" +
                "[MTD_PC_COMMON].[dbo].[ClientTestResult] where TestID = 289");
            foreach (DataRow row in dataTableUniqueWorkstation.Rows)
            {
                var n = GetGSMJalvemexTesterWorkstationID(row["StationName"].ToString());
                if (n == 0)
                {
                    ///Error unexpect work station 
                }
            }
            // With the start ID at 0, the query takes every E05 or E06 result of test 289 in ID
            // order, whatever its result value.
            int ClientTestResultID = 0;
            var dataTablePartsToCheck = dataBaseAPI.SendQuery("Select * FROM " +
                "[MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                $"where TestID = 289 and (GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID > {ClientTestResultID}" +
                "Order by ClientTestResultID");
            var total = dataTablePartsToCheck.Rows.Count;
            Logger.Log.Info($"***************** Update GSM Jalvemex Tester Start ***************** , Total = {total} rows"); ;
            // Passes the rows, the station lookup as a delegate, the serial column name, the
            // success status and the GSM part type to NewProductionUpdatePartsFromTesterResult,
            // which does the per-row work. total is only logged.
            NewProductionUpdatePartsFromTesterResult(
               dataBaseAPI,
               dataTablePartsToCheck,
               GetGSMJalvemexTesterWorkstationID,
               "GSMSerialNumber",
               (int)GSM_Serial_Status.GSM_in_Success,
               (int)PartType.GSM
               );
        }
    }
}
