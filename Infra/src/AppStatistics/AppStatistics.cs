/*
 * Holds the common part of one app process record, which every process-detail type carries. The
 * one-argument constructor builds a blank record for a given ProcessType, filled with zeros, empty
 * strings and default date and time values. The long constructor fills the record from measured
 * values, stores the local time as text and joins the log lines into one string.
 */
using System;
using System.Collections.Generic;
 
namespace Infra.AppStatistics
{
    public class AppStatistics
    {
        /// <summary>
        /// Blank record. PerformDateTime is not assigned here, so it stays null.
        /// </summary>
        public AppStatistics(ProcessType processType)
        {
            AppStatisticsID = 0;
            ProcessDetailsID = 0;
            PerformUTCDateTime = new DateTime();
            ProcessID = processType;
            ClientID = 0;
            ProjectID = 0;
            AppVersion = 0;
            Region = string.Empty;
            UserName = string.Empty;
            UserType = 0;
            DealerID = 0;
            UserID = 0;
            RobotType = 0;
            ConnectionType = 0;
            RobotSWVersion = 0;
            BatteryVoltage = 0;
            RuningTime = new TimeSpan();
            RobotSerialNumber = "";
            Log = "";
            WorkOnline = false;
            Pass = false;
        }
        /// <summary>
        /// ProcessID, AppStatisticsID, ProcessDetailsID, Region and UserName are not assigned here.
        /// They keep their field defaults: 0, the ProcessType numbered 0 (Programming) and null.
        /// </summary>
        public AppStatistics(int clientID, int projectID, int appVersion, int userType,
            int dealerID, int userID, int robotType, bool pass, int robotSWVersion, int connectionType,
            int batteryVoltage, TimeSpan runingTime, DateTime performDateTime, DateTime performUTCDateTime, bool workOnline,string robotSerialNumber = "", List<string> log = null)
        {
            ClientID = clientID;
            ProjectID = projectID;
            AppVersion = appVersion;
            UserType = userType;
            DealerID = dealerID;
            UserID = userID;
            RobotType = robotType;
            Pass = pass;
            RobotSWVersion = robotSWVersion;
            ConnectionType = connectionType;
            BatteryVoltage = batteryVoltage;
            RuningTime = runingTime;
            // Stores the local time as text, with colons between hours, minutes, seconds and
            // milliseconds. PerformUTCDateTime keeps its DateTime value as it is.
            PerformDateTime = performDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff");
            RobotSerialNumber = robotSerialNumber;
            WorkOnline = workOnline;
            Log = string.Empty;
            // Adds a NewLine after each line, then cuts the last one off, so lines a and b become
            // a, NewLine, b. A null or empty list leaves Log empty.
            foreach (var l in log ?? new List<string>())
                Log += l + Environment.NewLine;
            if (Log.LastIndexOf(Environment.NewLine) != -1)
                Log = Log.Remove(Log.LastIndexOf(Environment.NewLine));
            PerformUTCDateTime = performUTCDateTime;
        }

        public int AppStatisticsID;
        public int ProcessDetailsID;
        public DateTime PerformUTCDateTime;
        public bool WorkOnline;
        public ProcessType ProcessID;
        public int ClientID;
        public int ProjectID;
        public int AppVersion;
        public string Region;
        public string UserName;
        public int UserType;
        public int DealerID;
        public int UserID;
        public int RobotType;
        public int ConnectionType;
        public int RobotSWVersion;
        public int BatteryVoltage;
        public TimeSpan RuningTime;
        public string PerformDateTime;
        public string RobotSerialNumber;
        public string Log;
        public bool Pass;
    }
}
