/*
 * Reaches a remote robot through an HTTP session server instead of a local port. Open asks the
 * server to create a session for the stored serial number and station. Write sends bytes as a hex
 * string in a query. A timer polls the server for pending hex text, decodes it into
 * Incomming_buffer and signals Incoming_byte_auto_reset_event for each byte. Session details live
 * in static fields shared by every instance, and Update_port_parameters sets them before Open;
 * Close drops the session and saves its details to application settings. RemoteClient holds each
 * parsed XML reply.
 */
using Infra.General_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Server
{
    public class HttpClientDevice : CommunicationType
    {
        private static readonly object lockObj = new object();
        private static volatile HttpClientDevice instance;

        /// <summary>
        /// The first call creates the object under lockObj, and later calls return it and ignore
        /// their argument, so the first reset event given is the one kept. The volatile field lets
        /// the unlocked check see a fully assigned reference.
        /// </summary>
        public static HttpClientDevice Instance(AutoResetEvent incoming_byte_auto_reset_event)
        {
            if (instance == null)
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new HttpClientDevice(incoming_byte_auto_reset_event);
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Reply status codes. Open accepts only 2 as an open session and keeps retrying on 1.
        /// Write, Close and polling take 1 as success.
        /// </summary>
        public const int REMOTE_CLIENT_STATUS_SESSION_NOT_FOUND = -1;
        public const int REMOTE_CLIENT_STATUS_SESSION_FAILED = 0;
        public const int REMOTE_CLIENT_STATUS_SESSION_PASSED = 1;
        public const int REMOTE_CLIENT_STATUS_SESSION_OPEN = 2;

        /// <summary>
        /// Fires Incoming_Handler on a thread-pool thread each interval while enabled; Open enables
        /// it and Close disables it.
        /// </summary>
        private System.Timers.Timer Remote_client_pull_data_timer;
        private static int remote_client_pull_data_timer_interval;
        /// <summary>
        /// Count of unread bytes, capped at the buffer size.
        /// </summary>
        private int Received_bytes_count;
        private readonly object pull_data_locker = new object();

        /// <summary>
        /// Members are cast to int for Http_server_type and the Update_server switch, so Production
        /// is 2.
        /// </summary>
        private enum HttpServerType
        {
            Test,
            Development,
            Production,
            Development_israel
        };

        /// <summary>
        /// Update_server picks from these base addresses. The GSM set is used when
        /// Is_app_zalvefen_connection is false and the APP set when it is true.
        /// </summary>
        private const string REMOTE_ACCESS_SERVER_DEVELOPMENT_GSM = "http://stage.rcm.remote-toolkit.example/RemoteToolkit/";
        private const string REMOTE_ACCESS_SERVER_TEST_GSM = "http://stage.rcm.remote-toolkit.example/RemoteToolkit/";
        private const string REMOTE_ACCESS_SERVER_PRODUCTION_GSM = "http://rcm.remote-toolkit.example/RemoteToolkit/";

        private const string REMOTE_ACCESS_SERVER_DEVELOPMENT_APP = "http://appdev.remote-toolkit.example/RemoteRobotConnection.asmx/";
        private const string REMOTE_ACCESS_SERVER_TEST_APP = "http://apptest.remote-toolkit.example/RemoteRobotConnection.asmx/";
        private const string REMOTE_ACCESS_SERVER_PRODUCTION_APP = "http://appprod.remote-toolkit.example/RemoteRobotConnection.asmx/";

        private const string REMOTE_ACCESS_SERVER_DEVELOPMENT_ISRAEL_APP = "http://192.168.1.32/RemoteRobotConnection.asmx/";
        
        /// <summary>
        /// Hides the base constant. Try_open and Write use 5, as does Open when called through this
        /// type without an argument.
        /// </summary>
        private const int MAX_CONNECTION_RETRY = 5;
        /// <summary>
        /// Milliseconds to wait between HTTP attempts, both in Open and Close after a failed
        /// request and before each Write attempt.
        /// </summary>
        private const int HTTP_REQUEST_RETRY_WAIT_TIME = 200;

        private const int ROBOT_GET_CONFIGURATION_WAIT_TIME = 500;

        private const int REMOTE_CLIENT_PULL_DATAT_TIMER_INTERVAL = 200;

        public RemoteClient Remote_client;

        /// <summary>
        /// These are static, so every HttpClientDevice shares one serial number, station, session
        /// and server.
        /// </summary>
        private static string Robot_serial_number;
        private static int Session_id;
        private static string Station_name;
        private static bool is_open;
        private static string Remote_server;

        private static int Http_request_retry_wait_time;
        private static bool Is_app_zalvefen_connection;
        private static int Http_server_type;

        /// <summary>
        /// The constructor is public, and each new object resets the shared static session fields.
        /// The REMOTE_ACCESS_SERVER setting chooses the server, falling back to the production APP
        /// address. The timer is built disabled and only polls once Open succeeds.
        /// </summary>
        public HttpClientDevice(AutoResetEvent incoming_byte_auto_reset_event)
        {
            is_open = false;
            Remote_client = new RemoteClient();
            Robot_serial_number = string.Empty;
            Station_name = string.Empty;
            Session_id = 0;
            Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];

            Remote_server = Infra.Helpers.ConfigurationHelper.AppSettings.TryGetValue("REMOTE_ACCESS_SERVER", out var server) ? server : REMOTE_ACCESS_SERVER_PRODUCTION_APP;

            Http_request_retry_wait_time = HTTP_REQUEST_RETRY_WAIT_TIME;
            Is_app_zalvefen_connection = false;
            Http_server_type = (int)HttpServerType.Production;

            Robot_get_configuration_wait_time = ROBOT_GET_CONFIGURATION_WAIT_TIME;
            remote_client_pull_data_timer_interval = REMOTE_CLIENT_PULL_DATAT_TIMER_INTERVAL;

            Remote_client_pull_data_timer = new System.Timers.Timer(remote_client_pull_data_timer_interval);
            Remote_client_pull_data_timer.Enabled = false;
            Remote_client_pull_data_timer.Elapsed += Incoming_Handler;

            Incoming_byte_auto_reset_event = incoming_byte_auto_reset_event;
        }

        public override bool Is_open()
        {
            return is_open;
        }

        /// <summary>
        /// Stops polling and empties the buffer before dropping the session. It then makes up to 5
        /// drop requests. A failed request waits before the next one, while a reply with a status
        /// other than 1 retries at once. A status of 1 clears Session_id and marks the link closed.
        /// The return value is is_open, so false means closed.
        /// </summary>
        public override bool Close()
        {
            var method_result = new MethodResult();
            RemoteClient remote_client = new RemoteClient();
            int i = 0;
            string response = string.Empty;

            Remote_client_pull_data_timer.Enabled = false;
            Discard_in_buffer();

            while (i++ < 5)
            {
                method_result = Http_get(string.Format("DropRemoteSession?sessionid={0}", Session_id));

                if (method_result.Success)
                {
                    response = method_result.ResultString;
                    remote_client.Client_data_load(response);

                    if (remote_client.status == REMOTE_CLIENT_STATUS_SESSION_PASSED)
                    {
                        Session_id = 0;
                        is_open = false;
                        break;
                    }
                }
                else
                {
                    Thread.Sleep(Http_request_retry_wait_time);
                }
            }

            // The settings are saved whether or not the drop succeeded; after a successful drop
            // the saved session id is 0.
            Properties.Settings.Default.Remote_access_session_id = Session_id;
            Properties.Settings.Default.Remote_access_staion_name = Station_name;
            Properties.Settings.Default.Remote_access_robot_serial_number = Robot_serial_number;
            Properties.Settings.Default.Save();

            return is_open;
        }
        
        /// <summary>
        /// The query is passed by ref to HttpAPI.CRC_calculation, which can rewrite it. The result
        /// is appended to Remote_server and fetched with HttpAPI.Get_command.
        /// </summary>
        private MethodResult Http_get(string get_parameter)
        {
            HttpAPI.CRC_calculation(ref get_parameter, "&CRC_SECRET_PLACEHOLDER");

            MethodResult method_result = HttpAPI.Get_command(Remote_server + get_parameter);

            return method_result;
        }

        /// <summary>
        /// Loops until the link is open or the attempts run out. For example, with 5 attempts and
        /// every reply at status 1, it sends five requests with no pause and keeps the returned id
        /// in Session_id. It then returns false, and with send_user_message it shows the
        /// "established" message. A status of 2 on the second reply sets is_open, starts polling
        /// and stops the loop.
        /// </summary>
        public override bool Open(int max_connection_retry = MAX_CONNECTION_RETRY, bool send_user_message = false)
        {
            RemoteClient remote_client = new RemoteClient();
            int i = 0;
            string response = string.Empty;

            while (i++ < max_connection_retry && !Is_open())
            {
                // Sends the current Session_id. Update_port_parameters sets this from its caller
                // when the serial number and station are unchanged, and sets 0 otherwise.
                MethodResult method_result = Http_get(string.Format("CreateRemoteSession?sn={0}&sender=toolkit&sessionid={1}&stationname={2}", Robot_serial_number, Session_id, Station_name));

                if (method_result.Success)
                {
                    response = method_result.ResultString;
                    remote_client.Client_data_load(response);

                    // Statuses -1 and 0, and a reply that fails to parse and leaves status at 0,
                    // retry at once without sleeping.
                    if (remote_client == null || remote_client.status < REMOTE_CLIENT_STATUS_SESSION_PASSED)
                    {
                        continue;
                    }

                    Session_id = remote_client.id;

                    if (remote_client.status == REMOTE_CLIENT_STATUS_SESSION_OPEN)
                    {
                        is_open = true;
                        Remote_client_pull_data_timer.Enabled = true;

                        break;
                    }
                }
                else
                {
                    // After a failed request the next attempt asks with session id 0.
                    Session_id = 0;

                    Thread.Sleep(Http_request_retry_wait_time);
                }
            }

            // The message is chosen from the last parsed reply.
            if (!Is_open() && send_user_message)
            {
                if (remote_client.status == REMOTE_CLIENT_STATUS_SESSION_PASSED)
                    Manager.Show_user_message("Remote Zalvefen", "Communication with the server was established successfully, make sure the Synodor App is connected to the server and press \"Connect\" again.");
                else
                    Manager.Show_user_message("Remote Zalvefen", string.Format("Session with robot s/n {0} couldn’t be opened.", Robot_serial_number));
            }

            return is_open;
        }

        /// <summary>
        /// Returns false both when the link was already open and when opening fails, so true means
        /// this call opened it.
        /// </summary>
        public override bool Try_open()
        {
            if (!Is_open())
                return this.Open(MAX_CONNECTION_RETRY, false);

            return false;
        }

        /// <summary>
        /// Returns false without a request when the link is closed, and false when any exception is
        /// thrown. Otherwise it makes up to 5 push attempts and returns true on the first reply
        /// with status 1.
        /// </summary>
        public override bool Write(byte[] packet_to_send, int offset, int count)
        {
            try
            {
                if (Is_open())
                {
                    RemoteClient remote_client = new RemoteClient();

                    int i = 0;
                    StringBuilder sb_packet = new StringBuilder();
                    string response = string.Empty;

                    for (int j = 0; j < count; j++)
                    {
                        // "X02" gives two uppercase hex digits per byte, so bytes {0x0A, 0xFF}
                        // become "0AFF".
                        sb_packet.Append(packet_to_send[j + offset].ToString("X02"));
                    }

                    while (i++ < MAX_CONNECTION_RETRY)
                    {
                        DateTime tic = DateTime.Now;
                        // Each attempt, including the first, waits at least
                        // Http_request_retry_wait_time in 100 ms sleeps, so even a first-try
                        // success costs about 200 ms.
                        while (DateTime.Now.Subtract(tic).TotalMilliseconds < Http_request_retry_wait_time)
                        {
                            Thread.Sleep(100);
                        }

                        MethodResult method_result = Http_get(string.Format("RemoteClientPushData?sessionid={0}&message={1}",
                            Session_id, sb_packet.ToString()));

                        if (method_result.Success)
                        {
                            response = method_result.ResultString;
                            remote_client.Client_data_load(response);

                            if (remote_client.status == REMOTE_CLIENT_STATUS_SESSION_PASSED)
                                return true;

                        }
                    }
                }

                return false;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Each tick pulls the pending message and decodes it two hex digits at a time into the
        /// ring buffer. For example, "0AFF" stores 0x0A and 0xFF, advances the index by 2 and sets
        /// the event twice. With an odd length the last digit is ignored. Exceptions are swallowed,
        /// and bytes decoded before a bad pair stay in the buffer.
        /// </summary>
        private void Incoming_Handler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A tick that finds the last poll still running is skipped, so two polls never write
            // the buffer at once.
            if (!is_open || !Monitor.TryEnter(pull_data_locker))
                return;

            // The try is entered only after TryEnter succeeded, so the Monitor.Exit in finally
            // always matches an acquired lock.
            try
            {
                string response = string.Empty;
                string message = string.Empty;

                RemoteClient remote_client = new RemoteClient();

                // The pull request sends an empty message parameter.
                MethodResult method_result = Http_get(string.Format("RemoteClientPullData?sessionid={0}&message={1}", Session_id, ""));

                if (method_result.Success)
                {
                    response = method_result.ResultString;
                    remote_client.Client_data_load(response);

                    message = remote_client.message;
                    if (message != string.Empty && remote_client.status == REMOTE_CLIENT_STATUS_SESSION_PASSED)
                    {
                        for (int i = 0; i < message.Length - 1; i += 2)
                        {
                            Incomming_buffer[Receive_buffer_cyclic_index] = byte.Parse(message.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                            // The index wraps from 1023 back to 0, so the oldest bytes are
                            // overwritten once 1024 are held.
                            Receive_buffer_cyclic_index = (Receive_buffer_cyclic_index + 1) % COM_INCOMING_BUFFER_BYTES_NUMBER_MAX;
                            // The count stops at 1024 even while writes continue to wrap.
                            Received_bytes_count = Math.Min(Received_bytes_count + 1, COM_INCOMING_BUFFER_BYTES_NUMBER_MAX);
                            Incoming_byte_auto_reset_event.Set();
                        }
                    }
                }
            }
            catch
            { }
            finally
            { Monitor.Exit(pull_data_locker); }
        }

        /// <summary>
        /// A changed serial number or station closes any open session and stores the new values,
        /// with spaces encoded as %20. It also resets the session id and reselects the server from
        /// Http_server_type unless REMOTE_ACCESS_SERVER is configured. Unchanged values only adopt
        /// the given session_id. Any exception gives false.
        /// </summary>
        public override bool Update_port_parameters(string serial_number, string station_name, int session_id, bool is_app_robotool_mode)
        {
            try
            {
                if (Robot_serial_number != serial_number || Station_name != station_name)
                {
                    if (Is_open())
                        this.Close();

                    Robot_serial_number = serial_number;
                    Station_name = station_name.Replace(" ", "%20");
                    Session_id = 0;

                    Is_app_zalvefen_connection = is_app_robotool_mode;
                    // A server set in REMOTE_ACCESS_SERVER is kept.
                    if (!Infra.Helpers.ConfigurationHelper.AppSettings.ContainsKey("REMOTE_ACCESS_SERVER"))
                        Update_server(Http_server_type);
                }
                else
                    Session_id = session_id;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An id that matches no case leaves Remote_server unchanged. Development_israel picks its
        /// address without looking at the APP flag.
        /// </summary>
        public void Update_server(int Remote_robotool_server_id)
        {
            try
            {

                switch (Remote_robotool_server_id)
                {
                    case (int)HttpServerType.Test:
                        if (Is_app_zalvefen_connection)
                            Remote_server = REMOTE_ACCESS_SERVER_TEST_APP;
                        else
                            Remote_server = REMOTE_ACCESS_SERVER_TEST_GSM;
                        break;

                    case (int)HttpServerType.Development:
                        if (Is_app_zalvefen_connection)
                            Remote_server = REMOTE_ACCESS_SERVER_DEVELOPMENT_APP;
                        else
                            Remote_server = REMOTE_ACCESS_SERVER_DEVELOPMENT_GSM;
                        break;

                    case (int)HttpServerType.Production:
                        if (Is_app_zalvefen_connection)
                            Remote_server = REMOTE_ACCESS_SERVER_PRODUCTION_APP;
                        else
                            Remote_server = REMOTE_ACCESS_SERVER_PRODUCTION_GSM;
                        break;

                    case (int)HttpServerType.Development_israel:
                        Remote_server = REMOTE_ACCESS_SERVER_DEVELOPMENT_ISRAEL_APP;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The link is named by the robot's serial number.
        /// </summary>
        public override string Get_port_name()
        {
            return Robot_serial_number;
        }

        public override void Disconnect()
        {
            if (Is_open())
                Close();
        }

        /// <summary>
        /// The robot is reached through its session, so connecting opens the session when it is closed.
        /// </summary>
        public override bool Connect(string robot_name)
        {
            Try_open();
            return Is_open();
        }

        /// <summary>
        /// A closed link reports empty even when bytes are counted.
        /// </summary>
        public override bool Is_buffer_empty()
        {
            if (Is_open() && Received_bytes_count > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Returns a single empty name, since this link has no ports.
        /// </summary>
        public override List<string> Get_ports_name()
        {
            return new List<string> { "" };
        }

        /// <summary>
        /// Always returns a new 1024-byte array. When data is pending, it copies the buffer
        /// positions 0..1023 as stored and then discards them; otherwise the array is all zeros.
        /// </summary>
        public override byte[] Read_all()
        {
            byte[] return_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];

            if (!Is_buffer_empty())
            {
                Incomming_buffer.CopyTo(return_buffer, 0);
                Discard_in_buffer();
            }

            return return_buffer;

        }

        /// <summary>
        /// Takes the byte at position 0, shifts the rest left by one and lowers the count. When
        /// empty it returns 0, so a 0 result alone does not show whether data was read.
        /// </summary>
        public override byte Read_byte()
        {
            byte return_value = 0;
            if (!Is_buffer_empty())
            {
                return_value = Incomming_buffer[0];
                Array.Copy(Incomming_buffer, 1, Incomming_buffer, 0, Incomming_buffer.Length - 1);
                Received_bytes_count--;
            }

            return return_value;
        }

        /// <summary>
        /// Zeroes the whole buffer and the count, but only when data is pending on an open link.
        /// </summary>
        public override void Discard_in_buffer()
        {
            if (!Is_buffer_empty())
            {
                Array.Clear(Incomming_buffer, 0, Incomming_buffer.Length);
                Received_bytes_count = 0;
            }
        }

        public override int Bytes_to_read()
        {
            return Received_bytes_count;
        }

        public int Get_status()
        {
            return Remote_client.status;
        }

        public int Get_Session_id()
        {
            return Session_id;
        }

        public string Get_Station_name()
        {
            return Station_name;
        }

        public string Get_Type()
        {
            return typeof(HttpClientDevice).ToString();
        }

        /// <summary>
        /// Passing -1 for an argument leaves that setting unchanged. A new server type only takes
        /// effect when Update_port_parameters next sees a changed serial number or station.
        /// </summary>
        public void Set_client_setting(int http_server_type = -1, int robot_get_configuration_wait_time = -1, int pull_data_interval = -1)
        {
            if (http_server_type != -1)
                Http_server_type = http_server_type;

            if (robot_get_configuration_wait_time != -1)
                Robot_get_configuration_wait_time = robot_get_configuration_wait_time;

            if (pull_data_interval != -1)
                Set_incoming_timer_interval(pull_data_interval);
        }

        /// <summary>
        /// Enables the timer even when no session is open; those ticks return at once because
        /// Incoming_Handler checks is_open.
        /// </summary>
        public void Set_incoming_timer_interval(int incoming_data_timer_interval)
        {
            Remote_client_pull_data_timer.Enabled = false;
            Remote_client_pull_data_timer.Interval = incoming_data_timer_interval;
            Remote_client_pull_data_timer.Enabled = true;
        }

        public double Get_incoming_timer_interval()
        {
            return Remote_client_pull_data_timer.Interval;
        }

        public int Get_http_server_type()
        {
            return Http_server_type;
        }

        public override bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend)
        {
            throw new NotSupportedException();
        }

        public override bool Write(string packet_to_send)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Public fields let XmlSerializer fill an instance from a server reply.
    /// </summary>
    public class RemoteClient
    {
        public int status;
        public string script = "";
        public int id = 0;
        public string message = "";
        public string error_message = "";

        public RemoteClient()
        {

        }

        /// <summary>
        /// Parses into a separate object and copies status, id, message and error_message only when
        /// parsing succeeds, so a failed parse keeps this object's previous values. script is never
        /// copied. Callers use a fresh object each time, so after a failed parse status stays 0.
        /// </summary>
        public void Client_data_load(string xml_text)
        {
            RemoteClient remote_client = new RemoteClient();
            remote_client = XmlControl.Xml_read_text(remote_client, xml_text) as RemoteClient;
            if (remote_client != null)
            {
                this.status = remote_client.status;
                this.id = remote_client.id;
                this.message = remote_client.message;
                this.error_message = remote_client.error_message;
            }
        }
    }

    public static class XmlControl
    {
        /// <summary>
        /// Retries the whole delete, create and serialize sequence up to 100 times with no pause,
        /// counting each exception as one attempt. After 100 failures it returns without any
        /// signal.
        /// </summary>
        public static void Xml_write(object obj, string xml_file_location, bool overwrite = true)
        {
            bool Status = false;
            int i = 0;
            while (!Status && (i < 100))
            {
                try
                {
                    if (System.IO.File.Exists(xml_file_location) & overwrite)
                    {
                        System.IO.File.Delete(xml_file_location);
                    }
                    System.IO.StreamWriter StreamSaveConfigutation = new
                        System.IO.StreamWriter(xml_file_location);
                    System.Xml.Serialization.XmlSerializer XmlSerializerSaveConfigutation = new
                        System.Xml.Serialization.XmlSerializer(obj.GetType());
                    XmlSerializerSaveConfigutation.Serialize(StreamSaveConfigutation, obj);
                    StreamSaveConfigutation.Close();
                    Status = true;
                }
                catch
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// obj only supplies the type to deserialize. Empty text, and any parse or type error, give
        /// null. DTD processing is prohibited and no resolver is set, so text with a document type
        /// declaration also gives null.
        /// </summary>
        public static System.Object Xml_read_text(object obj, string text)
        {
            System.Object return_object = null;
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            byte[] bytes = enc.GetBytes(text);
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(bytes);
            System.IO.StreamReader StreamLoadConfigutation = new System.IO.StreamReader(memStream);
            if (!StreamLoadConfigutation.EndOfStream)
            {
                try
                {
                    System.Xml.Serialization.XmlSerializer XmlSerializerLoadConfigutation = new System.Xml.Serialization.XmlSerializer(obj.GetType());

                    System.Xml.XmlReaderSettings reader_settings = new System.Xml.XmlReaderSettings();
                    reader_settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    reader_settings.XmlResolver = null;
                    using (System.Xml.XmlReader xml_reader = System.Xml.XmlReader.Create(StreamLoadConfigutation, reader_settings))
                    {
                        return_object = XmlSerializerLoadConfigutation.Deserialize(xml_reader);
                    }
                }
                catch
                {
                }
            }
            StreamLoadConfigutation.Close();
            return return_object;
        }
    }
}
