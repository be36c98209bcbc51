using Infra;
using log4net;
using Newtonsoft.Json;
using Server.API;
using static Server.DatabaseAccessors;
using Server.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Threading;
using static Server.GlobalVariables;
using Infra.Testing;
using Infra.Testing.TestResult;
using DTO;
using Newtonsoft.Json.Serialization;
using System.Threading.Tasks;
using MtdDownloadOperations;
using CsvHelper.Configuration;
using System.Diagnostics;
using System.Security;
using Infra.Interfaces;
using System.Collections.Concurrent;
using SolnoTo;
using Infra.Extensions;
using Server.Scheduler;

namespace Server
{
    public static partial class Manager
    {
        #region Methods

        #region methods

        /// <summary>
        /// Validates the local folders. To prevent error of move log file and other save operation which
        /// happens later than this initialize.
        /// </summary>
        public static void Validate_local_Folders()
        {
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "Robot Settings\\");
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "Company Settings\\");
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "TroubleShootDocs\\");
            DirectoryHelper.CreateDirectoryIfNotExists(DirectoryHelper.IconsPath);
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "Button Icons\\Beta\\");


            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "User Settings\\");
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "Zalvefen Ble\\");
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "System View\\Presets\\");
            DirectoryHelper.CreateDirectoryIfNotExists(ROBO_APP_LOCAL_FOLDER + "System View\\Recordings\\");
            DirectoryHelper.CreateDirectoryIfNotExists($"C:\\RenbeLio\\RndTools\\Project\\Files\\");
            DirectoryHelper.CreateDirectoryIfNotExists($"C:\\RenbeLio\\RndTools\\Project\\Files\\Temp\\");
        }

        
        /// <summary>
        /// Deletes all files in folder.
        /// </summary>
        /// <param name="directory_path">The folder path to clean from files (and subfolders).</param>
        public static void Delete_all_files(string directory_path)
        {
            DirectoryInfo di = new DirectoryInfo(directory_path);

            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in di.GetDirectories())
            {
                Delete_all_files(subDirectory.FullName);
                // Recursion empties the subfolder first, since DirectoryInfo.Delete without the
                // recursive flag throws on a non-empty folder. The root folder itself is kept, and
                // only its contents go.
                subDirectory.Delete();
            }
        }
         
        /// <summary>
        /// Little hack to really delete a directory which has read-only files inside, by standard C# not completed delete.
        /// </summary>
        /// <param name="path"></param>
        public static void ForceDeleteDirectory(string path)
        {
            // Clearing read-only on the root and on every entry below it comes first, because
            // Delete(true) fails with an access error on read-only files.
            DirectoryInfo directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

            // "*" with AllDirectories returns files and folders at every depth, so nothing below
            // the root keeps its read-only flag.
            foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }
        
        /// <summary>
        /// Extracts the zip file.
        /// The zip file is a diff file, because it takes lot of time to unzip the whole robot os file, diffs 10-30 seconds.
        /// </summary>
        /// <param name="zip_path">The zip path.</param>
        /// <param name="extract_path">The extract path.</param>
        public static void Extract_zip_file(string zip_path, string extract_path)
        {
            try
            {
                // ExtractToDirectory throws if a file it would write already exists in
                // extract_path. It has no overwrite option here, so extract_path should be empty
                // or missing.
                System.IO.Compression.ZipFile.ExtractToDirectory(zip_path, extract_path);
                // The log message puts the two paths together with no separator between them.
                Logger.Log.Info("Unzipped to " + zip_path + extract_path + ".");
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the caller gets no signal that extraction
                // failed.
                Logger.Log.Error(string.Format("Unzipping to {0} error - {1}", zip_path + extract_path, e));
            }
        }

        /// <summary>
        /// Moves the file from one location to another.
        /// </summary>
        /// <param name="source_file_path">The file path to copy from</param>
        /// <param name="destination_file_path">The file path to save to.</param>
        /// <param name="delete_source_file">Deleted the source location file, good for move operation.</param>
        public static void Move_File(string source_file_path, string destination_file_path, bool delete_source_file = false)
        {
            // Overwrite is true, so an existing destination file is replaced. With
            // delete_source_file set, the source is deleted only after the copy succeeds, so a
            // failed copy leaves the source in place.
            File.Copy(source_file_path, destination_file_path, true);

            if (delete_source_file)
                File.Delete(source_file_path);
        }

        public static void Open_debug_file()
        {
        }

        /// <summary>
        /// Sends the feedback mail. to support email configured in DB configuration.ini. there are different accounts support mails
        /// in the DB.
        /// </summary>
        /// <param name="messageData">The messageData includes type of feedback sending, subject, content, 
        /// optional attach log and optional video (video optional only in robotest)</param>
        public static async void Send_Feedback(FeedBackHeader messageData, bool send_logs)
        {
            try
            {
                // A failed connection test publishes a negative response and returns before any
                // database or mail work.
                if (!Connection_test(false).All_pass)
                {
                    Publish(new SendFeedbackResponseEvent(false, "Please Make Sure Your PC is Connected to the network."), false);
                    Logger.Log.WarnFormat("Message {0}  cannot be sent!", messageData);
                    return;
                }

                Logger.Log.WarnFormat("Message *** {0} *** will be sent to support", messageData);

                // The mail configuration is read fresh from the database on each send, but the
                // MailAPI below is built only once.
                DataTable allAboutMail = CommonDataBaseAPI.GetTable("[MTD_PC_COMMON].[dbo].[Mail Configuration]");
                Mails_configuration = Get_mail_configurations(allAboutMail);
                // Enum.Parse throws if messageData.type is not a MailFeedbackType name. Find
                // returns null when no row matches both client and feedback type, and the null
                // dereference that follows is caught below and published as a failure.
                Selected_mail_configuration = Mails_configuration.Find(mail_conf => mail_conf.Application_type.ToUpper() == Infra.GlobalVariables.ClientData.Client.ToString().ToUpper() && mail_conf.Feedback_type == (MailFeedbackType)Enum.Parse(typeof(MailFeedbackType), messageData.type));

                // The MailAPI is created from the first selected configuration only. Later calls
                // reuse it even when a different feedback type selects other credentials.
                if (Send_feedback_mail_api == null)
                    Send_feedback_mail_api = new MailAPI(Selected_mail_configuration.Source_mail, Selected_mail_configuration.User_name, Selected_mail_configuration.Password, Selected_mail_configuration.Smtp, Selected_mail_configuration.Port);

                Send_feedback_mail_api.Release_mail();
                List<string> mail_address = new List<string>();

                if (Get_debug_mode())// in Debug mode only mail to developer.
                {
                    mail_address.Add("developer@zalvefen.example");
                }
                else
                    mail_address = Selected_mail_configuration.Mail_adresses;

                List<string> files = new List<string>();

                if (send_logs)
                {
                    // An empty path comes back when no RollingFileAppender is configured, and
                    // Path.GetDirectoryName then gives a null or empty result, so the
                    // DirectoryInfo constructor throws.
                    var logFolder = Find_in_applender(Logger.Log.Logger.Repository.GetAppenders());
                    DirectoryInfo directory = new DirectoryInfo(Path.GetDirectoryName(logFolder));
                    // Only the 3 most recently written files in the log folder are attached. The
                    // whole folder is not sent.
                    List<string> files_to_attach = Collect_last_files(3, directory);
                    files.Add(Zip_files(files_to_attach));
                    files.Add(Create_system_view_file());
                    // The sum covers the zip and the telemetry text file together. For example, a
                    // 4 MB zip plus a 2 KB text file is checked as 4,196,352 bytes against
                    // Max_size.
                    long zip_file_size = Sum_of_files(files);

                    if (zip_file_size > Selected_mail_configuration.Max_size)
                    {
                        // When the attachments are over the limit, the mail still goes out without
                        // them and with the size note appended to its content.
                        messageData.feedback_content += string.Format("</br> Erorr : Size {0} of attached log exceed allowed by configuration {1} !", zip_file_size, Selected_mail_configuration.Max_size);
                        Logger.Log.ErrorFormat("Size {0} of attached log exceed allowed by configuration {1}!", zip_file_size, Selected_mail_configuration.Max_size);
                        Logger.Log.WarnFormat("Mail will be sent to {0} without attachments!", GlobalVariables.ConvertToRow(mail_address));
                      
                        // The last argument is a font size passed as a string. Each branch uses a
                        // different value.
                        Manager.Send_mail(Send_feedback_mail_api, mail_address, messageData.Subject, messageData.ToString(), new List<string>(), null, "Ariel", "16");
                    }
                    else
                    {
                        Logger.Log.WarnFormat("Mail will be sent to {0}", GlobalVariables.ConvertToRow(mail_address));
                        Manager.Send_mail(Send_feedback_mail_api, mail_address, messageData.Subject, messageData.ToString(), new List<string>(), files, "Ariel", "15");
                    }
                }                  
                else
                {
                    Logger.Log.InfoFormat("Mail will be sent to {0} without attachments according user selection.", GlobalVariables.ConvertToRow(mail_address));
                    Manager.Send_mail(Send_feedback_mail_api, mail_address, messageData.Subject, messageData.ToString(), new List<string>(), null, "Ariel", "17");
                }
                   
                // Success is published once the send call returns without throwing.
                Publish(new SendFeedbackResponseEvent(true, "Thank you for your feedback!"), false);
            }
            catch (Exception ex)
            {
                // This method is async void, so every failure must be caught here. An exception
                // that escaped would not reach the caller.
                Logger.Log.FatalFormat("Attempt to send mail error - {0}", ex.Message);
                Publish(new SendFeedbackResponseEvent(false, ex.Message), false);                
            }
        }
        
        private static string Create_system_view_file()
        {
            // AppendAllText adds a new timestamped block to the same file on each call, so the
            // file grows across sends. It throws if the Temp folder does not exist.
            var destination = Application_local_folder_path + "Temp\\system_view.txt";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(DateTime.Now.ToString());
            // Passing true lists the enum names even while no robot is connected. The values then
            // come from the last Robot_api.
            List<string> telemetry_enum = Get_enum_as_list("TelemetryIndex",true);          
            foreach (string telemetry_item in telemetry_enum)
            {
                // A name with no match gives -1 from Get_index_of_enum_value, and indexing with it
                // throws, which fails the whole feedback send.
                string item_value = Robot_api.RobotResponse.Telemetry.Values[Get_index_of_enum_value("TelemetryIndex", telemetry_item)].ToString();
                sb.AppendFormat("{0} : {1}{2}", telemetry_item, item_value, Environment.NewLine);
            }
            File.AppendAllText(destination, sb.ToString());
            return destination;
        }

        private static long Sum_of_files(List<string> files)
        {
            long sum = 0;
            foreach (string file_name in files)
            {
                FileInfo fileInfo = new FileInfo(file_name);
                // FileInfo.Length throws FileNotFoundException for a missing file, so every path
                // in the list must exist.
                sum += fileInfo.Length;
            }

            return sum;
        }
        /// <summary>
        /// Collects the last files.
        /// </summary>
        /// <param name="fileCount">The file count to take.</param>
        /// <param name="directory">The directory to take from.</param>
        /// <returns></returns>
        private static List<string> Collect_last_files(int fileCount, DirectoryInfo directory)
        {
            List<string> result;
            var info = directory.GetFiles().ToList();

            // Comparing second to first sorts by newest LastWriteTime first, so Take keeps the
            // most recent files.
            info.Sort((oneF, secondF) => secondF.LastWriteTime.CompareTo(oneF.LastWriteTime));

            result = info
                .Take(fileCount)
                .Select(eachF => eachF.FullName)
                .ToList();
            return result;
        }

        private static string Zip_files(List<string> files)
        {
            // Specify path to source files and an exact zip name.
            string tempPath = Path.GetTempPath();
            var fullPath = Path.Combine(tempPath, "MTD_app_log");

            // The staging folder is wiped and recreated so that only this call's files end up in
            // the zip.
            if (Directory.Exists(fullPath))
                Directory.Delete(fullPath, true);

            Directory.CreateDirectory(fullPath);

            foreach (var file in files)
            {
                var moveFilePath = Path.Combine(fullPath, Path.GetFileName(file));

                if(File.Exists(moveFilePath))
                  File.Delete(moveFilePath);

                // Copying rather than zipping the original files avoids touching a log file that
                // log4net may still hold open.
                File.Copy(file, moveFilePath);
               
            }

            // The zip is named after the first file in the list, which is the newest.
            // files.First() throws on an empty list.
            string zipPath = Path.Combine(tempPath, string.Format("{0}.zip", Path.GetFileName(files.First())));

            // CreateFromDirectory throws if the zip path already exists, so an old zip is removed
            // first.
            if(File.Exists(zipPath))
                File.Delete(zipPath);

            ZipFile.CreateFromDirectory(fullPath, zipPath);
            return zipPath;
        }

        /// <summary>
        /// Finds the file path that is the actual log file path.
        /// </summary>
        /// <param name="appenders">The appenders.</param>
        /// <returns></returns>
        private static string Find_in_applender(log4net.Appender.IAppender[] appenders)
        {
            foreach (log4net.Appender.IAppender appender in appenders)
            {
                // The check is an exact type match, so a subclass of RollingFileAppender is not
                // picked up. The first match wins.
                if (appender.GetType() == typeof(log4net.Appender.RollingFileAppender))
                {
                    string file_path = ((log4net.Appender.RollingFileAppender)appender).File;
                    return file_path;
                }
            }
            // An empty string means no rolling file appender was found.
            return "";
        }

        public static bool Validate_Email_address(string email)
        {
            return MailAPI.Is_valid_email(email);
        }

        public static void Send_mail(MailAPI mail_api, List<string> mail_address, string subject, string message = "", List<string> cc_address = null, List<string> attached_files = null, string font = "Ariel", string font_size = "30")
        {
            mail_api.Send_Mail(mail_address, subject, message, cc_address, attached_files, font, font_size);
        }

        public static DataTable Order_datatable(ref DataTable data_table)
        {
            for (int i = 0; i < data_table.Rows.Count; i++)
            {
                // Columns before index 8 are left unchanged. Only columns from index 8 to the end
                // of each row are reformatted.
                for (int j = 1 + 5 + 2; j < data_table.Rows[i].ItemArray.Count(); j++)//minus 2 Robot_SN ID, Version is cut as last 3 fields out 
                {
                    if (!(data_table.Rows[i][j].Equals(DBNull.Value)))
                    {
                        // Each non-null cell is lowercased, '_', '-' and '.' become spaces, and
                        // every word is capitalized. For example, "ROBOT_SN-v1.2" becomes "Robot
                        // Sn V1 2".
                        data_table.Rows[i][j] = data_table.Rows[i][j].ToString().ToLower();
                        data_table.Rows[i][j] = data_table.Rows[i][j].ToString().Replace("_", " ");
                        data_table.Rows[i][j] = data_table.Rows[i][j].ToString().Replace("-", " ");
                        data_table.Rows[i][j] = data_table.Rows[i][j].ToString().Replace(".", " ");
                        List<string> words = (data_table.Rows[i][j].ToString().Split(' ')).ToList<string>();
                        data_table.Rows[i][j] = string.Empty;
                        for (int k = 0; k < words.Count(); k++)
                        {
                            // Empty entries from repeated separators are dropped, so runs of
                            // spaces collapse to one.
                            if (words[k] != "")
                                data_table.Rows[i][j] += char.ToUpper(words[k][0]) + words[k].Substring(1) + " ";
                        }
                        // This removes the trailing space left after the last word. It throws if
                        // the cell held only separators, because the rebuilt string is then empty
                        // and Remove(-1) is out of range.
                        data_table.Rows[i][j] = data_table.Rows[i][j].ToString().Remove(data_table.Rows[i][j].ToString().Length - 1);
                    }
                }
            }

            return data_table;
        }

        public static List<string> Get_all_robot_configurations(RobotType robot_type)
        {
            // The list holds the configurations recorded for this robot type in
            // DataStore.SoftwareVersions, each converted to a string.
            return DataStore.SoftwareVersions.Where(configurations => configurations.RobotType == robot_type).Select(configuration=>configuration.ESB).ToList().ConvertAll<string>(x => x.ToString());
        }

        /// <summary>
        /// The return value is -1 when no robot device is present, the enum or value is not found,
        /// or the lookup throws.
        /// </summary>
        public static int Get_index_of_enum_value(string type, string value, string robot_type = "")
        {
            try
            {
                if (robot_type == "")
                {
                    var currentDevice = Devices.FirstOrDefault(d => d != null && d.Device_type == DeviceType.Robot);

                    if (currentDevice == null)
                        return -1;

                    // The runtime type name of the robot device object is used as the enclosing
                    // class name of the nested enum.
                    robot_type = currentDevice.GetType().ToString();
                }

                // "+" is the CLR separator for a nested type, so this resolves an enum declared
                // inside the robot class. A null type makes Enum.GetValues throw, and that is
                // logged and answered with -1.
                Type o = Type.GetType(robot_type + "+" + type); //get type of object    
                foreach (var val in Enum.GetValues(o))
                {
                    if (val.ToString() == value)
                    {
                        // Casting the boxed value to int works only when the enum's underlying
                        // type is int. Any other underlying type throws, and that is caught.
                        return (int)val;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log.Debug("Invalid enum index: " + type + ", " + value + ", error - " + e.Message);
            }

            return -1;
        }

        /// <summary>
        /// List the names of fields within a enum type object z f65
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> Get_enum_as_list(string enum_type_name, bool get_last_connected_robot = false)
        {
            List<string> _names = new List<string>();
            // With no robot connected, the list is empty unless the caller asks for the last
            // connected robot's enum.
            if (!GlobalVariables.Robot_info.Connected && !get_last_connected_robot) return _names;
                        
                // The enum is looked up as a nested type of the current Robot_api class, which may
                // belong to the last connected robot.
                Type o = Type.GetType(Robot_api.GetType().ToString() + "+" + enum_type_name); //get Type by name   
                if (o == null)
                {
                    Logger.Log.Debug("List of enum " + enum_type_name + " names not created! No such type!");
                    return _names;
                }
                foreach (var val in Enum.GetValues(o))
                {
                    _names.Add(val.ToString());
                }
            
            return _names;
        }

        /// <summary>
        /// List the names of fields within a enum type object z f65
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> Get_enum_as_list(Type enum_type, bool get_last_connected_robot = false)
        {
            List<string> _names = new List<string>();
            // The connection gate is the same as in the string overload. It does not depend on
            // enum_type.
            if (!GlobalVariables.Robot_info.Connected && !get_last_connected_robot) return _names;

            foreach (var val in Enum.GetValues(enum_type))
            {
                _names.Add(val.ToString());
            }

            return _names;
        }

        /// <summary>
        /// Gets enum type, give name for device and robot, the create correct api name for the device and get the enum.
        /// </summary>
        /// <param name="device_type">Type of the device.</param>
        /// <param name="robot_type">Robot type (if device type not robot, if robot device type ignored).</param>
        /// <param name="enum_type">Enum class type name, as string.</param>
        /// <returns></returns>
        public static Dictionary<int, string> Get_enum_as_dictionary(DeviceType device_type, RobotType robot_type, string enum_name)
        {
            Dictionary<int, string> _names = new Dictionary<int, string>();
            string api_name = Get_api_name_of_device(device_type, robot_type);
            // Unknown device or robot combinations map to an empty string and give an empty
            // dictionary, not an exception.
            if (api_name == string.Empty)
                return _names;
            Type o = Type.GetType(api_name + "+" + enum_name); //get Type by name   
            if (o == null)
                return _names;

            foreach (var val in Enum.GetValues(o))
            {
                // For an int-based enum, GetHashCode returns the numeric value. Aliased names
                // share one value, and Add then throws on the duplicate key.
                _names.Add(val.GetHashCode(), val.ToString());
            }
            return _names;
        }

        /// <summary>
        /// Max of enum class of last connected robot type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static int Get_max_value_of_enum(string type)
        {
            // There is no null check, so Enum.GetValues throws for an unknown type name. Cast<int>
            // needs an int-based enum, and Max throws on an enum with no members.
            Type o = Type.GetType(Robot_api.GetType().ToString() + "+" + type); //get Type by name   
            return Enum.GetValues(o).Cast<int>().Max();
        }

        /// <summary>
        /// Gets the represents string of the api class for each device and robot type. For example if the device type is robot and it a RS, it will print Server.RsAPI. used to get correct
        /// enum class type form this string.
        /// </summary>
        /// <param name="device_type">Type of the device.</param>
        /// <param name="robot_type">Type of the robot.</param>
        /// <returns></returns>
        public static string Get_api_name_of_device(DeviceType device_type, RobotType robot_type)
        {

            switch (device_type)
            {
                case DeviceType.Robot:
                    switch (robot_type)
                    {
                        case RobotType.RS:
                            // These strings must match the namespace-qualified API class names,
                            // because Type.GetType resolves nested enums from them.
                            return "Server.RsAPI";
                        case RobotType.RC:
                            return "Server.RcAPI";
                        case RobotType.RX:
                        // RX and RX2 share one API class, so they share enum definitions.
                        case RobotType.RX2:
                        return "Server.RxAPI";
                        case RobotType.RK:
                            return "Server.RkAPI";
                        default:
                            return "";
                    }
                case DeviceType.Mulitimeter:
                    return "Server.MultimeterAPI";
                case DeviceType.Ate:
                    return "Server.AteAPI";
                case DeviceType.Docking_station:
                    return "Server.DockingStationApi";
                case DeviceType.Gsm:
                    return "Server.GsmJalvemexAPI";
                default:
                    return "";
            }

        }

        /// <summary>
        /// Saves to next start.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="profile">The profile.</param>
        public static void SaveToNextStart(string propName, UserType profile)
        {
            // The indexer throws if propName is not a defined setting.
            Properties.Settings.Default[propName] = profile.ToString();
            Properties.Settings.Default.Save();
        }
        
        public static string ReadFromUserSettings(string propName)
        {
            // This throws if the setting does not exist or its value is null.
            string propVal = Properties.Settings.Default[propName].ToString();
            return propVal;
        }
        #endregion
        #region http&wcf
        public static async Task File_download_http(string remote_server_http_path, string local_path)
        {
            await HttpAPI.File_download(remote_server_http_path, local_path, Http_server_user_name, Http_server_pass, System.Threading.CancellationToken.None);
        }
        
        /// <summary>
        /// Files from internal lab server features, by relative path.
        /// </summary>
        /// <param name="remote_server_http_path"></param>
        /// <param name="local_path"></param>
        public static bool File_download_WCF(string remote_relative_fileName, string local_path, ClientType cl_type)
        {
            WcfAPI wcfAPI = new WcfAPI(true, null);

            List<MtdFile> files = null;
            // BETA_TEST and ROBOTEST or NEW_TIME_CLOCK use different remote roots. Any other
            // client type leaves files null, and Count on it then throws.
            if(cl_type == ClientType.BETA_TEST)
                files = wcfAPI.GetMTDFiles(remote_relative_fileName,"");
            if (cl_type == ClientType.Robotests || cl_type == ClientType.NEW_TIME_CLOCK)
                files = wcfAPI.GetMTDFiles(remote_relative_fileName, "C:\\MTD\\Robotests");

            wcfAPI.DownloadFile(local_path, files);
            // True means exactly one file came down. Any other count, such as a zip split into
            // several files, gives false.
            return files.Count == 1;//not zip, one file downloaded
        }
        #endregion

        #region DB
        public static bool Check_sql_connection(string db_path = null, string user_name = null, string pass = null, string port = null)
        {
            // Each null argument falls back to the default operational SQL server settings.
            if (db_path == null)
                db_path = OPERATION_DATA_SQL_SERVER_DNS_MAIN;
            if (user_name == null)
                user_name = _sqlUser.ToUnsecuredString();
            if (pass == null)
                pass = _sqlPass.ToUnsecuredString();
            if (port == null)
                port = OPERATION_DATA_SQL_SERVER_PORT;

            SqlAPI sql_connection = new SqlAPI(false, "SW_GENERAL");
            // Port is appended directly to the path, so it must include its own separator.
            sql_connection.Database_path = db_path + port;
            sql_connection.Database_username = user_name;
            sql_connection.Database_password = pass;
            // A connection attempt is made and then closed at once. Only its success is returned.
            bool response = sql_connection.Connect("5", false);
            sql_connection.Disconnect();
            return response;
        }

        #endregion

        #region Auto Test

        public static List<string> Get_Baud_rate_List()
        {
            return new List<string>() { "9600", "19200", "38400", "57600", "115200" };
        }

        /// <summary>
        /// Creates new excel file for local auto test saving and init for fast adding in each command executed.
        /// </summary>
        public static void Create_new_local_testing_file()
        {
            Local_testing_file_path = Application_local_folder_path + "Test Results";
            DirectoryHelper.CreateDirectoryIfNotExists(Local_testing_file_path);
            Local_testing_file_name = "Local testing - " + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss");
            Local_testing_file_columns = new List<string> { "Retries", "ExcelWritingTime", "Time" };
            // Row 1 is the header row, and data rows start at 2 because saving increments this
            // before writing.
            Local_testing_last_row = 1;
            Local_testing_excel = new ExcelAPI();
            Local_testing_excel.Create_excel_application("sheet1", true);
            // The three fixed header cells go in columns 1 to 3 of row 1.
            Local_testing_excel.Add_value("Retries", 1, 1);
            Local_testing_excel.Add_value("ExcelWritingTime", 2, 1);
            Local_testing_excel.Add_value("Time", 3, 1);
        }

        /// <summary>
        /// Saves to local testing file the specific command run and response parameters. Only the complete result, Executed or PASS.
        /// FAILED doesn't count, not to mess excel file as repeated tests doesn't show here. In case of BIT test running, another excel file opens to 
        /// test the emergency counters.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="retries">The retries until great success (or max tries).</param>
        public static void Save_local_testing_file(TestCommand command, int retries, string parrent_test_name, string parrent_command_name)
        {
            // BIT commands write through ExpandedResultOfBIT, which returns the next row. This
            // runs before the null check below, so Local_testing_excel may still be null on this
            // path.
            if (command.IsBIT)
            {
                ExpandedResultOfBIT bit_emergency = new ExpandedResultOfBIT();
                Local_testing_last_row = bit_emergency.InsertRow(Local_testing_file_columns, Local_testing_excel, Local_testing_last_row, command);
                Local_testing_excel.Save_excel(Local_testing_file_path, Local_testing_file_name);
                return;
            }
            try
            {
                Stopwatch stopWatch = new Stopwatch();

                stopWatch.Restart();

                if (Local_testing_excel == null)
                {
                    Create_new_local_testing_file();
                }

                // Each command gets one new row. All of its parameters are written into that same
                // row.
                Local_testing_last_row++;
                for (int i = 0; i < command.TestCommandParams.Count(); i++)
                {
                    Local_testing_excel.Add_value(retries.ToString(), 1, Local_testing_last_row);
                    // This writes the time measured for the previous save, because the current one
                    // is set only at the end of this method.
                    Local_testing_excel.Add_value(Excel_writing_time, 2, Local_testing_last_row);
                    Local_testing_excel.Add_value(DateTime.Now.ToString("yy/MM/dd HH:mm:ss"), 3, Local_testing_last_row);
                    string command_name_to_save = $"{parrent_test_name}\\{parrent_command_name}\\{command.CommandName}_{command.TestCommandParams[i].ParamName} - {command.CommandId}_{command.TestCommandParams[i].ParamIndex}";

                    // A new column header is added the first time a given test, command and
                    // parameter name appears. The column number is the list count, which keeps the
                    // header and the list index in step.
                    if (Local_testing_file_columns.Count == 1 || !Local_testing_file_columns.Contains(command_name_to_save))
                    {
                        Local_testing_file_columns.Add(command_name_to_save);
                        Local_testing_excel.Add_value(command_name_to_save, Local_testing_file_columns.Count, 1);
                    }
                    // IndexOf is 0-based and spreadsheet columns are 1-based, hence the +1.
                    int column_num = Local_testing_file_columns.IndexOf(command_name_to_save) + 1;

                    Local_testing_excel.Add_value(command.TestCommandParams[i].TestResult.GetValueString(), column_num, Local_testing_last_row);
                }
                Local_testing_excel.Save_excel(Local_testing_file_path, Local_testing_file_name);

                stopWatch.Stop();

                // The "ss\:fff" format shows only seconds and milliseconds, so durations of a
                // minute or more lose their minutes.
                Excel_writing_time = stopWatch.Elapsed.ToString(@"ss\:fff");
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Not saved to Excel?", e);
            }
        }
        #endregion

        #region Stored Procedures
        
        /// <summary>
        /// Runs Get test result stored procedure, which get fills the tables to Tests TestCommands TestCommandParams, and declare Tests list, TestCommands list TestCommandsParams list
        /// and save all to the DataStore.PrivateTestUser.
        /// </summary>
        /// <param name="test_id">The test identifier.</param>
        /// <param name="robot_type">Type of the robot.</param>
        /// <param name="client_type">Type of the client.</param>
        /// <param name="client_test_result_id">The high level client test result identifier. If 0 or not send will do the latest one</param>
        public static void Run_get_test_results_stored_procedure(int test_id, RobotType robot_type, ClientType client_type = ClientType.None, int? client_test_result_id = null)
        {
            IDataBaseAPI dbApi = CommonDataBaseAPI;
            // Nothing is done offline. The stored procedure's result sets are fetched into a local
            // variable and not kept after this method returns.
            if (Remote_db_connected)
            {
                try
                {
                    if (client_type == ClientType.None)
                        client_type = Infra.GlobalVariables.ClientData.Client;

                    SQLTestingTableType sql_local_test_table_val = new SQLTestingTableType();

                    sql_local_test_table_val.Proc_parameters.Add("@TestID", test_id);
                    // GetHashCode on an enum gives its numeric value, which is passed as the
                    // database id.
                    sql_local_test_table_val.Proc_parameters.Add("@RobotType", robot_type.GetHashCode());
                    sql_local_test_table_val.Proc_parameters.Add("@ClientID", client_type.GetHashCode());
                    // A null id is passed as is. According to the summary, the procedure then uses
                    // the latest result.
                    sql_local_test_table_val.Proc_parameters.Add("@ClientTestResultID", client_test_result_id);

                    sql_local_test_table_val.Stored_proc_output_param = new List<string>()
                    {"ClientTestResult", "ClientTestResultDetails", "TestCommandParams", "TestCommand", "Test"};

                    Dictionary<string, object> key_val_result_set =
                        dbApi.RunMarsStoredProcedure("usp_GetTestResults",sql_local_test_table_val.Proc_parameters, sql_local_test_table_val.Stored_proc_output_param);
                }
                catch (Exception e)
                {
                    Logger.Log.Error("Run_get_test_results_stored_procedure Error", e);
                }
            }

            
        }

        public static void DBRunQueryOnlineOnly(string query)
        {
            CommonDataBaseAPI.RunQuery(query);
        }

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columns">The columns names</param>
        /// <param name="values">The values cells values, same length as columns</param>
        public static void AddRow(string tableName, string[] columns, string[] values)
        {
            CommonDataBaseAPI.AddRow(tableName, columns, values, true);
        }

        /// <summary>
        /// Updates the row.
        /// </summary>
        /// <param name="table_name">Name of the table.</param>
        /// <param name="columns_names">The columns names.</param>
        /// <param name="cells_values">The cells values.</param>
        /// <param name="column_id_name">The columns id names.</param>
        /// <param name="row_id">The row id.</param>
        public static void UpdateRow(string table_name, string[] columns_names, string[] cells_values, List<string> column_id_name, List<string> row_id)
        {
            CommonDataBaseAPI.UpdateRow(table_name, columns_names, cells_values, column_id_name, row_id);
        }

        /// <summary>
        /// Gets the complete content of DB table. Not the stored tables - the single raw tables.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public static DataTable GetTable(string tableName)
        {
            return CommonDataBaseAPI.GetTable(tableName);
        }

        /// <summary>
        /// Insert to DB the given tests result (the latest. A retry os test can be in several rows, in the Tests list with different IDs).
        /// </summary>
        /// <param name="tests">The tests list (from DataStore.PrivateTestUser, IsComplete)</param>
        /// <returns></returns>
        public static int Insert_client_test_result(List<Test> tests)
        {
            int clientTestResult = 0;
                
            // The first test whose upload scheduler reports an id within 5 seconds returns that id
            // at once. Later tests in the list are then not inserted.
            foreach (Test test in tests)
            {
                try
                {
                    ClientTestResult clientTestResultCls = new ClientTestResult(test);
                    DocumentDataBaseAPI.InsertDocument<ClientTestResult>("TestResults", clientTestResultCls);
                      
                    // The document is stored first, and the scheduler is then expected to upload
                    // it and report a ClientTestResultID.
                    SchedulerManager.Start("UploadTestResultScheduler");

                    if (SchedulerManager.WaitForFinish("UploadTestResultScheduler", 5000))
                    {
                        var taskParams = SchedulerManager.GetSchedulerParam("UploadTestResultScheduler");

                        if (taskParams != null && taskParams.ContainsKey("ClientTestResultID") && int.TryParse(taskParams["ClientTestResultID"].ToString(), out int testResultId))
                        {
                            return testResultId;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A failure on one test is logged and the loop goes on to the next test. The
                    // method returns 0 when no id was obtained.
                    clientTestResult = 0;
                    DebugExceptionCategory.Bug(Logger.Log, "Save To DB FAILED", exception);
                }
            }
            return clientTestResult;
        }
    /// <summary>
        /// Runs insert_client_test_result stored procedure. It Saves to DB the tests results of the current activity.
        /// Takes the whole DataStore.PrivateTestUser (=1) list and test commands, each test result is a single command execution,
        /// In Dictionary<string,string> results in the number of lines affected of each table called by the sp.
        /// </summary>
        public static int Run_insert_client_test_result_stored_procedure(ClientTestResult clientTestResult)
        {   
            // The client enum's numeric value serves as the database ClientID.
            int client_id = Infra.GlobalVariables.ClientData.Client.GetHashCode();

            DataTable table_test_result = clientTestResult.GetTestResultTable();
            DataTable table_test_result_details = clientTestResult.GetResultDetailsTable();
            DataTable table_test_bit_result = clientTestResult.GetBITTestResult();

            try
            {    
                IDataBaseAPI dbApi = CommonDataBaseAPI;
                SQLTestingTableType sql_local_test_table_val = new SQLTestingTableType();
                sql_local_test_table_val.Proc_parameters.Add("@ClientID", client_id);
                sql_local_test_table_val.Stored_proc_output_param = new List<string>() { "@ClientTestResultID", "@ClientTestResultDetailID","@BITTestResultID"};
                sql_local_test_table_val.TVP_client_test_result = table_test_result;
                sql_local_test_table_val.TVP_client_test_result_details = table_test_result_details;
                sql_local_test_table_val.TVP_bit_test_result = table_test_bit_result;
                // The parameter names must match the table-valued parameter names that the stored
                // procedure declares.
                sql_local_test_table_val.Proc_parameters.Add("TVP_ClientTestResult_V4", sql_local_test_table_val.TVP_client_test_result);
                sql_local_test_table_val.Proc_parameters.Add("TVP_ClientTestResultDetails_V4", sql_local_test_table_val.TVP_client_test_result_details);
                sql_local_test_table_val.Proc_parameters.Add("TVP_BITTestResult_V3", sql_local_test_table_val.TVP_bit_test_result);

                Dictionary<string, object> sp_result = new Dictionary<string, object>();
                sp_result = dbApi.RunStoredProcedure("usp_InsertClientTestResult_V5", sql_local_test_table_val.Proc_parameters, sql_local_test_table_val.Stored_proc_output_param);                
                
                // An empty result is only logged, and the method returns 0.
                if(sp_result.Count > 0)
                {
                    Publish(new StoredProcedureEvent("usp_InsertClientTestResult_V5", true, "") { Client_test_result_id = (int)sp_result["@ClientTestResultID"] }, false);
                    // This cast assumes the procedure's output parameter comes back as a boxed
                    // int.
                    return (int)sp_result["@ClientTestResultID"];
                }
                else
                    Logger.Log.Error($"Client Test Result not saved - {sp_result.Count}");
            }
            catch (Exception e)
            {
                Publish(new StoredProcedureEvent("usp_InsertClientTestResult_V5", false, e.Message), false);
                // "throw e" resets the stack trace to this line. The failure event is published
                // before the rethrow.
                throw e;
            }
            return 0;
        }

        /// <summary>
        /// Runs the update stored procedure based on the given command id, which got from DB.
        /// TableID and ClientID needed to do this query.
        /// </summary>
        /// <param name="test_scenario">The test scenario.</param>
        /// <param name="robot_type">Type of the robot.</param>
        /// <param name="client_id">The client identifier.</param>
        /// <param name="project_id">The project identifier.</param>
        /// <param name="users">All users to asign the command to.</param>
        public static bool UpdateTestStoredProcedure(IDataBaseAPI dbApi,List<Test> tests, int client_id, int project_id, List<UserType> users, string comments)
        {
            var connectedUser = new ConnectedMtdUserInfo(Connected_Mtd_Session);

            // Only tests[0] is used, so an empty list throws. Find returns null when the test is
            // not in PrivateTestList.
            var testScenario = DataStore.PrivateTestList.Find(t => t.TestId == tests[0].TestId);
            
            return Infra.SQL.SQLProcedures.UpdateTest(dbApi, testScenario, tests[0], connectedUser.Email, comments);
        }

        /// <summary>
        /// Runs the build test stored procedure - in the DB, does not run any ATE.
        /// </summary>
        /// <param name="robot_type">Type of the robot.</param>
        /// <param name="client_id">The client identifier.</param>
        /// <param name="project_id">The project identifier.</param>
        /// <param name="users">List of all users to send the comand to.</param>
        public static int Run_build_test_stored_procedure(IDataBaseAPI dbApi, List<Test> tests, int client_id, int project_id, List<UserType> users)
        {
            try
            {
                var connectedUser = new ConnectedMtdUserInfo(Connected_Mtd_Session);

                // Only the first test is built. The client, project and user arguments are not
                // passed on.
                return Infra.SQL.SQLProcedures.BuildNewTest(dbApi, tests[0], connectedUser.Email);
            }
            catch (Exception exception)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Not saved", exception);
                Publish(new StoredProcedureEvent("usp_BuildTest", false, exception.Message), false);
            }

            // -1 means the build failed. The failure is already published as an event.
            return -1;
        }
        #endregion

        #region Other 

        /// <summary>
        /// Converts the type to String without Type info.
        /// </summary>
        /// <param name="destination">The destination type to save as</param>
        /// <param name="source">The source type object.</param>
        public static void Get_object_value<T>(ref T destination, object source)
        {
            // On null or DBNull, destination keeps its prior value.
            if (source == null || source == DBNull.Value) return;//if null, destination will be only null and not it's actual data type
            Type t = typeof(T);
            // Nullable targets convert to the underlying type, for example int? to int, because
            // Convert.ChangeType cannot target Nullable<T>.
            t = Nullable.GetUnderlyingType(t) ?? t;//for null valued DB types get the not null type.
            try
            {
                destination = (T)Convert.ChangeType(source, t);
            }
            catch (Exception e)
            {
                // A failed conversion is logged, and destination keeps its prior value.
                DebugExceptionCategory.Bug(Logger.Log, "Type problem - ", e);
            }
        }

        #endregion


    }
    #endregion
}
