/*
 * Defines payload classes, all derived from BaseEventArgs, that carry the results of robot
 * queries, software programming, updates and progress reporting as public mutable fields. Each
 * constructor only copies its arguments into fields. The one exception is
 * ProgrammingResponseEvent, which substitutes a new SoftwareVersion when none is passed. Consumers
 * read the fields directly, and collections are stored by reference, so the sender and every
 * receiver share the same list, dictionary or table instance.
 */
using Infra.RobotObjects;
using System;
using System.Collections.Generic;

namespace Server.Events
{
    public class DebugEvent : BaseEventArgs
    {
        public string Debug_raw_data;
        public string Debug_selection_data;
        public DateTime Time_stamp;
        public List<GlobalVariables.DebugGraphParameterType> Debug_graph_parameter;
        public bool Is_title;
        public int Debug_type;
        public int Row_number;
        public int Param_count;

        /// <summary>
        /// Only the first four arguments are required, so a caller that omits the rest gets a null
        /// graph-parameter list and -1 for the three integer fields. Readers have to treat those
        /// values as not supplied.
        /// </summary>
        public DebugEvent(string debug_raw_data, string debug_selection_data, DateTime time_stamp, bool is_title, List<GlobalVariables.DebugGraphParameterType> debug_graph_parameter = null, int debug_type = -1, int row_number = -1, int param_count = -1)
        {
            this.Debug_raw_data = debug_raw_data;
            this.Debug_selection_data = debug_selection_data;
            this.Time_stamp = time_stamp;
            this.Is_title = is_title;
            this.Debug_graph_parameter = debug_graph_parameter;
            this.Debug_type = debug_type;
            this.Row_number = row_number;
            this.Param_count = param_count;
        }
    }
    public class AnalogDataResponseEvent : BaseEventArgs
    {
        public RobotResponse Response_info;
        public Dictionary<string, int> Analog_data_dictionary;

        /// <summary>
        /// The dictionary reference is kept as is, not copied, so later changes the sender makes to
        /// it are visible through Analog_data_dictionary.
        /// </summary>
        public AnalogDataResponseEvent(RobotResponse response_info, Dictionary<string, int> analog_data_dictionary)
        {
            Response_info = response_info;
            Analog_data_dictionary = analog_data_dictionary;
        }
    }
    public class SoftwareUpdatesEvent : BaseEventArgs
    {
        public bool CheckFail;
        public bool HaveUpdate;
        public string ErrorMessage;
        public string VersionName;
        public SoftwareVersion SoftwareVersion;

        /// <summary>
        /// Leaves both flags false and the strings and SoftwareVersion null (the C# defaults), so a
        /// caller using this constructor must set the fields it needs afterwards.
        /// </summary>
        public SoftwareUpdatesEvent()
        {

        }
        public SoftwareUpdatesEvent(bool checkFail, bool haveUpdate, string errorMessage, string versionName, SoftwareVersion softwareVersion)
        {
            this.CheckFail = checkFail;
            this.HaveUpdate = haveUpdate;
            this.ErrorMessage = errorMessage;
            this.VersionName = versionName;
            this.SoftwareVersion = softwareVersion;
        }

    }

    public class EepromStringResponseEvent : BaseEventArgs
    {
        public RobotResponse Response_info;
        public Dictionary<string,int> Eeprom_string_dictionary;
        /// <summary>
        /// Set by the sender alongside the dictionary; a receiver can use it to tell a partial
        /// batch of strings from a complete one.
        /// </summary>
        public bool All_strings_returned;

        public EepromStringResponseEvent(RobotResponse response_info, Dictionary<string,int> eeprom_string_dictionary, bool all_strings_returned)
        {
            this.Response_info = response_info;
            this.Eeprom_string_dictionary = eeprom_string_dictionary;
            this.All_strings_returned = all_strings_returned;
        }
    }

    public class MainboardReplecementEvent : BaseEventArgs
    {
        public string Message;
        public bool Software_update_fail;
        public bool Need_software_update;
        public bool Mainboard_replacement_success;

        public MainboardReplecementEvent(string message,bool software_update_fail, bool need_software_update, bool mainboard_replacement_success)
        {
            this.Message = message;
            this.Software_update_fail = software_update_fail;
            this.Need_software_update = need_software_update;
            this.Mainboard_replacement_success = mainboard_replacement_success;
        }
    }

    public class ProgrammingResponseEvent : BaseEventArgs
    {
        public bool Success;
        public string Message;
        /// <summary>
        /// Null unless the caller supplies it, because its parameter defaults to null; readers must
        /// null-check before looking up a target type.
        /// </summary>
        public Dictionary<GlobalVariables.PackerFile.PackerTargetType, RkSoftwareProgrammer.ResultType> Result_from_rk_software_programmer;
        /// <summary>
        /// Nullable, so it stays null when no STM programmer result is passed, for example when
        /// only the Rk programmer ran or the event only reports a message.
        /// </summary>
        public Software_Programmer.STMSoftwareProgrammer.STMoftwareProgrammerResultType? STMsoftware_programmer_result_type;
        public SoftwareVersion Software_version;
        public ProgrammingResponseEvent(
            bool success, 
            string message,
            Dictionary<GlobalVariables.PackerFile.PackerTargetType, RkSoftwareProgrammer.ResultType> result_from_rk_software_programmer = null,
            Software_Programmer.STMSoftwareProgrammer.STMoftwareProgrammerResultType? stm_software_programmer_result_type = null,
            SoftwareVersion software_version = null)
        {
            this.Success = success;
            this.Message = message;
            this.Result_from_rk_software_programmer = result_from_rk_software_programmer;
            this.STMsoftware_programmer_result_type = stm_software_programmer_result_type;
            // After construction Software_version is never null, so receivers of a freshly built
            // event can read it without a null check.
            if (software_version == null)
                software_version = new SoftwareVersion();
            this.Software_version = software_version;
        }
    }

    public class LawnOptionsResponseEvent : BaseEventArgs
    {
        public System.Data.DataTable Lawn_options_table;
        public GlobalVariables.LawnOptionsInfo Lawn_options_info;
        public GlobalVariables.LawnOptionsAlternativeInfo Lawn_options_alternative_info;
        public LawnOptionsResponseEvent(System.Data.DataTable lawn_options_table, GlobalVariables.LawnOptionsInfo lawn_options_info, GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alternative_info)
        {
            this.Lawn_options_table = lawn_options_table;
            this.Lawn_options_info = lawn_options_info;
            this.Lawn_options_alternative_info = lawn_options_alternative_info;
        }
    }

    public class UpdateProgressBarEvent : BaseEventArgs
    {
        public GlobalVariables.ProcesState Proces_state;
        public double Status_bar_percent;
        public string Message;

        /// <summary>
        /// Status_bar_percent is stored without any range check, so the sender is responsible for
        /// keeping it within whatever scale the progress bar expects.
        /// </summary>
        public UpdateProgressBarEvent(GlobalVariables.ProcesState procces_state, double status_bar_percent, string message)
        {
            Proces_state = procces_state;
            Status_bar_percent = status_bar_percent;
            Message = message;
        }
    }

}
