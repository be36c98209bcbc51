/*
 * Static wrappers around a JSON web API under "api/DataBase/" that share one HttpClient, which the
 * static constructor configures once. Each method sends a request, blocks until the reply arrives,
 * and reads the body into a ServiceResponse<T>. Most read methods return that response only when
 * both the HTTP status and the body's Success flag indicate success, and return null otherwise.
 * GetPartInfo returns a Success=false response instead of null. The insert, update and results
 * methods return the body whatever the status code, and an exception in any method ends in its
 * catch.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Net.Http.Formatting;
using DTO;
using DTO.Create;
using DTO.Read;
using DTO.Update;
using Infra.Helpers;
using Infra.Information;

namespace WebAPIAccess
{
    public class RESTAccessor
    {
        /// <summary>
        /// One client shared by every method, so the base address and Accept header set in the
        /// static constructor apply to each request; the relative paths below resolve against that
        /// base address.
        /// </summary>
        static HttpClient _client = new HttpClient();


        /// <summary>
        /// Runs once, before the first use of any member; if the setting is null or not a valid
        /// absolute URI, the Uri constructor throws and every later use of the class fails with a
        /// TypeInitializationException.
        /// </summary>
        static RESTAccessor()
        {
            _client.BaseAddress = new Uri(ConfigurationHelper.AppSettings["RESTBaseAddress"]);
            // Clearing first leaves JSON as the only accepted media type on every request.
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        #region GRR Data

        public static ServiceResponse<List<PartType>> GetPartTypes()
        {
            List<PartType> parts = null;
            try
            {
                // Reading .Result blocks the calling thread until the response headers arrive.
                HttpResponseMessage response = _client.GetAsync("api/DataBase/GetPartTypes").Result;
                if (response.IsSuccessStatusCode)
                {
                    // ReadAsAsync picks a formatter from the response's content type; the read
                    // runs on a thread-pool thread and the caller blocks on its result.
                    var result = Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<List<PartType>>>()).Result;

                    // A body whose Success is false is handled like an HTTP failure and falls
                    // through to the null return.
                    if (result.Success)
                    {
                        return result;
                    }

                }

            }
            catch (Exception ex)
            {

            }
            // Reached on a non-success status, a false Success flag, or any exception.
            return null;
        }

        public static ServiceResponse<int> SetGsmType(Gsmtype gsmType)
        {
            try
            {
                Task<HttpResponseMessage> response = _client.PostAsJsonAsync("api/DataBase/SetGsmType", gsmType);
                // Throws HttpRequestException for a non-2xx status, which sends control to the
                // catch block.
                response.Result.EnsureSuccessStatusCode();

                HttpResponseMessage res = response.Result;
                if (res.IsSuccessStatusCode)
                {
                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }
        #endregion

        #region Private Function

        /// <summary>
        /// Only the GET is awaited; the body read below still blocks, and the returned task
        /// completes with null on any failure.
        /// </summary>
        public static async Task<ServiceResponse<List<TestDevice>>> GetTestDevices()
        {

            HttpResponseMessage response = null;
            try
            {
                response = await _client.GetAsync("api/DataBase/GetTestDevices");
                if (response.IsSuccessStatusCode)
                {
                    var result = Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<List<TestDevice>>>()).Result;
                    if (result.Success)
                    {
                        return result;
                    }

                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        public static async Task<ServiceResponse<List<DTO.Read.Test>>> GetTests()
        {

            HttpResponseMessage response = null;
            try
            {
                // The id comes from MachineInfo.WorkStation at call time; if WorkStation is null,
                // the NullReferenceException is caught and the task yields null.
                response = await _client.GetAsync(string.Format("api/DataBase/GetTests?workStationId={0}", MachineInfo.WorkStation.WorkStationId));
                if (response.IsSuccessStatusCode)
                {
                    var result = Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<List<DTO.Read.Test>>>()).Result;
                    if (result.Success)
                    {
                        return result;
                    }

                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        #endregion

        #region Update Software Version

        public static ServiceResponse<Client> GetLatestVersionData(ClientType clientType)
        {

            HttpResponseMessage response = null;
            try
            {
                // string.Format inserts clientType.ToString() into the query string.
                Task<HttpResponseMessage> task = _client.GetAsync(string.Format("api/DataBase/GetLatestClientVersion?clientType={0}", clientType));
                response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<ServiceResponse<Client>> task1 = response.Content.ReadAsAsync<ServiceResponse<Client>>();
                    // .Result waits for deserialization; each access after the first returns the
                    // already completed result.
                    if (task1.Result.Success)
                        return task1.Result;
                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        public static ServiceResponse<int> SetNewClientVersion(UpdateClientVersion clientVersion)
        {

            try
            {

                // The JsonMediaTypeFormatter serializes clientVersion as the JSON body of the PUT.
                HttpResponseMessage response = _client.PutAsync("api/DataBase/SetNewClientVersion", clientVersion, new JsonMediaTypeFormatter()).Result;

                // The status code is not checked, so the body of an error response is deserialized
                // and returned as it is.
                ServiceResponse<int> result = Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<int>>()).Result;
                return result;

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        #endregion

        #region ATE Process


        /// <summary>
        /// Unlike the other readers, this never returns null: each failure path produces a response
        /// with Success=false, default Data and an empty Message.
        /// </summary>
        public static ServiceResponse<PartInfo> GetPartInfo( string partSerialNumber)
        {

            HttpResponseMessage response = null;
            try
            {
                // The serial number is concatenated into the query string without changes.
                Task<HttpResponseMessage> task = _client.GetAsync("api/DataBase/GetPartInfo?partSerialNumber=" + partSerialNumber);
                response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<ServiceResponse<PartInfo>> task1 = response.Content.ReadAsAsync<ServiceResponse<PartInfo>>();
                    // A server-side failure is replaced by a new Success=false response, so any
                    // Message the server sent is dropped.
                    if (task1.Result.Success)
                        return task1.Result;
                    else
                        return new ServiceResponse<PartInfo>() { Success = false };
                }
                else
                {
                    return new ServiceResponse<PartInfo>() { Success = false };
                }

            }
            catch (Exception ex)
            {
                return new ServiceResponse<PartInfo>() { Success = false };
            }
        }

        public static ServiceResponse<int> InsertPart(NewPart part)
        {

            try
            {

                // Posts the part as JSON and returns whatever ServiceResponse<int> the body holds,
                // with no status check.
                HttpResponseMessage response = _client.PostAsync("api/DataBase/InsertPart", part, new JsonMediaTypeFormatter()).Result;

                return Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<int>>()).Result;

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        public static ServiceResponse<int> UpdatePart(UpdatePartInfo partInfo)
        {
            try
            {
                // Sent as a PUT to "UpdatePartInfo"; the body is returned regardless of the status
                // code.
                HttpResponseMessage response = _client.PutAsync("api/DataBase/UpdatePartInfo", partInfo, new JsonMediaTypeFormatter()).Result;

                return Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<int>>()).Result;

            }
            catch (Exception ex)
            {

            }
            return null;
        }

      

        public static ServiceResponse<int> EnterTestResults(NewTestResult testResult)
        {
            try
            {
                // Test results are posted as JSON; a failed request still returns the deserialized
                // body, and null comes only from an exception.
                HttpResponseMessage response = _client.PostAsync("api/DataBase/EnterTestResults",testResult, new JsonMediaTypeFormatter()).Result;

                return Task.Run(() => response.Content.ReadAsAsync<ServiceResponse<int>>()).Result;

            }
            catch (Exception ex)
            {

            }
            return null;
        }
        #endregion

        public static ServiceResponse<List<WorkStation>> GetAvailableWorkstations(WorkStationType workStationType, WorkStationGroups workStationGroup)
        {
            HttpResponseMessage response = null;
            try
            {
                // Both values are formatted with ToString, for example giving
                // "workStationType=X&workStationGroup=Y" for members named X and Y.
                Task<HttpResponseMessage> task = _client.GetAsync(string.Format("api/DataBase/GetAvailableWorkstations?workStationType={0}&workStationGroup={1}", workStationType, workStationGroup));
                response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<ServiceResponse<List<WorkStation>>> task1 = response.Content.ReadAsAsync<ServiceResponse<List<WorkStation>>>();
                    if (task1.Result.Success)
                        return task1.Result;
                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        public static ServiceResponse<int> AttachWorkStation(int workStationId, string machineName)
        {
            HttpResponseMessage response = null;
            try
            {
                // PUT with no content; both values travel in the query string, and machineName is
                // sent as the pcName parameter.
                Task<HttpResponseMessage> task = _client.PutAsync(string.Format("api/DataBase/AttachWorkstation?workStationId={0}&pcName={1}",
                    workStationId, machineName),null);
                response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<ServiceResponse<int>> task1 = response.Content.ReadAsAsync<ServiceResponse<int>>();
                    if (task1.Result.Success)
                        return task1.Result;
                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Same flow as GetLatestVersionData, but the payload is deserialized as an IList.
        /// </summary>
        public static ServiceResponse<IList<ProductSWVersion>> GetLatestProductsVersions(ClientType clientType)
        {
            HttpResponseMessage response = null;
            try
            {
                Task<HttpResponseMessage> task = _client.GetAsync(string.Format("api/DataBase/GetLatestProductsVersions?clientType={0}", clientType));
                response = task.Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<ServiceResponse<IList<ProductSWVersion>>> task1 = response.Content.ReadAsAsync<ServiceResponse<IList<ProductSWVersion>>>();
                    if (task1.Result.Success)
                        return task1.Result;
                }

            }
            catch (Exception ex)
            {

            }
            return null;
        }
}
}
