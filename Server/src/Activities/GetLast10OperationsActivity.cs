/*
 * Reads up to ten stop-event records from a flat list of user settings, where each field of record
 * i is a parameter whose name ends in _i, and publishes them as one collection on the robot info
 * event aggregator. Activate drives the loop, and GetDataRow builds each row from the per-field
 * getters. The date alone decides whether a record exists. The settings list and robot type are
 * set once in the constructor and only read afterwards.
 */
using Infra;
using Infra.Events;
using Infra.GlobalVariables;
using Infra.RobotObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Infra.Events.EventManager;


namespace Server.Activities
{
    public class GetLast10OperationsActivity
    {
        List<UserSettingType> _userSettings;
        RobotType _robotType;

        public GetLast10OperationsActivity(List<UserSettingType> userSettings, RobotType robotType)
        {
            _userSettings = userSettings;
            _robotType = robotType;
        }

        public bool Activate()
        {
            // Rows are first gathered in a plain list so they can be reversed before filling the
            // collection; with records 1 to 10 all present, the collection holds 10 first and 1
            // last.
            ObservableCollection<RobotOperationDataRow> LogsCollection = new ObservableCollection<RobotOperationDataRow>();

            List<RobotOperationDataRow> eventList = new List<RobotOperationDataRow>();

            for(int i =  1; i <= 10; i++)
            {
                RobotOperationDataRow row = GetDataRow(i);

                // An index with no usable date is skipped rather than ending the loop, so a
                // missing record 4 still lets 5 to 10 through.
                if (row != null)
                    eventList.Add(row);
            }

            eventList.Reverse();

            foreach(RobotOperationDataRow row in eventList)
            {
                LogsCollection.Add(row);
            }


            EPROMLast10OperationsEventArgs EventArgs = new EPROMLast10OperationsEventArgs(LogsCollection);

            RobotInfoEventAggregator.GetEvent<EPROMLast10OperationsEvent>().Publish(EventArgs);


            return true;
        }

        private RobotOperationDataRow GetDataRow(int index)
        {
            RobotOperationDataRow row = new RobotOperationDataRow();

            row.Index = index;

            row.Date = GetDate(index);

            // A null date marks the record as absent, so nothing else is read for this index; the
            // later getters use Single without a catch, so once a date exists each other parameter
            // name must match exactly one setting or the exception leaves Activate.
            if (row.Date == null)
                return null;

            row.Message = GetMessage(index);

            row.StopReason = GetStopReason(index);

            row.FailureCount = GetReasonCount(index);

            row.Zone = GetZone(index);

            return row;
        }

        private int? GetReasonCount(int index)
        {
            UserSettingType row = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_{index}");

            // A count of zero or below becomes null rather than 0.
            if (row.Param_value > 0)
            {
                return (int)row.Param_value;
            }

            return null;
        }

        private StopReasons? GetStopReason(int index)
        {
            UserSettingType row = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_{index}");

            if (row.Param_value >= 0)
            {
                return (StopReasons)row.Param_value;
            }

            return null;
        }

        private RobotMessage GetMessage(int index)
        {
            UserSettingType row = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_{index}");
            UserSettingType valnum = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_{index}");

            RobotMessage message = new RobotMessage(RobotType.None, "No Data", 0);

            // Both values must be positive: reason 3 with event number 42 looks up the error
            // message with MessageID 42 for this robot type, while reason 0 gives the No Data
            // placeholder.
            if (row.Param_value > 0 && valnum.Param_value > 0)
            {
                RobotMessage dataRow = DataStore.RobotMessages.FirstOrDefault(a => a.MessageID == (int)valnum.Param_value && a.RobotType == _robotType && a.RobotMessageTypeID == Infra.RobotMessageType.ErrorMessage);

                if(dataRow == null)
                    return message;
                
                return dataRow;
            }

            return message;
        }

        private Zones? GetZone(int index)
        {
            UserSettingType row = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_{index}");

            if (row.Param_value >= 0)
            {
                return (Zones)row.Param_value;
            }

            return null;
        }

        private DateTime? GetDate(int index)
        {
            UserSettingType row;
            // The catch turns both a missing or duplicated date parameter and a failed conversion
            // into null, so GetDataRow drops the record.
            try
            {
                row = _userSettings.Single(x => x.Param_name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_{index}");
                return GlobalFunctions.ConvertDateRobotToDateTime(row.Param_value);
            }
            catch
            {
                return null;
            }  
        }
    }
}
