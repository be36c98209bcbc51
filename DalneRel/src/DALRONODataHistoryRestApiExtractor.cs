/*
 * Fetches robot operation history and welcome-screen dashboard entries from a REST service through
 * one shared HttpClient, whose base address comes from either a constructor argument or the
 * CloudConnect app setting. Each read builds a GET URL from the filter's API parameters and
 * deserializes the JSON body into a list, and a non-success status gives an empty list. The
 * dashboard path runs on a background task: StartReadWelcomeHistory hands off to DounloadWelcome,
 * which reads, filters by KeyForSearch and raises OnHistoryReadyToshow. Every history record gets
 * a SortingDatetime before it is returned. Dispose releases the client.
 */
using JalteZa;
using EvriLin;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Infra.DataHistory;


namespace DalneRel
{
    public class DALRONODataHistoryRestApiExtractor : IDisposable
    {

        /// <summary>
        /// Every request goes through this client, and each URL is built by concatenating
        /// BaseAddress with the path, so any separating slash has to be part of the configured
        /// address.
        /// </summary>
        HttpClient dhApi;

        public DALRONODataHistoryRestApiExtractor(string connection)
        {
            dhApi = new HttpClient();
            dhApi.BaseAddress = new Uri(connection);
            // With Accept cleared, requests carry no default Accept header.
            dhApi.DefaultRequestHeaders.Accept.Clear();
        }


        /// <summary>
        /// When the CloudConnect setting is missing or empty, no client is created and dhApi stays
        /// null.
        /// </summary>
        public DALRONODataHistoryRestApiExtractor()
        {
            object connect = System.Configuration.ConfigurationManager.AppSettings["CloudConnect"];
            if (connect != null)
            {
                string uriConnect = connect.ToString();
                if (!String.IsNullOrEmpty(uriConnect))
                {
                    dhApi = new HttpClient();
                    dhApi.BaseAddress = new Uri(uriConnect);
                    dhApi.DefaultRequestHeaders.Accept.Clear();
                }
            }

        }

        public event EventHandler OnHistoryReadyToshow;
        /// <summary>
        /// Это для дешборда
        /// </summary>
        public void StartReadWelcomeHistory(HistorySearchFilter filter)
        {
            // An empty serial is logged and no background read starts, so the event is not raised
            // for that call.
            if (String.IsNullOrEmpty(filter.RobotSerial)) { Logger.Log.Error("Barcode is empty!"); return; }

            // The download runs on a pool thread, so OnHistoryReadyToshow is raised on that thread
            // rather than on the caller's.
            System.Threading.Tasks.Task.Run(() =>
            {
                DounloadWelcome(filter);
            });

        }

        private void DounloadWelcome(HistorySearchFilter filter)
        {
            List<WelcomeInfo> dashBoard = ReadWelcome(filter);
            // This is an exact, case-sensitive match on Name, so entries differing only in case
            // are dropped.
            dashBoard = dashBoard.FindAll(dB => dB.Name == filter.KeyForSearch);
            
            // Only DachBoardToShow is filled; HistoryToShow stays null for this event.
            OnHistoryReadyToshow?.Invoke(this, new DataHistoryEventArgs() { DachBoardToShow = dashBoard });
        }




        public List<RobotOperationData> ReadHistoryNow(HistorySearchFilter filter)
        {
            
            string responseBody;

            List<RobotOperationData> dataHistory;
            string getSerial;
            string azurecode;
            // An address containing "local" gets no function code, so the serial parameter opens
            // the query with "?" instead of following the code with "&".
            if (!dhApi.BaseAddress.ToString().Contains("local"))
            {
                azurecode = "ReadAllOperations?code=<FUNCTION_KEY>";
                getSerial = $"{dhApi.BaseAddress}{azurecode}&RobotSerial={filter.RobotSerialApiParam}&DateFrom={filter.FromDateApiParam}&DateTo={filter.ToDateApiParam} ";
            }
            else
            {
                azurecode = "ReadAllOperations";
                getSerial = $"{dhApi.BaseAddress}{azurecode}?RobotSerial={filter.RobotSerialApiParam}&DateFrom={filter.FromDateApiParam}&DateTo={filter.ToDateApiParam} ";

            }

            HttpResponseMessage response = dhApi.GetAsync(getSerial).Result;
            if (response.IsSuccessStatusCode)
            {
                responseBody = response.Content.ReadAsStringAsync().Result;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // This raises the serializer's limit well above its default of 2,097,152
                // characters so that large history responses deserialize.
                serializer.MaxJsonLength = 100000000;
                dataHistory = serializer.Deserialize<List<RobotOperationData>>(responseBody).ToList();

                dataHistory.ForEach(oneH => CalculateSortingDate(oneH));

        

                return dataHistory;

            }
            else
            {
                Logger.Log.Error($"{response} - problem to get data!");
                return new List<RobotOperationData>();
            }
        }

        /// <summary>
        /// The first timestamp later than 1 January 1950 wins: the charge stage start, then the
        /// operation start. Otherwise the email receive date is used without any check; for
        /// example, a charge start of DateTime.MinValue falls through to the operation start.
        /// </summary>
        private void CalculateSortingDate(RobotOperationData operationData)
        {
            if (((OperationStage)operationData.Charge).StartDatetime > new DateTime(1950,1,1))
            {
                operationData.SortingDatetime = ((OperationStage)operationData.Charge).StartDatetime;
            }
            else if(operationData.OperationData.StartDatetime > new DateTime(1950, 1, 1))
            {
                operationData.SortingDatetime = operationData.OperationData.StartDatetime;
            }
            else
            {
                operationData.SortingDatetime = operationData.OperationData.EmailReceiveDate;
            }

        }


        /// <summary>
        /// Unlike ReadHistoryNow, any exception is caught and logged as fatal, and an empty list is
        /// returned.
        /// </summary>
        public List<WelcomeInfo> ReadWelcome(HistorySearchFilter filter)
        {

            string responseBody;
            string azurecode;
            List<WelcomeInfo> dashBoard = new List<WelcomeInfo>();
            string getSerial;
            if (!dhApi.BaseAddress.ToString().Contains("local"))
            {
                azurecode = "ReadWelcomeScreen?code=<FUNCTION_KEY>";
                getSerial = $"{dhApi.BaseAddress}{azurecode}&RobotSerial={filter.RobotSerialApiParam}";
            }
            else
            {
                azurecode = "ReadWelcomeScreen";
                getSerial = $"{dhApi.BaseAddress}{azurecode}?RobotSerial={filter.RobotSerialApiParam}";
            }

           
            try
            {
                HttpResponseMessage response = dhApi.GetAsync(getSerial).Result;
                if (response.IsSuccessStatusCode)
                {

                    responseBody = response.Content.ReadAsStringAsync().Result;
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    dashBoard = serializer.Deserialize<List<WelcomeInfo>>(responseBody);
                }

                // A non-success status returns the initial empty list without logging.
                return dashBoard;

            }
            catch(Exception ex)
            {
                Logger.Log.Fatal("Azure seems offline! - "+ ex.Message, ex);
                return new List<WelcomeInfo>();
            }
        }



        public void Dispose()
        {
            // The null-conditional call is needed because the parameterless constructor can leave
            // dhApi unset.
            dhApi?.Dispose();
        }
    }
}
