/*
 * Keeps system-view presets as one-row XML files whose paths are registered in user settings, and
 * maintains UI translations in the Translations table and the in-memory
 * DataStore.Languages_dictionary. It also queries lookup tables, software versions, robot
 * operation data and ERP robot details. The preset methods share
 * Properties.Settings.Default.LocalSystemViewPresets: a file must first be registered by
 * AddNewLocalSystemViewPreset or LoadLocalSystemViewPreset before SaveLocalSystemViewPreset or
 * DeleteLocalSystemViewPreset can find it by preset name. Most table getters return nothing; they
 * deliver their DataTable by publishing an event, and each event type tells tables apart by which
 * constructor slot is filled.
 */
using Infra;
using Infra.DatabaseObjects;
using Infra.Interfaces;
using Infra.SystemViem;
using Infra.Translation;
using SolnoTo;
using Newtonsoft.Json;
using Prism.Events;
using Server.Events;
using static Server.DatabaseAccessors;
using Server.Workflows;
using Server.Workflows.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Infra.Workflows;
using System.IO;
using Server.Helpers;
using System.Net.NetworkInformation;
using Google.Protobuf;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Management;
using Server.Workflows.DataHistory;
using Infra.Extensions;
namespace Server
{
    public static partial class Manager
    {

        /// <summary>
        /// For each dictionary entry it rebuilds that view object's stored JSON, short type name
        /// and parameter name, and writes them into the SystemViewParameters row whose ID is the
        /// entry's key. An entry that throws anywhere is skipped and the loop goes on with the next
        /// one.
        /// </summary>
        public static void DELETEME(Dictionary<int, IViewDataObjectBase> viewDataObjectBases)
        {
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.Formatting = Newtonsoft.Json.Formatting.None;
            // Column order here must match the order in which values[0..2] are filled below; the
            // single values array is reused for every row.
            string[] columns = new string[] { "ViewDataObjectBaseJSON", "Type", "ParamName" };
            string[] values = new string[3];

            foreach (var item in viewDataObjectBases)
            {
                try
                {
                    // The concrete type comes from the object's ToString text, not GetType; e.g.
                    // "Infra.ViewDataObject.Gauge" gives "Gauge" and the assembly-qualified name
                    // "Infra.ViewDataObject.Gauge, Infra".
                    string shortTypeName = item.Value.ToString().Split('.').Last();
                    string type = "Infra.ViewDataObject." + shortTypeName + ", Infra";

                    // Thresholds are reset to the object's own max and min before serializing, so
                    // the stored JSON carries the full range.
                    item.Value.SetUpperThreshold(item.Value.GetMax());
                    item.Value.SetLowerThreshold(item.Value.GetMin());
                    jsonSettings = new JsonSerializerSettings();
                    jsonSettings.Formatting = Newtonsoft.Json.Formatting.None;

                    // If the name does not resolve, Type.GetType returns null here.
                    Type theType = Type.GetType(type);

                    // Serializing against the resolved concrete type writes that type's own
                    // members rather than only those of the interface.
                    string JSON = JsonConvert.SerializeObject(item.Value, theType, jsonSettings);

                    // The rename runs on the raw JSON text, so it changes every occurrence, in
                    // property names and string values alike.
                    JSON = JSON.Replace("Get_robot_telemetry", "Get_telemetry");

                    // The JSON is deserialized again only to read the parameter name from the
                    // renamed object.
                    IViewDataObjectBase obj = (IViewDataObjectBase)JsonConvert.DeserializeObject(JSON, theType);

                    values[0] = JSON;
                    values[1] = shortTypeName;
                    values[2] = obj.GetParamName();

                    CommonDataBaseAPI.UpdateRow("SystemViewParameters", columns, values, new List<string> { "SystemViewParametersID" }, new List<string> { item.Key.ToString() });
                }
                catch { }
            }
        }



        public static bool DeleteLocalSystemViewPreset(SystemViewPreset systemViewPreset)
        {
            try
            {
                // Matches settings entries by file name: the text after the last backslash minus
                // its last four characters, e.g. "C:\\Presets\\Main.xml" gives "Main". A file name
                // shorter than four characters makes Remove throw, which lands in the catch and
                // returns false.
                List<string> settings_presets = Properties.Settings.Default.LocalSystemViewPresets.Cast<string>().ToList().FindAll(a => a.Split('\\').Last().Remove(a.Split('\\').Last().Length - 4) == systemViewPreset.Name);
                for (int i = 0; i < settings_presets.Count; i++)
                {

                    //	If setting exists in list, - delete.
                    Properties.Settings.Default.LocalSystemViewPresets.Remove(settings_presets[i]);
                    // A registered path whose file is already gone is still removed from the list
                    // without error.
                    if (File.Exists(settings_presets[i]))
                        File.Delete(settings_presets[i]);
                }
            }
            catch (Exception exc)
            {

                // Any failure while matching, removing or deleting is logged and reported as
                // false.
                DebugExceptionCategory.Bug(Logger.Log, "File not deleted?", exc);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a preset XML file written by AddNewLocalSystemViewPreset or
        /// SaveLocalSystemViewPreset and registers its path in settings. Returns null when the path
        /// is already registered, when reading fails, or when the file has no rows.
        /// </summary>
        public static SystemViewPreset LoadLocalSystemViewPreset(string path)
        {
            SystemViewPreset systemViewPreset = null;
            try
            {

                // An already registered path returns null at once without reading the file.
                if (Properties.Settings.Default.LocalSystemViewPresets.Contains(path))
                    return systemViewPreset;

                JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                jsonSettings.Formatting = Newtonsoft.Json.Formatting.Indented;
                // Presets are read with DictionaryAsArrayResolver, while the writers serialize
                // with default settings.
                jsonSettings.ContractResolver = new DictionaryAsArrayResolver();

                DataSet dset = new DataSet();

                DataTable dtbl = new DataTable();
                // The typed schema is declared before ReadXml so that the columns come back as
                // long, int, string and bool instead of plain strings, which the casts below rely
                // on.
                dtbl.Columns.Add("SystemViewPresetID", typeof(long));
                dtbl.Columns.Add("RobotType", typeof(int));
                dtbl.Columns.Add("Name", typeof(string));
                dtbl.Columns.Add("Preset", typeof(string));
                dtbl.Columns.Add("IsUserPreset", typeof(bool));
                dset.Tables.Add(dtbl);
                dset.ReadXml(path);

                // A new preset is built for every row, so with several rows the last one wins.
                foreach (DataRow item in dtbl.Rows)
                {
                    systemViewPreset = new SystemViewPreset();
                    // Each field is set only when its cell is neither DBNull nor empty text;
                    // otherwise it keeps the SystemViewPreset default.
                    if (item["SystemViewPresetID"] != DBNull.Value && item["SystemViewPresetID"].ToString() != "")
                        systemViewPreset.SystemViewPresetID = (int)(long)item["SystemViewPresetID"];

                    if (item["RobotType"] != DBNull.Value && item["RobotType"].ToString() != "")
                        systemViewPreset.RobotType = (int)item["RobotType"];

                    if (item["Name"] != DBNull.Value && item["Name"].ToString() != "")
                        systemViewPreset.Name = item["Name"].ToString();

                    if (item["Preset"] != DBNull.Value && item["Preset"].ToString() != "")
                        systemViewPreset.Items = JsonConvert.DeserializeObject<List<SystemViewPresetItem>>((string)item["Preset"], jsonSettings);

                    if (item["IsUserPreset"] != DBNull.Value && item["IsUserPreset"].ToString() != "")
                        systemViewPreset.IsUserPreset = (bool)item["IsUserPreset"];
                }

                //	If setting not exists in list, - add.
                Properties.Settings.Default.LocalSystemViewPresets.Add(path);
                // The path is registered even when the file had no rows and null is returned.
                Properties.Settings.Default.Save();
            }
            catch (Exception exc)
            {
                // On failure the path is not registered and null is returned.
                DebugExceptionCategory.Bug(Logger.Log, "Something wrong!", exc);
                return null;
            }
            return systemViewPreset;

        }

        /// <summary>
        /// Overwrites an already registered preset file with the preset's current items.
        /// IsUserPreset is always written as true.
        /// </summary>
        public static bool SaveLocalSystemViewPreset(SystemViewPreset systemViewPreset)
        {



            DataTable dtbl = new DataTable();
            dtbl.Columns.Add("SystemViewPresetID", typeof(long));
            dtbl.Columns.Add("RobotType", typeof(int));
            dtbl.Columns.Add("Name", typeof(string));
            dtbl.Columns.Add("Preset", typeof(string));
            dtbl.Columns.Add("IsUserPreset", typeof(bool));

            DataRow dRow = dtbl.NewRow();

            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.Formatting = Newtonsoft.Json.Formatting.None;

            try
            {
                // Items are stored as one compact JSON string inside the Preset column.
                string items = JsonConvert.SerializeObject(systemViewPreset.Items, typeof(List<SystemViewPresetItem>), jsonSettings);

                dRow["SystemViewPresetID"] = systemViewPreset.SystemViewPresetID;
                dRow["RobotType"] = systemViewPreset.RobotType;
                dRow["Name"] = systemViewPreset.Name;
                dRow["Preset"] = items;
                dRow["IsUserPreset"] = true;

                dtbl.Rows.Add(dRow);

                DataSet dset = new DataSet();
                dset.Tables.Add(dtbl);
                // The file is found by name with every ".xml" removed from the file name, whereas
                // deletion drops the last four characters of it.
                string fileToSave = (Properties.Settings.Default.LocalSystemViewPresets.Cast<string>().ToList().Find(a => a.Split('\\').Last().Replace(".xml", "") == systemViewPreset.Name));

                // When no registered file matches or the file no longer exists, nothing is written
                // but the method still returns true.
                if (fileToSave != null && fileToSave != "" && File.Exists(fileToSave))
                {
                    dset.WriteXml(fileToSave);
                }

            }
            catch (Exception exc)
            {
                // Serialization or write failures are logged and return false.
                DebugExceptionCategory.Bug(Logger.Log, "Something incorrect!", exc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a new preset file named after the preset inside the given folder, e.g. folder
        /// "C:\\Presets" and name "Main" give "C:\\Presets\\Main.xml", then registers that path and
        /// saves settings.
        /// </summary>
        public static bool AddNewLocalSystemViewPreset(SystemViewPreset systemViewPreset, string path)
        {
            DataTable dtbl = new DataTable();
            dtbl.Columns.Add("SystemViewPresetID", typeof(long));
            dtbl.Columns.Add("RobotType", typeof(int));
            dtbl.Columns.Add("Name", typeof(string));
            dtbl.Columns.Add("Preset", typeof(string));
            dtbl.Columns.Add("IsUserPreset", typeof(bool));

            DataRow dRow = dtbl.NewRow();

            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.Formatting = Newtonsoft.Json.Formatting.None;

            try
            {
                string items = JsonConvert.SerializeObject(systemViewPreset.Items, typeof(List<SystemViewPresetItem>), jsonSettings);

                // The preset name becomes the file name, which is how SaveLocalSystemViewPreset
                // and DeleteLocalSystemViewPreset find this file later.
                string selectedFolder = Path.Combine(path, systemViewPreset.Name + ".xml");

                dRow["SystemViewPresetID"] = systemViewPreset.SystemViewPresetID;
                dRow["RobotType"] = systemViewPreset.RobotType;
                dRow["Name"] = systemViewPreset.Name;
                dRow["Preset"] = items;
                dRow["IsUserPreset"] = true;

                dtbl.Rows.Add(dRow);

                DataSet dset = new DataSet();
                dset.Tables.Add(dtbl);
                // WriteXml overwrites any existing file with the same name.
                dset.WriteXml(selectedFolder);

                // Once registered, a call to LoadLocalSystemViewPreset with this same path returns
                // null because the path is already in the list.
                Properties.Settings.Default.LocalSystemViewPresets.Add(selectedFolder);
                Properties.Settings.Default.Save();
            }
            catch (Exception exc)
            {
                // Any failure is logged and returns false; a failure after WriteXml leaves the
                // file on disk without registering it.
                DebugExceptionCategory.Bug(Logger.Log, "Wrong!", exc);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Creates a list of mail configuration from a data table.
        /// </summary>
        /// <param name="data_table">The data table with configurations.</param>
        /// <returns>
        /// A list of <see cref="GlobalVariables.MailConfigurationType"/> for every row in the data_table.
        /// </returns>
        public static List<GlobalVariables.MailConfigurationType> Get_mail_configurations(DataTable data_table)
        {
            // The static Mails_configuration field is replaced on every call, so the returned list
            // is that shared instance.
            Mails_configuration = new List<GlobalVariables.MailConfigurationType>();
            GlobalVariables.MailConfigurationType mail;
            foreach (DataRow row in data_table.Rows)
            {
                mail = new GlobalVariables.MailConfigurationType();
                // Each column is optional: a missing column or a DBNull cell leaves the field at
                // its default.
                if (data_table.Columns.Contains("Application Type") && row["Application Type"] != DBNull.Value)
                    mail.Application_type = row["Application Type"].ToString();
                if (data_table.Columns.Contains("Feedback Type") && row["Feedback Type"] != DBNull.Value)
                    mail.Feedback_type = (GlobalVariables.MailFeedbackType)row["Feedback Type"];
                if (data_table.Columns.Contains("Source Mail") && row["Source Mail"] != DBNull.Value)
                    mail.Source_mail = row["Source Mail"].ToString();
                if (data_table.Columns.Contains("User Name") && row["User Name"] != DBNull.Value)
                    mail.User_name = row["User Name"].ToString();
                if (data_table.Columns.Contains("Password") && row["Password"] != DBNull.Value)
                    mail.Password = row["Password"].ToString();
                // The direct int cast throws InvalidCastException if the column is typed long or
                // decimal.
                if (data_table.Columns.Contains("Port") && row["Port"] != DBNull.Value)
                    mail.Port = (int)row["Port"];
                if (data_table.Columns.Contains("Smtp") && row["Smtp"] != DBNull.Value)
                    mail.Smtp = row["Smtp"].ToString();
                if (data_table.Columns.Contains("Mail Adresses") && row["Mail Adresses"] != DBNull.Value)
                    mail.Mail_adresses = new List<string>(row["Mail Adresses"].ToString().Split(','));
                if (data_table.Columns.Contains("Max Size") && row["Max Size"] != DBNull.Value)
                    mail.Max_size = (int)row["Max Size"];

                Mails_configuration.Add(mail);
            }
            return Mails_configuration;
        }
        /// <summary>
        /// Select language, update it in the settings file. 
        /// </summary>
        /// <param name="language"></param>
        public static void Select_language(LanguagesType language)
        {
            // Selecting the language that is already active does nothing and publishes no event.
            if (language == GlobalVariables.Selected_language) return;
            GlobalVariables.Selected_language = language;
            // The language is kept in settings as an integer taken from the enum's GetHashCode.
            Properties.Settings.Default.Selected_language = language.GetHashCode();
            Properties.Settings.Default.Save();
            // Translations are reloaded before the event is published, so listeners see the new
            // values when they react.
            Get_selected_language(language);
            Publish(new SelectedLanguageChangedEvent(language), false);
        }

        /// <summary>
        /// Load default translations for the app.
        /// </summary>
        public static void Load_default_app_translations()
        {
            // Loads translations for whatever language is currently selected.
            Get_selected_language(GlobalVariables.Selected_language);
        }


        public static void Add_language_key(TranslationRowType translation_row)
        {
        }

        /// <summary>
        /// Query to get the correct language table and assign it to the global object.
        /// </summary>
        /// <param name="selected_language">The selected language.</param>
        public static void Get_selected_language(LanguagesType selected_language)
        {
            try
            {
                // Errors are logged as fatal and not rethrown, so callers cannot tell that loading
                // failed.
                DatabaseBalanceFunctions.UpdateTranslationValues(selected_language);

            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("Translation Table not loaded - " + ex.Message);
            }
        }

        /// <summary>
        /// Inserts a new language key to the DB and to the dictionary.
        /// </summary>
        /// <param name="new_translation_key">The translation row.</param>
        public static void Insert_new_traslations(TranslationRowType new_translation_key)
        {

            // A key counts as existing only when both the source string and the controller name
            // match; the same text under another controller is inserted as a new row.
            if (DataStore.Languages_dictionary.Keys.FirstOrDefault(key => key.Source_string == new_translation_key.Source_string && key.Controller_Name == new_translation_key.Controller_Name) != null)
            {
                return;
            }

            // Add translation row to data base
            DatabaseAccessors.CommonDataBaseAPI.AddRow("Translations", new string[]
            {
                LanguagesType.English.ToString(),
                "Max Width",
                "Controller Name",
                "Font Weight",
                "Font Family",
                "Font Style",
                "Font Stretch",
                "Font Size"
            },
                                                    new string[]
                                                    {
                                                        new_translation_key.Source_string,
                                                        !double.IsInfinity(new_translation_key.Max_Width.Value) && !double.IsNaN(new_translation_key.Max_Width.Value) ? new_translation_key.Max_Width.ToString() : "",
                                                        new_translation_key.Controller_Name,
                                                        new_translation_key.Font_Weight,
                                                        new_translation_key.Font_Family,
                                                        new_translation_key.Font_Style,
                                                        new_translation_key.Font_Stretch,
                                                        new_translation_key.Font_Size.ToString()
                                                    },
                                                    avoid_duplicates: true, Keys_columns_ids: new List<int>() { 0, 2 });
            // The new key is added to the dictionary with an empty translation.
            DataStore.Languages_dictionary.Add(new_translation_key, "");


        }

        /// <summary>
        /// Updates translation data base in case of a new key value.
        /// </summary>
        /// <param name="new_translation_key">New translation row.</param>
        /// <returns>True if data base is updated properly</returns>
        public static bool Update_traslation_data_base(TranslationRowType new_translation_key)
        {
            // Starts as true and turns false only when an exception is caught; a skipped update
            // still reports true.
            bool b_is_Data_base = true;
            try
            {
                // Insert translation key
                if (!new_translation_key.Is_update)
                {
                    // Non-update rows go through the insert path, which ignores keys that already
                    // exist.
                    Insert_new_traslations(new_translation_key);
                }
                else if (DataStore.Languages_dictionary.Keys.FirstOrDefault(key => key.Source_string == new_translation_key.Source_string) != null)
                {
                    // Unlike the insert path, a width of zero is also stored as empty here, along
                    // with infinity and NaN.
                    var maxWidth = !double.IsInfinity(new_translation_key.Max_Width.Value) && !double.IsNaN(new_translation_key.Max_Width.Value) && new_translation_key.Max_Width != 0 ? new_translation_key.Max_Width.ToString() : "";
                    string[] columns = new string[] { LanguagesType.English.ToString(), "Max Width", "Controller Name", "Font Weight", "Font Family", "Font Style", "Font Stretch", "Font Size" };
                    string[] values = new string[] { new_translation_key.Source_string, maxWidth, new_translation_key.Controller_Name, new_translation_key.Font_Weight, new_translation_key.Font_Family, new_translation_key.Font_Style, new_translation_key.Font_Stretch, new_translation_key.Font_Size.ToString() };
                    List<string> whereColumns = new List<string> { LanguagesType.English.ToString(), "Controller Name" };
                    List<string> whereValues = new List<string> { new_translation_key.Source_string, new_translation_key.Controller_Name };
                    // The row is matched on both English text and controller name, so a source
                    // string that exists only under another controller updates no row.
                    DatabaseAccessors.CommonDataBaseAPI.UpdateRow("Translations", columns, values, whereColumns, whereValues);

                    DataStore.Languages_dictionary.Add(new_translation_key, "");
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the insert or update path are logged and turned into false.
                b_is_Data_base = false;
                Logger.Log.Error("Translation db problem - " + ex.Message);
            }
            return b_is_Data_base;
        }

        /// <summary>
        /// Get Langauge table.
        /// </summary>
        public static void Get_language_table(string columns = "*", string condition = "")
        {
            // Columns and condition are concatenated directly into the SQL, so condition must
            // begin with its own leading space, e.g. " WHERE ...".
            DataTable Language_table = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Translations]" + condition, 240);

            // The table goes in the first constructor slot of LanguageTableEvent, which is how
            // subscribers identify the translations table.
            Publish(new LanguageTableEvent(Language_table), false);
        }

        /// <summary>
        /// Get Stop reasons.
        /// </summary>
        public static void Get_stop_reasons_table(string columns = "*", string condition = "")
        {
            // Read through SWGeneralDataBaseAPI, not CommonDataBaseAPI, and published in the
            // fourth event slot.
            DataTable Stop_reasons_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Stop Reasons]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, Stop_reasons_table), false);
        }

        /// <summary>
        /// Get robot messages.
        /// </summary>
        public static void Get_robot_messages_table(string columns = "*", string condition = "")
        {
            // Published in the sixth slot of LanguageTableEvent.
            DataTable RobotMessagesTable = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[RobotMessages]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, null, RobotMessagesTable), false);
        }

        /// <summary>
        /// Get Edge near wire end reasons.
        /// </summary>
        public static void Get_edge_near_wire_end_reasons_table(string columns = "*", string condition = "")
        {
            // Published in the eighth slot.
            DataTable Edge_near_wire_end_reasons_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Edge Near Wire End Reasons]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, null, null, null, Edge_near_wire_end_reasons_table), false);
        }

        /// <summary>
        /// Get Edge end reasons.
        /// </summary>
        public static void Get_edge_end_reasons_table(string columns = "*", string condition = "")
        {
            // Published in the seventh slot.
            DataTable Edge_end_reasons_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Edge End Reasons]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, null, null, Edge_end_reasons_table), false);
        }

        /// <summary>
        /// Get Departure disable reasons.
        /// </summary>
        public static void Get_departure_disable_reasons_table(string columns = "*", string condition = "")
        {
            // Published in the fifth slot.
            DataTable Departure_disable_reasons_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Departure Disable Reasons]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, Departure_disable_reasons_table), false);
        }

        /// <summary>
        /// Get Operation stop states.
        /// </summary>
        public static void Get_operation_stop_states_table(string columns = "*", string condition = "")
        {
            // Published in the ninth slot.
            DataTable Operation_stop_states_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Operation Stop States]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, null, null, null, null, Operation_stop_states_table), false);
        }

        /// <summary>
        /// Get Operation stop event types.
        /// </summary>
        public static void Get_operation_stop_event_types_table(string columns = "*", string condition = "")
        {
            // Published in the tenth slot.
            DataTable Operation_stop_event_types_table = DatabaseAccessors.SWGeneralDataBaseAPI.SendQuery("SELECT " + columns + " FROM [dbo].[Operation Stop Event Types]" + condition, 240);

            Publish(new LanguageTableEvent(null, null, null, null, null, null, null, null, null, Operation_stop_event_types_table), false);
        }

        /// <summary>
        /// Get software version table.
        /// </summary>
        public static DataTable Get_software_version_table(string columns = "*", string condition = "")
        {
            // The table is both published in the first ServerSettingEvent slot and returned to the
            // caller.
            DataTable Software_Version_Table = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT " + columns + " FROM SoftwareVersionNew" + condition, 240);

            Publish(new ServerSettingEvent(Software_Version_Table), false);

            return Software_Version_Table;
        }

        /// <summary>
        /// Get software history version table.
        /// </summary>
        public static DataTable Get_software_version_history_table(string columns = "*", string condition = "")
        {
            // The history table is only returned; no event is published for it.
            DataTable Software_History_Version_Table = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT " + columns + " FROM SoftwareVersionsHistory" + condition, 240);

            return Software_History_Version_Table;
        }

        /// <summary>
        /// Get robot operation data per robot type.
        /// </summary>
        public static void Get_robot_opreation_data_table(string robot_type, string robot_serial, string condition = "", string num_of_result = "10")
        {
            int top;
            // A non-numeric count leaves top at 0, e.g. "abc" gives "SELECT TOP 0", which returns
            // no rows.
            int.TryParse(num_of_result, out top);
            // The table name is built from the robot type with any ']' doubled so that it stays
            // inside the bracketed identifier, e.g. "A]B" gives [OperationData_A]]B]. A null robot
            // type yields the table name OperationData_.
            DataTable Robot_operation_data_table = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT TOP " + top + "  * FROM [SW_ROBOT_OPERATION_DATA].[dbo].[OperationData_" + robot_type?.Replace("]", "]]") + "]" + condition, 240);
            // Published in the third ServerSettingEvent slot.
            Publish(new ServerSettingEvent(null, null, Robot_operation_data_table), false);
        }

        /// <summary>
        /// Get robot operation data per robot type from cloud.
        /// </summary>
        public static void Get_robot_opreation_data_per_robot_type_table(string robot_type)
        {
            // Single quotes in the robot type are doubled to keep it inside the N'...' literal,
            // e.g. "O'X" becomes N'O''X'. The result is published in the fourth ServerSettingEvent
            // slot.
            DataTable Robot_operation_data_table = DatabaseAccessors.CommonDataBaseAPI.SendQuery("SELECT * FROM [SW_ROBOT_OPERATION_DATA].[dbo].[Robot Operation Data Per Robot Type]Where [Robot Type] =N'" + robot_type?.Replace("'", "''") + "'", 240);

            Publish(new ServerSettingEvent(null, null, null, Robot_operation_data_table), false);
        }

        public static void Get_tranlation_users()
        {
            // Loads the whole users table and lets ORMConverter fill the static collection passed
            // to it.
            DataTable dt = CommonDataBaseAPI.GetTable("[Zalvefen Translate Users]");
            ORMConverter.GetZalvefenTranslateUsers(dt, Zalvefen_translate_users);
        }

        /// <summary>
        /// Gets the robot operation data of the specified Robot and date range.
        /// </summary>
        /// <param name="serial">The serial.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="getDataFromCloud">if set to <c>true</c> [get data from cloud].</param>
        public static async void GetRobotOperationData(CancellationToken cancellationToken, string serial, DateTime startDate, DateTime endDate, bool getDataFromCloud)
        {

            // Runs the data history workflow for one serial and date range on the thread pool. The
            // result is never returned: it is always published through DataHistoryEvent, with its
            // Error set when the run was cancelled, aborted or failed. As an async void method,
            // callers cannot await it, and exceptions raised after the try block are not caught
            // here.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            DataHistoryResult dataHistoryResult = new DataHistoryResult();

            try
            {
                // The cancellation token goes into the workflow arguments, so cancellation
                // surfaces as OperationCanceledException and is caught below.
                var dataHistoryEventArgs = new DataHistoryWorkflowArgs(cancellationToken, serial, startDate, endDate, getDataFromCloud);

                await Task.Run(async () =>
                {
                    var result = await DataHistoryWorkflow.Execute(dataHistoryEventArgs);
                    // The default result is replaced only on success; on any caught exception the
                    // initial empty result carries the error code.
                    dataHistoryResult = result;
                });
            }
            catch (OperationCanceledException)
            {
                dataHistoryResult.Error = DataHistoryResult.Errors.OperationCanceledException;
            }
            catch (Infra.Exceptions.WorkflowAbortException)
            {
                dataHistoryResult.Error = DataHistoryResult.Errors.AbortException;
            }
            catch (Exception exc)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Data history workflow failed", exc);
                dataHistoryResult.Error = DataHistoryResult.Errors.UnknownError;
            }
            sw.Stop();

            foreach (var operation in dataHistoryResult.Operations)
            {
                // A charge whose start time was never set, i.e. DateTime.MinValue, has its stop
                // success cleared to null instead of carrying a true or false value.
                if (operation.Charge.StartDatetime == DateTime.MinValue)
                {
                    operation.Charge.OperationStopInfo.Success = null;
                }
            }
            // Publishing happens on every path, so subscribers must check Error before using
            // Operations.
            Infra.Events.EventManager.RobotInfoEventAggregator.GetEvent<Infra.Events.DataHistoryEvent>().Publish(new Infra.Events.DataHistoryEventArgs(dataHistoryResult));
        }


        /// <summary>
        /// Checks for the data connection.
        /// </summary>
        /// <returns>True if connection is established</returns>
        public static bool Check_history_data_connection()
        {
            try
            {
                // The stored secure credentials are converted to plain strings only for this
                // check.
                bool b = Check_sql_connection(GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN, _sqlUser.ToUnsecuredString(), _sqlPass.ToUnsecuredString(), GlobalVariables.OPERATION_DATA_SQL_SERVER_PORT);
                Logger.Log.InfoFormat("Data History check Connection result - {0}", b);
                return b;
            }
            catch (Exception ex)
            {
                // An exception is logged together with the server name and reported as no
                // connection.
                Logger.Log.Error("Connection to " + GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + " lost - " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Checks the robot serial versus priority.
        /// </summary>
        /// <param name="robot_serial_number">The robot serial number.</param>
        /// <returns>True of the robot serial pair with Priority</returns>
        public static bool Check_robot_serial_vs_priority(string robot_serial_number = null)
        {
            try
            {
                // With no serial given, the connected robot's serial is used; with no robot
                // connected the answer is false without any ERP call.
                if (robot_serial_number == null)
                {
                    if (GlobalVariables.Robot_info.Connected)
                        robot_serial_number = GlobalVariables.Robot_info.RobotSerialNumber;
                    else
                        return false;
                }
                // The first list entry can hold a connection error message and the second an ERP
                // error message; those are the two places tested below.
                List<string> ret = Server.API.PriorityAPI.Get_all_robot_data_from_priority(robot_serial_number, 3000);
                Dictionary<ERPRobot, string> dict = Server.API.PriorityAPI.Get_robot_info_details(robot_serial_number, 3000);
                // A name-resolution failure message in the first entry means the ERP server was
                // not reachable.
                if (ret[0] == "The remote name could not be resolved: 'erp.vendor.example'")
                {
                    // No connection to server
                    return false;
                }
                else if (ret[1] == "ErrorMsg=No Data Found" || ret[1] == "ErrorMsg=Parameter input is not valid" || ret[1] == @"ErrorMsg=You are not authorized to use this service,please contact Example Vendor .")
                {
                    // ERP error
                    return false;
                }
                // A reply list with fewer than two entries throws on indexing, which the catch
                // turns into false.
                return true;
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Piority not good!", ex);
            }
            return false;
        }

        /// <summary>
        /// Check priority for robot type.
        /// </summary>
        /// <param name="robot_serial_number">The robot_serial_number.</param>
        /// <returns>The robot type</returns>
        public static RobotType Check_robot_type_vs_priority(string robot_serial_number = null)
        {
            // Starts as Unknown and is returned unchanged when no rule matches or an exception is
            // caught.
            RobotType robot_type = RobotType.Unknown;
            try
            {
                List<string> ret = Server.API.PriorityAPI.Get_all_robot_data_from_priority(robot_serial_number);
                // Index 19 of the ERP reply holds a "Platform=..." entry, so it is read only when
                // the list has at least 20 entries.
                if (ret.Count() > 19)
                {
                    switch (ret[19])
                    {
                        case "Platform=RS Robot":
                            robot_type = RobotType.RS;
                            break;
                        case "Platform=RC Robot":
                            robot_type = RobotType.RC;
                            break;
                        case "Platform=RX Robot":
                            robot_type = RobotType.RX;
                            break;
                        case "Platform=RK Robot":
                            robot_type = RobotType.RK;
                            break;
                        default:
                            // For an unrecognised platform, the serial text decides. Checks run in
                            // order, so a serial containing both "RS" and "RC" maps to RS, and
                            // "KA" or "KI" map to RK and "TI" to RT.
                            if (robot_serial_number.Contains("RS"))
                            {
                                robot_type = RobotType.RS;
                            }
                            else if (robot_serial_number.Contains("RC"))
                            {
                                robot_type = RobotType.RC;
                            }
                            else if (robot_serial_number.Contains("RX"))
                            {
                                robot_type = RobotType.RX;
                            }
                            else if (robot_serial_number.Contains("RK") || robot_serial_number.Contains("KA") || robot_serial_number.Contains("KI"))
                            {
                                robot_type = RobotType.RK;
                            }
                            else if (robot_serial_number.Contains("TI"))
                            {
                                robot_type = RobotType.RT;
                            }
                            break;
                    }

                }
                else
                {
                    // Without enough ERP data, a leading letter also counts, e.g. "S1234" gives RS
                    // and "T55" gives RT. In these fallback paths a null serial makes Contains
                    // throw, which the catch turns into Unknown.
                    if (robot_serial_number.Contains("RS") || robot_serial_number.StartsWith("S"))
                    {
                        robot_type = RobotType.RS;
                    }
                    else if (robot_serial_number.Contains("RC") || robot_serial_number.StartsWith("C"))
                    {
                        robot_type = RobotType.RC;
                    }
                    else if (robot_serial_number.Contains("RX") || robot_serial_number.StartsWith("X"))
                    {
                        robot_type = RobotType.RX;
                    }
                    else if (robot_serial_number.Contains("RK") || robot_serial_number.StartsWith("K"))
                    {
                        robot_type = RobotType.RK;
                    }
                    else if (robot_serial_number.Contains("RT") || robot_serial_number.StartsWith("T"))
                    {
                        robot_type = RobotType.RT;
                    }
                }
                // The serial and the chosen type are logged on every successful path, including
                // when the result is Unknown.
                Logger.Log.InfoFormat("Robot_serial_number = {0}, robot_type = {1}", robot_serial_number, robot_type.ToString());
                return robot_type;
            }
            catch (Exception ex)
            {
                // Exceptions from the ERP call or from the serial checks are logged, and the
                // current value, normally Unknown, is returned.
                DebugExceptionCategory.Bug(Logger.Log, "Something with Priority!", ex);
            }
            return robot_type;
        }
    }
}
