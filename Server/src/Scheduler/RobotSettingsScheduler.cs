/*
 * Downloads the robot's EEPROM strings, parameters and parameter defaults, and reports progress as
 * a percentage. Start sizes the download on a pool thread from counts the robot reports, or from
 * enum maximums, and only then starts the timer. Each tick pauses the timer and fetches only the
 * parts not yet received. On success it publishes the settings, starts the last-ten-operations
 * scheduler, and resolves the robot model. The three received flags carry state from one tick to
 * the next, and the counters carry it from Start into ProcessUpdate.
 */
using Infra;
using Infra.Events;
using Prism.Events;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using Infra.RobotObjects;

namespace Server.Scheduler
{
    [Description("Robot Settings")]
    public class RobotSettingsScheduler : SchedulerBase
    {
        
        /// <summary>
        /// Static lock shared by all instances of this scheduler.
        /// </summary>
        private static object locker = new object();
        RobotInfoType RobotInfo;
        public RobotSettingsScheduler(RobotInfoType robotInfo, int interval = 5000) : base(interval)
        {
            RobotInfo = robotInfo;
        }
        /// <summary>
        /// Set by the three fetch methods; a part already received is skipped on later ticks.
        /// </summary>
        bool strReceived,ParamReceived,  DefaultReceived;
        /// <summary>
        /// SettingsCount is the total number of items expected, and it is the divisor for progress.
        /// </summary>
        int ParamsCount, StringsCount, SettingsCount;
        /// <summary>
        /// Doubles, so the progress division is not integer division.
        /// </summary>
        double ProcessPercent, CurrentRecivedInex;
        public override void Start(int duetime = 0)
        {
            // Reset before the work is queued, so a waiter sees this run as unfinished.
            FinishedAutoResetEvent.Reset();
            ThreadPool.QueueUserWorkItem((state) => { 
            Thread.Sleep(duetime);
            strReceived = ParamReceived = DefaultReceived = false;
            // The index of the miscellaneous type that reports how many EEPROM parameters and
            // strings the robot holds.
            int miscellaneous_param_id_number_index = Manager.Get_index_of_enum_value("MiscellaneousType", "eeprom_param_id_number", "");
            ParamsCount = 0;
            StringsCount = 0;
            ProcessPercent = 0;
            CurrentRecivedInex = 0;
                // With no API connected the method returns before base.Start, so the timer never
                // runs for this call.
                if (Manager.Robot_api == null)
                {
                    Logger.Log.Error("Cannot start because no API connected!");
                    return;
                }
                if (Manager.Robot_api.RobotSendMiscellaneous(miscellaneous_param_id_number_index, null, true, 1000))
            {
                // A reported value of -1 means the robot gave no count, so the enum maximum is
                // used. Any other value is reduced by one.
                if(Manager.Robot_api.RobotResponse.Miscellaneous.Types[miscellaneous_param_id_number_index].Values[Manager.Get_index_of_enum_value("MiscellaneousEepromParameterType", "eeprom_param_number", "")] != -1)
                    ParamsCount = Manager.Robot_api.RobotResponse.Miscellaneous.Types[miscellaneous_param_id_number_index].Values[Manager.Get_index_of_enum_value("MiscellaneousEepromParameterType", "eeprom_param_number", "")] - 1;
                else
                    ParamsCount = Manager.Get_max_value_of_enum("EepromParameterId");
                if (Manager.Robot_api.RobotResponse.Miscellaneous.Types[miscellaneous_param_id_number_index].Values[Manager.Get_index_of_enum_value("MiscellaneousEepromParameterType", "eeprom_string_number", "")] != -1)
                    StringsCount = Manager.Robot_api.RobotResponse.Miscellaneous.Types[miscellaneous_param_id_number_index].Values[Manager.Get_index_of_enum_value("MiscellaneousEepromParameterType", "eeprom_string_number", "")] - 1;
                else
                    StringsCount = Manager.Get_max_value_of_enum("EepromStringId");
            }
            else
            {
                ParamsCount = Manager.Get_max_value_of_enum("EepromParameterId");
                StringsCount = Manager.Get_max_value_of_enum("EepromStringId");
            }

            // Parameters count twice because both current values and defaults are fetched. For
            // example, 10 strings and 20 parameters give 50.
            SettingsCount = StringsCount + 2 * ParamsCount;
            EventManager.RobotInfoEventAggregator.GetEvent<GetDeviceSettingStateEvent>().Publish(new GetDeviceSettingStateEventArgs(ReceiveSettingsState.Start, 0));
            base.Start(0);
            });
        }
        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (Monitor.TryEnter(locker))
                {
                    // The timer is paused while the slow fetches run, and resumed in finally only
                    // if a part is still missing.
                    Pause();
                    try
                    {
                        // Stays false until all three parts arrive, so readers never see a partial
                        // download as complete.
                        GlobalVariables.Received_all_robot_settings = false;
                        if (!strReceived)
                            GetEepromStrings();
                        if (!ParamReceived)
                            GetEepromParams();
                        if (!DefaultReceived)
                            GetEepromDefaults();

                        if (strReceived && ParamReceived && DefaultReceived)
                        {
                            GlobalVariables.Received_all_robot_settings = true;
                            Manager.Complete_user_setting_params();
                            // The timer stops before the completion events are published, so a
                            // handler of those events sees it stopped.
                            Stop();
                            EventManager.RobotInfoEventAggregator.GetEvent<GetDeviceSettingStateEvent>().Publish(new GetDeviceSettingStateEventArgs(ReceiveSettingsState.Complete, 100));
                            EventManager.RobotInfoEventAggregator.GetEvent<RobotSettingsEvent>().Publish(new RobotSettingsEventArgs(Manager.Robot_api.RobotResponse.EepromParameter, Manager.Robot_api.RobotResponse.EepromString));
                            SchedulerManager.Start(nameof(RobotLastTenOperationScheduler));
                            // The model is looked up only once per connection: by robot type,
                            // model ID and the brand ID read from the EEPROM parameters.
                            // FirstOrDefault leaves it null when nothing matches.
                            if(GlobalVariables.Robot_info.RobotModelObj == null && GlobalVariables.Robot_info.Connected)
                            {
                                var brand_id = Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ROBOT_BRAND_ID", "");
                                var eepromBrandID = Manager.Robot_api.RobotResponse.EepromParameter.Values[brand_id].Value;
                                GlobalVariables.Robot_info.RobotModelObj = DataStore.RobotModels.FirstOrDefault(x => x.RobotType == GlobalVariables.Robot_info.RobotType
                                && x.ModelID == GlobalVariables.Robot_info.ModelID
                                && x.Brand == eepromBrandID);
                                EventManager.RobotInfoEventAggregator.GetEvent<RobotModelEvent>().Publish(new RobotModelEventArg(GlobalVariables.Robot_info.RobotModelObj));
                            }
                        }
                        else
                            EventManager.RobotInfoEventAggregator.GetEvent<GetDeviceSettingStateEvent>().Publish(new GetDeviceSettingStateEventArgs(ReceiveSettingsState.Fail, 100));
                    }
                    finally
                    {
                        Monitor.Exit(locker);
                        // True when any of the three parts is missing; the lock is released first,
                        // so the resumed tick can take it.
                        if (!(strReceived && ParamReceived) || !DefaultReceived)
                            Continue();
                    }
                }
            }
            // Checked after any work done on this tick, so polling ends as soon as the robot is
            // seen disconnected.
            if (!RobotInfo.Connected)
                Stop();
        }
        private bool GetEepromStrings()
        {
            // Fetches strings from index 0 up to StringsCount, and reports chunks through
            // ProcessUpdate.
            strReceived = Manager.GetRobotEepromStrings(0, StringsCount, ProcessUpdate);
            return strReceived;
        }

        private bool GetEepromParams()
        {
            // Passing false fetches current parameter values; GetEepromDefaults passes true for
            // defaults over the same count.
            ParamReceived = Manager.Get_robot_eeprom_parameters(false, ParamsCount, ProcessUpdate);
            return ParamReceived;
        }

        private bool GetEepromDefaults()
        {
            DefaultReceived = Manager.Get_robot_eeprom_parameters(true, ParamsCount, ProcessUpdate);
            return DefaultReceived;
        }
        private void ProcessUpdate(int recivedCount)
        {
            CurrentRecivedInex += recivedCount;
            // Cumulative received items over SettingsCount. For example, 25 of 50 gives 50. If
            // SettingsCount is 0, double division yields NaN or infinity.
            ProcessPercent = ((CurrentRecivedInex / SettingsCount) * 100);
            EventManager.RobotInfoEventAggregator.GetEvent<GetDeviceSettingStateEvent>().Publish(new GetDeviceSettingStateEventArgs(ReceiveSettingsState.Receiving, ProcessPercent));
        }
    }
}
