/*
 * Keeps one nullable enable flag per periodic scheduler and starts or stops that scheduler by
 * name, so it runs only while its flag is true and the robot is connected. Each Enable method
 * stores a non-null argument and then re-evaluates; a null argument only re-evaluates using the
 * stored flag. The static constructor subscribes to connected-robot changes, and each change
 * re-evaluates all six schedulers with null. The subscription exists only once the class has first
 * been used.
 */
using System;
using Infra;
using Infra.DatabaseObjects;
using Infra.GlobalVariables;
using Infra.Workflows;
using Infra.UserInteractions;
using Infra.Events;
using Prism.Events;
using System.Reflection;
using Server.Scheduler;

namespace Server.Scheduler
{
    public static class PeriodicSchedulers
    {
        // holds the UI enable flags of the periodic schedulers
        private static bool? TelemetryEnable;
        /// <summary>
        /// Three flags are set to true in the static constructor; this one and the two others left
        /// unset stay null, which counts as off until the UI sets them.
        /// </summary>
        private static bool? AnalogEnable;
        private static bool? RobotSleepEnable;
        private static bool? RobotUserMessagesEnable;
        private static bool? DeviceKeepAliveEnable;
        private static bool? SystemViewSEnable;
        static PeriodicSchedulers()
        {
            EventManager.RobotInfoEventAggregator.GetEvent<ConnectedRobotChangeEvent>().Subscribe(HandleConnectedRobotChangeEvent);
            RobotSleepEnable = true;
            RobotUserMessagesEnable = true;
            DeviceKeepAliveEnable = true;
        }
        public static void HandleConnectedRobotChangeEvent(ConnectedRobotChangeEventArgs eventArgs)
        {
            EnableTelemetryScheduler(null);
            EnableAnalogScheduler(null);
            EnableRobotSleepScheduler(null);
            EnableRobotUserMessagesScheduler(null);
            EnableDeviceKeepAliveScheduler(null);
            EnableSystemViewScheduler(null);
        }
        
        public static void EnableTelemetryScheduler(bool? uiTelemetryEnable = null)
        {
            if(uiTelemetryEnable != null) TelemetryEnable = uiTelemetryEnable;
            // Comparing with == true treats null and false alike. For example, after a disconnect
            // every scheduler is stopped regardless of its flag, and a reconnect restarts only
            // those whose flag is true.
            if (TelemetryEnable == true && GlobalVariables.Robot_info.Connected)
            {
                // Names come from nameof, so they must match the keys that SchedulerNames
                // resolves; a mismatch makes the call do nothing.
                SchedulerManager.Start(nameof(RobotTelemetryScheduler),0);
            }
            else SchedulerManager.Stop(nameof(RobotTelemetryScheduler));
        }
        public static void EnableAnalogScheduler(bool? uiAnalogEnable = null)
        {
            if (uiAnalogEnable != null) AnalogEnable = uiAnalogEnable;
            if (AnalogEnable == true && GlobalVariables.Robot_info.Connected)
            {
                SchedulerManager.Start(nameof(RobotAnalogReadingsScheduler),0);
            }
            else SchedulerManager.Stop(nameof(RobotAnalogReadingsScheduler));
        }
        public static void EnableRobotSleepScheduler(bool? uiRobotSleepEnable = null)
        {
            if (uiRobotSleepEnable != null) RobotSleepEnable = uiRobotSleepEnable;
            if (RobotSleepEnable == true && GlobalVariables.Robot_info.Connected)
            {
                SchedulerManager.Start(nameof(RobotSleepDisableScheduler),0);
            }
            else SchedulerManager.Stop(nameof(RobotSleepDisableScheduler));
        }
        public static void EnableRobotUserMessagesScheduler(bool? uiRobotUserMessagesEnable = null)
        {
            if (uiRobotUserMessagesEnable != null) RobotUserMessagesEnable = uiRobotUserMessagesEnable;
            if (RobotUserMessagesEnable == true && GlobalVariables.Robot_info.Connected)
            {
                // No delay is passed here; it defaults to 0 and starts at once, like the explicit
                // 0 used elsewhere.
                SchedulerManager.Start(nameof(RobotUserMessageScheduler));
            }
            else SchedulerManager.Stop(nameof(RobotUserMessageScheduler));
        }
        public static void EnableDeviceKeepAliveScheduler(bool? uiKeepAliveEnable = null)
        {
            if (uiKeepAliveEnable != null) DeviceKeepAliveEnable = uiKeepAliveEnable;
            if (DeviceKeepAliveEnable == true && GlobalVariables.Robot_info.Connected)
            {
                SchedulerManager.Start(nameof(DeviceKeepAliveScheduler),0);
            }
            else SchedulerManager.Stop(nameof(DeviceKeepAliveScheduler));
        }
        public static void EnableSystemViewScheduler(bool? uiSystemViewEnable = null)
        {
            if (uiSystemViewEnable != null) SystemViewSEnable = uiSystemViewEnable;
            if (SystemViewSEnable == true && GlobalVariables.Robot_info.Connected)
            {
                SchedulerManager.Start(nameof(SystemViewScheduler));
            }
            else SchedulerManager.Stop(nameof(SystemViewScheduler));
        }
        
    }
}
