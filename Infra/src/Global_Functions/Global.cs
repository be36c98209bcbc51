/*
 * Static helpers for enum metadata and for calls to the devicewise JSON API. The enum helpers use
 * reflection to read a DescriptionAttribute or ColorAttribute from the field of the named enum
 * member, and GetEnumFromDescription does that lookup in reverse. Each API method POSTs one JSON
 * command and reads the reply: JalvemexOneEdgeAuthenticate returns a token, and
 * JalvemexOneEdgeRobotSIMPair sends a session ID both as a header and in the command body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Attributes = Infra.Attributes;

namespace Infra.Global_Functions
{
    public class Global
    {
        /// <summary>
        /// Get random number by defined range
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int GetRandomNumber(int min, int max)
        {
            Random random = new Random(Environment.TickCount);
            // Random.Next treats max as exclusive, so GetRandomNumber(1, 6) returns 1 to 5. Equal
            // bounds return min, and min greater than max throws ArgumentOutOfRangeException.
            int val = random.Next(min, max);
            return val;
        }

        /// <summary>
        /// Returns the discription value defined by the Description Attribute
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        public static string GetDescription(System.Enum en)
        {
            Type type = en.GetType();
            // The lookup goes through the member named by ToString, so a value with no single
            // named member finds nothing, for example an undefined 5 that prints as "5" or a flags
            // mix that prints as "A, B".
            MemberInfo[] memInfo = type.GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            else
            {
                // That no-member case gives an empty string, while a named member without a
                // DescriptionAttribute falls through to its own name.
                return "";
            }
            return en.ToString();
        }

        public static string GetColor(System.Enum en)
        {
            Type type = en.GetType();
            MemberInfo[] memInfo = type.GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(Attributes.ColorAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    return ((Attributes.ColorAttribute)attrs[0]).Color;
                }
            }
            // Null when there is no ColorAttribute or no single named member.
            return null;
        }

        /// <summary>
        /// Assuming an Enum has Description attached to values, return the Enum with such description
        /// if not found, throw exception...
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="description"></param>
        /// <returns></returns>
        public static T GetEnumFromDescription<T>(string description)
        {
            // A field that has a DescriptionAttribute matches only by that text, never by its
            // name; a field without one matches by name. The first match found is returned.
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (Attribute.GetCustomAttribute(field,
                typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            // Reached for any text that matched no field, including a null description.
            throw new ArgumentException("Not found.", nameof(description));
        }

        /// <summary>
        /// Authenticate user against the devicewise api
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public static string JalvemexOneEdgeAuthenticate(string userName)
        {
            try
            {
                HttpWebRequest httpWebReq = (HttpWebRequest)WebRequest.Create("https://api-de.devicewise.com/api");
                httpWebReq.ContentType = "application/json";
                httpWebReq.Method = "POST";

                HttpWebResponse httpWebResponse;

                using (StreamWriter streamWriter = new StreamWriter(httpWebReq.GetRequestStream()))
                {
                    // JsonConvert.ToString adds quotes and escapes the user name, so quotes or
                    // backslashes in it cannot break the JSON body.
                    string sJsonObject =
                        @"{""auth"":{""command"":""api.authenticate"",""params"":{""username"":" + JsonConvert.ToString(userName) + @",""password"":""<PASSWORD>""}}}";
                    streamWriter.Write(sJsonObject);
                }

                httpWebResponse = (HttpWebResponse)httpWebReq.GetResponse();

                // Read content sent by Onedgetelit
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    string result = streamReader.ReadToEnd();
                    JObject jObject = JObject.Parse(result);

                    // Re-serializing the parsed reply gives Json.NET's indented form, so a false
                    // flag always reads "success": false whatever spacing the server used.
                    // Otherwise the token is read by position inside "auth" rather than by name.
                    if (jObject.ToString().Contains(@"""success"": false"))
                    {
                        return "";
                    }
                    else
                    {
                        // Return token
                        return (string)(jObject["auth"].ElementAt(1).ElementAt(0).ElementAt(1));
                    }
                }
            }
            catch
            {
                // Network errors, HTTP error statuses, unparsable replies and replies without
                // "auth" all end here, so null means an exception and "" means a rejected login.
                return null;
            }
        }

        /// <summary>
        /// Add robot serial devicewise to IMEI mapping tag
        /// </summary>
        /// <param name="SessionID"></param>
        /// <param name="imei"></param>
        /// <param name="robotSerial"></param>
        /// <returns></returns>
        public static string JalvemexOneEdgeRobotSIMPair(string SessionID, string imei, string robotSerial)
        {
            // Returns "" when the response reports success. Otherwise it returns
            // the raw response text or the exception message.
            string result = "";
            try
            {
                HttpWebRequest httpWebReq = (HttpWebRequest)WebRequest.Create("https://api-de.devicewise.com/api");
                httpWebReq.ContentType = "application/json";
                httpWebReq.Method = "POST";

                // Add session id to header
                httpWebReq.Headers.Add("sessionId", SessionID);

                HttpWebResponse httpWebResponse;
                // Publishes the robot serial as attribute "sn" on the thing whose key is the IMEI,
                // with every value escaped as in the authenticate call.
                string sJsonObject =
                    @"{""1"":{""command"":""attribute.publish"",""params"":{""sessionId"":" + JsonConvert.ToString(SessionID) + @",""thingKey"":" + JsonConvert.ToString(imei) + @",""key"":""sn"",""value"":" + JsonConvert.ToString(robotSerial) + @"}}}";
                using (StreamWriter streamWriter = new StreamWriter(httpWebReq.GetRequestStream()))
                {
                    streamWriter.Write(sJsonObject);
                }

                httpWebResponse = (HttpWebResponse)httpWebReq.GetResponse();
                httpWebResponse = (HttpWebResponse)httpWebReq.GetResponse();

                // Read content sent by Onedgetelit
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
                // A reply that never mentions "success" is returned as raw text. A reply that
                // mentions it but is not valid JSON makes Parse throw, so the exception message is
                // returned instead.
                if (result.Contains("success") && !JObject.Parse(result).ToString().Contains(@"""success"": false"))
                    return "";
            }
            catch (Exception ex)
            {
                // HTTP error statuses also land here, because GetResponse throws WebException for
                // them.
                result = ex.Message;
            }
            return result;
        }
    }
}
