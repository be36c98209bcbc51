/*
 * Copies tester results from a common test-result database into parts records. The three tester
 * methods share one shape: they read the distinct station names for one test ID and pass each to a
 * workstation lookup. They then load the matching result rows in ClientTestResultID order and hand
 * those rows to NewProductionUpdatePartsFromTesterResult, together with the same lookup as a
 * delegate, a serial column name and two numbers. The GSM method instead joins result details and
 * writes two detail values per serial into the Parts table, one UPDATE per row. Every query passes
 * 240 as the SendQuery timeout argument.
 */
using System;
using System.Data;

using Infra.Interfaces;
using System.Windows;
using Stateless.Graph;

namespace Server
{
    public partial class PrividorCode
    {
        public void NewProductionEnterRKBaseStationTester(IDataBaseAPI dataBaseAPI)
        {


            // The station-name pass runs before the result rows are loaded, so each station named
            // under the same filter has gone through GetBaseStationTesterWorkstationID first; the
            // lookup's return value is discarded here.
            DataTable stationWorkstation = dataBaseAPI.SendQuery("Select Distinct(StationName) " +
                                                            "FROM[MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                                             "where TestID = 245 and DockingStationSerialNumber Like('E03%')", 240);

            foreach (DataRow row in stationWorkstation.Rows)
            {
                string workStationTesterName = row["StationName"].ToString();
                GetBaseStationTesterWorkstationID(workStationTesterName);
            }
            // With this fixed at 0, the ID filter keeps every row whose ClientTestResultID is
            // above zero.
            int maxClientTestResultID = 0;
            DataTable dTable = dataBaseAPI.SendQuery("Select * FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                               "where TestID = 245 and DockingStationSerialNumber Like('E03%') and ClientTestResultID > " + maxClientTestResultID +
                                               "Order by ClientTestResultID", 240);

            // Used only for the total in the start log line below.
            int remaining = dTable.Rows.Count;
            Logger.Log.Info($"***************** Update Base Staions Start ***************** , Total = {remaining} rows");

            // The lookup goes in as a delegate together with the serial column to read; the
            // meaning of the two trailing numbers is set by the called method.
            NewProductionUpdatePartsFromTesterResult(dataBaseAPI, dTable, GetBaseStationTesterWorkstationID, "DockingStationSerialNumber", 4, 4);

        }

        public void NewProductionEnterRKUITester(IDataBaseAPI dataBaseAPI)
        {


            // Unlike the base-station query, this station list has no serial-prefix filter, so it
            // can include stations whose rows the next query drops on UISerialNumber.
            DataTable stationWorkstation = dataBaseAPI.SendQuery("Select Distinct(StationName) " +
                                                            "FROM[MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                                             "where TestID = 240", 240);

            foreach (DataRow row in stationWorkstation.Rows)
            {
                string workStationTesterName = row["StationName"].ToString();
                GetUITesterWorkstationID(workStationTesterName);
            }
            int maxClientTestResultID = 0;
            DataTable dTable = dataBaseAPI.SendQuery("Select * FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                               "where TestID = 240 and UISerialNumber Like('E09%') and ClientTestResultID > " + maxClientTestResultID +
                                               "Order by ClientTestResultID", 240);

            int remaining = dTable.Rows.Count;
            Logger.Log.Info($"***************** Update UI Tester Start ***************** , Total = {remaining} rows");

            NewProductionUpdatePartsFromTesterResult(dataBaseAPI, dTable, GetUITesterWorkstationID, "UISerialNumber", 4, 13);

        }

        public void NewProductionEnterRKFrontBoardTester(IDataBaseAPI dataBaseAPI)
        {


            // As with the UI tester, stations are collected by test ID alone, while result rows
            // are further limited by FrontboardSerialNumber prefix.
            DataTable stationWorkstation = dataBaseAPI.SendQuery("Select Distinct(StationName) " +
                                                            "FROM[MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                                             "where TestID = 257", 240);

            foreach (DataRow row in stationWorkstation.Rows)
            {
                string workStationTesterName = row["StationName"].ToString();
                GetFrontBoardTesterWorkstationID(workStationTesterName);
            }
            int maxClientTestResultID = 0;
            DataTable dTable = dataBaseAPI.SendQuery("Select * FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] " +
                                               "where TestID = 257 and FrontboardSerialNumber Like('E02%') and ClientTestResultID > " + maxClientTestResultID +
                                               "Order by ClientTestResultID", 240);

            int remaining = dTable.Rows.Count;
            Logger.Log.Info($"***************** Update Front Board Tester Start ***************** , Total = {remaining} rows");

            // Same pipeline as the base-station method; only the test ID, serial column and last
            // number differ (3 here, 4 and 13 in the others).
            NewProductionUpdatePartsFromTesterResult(dataBaseAPI, dTable, GetFrontBoardTesterWorkstationID, "FrontboardSerialNumber", 4, 3);

        }

        public void NewProductionUpdateRKGSMData(IDataBaseAPI dataBaseAPI)
        {
            // First pass reads detail rows for TestCommandID 3177 with a non-empty Value, limited
            // to the two serial prefixes and to IDs below 1059521. The IN subquery repeats the
            // outer filter on the same table. Each row's Value becomes the part's SimID.
            DataTable dTableGSMSIM = dataBaseAPI.SendQuery(@"  Select CTRD.ClientTestResultID,CTRD.ClientTestResultDetailsID,CTR.GSMSerialNumber,
 CTRD.CommandName,CTRD.[Value] FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] CTR
        Join[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID
        where CTR.TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and CTR.ClientTestResultID<1059521
and TestCommandID = 3177 and CTRD.Value <> ''
and CTRD.ClientTestResultID In (Select ClientTestResultID FROM[MTD_PC_COMMON].[dbo].[ClientTestResult]
        where TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID<1059521)
		Order by CTR.ClientTestResultID", 240);

            int remaining = dTableGSMSIM.Rows.Count;
            foreach (DataRow row in dTableGSMSIM.Rows)
            {
                string GSMSIM = row["Value"].ToString();
                string gsmSN = row["GSMSerialNumber"].ToString();


                // Covers any value read back as empty, including DBNull, whose ToString gives an
                // empty string.
                if (string.IsNullOrEmpty(GSMSIM))
                    continue;

                // Single quotes are doubled so values stay inside the N'...' literals. Only parts
                // with PartTypeID 7 and this serial are updated, and when a serial has several
                // detail rows, the later row in ID order overwrites the earlier one.
                string queryUpdateGSMSimID = @"Update [DALRONO_GRR_DB].[dbo].Parts Set SimID = N'" + GSMSIM.Replace("'", "''") + "' Where PartTypeID = 7 and PartSerialNumber = N'" + gsmSN.Replace("'", "''") + "'";

                // The returned flag is not read, so the count and the log line advance whatever
                // RunQuery returns.
                bool res = dataBaseAPI.RunQuery(queryUpdateGSMSimID);

                // Decremented only for rows that reach the update; skipped empty values leave it
                // above zero when the loop ends.
                remaining--;
                Logger.Log.Info($"***************** Update GSM Jalvemex SimID,Serial = {gsmSN},SimID = {GSMSIM}, Remainig = {remaining} rows");

            }

            // Second pass uses the same filter with TestCommandID 3179 and writes each Value into
            // the part's IMEI; the counter restarts from this table's row count.
            DataTable dTableGSMIMEI = dataBaseAPI.SendQuery(@"  Select CTRD.ClientTestResultID,CTRD.ClientTestResultDetailsID,CTR.GSMSerialNumber,
 CTRD.CommandName,CTRD.[Value] FROM [MTD_PC_COMMON].[dbo].[ClientTestResult] CTR
        Join[MTD_PC_COMMON].[dbo].[ClientTestResultDetails] CTRD On CTR.ClientTestResultID = CTRD.ClientTestResultID
        where CTR.TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and CTR.ClientTestResultID<1059521
and TestCommandID = 3179 and CTRD.Value <> ''
and CTRD.ClientTestResultID In (Select ClientTestResultID FROM[MTD_PC_COMMON].[dbo].[ClientTestResult]
        where TestID = 289 and(GSMSerialNumber Like('E05%') Or GSMSerialNumber Like('E06%')) and ClientTestResultID<1059521)
		Order by CTR.ClientTestResultID", 240);

            remaining = dTableGSMIMEI.Rows.Count;
            foreach (DataRow row in dTableGSMIMEI.Rows)
            {
                string GSMIMEI = row["Value"].ToString();
                string gsmSN = row["GSMSerialNumber"].ToString();


                if (string.IsNullOrEmpty(GSMIMEI))
                    continue;

                // Same quoting and PartTypeID 7 match as the SimID update; the variable name is
                // reused, but this statement sets IMEI.
                string queryUpdateGSMSimID = @"Update [DALRONO_GRR_DB].[dbo].Parts Set IMEI = N'" + GSMIMEI.Replace("'", "''") + "' Where PartTypeID = 7 and PartSerialNumber = N'" + gsmSN.Replace("'", "''") + "'";

                bool res = dataBaseAPI.RunQuery(queryUpdateGSMSimID);

                remaining--;
                Logger.Log.Info($"***************** Update GSM Jalvemex IMEI,Serial = {gsmSN},IMEI = {GSMIMEI}, Remainig = {remaining} rows");

            }
        }

    }
}
