/*
 * Reads the robot's last ten stop events from its EEPROM parameter list, builds a row for each one
 * that is not No_error, and publishes the rows newest first for the robot-info grid. A tick does
 * work only while the robot is connected, and it skips if a tick of any instance still holds the
 * static lock. GetLastOperation always returns true, so the timer stops after the first tick that
 * gets the lock. Each row is assembled from parameters looked up by name, with the slot number 1
 * to 10 as the suffix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Infra;
using Infra.DatabaseObjects;
using Infra.GlobalVariables;
using Infra.Workflows;
using Infra.UserInteractions;
using Infra.Events;
using Prism.Events;
using Server.Events;
using Infra.RobotObjects;

namespace Server.Scheduler
{
    [Description("Last 10 Operations")]
    public class RobotLastTenOperationScheduler : SchedulerBase
    {
        RobotInfoType RobotInfo;
        List<RobotResponse.EEpromResponse.EEpromParameter> RobotEepromList;
        RobotAPI RobotApi;
        public RobotLastTenOperationScheduler(RobotAPI robotApi, RobotInfoType robotInfo, int interval = 1000) : base(interval)
        {
            RobotApi = robotApi;
            RobotInfo = robotInfo;
            RobotEepromList = robotApi.RobotResponse.EepromParameter.Values;
        }

        protected override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (RobotInfo.Connected)
            {
                if (System.Threading.Monitor.TryEnter(locker))
                {
                    try
                    {
                        if (GetLastOperation()) Stop();
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
        }

        /// <summary>
        /// true means: we got data, no need to repeat.
        /// false means: data not ready - repeat at next interval
        /// </summary>
        /// <returns></returns>
        private bool GetLastOperation()
        {
            var pack = new System.Collections.ObjectModel.ObservableCollection<RobotOperationDataRow>();

            var dt = new List<RobotOperationDataRow>();

            //populate collection for RobotOperations datagrid
            //populate all datarow
            for (int index = 1; index <= 10; index++)
            {
                var row = GetDataRow(index);

                // Slots without a readable date come back null and are dropped, as are rows whose
                // stop reason is No_error; a row with a null StopReason is kept.
                if (row != null && row.StopReason != StopReasons.No_error)
                {
                    // coming from device with additional 'Return\n' symbol
                    row.Message.Message = row.Message.Message.Trim();
                    // Tooltip may be null, so it is trimmed only when present.
                    row.Message.Tooltip = row.Message.Tooltip?.Trim();
                    dt.Add(row);
                }
            }

            // Sorting ascending by date and then reversing gives newest first; for example, dates
            // 12th, 15th and 13th become 15th, 13th and 12th. Rows with equal dates end up in
            // reverse slot order, because OrderBy is stable.
            dt = dt.OrderBy(x => x.Date).ToList();
            dt.Reverse();

            //fill index
            int rowIndex = 1;
            foreach (var item in dt)
            {
                // Index is renumbered 1..n after sorting, replacing the slot number set in
                // GetDataRow, so it reflects display order rather than EEPROM slot.
                item.Index = rowIndex++;
                pack.Add(item);
            }

            //publish event for Robot info datagrid
            EPROMLast10OperationsEventArgs eventArgs = new EPROMLast10OperationsEventArgs(pack);
            // The event is published even when no rows qualify, carrying an empty collection.
            EventManager.RobotInfoEventAggregator.GetEvent<EPROMLast10OperationsEvent>().Publish(eventArgs);

            return true;
        }

        private RobotOperationDataRow GetDataRow(int index)
        {
            var row = new RobotOperationDataRow();
            row.Index = index;
            row.Date = GetDate(index);

            // The date decides whether a slot exists; the other four parameters are read only for
            // slots that have a date.
            if (!row.Date.HasValue)
                return null;

            row.Message = GetMessage(index);
            row.StopReason = GetStopReason(index);
            row.FailureCount = GetReasonCount(index);
            row.Zone = GetZone(index);
            return row;
        }

        private DateTime? GetDate(int index)
        {
            try
            {
                // Single throws if the name is missing or appears twice. The catch turns that, and
                // any conversion failure, into null, which drops the slot.
                var parameter = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_{index}");
                return GlobalFunctions.ConvertDateRobotToDateTime(parameter.Value);
            }
            catch
            {
                return null;
            }
        }

        private int? GetReasonCount(int index)
        {
            try
            {
                var parameter = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_{index}");
                // A count of zero or less becomes null.
                return parameter.Value > 0 ? (int?)parameter.Value : null;
            }
            catch
            {
                return null;
            }
        }

        private StopReasons? GetStopReason(int index)
        {
            var parameter = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_{index}");
            // Negative values map to null. Zero and above are cast directly to StopReasons, so a
            // number without a named member still yields an enum value.
            return parameter.Value >= 0 ? (StopReasons?)parameter.Value : null;
        }

        private RobotMessage GetMessage(int index)
        {
            var parameterType = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_{index}");
            var parameterNum = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_{index}");

            var message = new RobotMessage(RobotType.None, "No Data", 0);

            // A message is looked up only when both type and number are positive. It must match
            // the number, the connected robot's type and the stop-reasons message type, and the
            // "No Data" placeholder is used when nothing matches.
            if (parameterType.Value > 0 && parameterNum.Value > 0)
                //get message by value and message type
                return DataStore.RobotMessages.FirstOrDefault(a => a.MessageID == parameterNum.Value 
                                                    && a.RobotType == RobotInfo.RobotType
                                                    && a.RobotMessageTypeID == RobotMessageType.STOP_REASONS) ?? message;
            else
                return message;
        }

        private Zones? GetZone(int index)
        {
            var parameter = RobotEepromList.Single(x => x.Name == $"API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_{index}");
            // Same rule as the stop reason: a negative value means no zone.
            return parameter.Value >= 0 ? (Zones?)parameter.Value : null;
        }

        private System.Collections.ObjectModel.ObservableCollection<RobotOperationDataRow> MockData()
        {
            var pack = new System.Collections.ObjectModel.ObservableCollection<RobotOperationDataRow>();

            var mockRow1 = new RobotOperationDataRow()
            {
                Index = 1,
                Date = new DateTime(21, 2, 15),
                StopReason = Infra.StopReasons.Mechanical,
                FailureCount = 10,
                Zone = Zones.Align,
            };
            var mockRow2 = new RobotOperationDataRow()
            {
                Index = 2,
                Date = new DateTime(21, 2, 14),
                StopReason = Infra.StopReasons.Mechanical,
                FailureCount = 11,
                Zone = Zones.Zone1,
            };
            var mockRow3 = new RobotOperationDataRow()
            {
                Index = 3,
                Date = new DateTime(21, 2, 13),
                StopReason = Infra.StopReasons.Mechanical,
                FailureCount = 12,
                Zone = Zones.Zone2,
            };
            var mockRow4 = new RobotOperationDataRow()
            {
                Index = 4,
                Date = new DateTime(21, 2, 12),
                StopReason = Infra.StopReasons.Mechanical,
                FailureCount = 13,
                Zone = Zones.Zone3,
            };

            pack.Add(mockRow1);
            pack.Add(mockRow2);
            pack.Add(mockRow3);
            pack.Add(mockRow4);
            pack.Add(mockRow1);
            pack.Add(mockRow2);
            pack.Add(mockRow3);
            pack.Add(mockRow4);
            pack.Add(mockRow1);
            pack.Add(mockRow2);
            pack.Add(mockRow3);
            pack.Add(mockRow4);

            return pack;
        }

        /// <summary>
        /// The lock is static, so ticks of all instances share it; TryEnter makes an overlapping
        /// tick return instead of waiting.
        /// </summary>
        static object locker = new object();
    }
}
