/*
 * Decides whether a connected robot, or one picked by an ESB string, needs a software update: it
 * matches the robot's reported versions against DataStore.SoftwareVersions, filtered by client
 * hash, project hash and robot type, and returns the outcome as a SoftwareUpdatesEvent. When that
 * outcome has no error, the chosen entry's CRC, memory size and full update path are copied into
 * GlobalVariables.Robot_info for the steps that follow. The settings helpers save robot settings
 * as CSV or indented JSON files named by serial number and timestamp. They also write saved
 * settings back one parameter at a time with three tries each, and report the result through
 * LoadSettingsResultEvent. The notification helpers reset or extend the shared GlobalVariables
 * message lists and publish matching note events through EventAggregator, while Publish hands
 * other events to Publisher.Instance, either inline or on a thread-pool task.
 */
using Infra;
using Infra.RobotObjects;
using Newtonsoft.Json;
using Server.API;
using Server.Events;
using Server.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using System.Diagnostics;
using Server.Events.Notify;
using Server.Scheduler;
using GlobalVariables = Infra.GlobalVariables;

namespace Server
{
    /// <summary>
    /// The manager class of all the robot functionality
    /// </summary>
    public static partial class Manager
    {
        /// <summary>
        /// Returns a SoftwareUpdatesEvent of (error, update required, message, folder path, matched
        /// entry). For types other than RK, only release and test ids decide the result. RK also
        /// weighs bootloader, BLE, UI and monitor versions and the force flags. selected_esb is
        /// consulted only when no robot is connected. softwareVersion and failedOnZeroVersion take
        /// effect only on the connected RK path.
        /// </summary>
        public static SoftwareUpdatesEvent Get_Software_Update_Event(string selected_esb = null, RobotType robot_type = RobotType.Unknown, SoftwareVersion softwareVersion = null, bool failedOnZeroVersion = false)
        {
            //Get the controller type from the GlobalVariables unless it's a download tool operation
            if (robot_type == RobotType.Unknown)
                robot_type = GlobalVariables.Robot_info.RobotType;
            else
                Get_robot_configuration();

            // A null table and an empty table give the same error result, with a null entry,
            // before any robot state is read. For example, Count 0 returns error true and update
            // false.
            if (DataStore.SoftwareVersions == null)
            {
                Logger.Log.Debug("Software_version_table is null");
                return new SoftwareUpdatesEvent(true, false, "there is no connection to the sql server or local DB", "", null);
            }
            if (DataStore.SoftwareVersions.Count == 0)
            {
                Logger.Log.Debug("Software_version_table is empty");
                return new SoftwareUpdatesEvent(true, false, "there is no connection to the sql server or local DB", "", null);
            }

            // These defaults mean "error, no update". A branch below that does not assign a value
            // leaves its default in the returned event.
            bool error = true;
            bool update_required = false;
            string message = string.Empty;
            string software_folder_path = string.Empty;
            // Starts as an empty SoftwareVersion, not null. Early returns that happen before any
            // lookup (robot not responding, zero versions, RK with neither connection nor ESB)
            // therefore carry this empty object.
            var event_args_software_version = new SoftwareVersion();


            // Every robot type except RK is handled here, and only the release and test ids are
            // compared.
            if (robot_type != RobotType.RK)
            {
                if (GlobalVariables.Robot_info.Connected)
                {
                    // A mainboard version of 0 selects the entry by the robot's current release
                    // id. Any other value selects it by membership in the entry's
                    // MainboardVersionsList.
                    if (GlobalVariables.Robot_info.Mainboard_version == 0)
                    {
                        // Find returns the first entry, in list order, whose client hash, project
                        // hash, robot type and release id all match.
                        event_args_software_version =
                            DataStore.SoftwareVersions.Find(
                                current_version => current_version.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()
                                                   &&
                                                   current_version.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()
                                                   && current_version.RobotType == robot_type
                                                   &&
                                                   current_version.SoftwareVersionRelease ==
                                                   GlobalVariables.Robot_info.Software_release_id);
                        // No entry exists for the robot's current release, so no folder can be
                        // named.
                        if (event_args_software_version == null)
                        {
                            error = true;
                            update_required = false;
                            message = "Unknown path";
                            software_folder_path = string.Empty;
                        }
                        else if (GlobalVariables.Robot_info.Software_test_id != event_args_software_version.SoftwareVersionTest)
                        {
                            // Same release but a different test id means an update. The folder is
                            // "release.test", so an entry with release 5 and test 3 gives "5.3".
                            error = false;
                            update_required = true;
                            message = string.Empty;
                            software_folder_path = event_args_software_version.SoftwareVersionRelease + "." + event_args_software_version.SoftwareVersionTest;
                        }
                        else
                        {
                            // Release and test ids both match the entry, so no update is needed.
                            error = false;
                            update_required = false;
                            message = string.Empty;
                            software_folder_path = string.Empty;
                        }
                    }
                    else
                    {
                        //====================================================================== 
                        String Debug_messages = String.Empty;
                        // The pattern accepts only letters, digits and spaces, and it also matches
                        // an empty string. The next condition therefore rules out the empty serial
                        // separately.
                        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9 ]*$");
                        // The mainboard version is sent through PriorityAPI only when the robot
                        // serial is non-empty and passes the pattern and the mainboard serial is
                        // non-empty. The text it returns becomes Debug_messages, which is carried
                        // into the message of every outcome in this branch. When a check fails, a
                        // robot serial problem is reported ahead of a mainboard serial problem.
                        if (GlobalVariables.Robot_info.RobotSerialNumber != String.Empty && rgx.IsMatch(GlobalVariables.Robot_info.RobotSerialNumber)
                            && GlobalVariables.Robot_info.MainboardSerialNumber != String.Empty)
                            Debug_messages = PriorityAPI.Update_priority_mainboard_version(GlobalVariables.Robot_info.RobotSerialNumber, (int)robot_type, GlobalVariables.Robot_info.MainboardSerialNumber, GlobalVariables.Robot_info.Mainboard_version);
                        else if (GlobalVariables.Robot_info.RobotSerialNumber == String.Empty || !rgx.IsMatch(GlobalVariables.Robot_info.RobotSerialNumber)) Debug_messages += "Invalid Robot Serial Number";
                        else Debug_messages += "Invalid Mainboard Serial Number";
                        //======================================================================

                        event_args_software_version = DataStore.SoftwareVersions.Find(
                                                        current_version => current_version.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()
                                                                           && current_version.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()
                                                                           && current_version.RobotType == robot_type
                                                                           && current_version.MainboardVersionsList.Contains(GlobalVariables.Robot_info.Mainboard_version)
                                                                    );
                        // No entry lists this mainboard version. The error text is followed, on a
                        // new line, by the result of the serial checks or the call above.
                        if (event_args_software_version == null)
                        {
                            error = true;
                            update_required = false;
                            message = "Unsupported Mainboard Version" + Environment.NewLine + Debug_messages;
                            software_folder_path = string.Empty;
                        }
                        else if (GlobalVariables.Robot_info.Software_test_id == 255 && GlobalVariables.Robot_info.Software_release_id != event_args_software_version.SoftwareVersionRelease)//first time in factory(after transport detector the sw total update to the release)
                        {
                            // A test id of 255 with a release different from the entry's forces an
                            // update to the entry's "release.test" folder.
                            error = false;
                            update_required = true;
                            message = Debug_messages;
                            software_folder_path = event_args_software_version.SoftwareVersionRelease + "." + event_args_software_version.SoftwareVersionTest;
                        }
                        else if (GlobalVariables.Robot_info.Software_release_id != event_args_software_version.SoftwareVersionRelease || (GlobalVariables.Robot_info.Software_release_id == event_args_software_version.SoftwareVersionRelease && GlobalVariables.Robot_info.Software_test_id != 255 && GlobalVariables.Robot_info.Software_test_id != event_args_software_version.SoftwareVersionTest))
                        {
                            // An update is needed when the release differs, or when the release
                            // matches and the test id differs and is not 255. For an entry 7.2, a
                            // robot at 7.255 falls through to "no update", while a robot at 7.1
                            // gets folder "7.2".
                            error = false;
                            update_required = true;
                            message = Debug_messages;
                            software_folder_path = event_args_software_version.SoftwareVersionRelease.ToString() + "." + event_args_software_version.SoftwareVersionTest.ToString();
                        }
                        else
                        {
                            // The robot is current, but the message still carries the result of
                            // the mainboard serial checks or call.
                            error = false;
                            update_required = false;
                            message = Debug_messages;
                            software_folder_path = string.Empty;
                        }
                    }
                    
                }
                else if (selected_esb != null)
                {
                    // With no robot connected, the entry is the first one whose ESB contains
                    // selected_esb for this client, project and type. The robot's versions play no
                    // part here.
                    event_args_software_version =
                        DataStore.SoftwareVersions.Find(
                            current_version => current_version.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()
                                               &&
                                               current_version.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()
                                               && current_version.ESB.Contains(selected_esb)
                                               && current_version.RobotType == robot_type);
                    if (event_args_software_version == null)
                    {
                        // The given ESB matched no entry for this client, project and type.
                        error = true;
                        update_required = false;
                        message = "Invalid ESB";
                        software_folder_path = string.Empty;
                    }
                    else
                    {
                        // A matching ESB always yields an update, because no connected robot
                        // exists to compare against.
                        error = false;
                        update_required = true;
                        message = string.Empty;
                        software_folder_path = event_args_software_version.SoftwareVersionRelease + "." + event_args_software_version.SoftwareVersionTest;
                    }
                }
                else
                {
                    // There is neither a connection nor an ESB, so nothing can be chosen.
                    error = true;
                    update_required = false;
                    message = "Process has failed, Try again.";
                    software_folder_path = string.Empty;
                }
            }
            else
            {
                // On the connected RK path, the robot is re-queried first, and then its
                // bootloader, BLE and software versions are compared with the entry.
                if (GlobalVariables.Robot_info.Connected)
                {
                    // Telemetry is requested up to ten times, stopping at the first success. The
                    // configuration is then requested up to ten times, until a known robot type
                    // comes back. Both requests must succeed, or the robot is reported as not
                    // responding.
                    bool Chk_Guil_Telemetry_good = false;
                    RobotType Chk_Robot_type = RobotType.Unknown;
                    for (int i = 0; i < 10; i++)
                    {
                        Chk_Guil_Telemetry_good = Get_robot_telemetry(true, 500);
                        if (Chk_Guil_Telemetry_good) break;
                    }
                    for (int i = 0; i < 10; i++)
                    {
                        Chk_Robot_type = Robot_api.RobotSendRobotConfiguration(true, 500);
                        if (Chk_Robot_type != RobotType.Unknown) break;
                    }
                    // This early return carries the still-empty version object and an empty folder
                    // path.
                    if (Chk_Robot_type == RobotType.Unknown || Chk_Guil_Telemetry_good == false)
                    {
                        message = "The robot is not responding";
                        error = true;
                        update_required = false;
                        software_folder_path = "";
                        return new SoftwareUpdatesEvent(error, update_required, message, software_folder_path, event_args_software_version);
                    }
                    
                    // Blocks the calling thread for a fixed 450 ms between the queries above and
                    // the version reads below.
                    Thread.Sleep(450);
                    // When asked, any zero version ends the check with an error that lists each
                    // zero part on its own line. For example, a controller test id of 0 and a UI
                    // id of 0 give "Controller version is Zero." and then "UI version is Zero.".
                    // The folder path is still empty at this point.
                    if (failedOnZeroVersion == true)
                    {
                        message = "";

                        if (GlobalVariables.Robot_info.Software_release_id == 0 || GlobalVariables.Robot_info.Software_test_id == 0) message = message + "Controller version is Zero." + Environment.NewLine;
                        if (GlobalVariables.Robot_info.Monitor_release_id == 0 || GlobalVariables.Robot_info.Monitor_test_id == 0) message = message + "Monitor version is Zero." + Environment.NewLine;
                        if (GlobalVariables.Robot_info.UI_software_id == 0) message += "UI version is Zero.";
                        if (message != "")
                        {
                            error = true;
                            update_required = false;
                            return new SoftwareUpdatesEvent(error, update_required, message, software_folder_path, event_args_software_version);
                        }

                    }
                    // A caller-supplied entry skips the table lookup. In that case
                    // software_folder_path stays empty until the update branch below sets it.
                    if (softwareVersion != null)
                    {
                        event_args_software_version = softwareVersion;
                    }
                    else
                    {
                        // The lookup here is by mainboard version only. Unlike the non-RK path,
                        // the folder is the entry's SoftwareVersionPath rather than
                        // "release.test".
                        event_args_software_version =
                           DataStore.SoftwareVersions.Find(
                               current_version => current_version.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()
                                                  &&
                                                  current_version.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()
                                                  && current_version.RobotType == robot_type
                                                  && current_version.MainboardVersionsList.Contains(GlobalVariables.Robot_info.Mainboard_version));
                        if (event_args_software_version != null) software_folder_path = event_args_software_version.SoftwareVersionPath;
                    }

                    // A mainboard version of 0 is reported separately from any other failed
                    // lookup.
                    if (event_args_software_version == null)
                    {
                        error = true;
                        update_required = false;
                        software_folder_path = string.Empty;
                        if (GlobalVariables.Robot_info.Mainboard_version == 0) message = "Mainboard version is 0";
                        else                                                   message = "Unable to find software version";
                    }
                    else if (((GlobalVariables.Robot_info.Controller_bootloader_version < event_args_software_version.ControllerBootloaderVersion || GlobalVariables.Robot_info.Ui_bootloader_version < event_args_software_version.UIBootloaderVersion) && event_args_software_version.MustUpdateBootloaderVersion)
                              || (GlobalVariables.Robot_info.BLE_software_id < event_args_software_version.BLEVersion && event_args_software_version.MustUpdateBLEVersion))
                    {  //Controller_bootloader_version is the ESB. We can't rely on the current SW version being installed in the case of transportation.
                        // This block is reached when a mandatory controller or UI bootloader, or a
                        // mandatory BLE version, is behind the entry. Installed software ids are
                        // not consulted here.
                        message = "";

                        // From controller bootloader 18 upward, a single outcome is chosen by
                        // priority: a UI bootloader update offered without error, then a
                        // controller bootloader error, then a BLE error. Below 18 the result is
                        // always an error that lists every lagging part.
                        bool ControllerLowerThan18 = GlobalVariables.Robot_info.Controller_bootloader_version < 18;
                        if (!ControllerLowerThan18)
                        {
                            // The UI update is offered when the flag is set and the UI bootloader
                            // is behind, or when UI bootloader programming is forced. Otherwise a
                            // controller bootloader that is behind gives a controller error.
                            if ((event_args_software_version.MustUpdateBootloaderVersion && GlobalVariables.Robot_info.Ui_bootloader_version < event_args_software_version.UIBootloaderVersion) ||
                                event_args_software_version.ForceUIBootloaderProgramming)
                            {
                                // This is the only outcome in the firmware block that returns no
                                // error and offers an update.
                                update_required = true;
                                error = false; //In order to give the opportunity to switch back
                                message = message + "UI Firmware update required." + Environment.NewLine;
                            }
                            else if (event_args_software_version.MustUpdateBootloaderVersion)
                            {
                                // Only a controller bootloader behind the entry's value produces
                                // the controller error here.
                                if (GlobalVariables.Robot_info.Controller_bootloader_version < event_args_software_version.ControllerBootloaderVersion)
                                {
                                    error = true;
                                    update_required = false;
                                    message = message + "Controller Firmware update required." + Environment.NewLine;
                                }
                            }
                            else if (GlobalVariables.Robot_info.BLE_software_id < event_args_software_version.BLEVersion && event_args_software_version.MustUpdateBLEVersion)
                            {
                                // This BLE check is reached only when MustUpdateBootloaderVersion
                                // is false and no UI bootloader programming is forced.
                                error = true;
                                update_required = false;
                                message = message + "Bluetooth Firmware update required." + Environment.NewLine;
                            }
                        }
                        else
                        {
                            // Below 18, every lagging part is listed. For example, controller 17 <
                            // 20 and BLE 3 < 4, with both flags set, give the controller line
                            // followed by the Bluetooth line.
                            error = true;
                            update_required = false;
                            if (event_args_software_version.MustUpdateBootloaderVersion)
                            {
                                if (GlobalVariables.Robot_info.Controller_bootloader_version < event_args_software_version.ControllerBootloaderVersion)
                                    message = message + "Controller Firmware update required." + Environment.NewLine;
                                if (GlobalVariables.Robot_info.Ui_bootloader_version < event_args_software_version.UIBootloaderVersion)
                                    message = message + "UI Firmware update required." + Environment.NewLine;
                            }
                            if (GlobalVariables.Robot_info.BLE_software_id < event_args_software_version.BLEVersion && event_args_software_version.MustUpdateBLEVersion)
                            {
                                message = message + "Bluetooth Firmware update required." + Environment.NewLine;
                            }
                        }


                    }
                    else if ((GlobalVariables.Robot_info.Software_release_id != event_args_software_version.SoftwareVersionRelease
                                || GlobalVariables.Robot_info.Software_test_id != event_args_software_version.SoftwareVersionTest
                                || event_args_software_version.UIVersion != GlobalVariables.Robot_info.UI_software_id
                                || event_args_software_version.MonitorVersion != GlobalVariables.Robot_info.Monitor_test_id)
                                || event_args_software_version.ForceControllerProgramming
                                || event_args_software_version.ForceMonitorProgramming
                                || event_args_software_version.ForceUIProgramming
                                || event_args_software_version.ForceUIBootloaderProgramming)
                    {
                        // Reached when the release or test id, the UI id, or the monitor version
                        // (compared with the robot's monitor test id) differs, or when any force
                        // flag is set. Firmware that lags here is only noted in the message; it
                        // does not stop the update.
                        message = "";
                        if (GlobalVariables.Robot_info.Controller_bootloader_version < event_args_software_version.ControllerBootloaderVersion)
                            message = "Controller Firmware not updated." + Environment.NewLine;
                        if (GlobalVariables.Robot_info.BLE_software_id < event_args_software_version.BLEVersion)
                            message = message + "Bluetooth Firmware not updated." + Environment.NewLine;
                        if (GlobalVariables.Robot_info.Controller_bootloader_version < 18 && GlobalVariables.Robot_info.Ui_bootloader_version < event_args_software_version.UIBootloaderVersion)
                            message = "UI Firmware not updated." + Environment.NewLine;
  
                        // The update is offered even when firmware notes were added above.
                        error = false;
                        update_required = true;
                        // The returned folder is the entry's SoftwareVersionPath.
                        software_folder_path = event_args_software_version.SoftwareVersionPath;
                    }
                    else
                    {
                        // All versions match and nothing is forced, so no update is offered. A
                        // lagging controller bootloader is noted in preference to a lagging UI
                        // bootloader, and at most one of them is noted.
                        error = false;
                        update_required = false;
                        message = string.Empty;
                        software_folder_path = string.Empty;

                        if (GlobalVariables.Robot_info.Controller_bootloader_version < event_args_software_version.ControllerBootloaderVersion)  { message = "Controller Firmware not updated.";}
                        else if (GlobalVariables.Robot_info.Ui_bootloader_version < event_args_software_version.UIBootloaderVersion) { message = "UI Firmware not updated.";}
                    }
                }
                else if (selected_esb != null)
                {
                    // FindLast is used here, while the non-RK ESB lookup uses Find. When
                    // several entries share the ESB, this branch picks the last matching entry.
                    event_args_software_version =
                        DataStore.SoftwareVersions.FindLast(
                            current_version => current_version.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()
                                               &&
                                               current_version.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()
                                               && current_version.RobotType == robot_type
                                               && current_version.ESB.Contains(selected_esb));
                    // The ESB matched no entry, so the method returns at once with a null entry.
                    if (event_args_software_version == null)
                    {
                        error = true;
                        update_required = false;
                        message = "Invalid ESB";
                        software_folder_path = string.Empty;
                        return new SoftwareUpdatesEvent(error, update_required, message, software_folder_path, event_args_software_version);
                    }
                    // The entry's bootloader versions overwrite those in Robot_info. Later reads
                    // of these fields then see the ESB entry's values instead of anything read
                    // from a robot.
                    GlobalVariables.Robot_info.Controller_bootloader_version = event_args_software_version.ControllerBootloaderVersion;
                    GlobalVariables.Robot_info.Ui_bootloader_version = event_args_software_version.UIBootloaderVersion;
                    error = false;
                    update_required = true;
                    message = string.Empty;
                    software_folder_path = event_args_software_version.SoftwareVersionPath;
                }
                else
                {
                    // RK with neither a connection nor an ESB returns here, carrying the initial
                    // empty entry.
                    error = true;
                    update_required = false;
                    message = "Process has failed, Try again.";
                    software_folder_path = string.Empty;
                    return new SoftwareUpdatesEvent(error, update_required, message, software_folder_path, event_args_software_version);
                }
            }
        
            //Read the new CRC parameters
            //====================================================================== 
            if (!error)
            {
                // Only error-free results reach this point, including ones where no update is
                // needed. The stored path is Http_server_folder_path plus SoftwareVersionPath,
                // even on the non-RK paths where the returned folder is "release.test".
                GlobalVariables.Robot_info.Rom_crc = event_args_software_version.RomCRC;
                GlobalVariables.Robot_info.Cpu_memory_size = event_args_software_version.CPUMemorySize;
                GlobalVariables.Robot_info.Software_update_version_path = Http_server_folder_path + event_args_software_version.SoftwareVersionPath;
            }
            //======================================================================
            var software_update_event_result = new SoftwareUpdatesEvent(error, update_required, message, software_folder_path, event_args_software_version);
          
            return software_update_event_result;
        }

        
        #region Robot_settings
        //---> old method.
        /// <summary>
        /// The save eeprom param to scv file (only rk robot)
        /// </summary>
        public static bool Save_robot_eeprom_to_file()
        {
            // Declared outside the try so the catch can name the file in the log.
            var eeprom_path = "";
            try
            {
                // The file name is the serial, then " - ", then a local timestamp in
                // "yyyy.MM.dd_HH.mm.ss" form, then ".csv", inside the Temp subfolder of the
                // application folder.
                eeprom_path = Application_local_folder_path + "Temp\\" + GlobalVariables.Robot_info.RobotSerialNumber + " - " + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss") + ".csv";
                var eeprom_file_params = new StringBuilder();

                // Writes one line per parameter, in the dictionary's enumeration order, as
                // ID,Name,DefaultValue,Value.
                foreach (var eeprom_parameter in Robot_api.RobotResponse.EepromParameter.Values)
                {
                    eeprom_file_params.AppendLine(string.Format("{0},{1},{2},{3}", eeprom_parameter.ID, eeprom_parameter.Name, eeprom_parameter.DefaultValue, eeprom_parameter.Value));
                }
                // AppendAllText creates the file or appends to it. Two saves within the same
                // second therefore end up in one file.
                File.AppendAllText(eeprom_path, eeprom_file_params.ToString());
               
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing Temp folder, is logged and turned into false.
                Logger.Log.Error("Scv eeprom " + eeprom_path + " not saved - " + ex.Message);
                return false;
            }
        }

        #region  user setting

        /// <summary>
        /// Returns null when the file cannot be read or parsed, and also for robot types other than
        /// RK and RT. The type to deserialize is taken from the connected robot, not
        /// from the file.
        /// </summary>
        public static UserSettingsBase GetUserSettingFromFile(string path)
        {
            // Stays null unless the robot type is RK or RT and the file reads and parses.
            UserSettingsBase GetUserSettingsResult = null;
            JsonSerializerSettings setting = new JsonSerializerSettings();
            setting.Formatting = Newtonsoft.Json.Formatting.Indented;
            try
            {
                // Any read or parse exception is swallowed by the empty catch, and the method
                // returns null.
                string GetUserSettings = File.ReadAllText(path);

                // The target type comes from the connected robot's RobotType, not from the file or
                // its folder.
                if (GlobalVariables.Robot_info.RobotType == RobotType.RK)
                {
                    GetUserSettingsResult = (RKUserSettings)JsonConvert.DeserializeObject(GetUserSettings, typeof(RKUserSettings), setting);
                }
                else if (GlobalVariables.Robot_info.RobotType == RobotType.RT)
                {
                    GetUserSettingsResult = (RTUserSettings)JsonConvert.DeserializeObject(GetUserSettings, typeof(RTUserSettings), setting);
                }

            }
            catch (Exception)
            {

            }
            return GetUserSettingsResult;


        }

        /// <summary>
        /// Only RK and RT are saved. Other types return false without writing anything.
        /// The folder is created on first use.
        /// </summary>
        public static bool SaveUserSetting(UserSettingsBase GetUserSettingsResult, RobotType robotType)
        {
            // UserSettingsPath is assigned only in the RK and RT branches. Any other type returns
            // before the path is used.
            string UserSettingsPath, valuesUserSettingsSerialize;
            // The file name takes the serial from Robot_info, not from robotType or the settings
            // object. It has the form "serial - yyyy.MM.dd_HH.mm.ss.txt".
            var eeprom_path = GlobalVariables.Robot_info.RobotSerialNumber + " - " + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss") + ".txt";
            JsonSerializerSettings setting = new JsonSerializerSettings();
            setting.Formatting = Newtonsoft.Json.Formatting.Indented;
            try
            {

                if (robotType == RobotType.RK)
                {
                    // The folder string contains a space after "User Settings\".
                    // GetRobotSettingsList builds the same string, so both must change together.
                    UserSettingsPath = Application_local_folder_path + @"User Settings\ RK Robot" + @"\";
                    // Serialized with RKUserSettings as the declared type and indented formatting.
                    valuesUserSettingsSerialize = JsonConvert.SerializeObject(GetUserSettingsResult, typeof(RKUserSettings), setting);

                }
                else if (robotType == RobotType.RT)
                {
                    UserSettingsPath = Application_local_folder_path + @"User Settings\ RT Robot" + @"\";
                    valuesUserSettingsSerialize = JsonConvert.SerializeObject(GetUserSettingsResult, typeof(RTUserSettings), setting);
                }
                else return false;

                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(UserSettingsPath)) Directory.CreateDirectory(UserSettingsPath);
                // WriteAllText replaces a file of the same name, which happens when two saves fall
                // in the same second.
                File.WriteAllText(UserSettingsPath + eeprom_path, valuesUserSettingsSerialize);
            }
            catch (Exception)
            {
                // Any I/O or serialization exception is turned into false.
                return false;
            }
            return true;

        }

        public static Dictionary<string, string> GetRobotSettingsList()
        {
            // Keys are the part of the file name after the first '-', trimmed, and values are full
            // paths. "SN1 - T.txt" gives the key "T.txt".
            Dictionary<string, string> str = new Dictionary<string, string>();
            string UserSettingsPath = "";
            // Add throws on a duplicate key, and a missing folder makes GetFiles throw. In both
            // cases the catch returns whatever has been collected so far.
            try
            {
                // The folder is chosen from the connected robot's type. Other types get an empty
                // dictionary.
                if (GlobalVariables.Robot_info.RobotType == RobotType.RK)
                {
                    UserSettingsPath = Application_local_folder_path + @"User Settings\ RK Robot" + @"\";
                }
                else if (GlobalVariables.Robot_info.RobotType == RobotType.RT)
                {
                    UserSettingsPath = Application_local_folder_path + @"User Settings\ RT Robot" + @"\";
                }
                else return str;

                // GetFiles lists only this folder, not its subfolders.
                DirectoryInfo directory = new DirectoryInfo(UserSettingsPath);
                var files = directory.GetFiles();
                foreach (var file in files)
                {
                    // Only files whose names start with the connected robot's serial are listed.
                    if (file.Name.StartsWith(GlobalVariables.Robot_info.RobotSerialNumber))
                    {
                        str.Add(file.Name.Split('-')[1].Trim(), file.FullName);
                    }
                }
            }
            catch (Exception)
            {              
            }

            return str;
        }

        #endregion


        //---> old method.
        /// <summary>
        /// Save the robot settings parameters to file.
        /// </summary>
        public static bool Save_robot_setting()
        {
            var scv_path = "";
            try
            {
                // These CSV files go straight into "User Settings\", not into the RK or RT
                // subfolders, so GetRobotSettingsList does not list them.
                scv_path = Application_local_folder_path + "User Settings\\" + GlobalVariables.Robot_info.RobotSerialNumber + " - " + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss") + ".csv";
                var count_with_zero = 0;
                // When every entry has ContainZero set (which includes an empty dictionary, where
                // 0 equals 0), the method waits up to 30000 ms for the "RobotSettingsScheduler"
                // job. It returns false if the job does not finish in that time.
                count_with_zero = GlobalVariables.User_settings_dictionary.Count(oneUd => oneUd.ContainZero == true);
                if (count_with_zero== GlobalVariables.User_settings_dictionary.Count)
                {
                    Logger.Log.Warn("All user settings contains zero, read will try to re-read...");
                    bool success = SchedulerManager.WaitForFinish("RobotSettingsScheduler",30000);
                    if (!success) { return false; }
                    
                }
                // Recounted after the possible wait so the log line reports the current number.
                count_with_zero = GlobalVariables.User_settings_dictionary.Count(oneUd => oneUd.ContainZero == true);
                var user_setting_file_params = new StringBuilder();
                foreach (var user_setting in GlobalVariables.User_settings_dictionary)
                {
                    // One line per entry, taken from its ToString. UpLoad_robot_settings reads
                    // such lines back through the UserSettingType(string) constructor.
                    user_setting_file_params.AppendLine(user_setting.ToString());
                }               
                // Appends, so a second save in the same second adds to the same file.
                File.AppendAllText(scv_path, user_setting_file_params.ToString());
                Logger.Log.Info($"Scv file {scv_path} saved, total {GlobalVariables.User_settings_dictionary.Count} rows, {count_with_zero} contains zero!");
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged with the target path and returns false.
                Logger.Log.Error("Scv file " + scv_path + " not saved - " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Checks the existing csv files under the application folder.
        /// </summary>
        public static Dictionary<string, string> Get_robot_settings_List(bool get_dates_only = true)
        {
            // With get_dates_only, the serial, " - " and ".csv" are stripped, leaving the
            // timestamp as the key. Otherwise the key is the file name without ".csv". There is no
            // try here, so a missing folder throws to the caller.
            var csv_list = new Dictionary<string, string>();
            var directory = new DirectoryInfo(Application_local_folder_path + "User Settings\\");
            var files = directory.GetFiles();
            foreach (var file in files)
            {
                // Only file names that start with the connected robot's serial are taken.
                if (file.Name.StartsWith(GlobalVariables.Robot_info.RobotSerialNumber))
                {
                    if (get_dates_only)
                        csv_list.Add(file.Name.Replace(GlobalVariables.Robot_info.RobotSerialNumber + " - ", "").Replace(".csv", ""), Application_local_folder_path + "User Settings\\" + file.Name);
                    else
                        csv_list.Add(file.Name.Replace(".csv", ""), Application_local_folder_path + "User Settings\\" + file.Name);
                }
            }
            // Load_robot_settings_old picks the last entry of this dictionary when it is given no
            // path.
            return csv_list;
        }

        /// <summary>
        /// Re upload the robot saved settings to robot eeprom.
        /// </summary>
        /// <param name="path">path of the saved csv</param>
        public static void UpLoad_robot_settings(string path)
        {
            // The number of write attempts per parameter.
            int Stopwatch = 3;
            try
            {
                // Waits for a robot response, up to 60000 ms, before the file is opened.
                Wait_for_robot_response(false, 60000);
                var file = File.ReadAllLines(path);
                var User_settings = new List<UserSettingType>();

                // Every line is parsed into a UserSettingType before the first write to the robot.
                foreach (var s in file)
                {
                    UserSettingType user_setting = new UserSettingType(s);                  
                    User_settings.Add(user_setting);
                }

                foreach (var setting in User_settings)
                {
                    // Each parameter gets up to three writes, each with a 3000 ms limit, and a
                    // success moves on to the next parameter. After a third failure, a false
                    // result is published and the method stops. Parameters written before that
                    // point stay written.
                    for (int i = 1; i <= Stopwatch; i++)
                    {

                        if (Set_robot_eeprom_param(setting.Param_index, (uint)setting.Param_value, true, 3000) == false)
                        {
                            if (i == Stopwatch)
                            {
                                Publish(new LoadSettingsResultEvent(false));
                                return;
                            }
                        }
                        else break;
                    }
                }
                // Only RK robots are reset after all parameters have been written.
                if (GlobalVariables.Robot_info.RobotType == RobotType.RK)
                {
                    // The reset is requested only once every parameter has been written.
                    Robot_reset(true, max_waiting_time: 500);
                }
                Publish(new LoadSettingsResultEvent(true));
            }
            catch (Exception ex)
            {
                // Any exception, from the wait, the file read or parsing, is logged and published
                // as a failed load.
                DebugExceptionCategory.Bug(Logger.Log, "Uploading error!",ex);
                Publish(new LoadSettingsResultEvent(false));
            }
        }

        /// <summary>
        /// Old save robot setting.
        /// </summary>
        /// <param name="path"></param>
        public static void Load_robot_settings_old(string path = null)
        {
            // The number of write attempts per parameter.
            int Stopwatch = 3;
            try
            {
                Wait_for_robot_response(false, 60000);
                // With no path given, the file is the last entry of the dates-only listing of
                // "User Settings\". That listing throws if the list is empty.
                if (path == null)
                {
                    path = Get_robot_settings_List().Last().Value;
                }
                System.IO.StreamReader file = new System.IO.StreamReader(File.OpenRead(path));

                while (!file.EndOfStream)
                {
                    string line = file.ReadLine();
                    int param_index_result;
                    // Column 0 is the parameter index and column 2 the value to write. The line
                    // "12,x,40" writes 40 to parameter 12. A field that fails to parse becomes 0,
                    // and a line with fewer than three fields throws, which publishes a failed
                    // load.
                    Int32.TryParse(line.Split(',')[0], out param_index_result);
                    int param_value_result;
                    Int32.TryParse(line.Split(',')[2], out param_value_result);

                    // Same three-try rule as in UpLoad_robot_settings.
                    for (int i = 1; i <= Stopwatch; i++)
                    {

                        if (Set_robot_eeprom_param(param_index_result, (uint)param_value_result, true, 3000) == false)
                        {
                            if (i == Stopwatch)
                            {
                                Publish(new LoadSettingsResultEvent(false));
                                return;
                            }
                        }
                        else break;
                    }
                }
                // Only RK robots are reset after the writes.
                if (GlobalVariables.Robot_info.RobotType == RobotType.RK)
                {
                    Robot_reset(true, max_waiting_time: 500);
                }
                Publish(new LoadSettingsResultEvent(true));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and published as a failed load.
                DebugExceptionCategory.Bug(Logger.Log, "Settings not loaded to robot!", ex);
                Publish(new LoadSettingsResultEvent(false));
            }
        }



        #endregion

        #region General
        /// <summary>
        /// The publish method for the pup/sub system.
        /// </summary>
        /// <param name="base_event">All events parameters</param>
        /// <param name="new_task">Weather to run in a new task</param>
        public static void Publish(BaseEventArgs base_event, bool new_task = false)
        {
            // With new_task the call returns at once, and the publish runs on a thread-pool task
            // that is not awaited, so its exceptions do not reach the caller. Without it,
            // publishing runs inline on the caller's thread.
            if (new_task)
            {
                var task = Task.Run(async () =>
                {
                    Publisher.Instance.Publish(base_event);
                });
            }
            else
            {
                Publisher.Instance.Publish(base_event);
            }
        }

        /// <summary>
        /// 	Search for bluetooth device on the machine with the same driver as on RK.
        /// </summary>
        /// <returns></returns>
        public static bool Is_ble_enabled()
        {
            // A WMI query over Win32_PnPEntity for devices whose service is BthLEEnum. The result
            // is true when at least one device is found.
            SelectQuery selected_quey = new SelectQuery("SELECT DeviceId FROM Win32_PnPEntity WHERE service='BthLEEnum'");
            ManagementObjectSearcher search = new ManagementObjectSearcher(selected_quey);
            var m = search.Get();

            return (m.Count > 0);
        }
        #endregion

        #region Global_Variables
        /// <summary>
        /// Replaces Dealer_info with a new object holding fixed relative icon paths.
        /// </summary>
        private static void Load_dealer_info()
        {
            Dealer_info = new GlobalVariables.UserInfoType();
            Dealer_info.Logo_image_path = "\\Icons\\Veltevex Logo.png";
            Dealer_info.Log_out_image_path = "\\Icons\\LogOutVELTEVEX.PNG";
            Dealer_info.Restart_As_image_path = "\\Icons\\RestartAs.png";
        }

        /// <summary>
        /// Only logo_path is handled. Other values return before the settings are saved.
        /// </summary>
        public static void Set_dealer_info(GlobalVariables.DealerDetails dealer_detail, string dealer_logo_path)
        {
            switch (dealer_detail)
            {
                case GlobalVariables.DealerDetails.logo_path:
                    {
                        // The logo is copied into "Company Settings\" only if no file of that name
                        // is there yet, so an existing file with the same name is kept.
                        // Dealer_info and the stored setting keep the source path, not the copy.
                        string file_name_temp = Path.GetFileName(dealer_logo_path);
                        if (file_name_temp != string.Empty && !File.Exists(Application_local_folder_path + "Company Settings\\" + file_name_temp)) File.Copy(dealer_logo_path, Application_local_folder_path + "Company Settings\\" + file_name_temp);
                        Dealer_info.Logo_image_path = dealer_logo_path;
                        // The path is written into the application settings, and the Save call
                        // after the switch persists it.
                        Server.Properties.Settings.Default["Dealer_logo_image_path"] = dealer_logo_path;
                        break;
                    }
                // Any detail other than logo_path returns here, without changes or a save.
                default:
                    return;
            }
            Server.Properties.Settings.Default.Save();
        }

        public static GlobalVariables.UserInfoType Get_dealer_info()
        {
            return Dealer_info;
        }
        #endregion

        public static void Clear_notification()
        {
            // Each list is replaced by a new one rather than cleared. Code still holding a
            // reference to an old list keeps seeing its old contents.
            GlobalVariables.Notification_messages = new List<string>();
            GlobalVariables.Robot_messages = new List<string>();
            GlobalVariables.Robot_system_failures = new List<string>();
            GlobalVariables.Robot_stop_resons = new List<string>();
            GlobalVariables.Robot_departure_disable_reason = new List<string>();
            GlobalVariables.Robot_ao_stop_resons = new List<string>();
            // Publishes the removal event so that displayed notes are cleared too.
            EventAggregator.GetEvent<RemoveWittedNotesEvent>().Publish(new RemoveWittedNotesEvent());
        }

        /// <summary>
        /// Clears all notifications but the one with the key substring
        /// </summary>
        public static void Clear_notification_exept(string excludeKey, string robotSN)
        {
            // All six lists are emptied here. The exclusion key and serial reach only the
            // published event, not these lists.
            GlobalVariables.Notification_messages = new List<string>();
            GlobalVariables.Robot_messages = new List<string>();
            GlobalVariables.Robot_system_failures = new List<string>();
            GlobalVariables.Robot_stop_resons = new List<string>();
            GlobalVariables.Robot_departure_disable_reason = new List<string>();
            GlobalVariables.Robot_ao_stop_resons = new List<string>();
            EventAggregator.GetEvent<RemoveOthersWittedNotesEvent>().Publish(new RemoveOthersWittedNotesEvent(excludeKey, robotSN));
        }

        public static bool IsMessageExists(string message)
        {
            // Exact match against Notification_messages only. The robot message and failure lists
            // are not searched.
            if (GlobalVariables.Notification_messages.Contains(message))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// async void, so callers cannot await this method, and it returns to them at the first
        /// await.
        /// </summary>
        public static async void Check_for_notifications()
        {
            string message = string.Empty;

            var result = Get_robot_telemetry(false);

            await Task.Delay(200);
            // Stops here, without starting the scheduler or checking the stolen flag, when the
            // configuration request returns Unknown.
            if (Robot_api.RobotSendRobotConfiguration(true) == RobotType.Unknown)
                return;
            
            // Starts the "CheckNewRobotSWScheduler" job before the stolen-flag check.
            SchedulerManager.Start("CheckNewRobotSWScheduler");

            //Check for stolen flag.
            var stolen_robot_result = PriorityAPI.Check_stolen_robot_flag(GlobalVariables.Robot_info.RobotSerialNumber);
            // The flag counts only when exactly six items come back and the sixth one's text after
            // its first '=' is exactly "True". For example, "x=True" raises the alert, and
            // "x=true" does not.
            if (stolen_robot_result != null && stolen_robot_result.Count() == 6 && stolen_robot_result[5].Split('=')[1] == "True")
            {
                message = "Alert: this robot has reported as stolen. Please communicate with VELTEVEX technical support for further information.";
                EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(message, false, true, null, GlobalVariables.Robot_info.RobotSerialNumber));
            }            
        }

        public static async void Send_notifications(string message)
        {
            // Adds the text to Notification_messages, so IsMessageExists finds it, and then
            // publishes the note.
            GlobalVariables.Notification_messages.Add(message);
            EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(message, false, true, null, GlobalVariables.Robot_info.RobotSerialNumber));
        }
        public static async void Remove_notifications(string message)
        {
            // List.Remove removes only the first exact match, and the removal event is published
            // whether or not one was found.
            GlobalVariables.Notification_messages.Remove(message);
            EventAggregator.GetEvent<RemoveWittedNotesEvent>().Publish(new RemoveWittedNotesEvent(message));
        }


        public static void Send_robot_message_Notification(string message, RobotMessageType robot_message_type)
        {
            try
            {
                // Every message type is added to Robot_messages first, before the type-specific
                // list in the switch.
                GlobalVariables.Robot_messages.Add(message);
                string message_text_format = "{0}";
                // The label is translated and then " {0}" is appended. The whole formatted line is
                // translated again below. For example, StopReason with "X" builds the translated
                // "Stop reason:" followed by " X". DepartureDisableReason gets no label, and only
                // the message itself is translated.
                switch (robot_message_type)
                {
                    case RobotMessageType.RobotMessage:
                        GlobalVariables.Robot_messages.Add(message);
                        message_text_format = TranslationHelper.Translate(string.Format(message_text_format,"Robot message:")) + " {0}"; 
                        break;

                    case RobotMessageType.RobotFailure:
                        GlobalVariables.Robot_system_failures.Add(message);
                        message_text_format = TranslationHelper.Translate(string.Format(message_text_format, "System failure:")) + " {0}";
                        break;

                    case RobotMessageType.StopReason:
                        GlobalVariables.Robot_stop_resons.Add(message);
                        message_text_format = TranslationHelper.Translate(string.Format(message_text_format, "Stop reason:")) + " {0}";
                        break;

                    case RobotMessageType.DepartureDisableReason:
                        GlobalVariables.Robot_departure_disable_reason.Add(message);
                        message_text_format = "{0}";
                        break;

                    case RobotMessageType.AoStopReason:
                        GlobalVariables.Robot_ao_stop_resons.Add(message);
                        message_text_format = TranslationHelper.Translate(string.Format(message_text_format, "Auto Operation Stop:")) + " {0}";
                        break;
                }

                // The second Translate runs on the whole line, label included.
                string robot_message_text =
                TranslationHelper.Translate(string.Format
                (message_text_format, message));

                //the "N/A" - message separates all OK messages from Robot_messages list. 
                //when reciving "N/A" message just continue to next robot message in the the list.
                if (robot_message_type == RobotMessageType.RobotMessage) //"N/A"
                {
                    // RobotMessage texts "N/A", "Failure", "Passed" and "Wait" are stored in the
                    // lists but never published. Every other type is always published.
                    if (message != "N/A" && message != "Failure" && message != "Passed" && message != "Wait")
                        EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(robot_message_text, false, true, null, GlobalVariables.Robot_info.RobotSerialNumber));

                }
                else
                    EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(robot_message_text, false, true, null, GlobalVariables.Robot_info.RobotSerialNumber));


            }
            catch (Exception)
            {

            }
        }

        #region Remote Diagnostics Functions

        public static void Last_robot_operation_get_tables()
        {
        }

        #endregion

        /// <summary>
        /// Published inline through Publish, on the caller's thread.
        /// </summary>
        public static void Show_user_message(string header, string message, string image_path = null)
        {
            Publish(new UserMessageEvent(header, message, image_path));
        }




    }
}
