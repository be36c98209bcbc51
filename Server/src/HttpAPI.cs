/*
 * Wraps the server's outgoing HTTP calls. Get_command performs a GET and packs either the response
 * body or the caught exception into a MethodResult. Get_command_ross first signs the query through
 * CRC_calculation, which appends an MD5 code of the URL plus a shared key, and then hands the
 * signed URL to Get_command. Get_all_files fetches a credentialed listing page and matches anchor
 * tags in it. File_download runs a credentialed WebClient download and polls until its completion
 * event fires.
 */
using Infra.GlobalVariables;
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    public static class HttpAPI
    {
        /// <summary>
        /// Shared key mixed into the MD5 signature; it is the default key for CRC_calculation.
        /// </summary>
        private const string CRC_AGREED_KEY = "<CRC_AGREED_KEY>";

        public static Infra.General_Classes.MethodResult Get_command(string request_uri_string, int? timeout = null)
        {

            Infra.General_Classes.MethodResult method_res = new Infra.General_Classes.MethodResult();

            // WebRequest.Create sits outside the try, so a malformed URI throws to the caller
            // instead of returning a failed MethodResult.
            WebRequest wr = WebRequest.Create(request_uri_string);
            wr.Method = "GET";
            if (timeout.HasValue)
                wr.Timeout = timeout.Value;

            try
            {
                StreamReader readText;
                using (WebResponse response = wr.GetResponse())
                {
                    readText = new StreamReader(response.GetResponseStream());

                    method_res.Success = true;
                    method_res.ResultString = readText.ReadToEnd().ToString();
                }
                return method_res;
            }
            catch (Exception sendGetCommandExceprion)
            {
                // The failure is logged with the URL's hash code so that repeated failures of one
                // request can be grouped. The caller gets Success false and the exception.
                Logger.Log.FatalFormat("Web request : {0}  - with hash {1} Failed - {2}", request_uri_string, request_uri_string.GetHashCode(), sendGetCommandExceprion.Message);
                method_res.Success = false;
                method_res.Exception = sendGetCommandExceprion;
                return method_res;
            }
        }
        public static Infra.General_Classes.MethodResult Get_command_ross(string get_referer, string get_data, int? timeout = null)
        {

            // The signature covers the full URL, referer included, so the receiving side must hash
            // the same string that precedes the Code parameter.
            string requestUriString = get_referer + "?" + get_data;
            CRC_calculation(ref requestUriString, CRC_AGREED_KEY);
            return Get_command(requestUriString, timeout);

        }

        /// <summary>
        /// Rewrites str in place by appending "&amp;Code=" and the lowercase hex MD5 of str
        /// followed by crc_code, ASCII-encoded. MD5 yields 16 bytes, so the suffix is always 32 hex
        /// characters; for example, "a?x=1" becomes "a?x=1&amp;Code=" followed by 32 hex digits.
        /// Non-ASCII characters are encoded as '?' before hashing.
        /// </summary>
        public static void CRC_calculation(ref string str, string crc_code = CRC_AGREED_KEY)
        {

            var md5 = new MD5CryptoServiceProvider();
            Byte[] originalBytes = Encoding.ASCII.GetBytes(str + crc_code);

            string CRC_code_hex = "&Code=";
            originalBytes = md5.ComputeHash(originalBytes);
            foreach (var item in originalBytes)
            {
                CRC_code_hex += item.ToString("x2");
            }
            str = str + CRC_code_hex;
        }

        public static Dictionary<string, DateTime> Get_all_files(string url, string user_name, string pass)
        {
            Dictionary<string, DateTime> all_roots_and_files = new Dictionary<string, DateTime>();

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = new NetworkCredential(user_name, pass);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    string fileLine = stream.ReadToEnd();

                    // Matches each anchor element in the listing page, capturing from after the
                    // opening quote up to a closing tag.
                    string pattern = "<A HREF=\"(?<name>.*)</A>";
                    Regex unit = new Regex(pattern);
                    MatchCollection matches = unit.Matches(fileLine);

                    if (matches.Count > 0)
                    {
                        foreach (Match m in matches)
                        {
                            if (m.Success)
                            {
                                string[] roott_and_file = m.Groups[0].ToString().Split('"');
                            }
                        }

                    }
                }
            }


            return all_roots_and_files;

        }


        public static async Task File_download(string uri, string local_path,  string user_name, string password, CancellationToken token, Action<object, AsyncCompletedEventArgs> completedEvent = null, Action<object, DownloadProgressChangedEventArgs> progressEvent = null)
        {
            bool complete = false;
            AsyncCompletedEventArgs completedArgs = null;
            WebClient webClient = new WebClient();
            webClient.Credentials = new NetworkCredential(user_name, password);
            // Records the outcome and releases the polling loop below. It is added first, so it
            // runs before the caller's completion handler.
            webClient.DownloadFileCompleted += (s, args) => { completedArgs = args; complete = true; };
            if (completedEvent != null)
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(completedEvent);
            }
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
            if (progressEvent != null)
            {
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(progressEvent);
            }

            webClient.DownloadFileAsync(new Uri(uri), local_path);

            // Polls every 100 ms. A requested cancellation calls CancelAsync, which still raises
            // DownloadFileCompleted with Cancelled set, and that ends the loop.
            while (!complete)
            {
                if (token.IsCancellationRequested)
                    webClient.CancelAsync();

                Thread.Sleep(100);
            }

            // The error is rethrown only when the caller supplied no completion handler and the
            // download was not cancelled. When a handler is supplied, the caller must inspect the
            // error itself.
            if (completedEvent == null && completedArgs != null && completedArgs.Error != null && !completedArgs.Cancelled)
                throw completedArgs.Error;
        }

        private static void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
           
        }
    }
}
