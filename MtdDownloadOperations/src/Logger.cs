/*
 * Holds the shared log4net logger, describes the operating system through a WMI query, can narrow
 * a named rolling file appender to one level, and adds a custom SPEED level with extension methods
 * that log at it.
 */
using System;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;

namespace MtdDownloadOperations
{
    public class Logger
    {
        /// <summary>
        /// Must be assigned before anything logs through Logger.Log, because callers use it without
        /// a null check.
        /// </summary>
        public static log4net.ILog Log;

        public static string OpSystemCharacteristic()
        {
            var builder = new StringBuilder();
            Os_Type(builder);
            return builder.ToString();
        }

        private static void Os_Type(StringBuilder result)
        {
            using (var win32_OperatingSystem = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                var objectsCollections = win32_OperatingSystem.Get();
                if (objectsCollections != null)
                {
                    foreach (var oneSys in objectsCollections)
                    {
                        // Appends "Caption - OSArchitecture" for every returned instance, with no
                        // separator between instances.
                        result.AppendFormat("{0} - {1}", oneSys["Caption"], oneSys["OSArchitecture"]);
                    }
                }
                result.Replace("NT 5.1.2600", "XP");
                result.Replace("NT 5.2.3790", "Server 2003");
            }
        }

        /// <summary>
        /// Adding filters - to killing any
        /// though it restricted in xml
        /// </summary>
        public static void AddMachFilterTo(string appenderName, log4net.Core.Level filterLevel, log4net.ILog log)
        {
            var appender = log.Logger.Repository.GetAppenders().FirstOrDefault(oneApp => oneApp.Name == appenderName) as log4net.Appender.RollingFileAppender;
            // Nothing happens when no appender has that name or when it is not a
            // RollingFileAppender.
            if (appender != null)
            {
                var filter = new log4net.Filter.LevelMatchFilter
                {
                    AcceptOnMatch = true,
                    LevelToMatch = filterLevel
                };
                appender.AddFilter(filter);
                // log4net runs filters in order: events at filterLevel are accepted by the first
                // filter, and all others fall through to the deny-all filter, so only that level
                // is written.
                appender.AddFilter(new log4net.Filter.DenyAllFilter());
            }
        }
    }
    
    public static class LogLevelConnetSpeed
    {
        public static readonly log4net.Core.Level SpeedLevel = new log4net.Core.Level(50000, "SPEED");

        public static void Speed(this log4net.ILog log, string message)
        {
            // Passing this class as the boundary type lets log4net find the caller's location
            // above the extension method.
            log.Logger.Log(MethodInfo.GetCurrentMethod().DeclaringType, SpeedLevel, message, null);
        }

        public static void SpeedFormat(this log4net.ILog log, string message, params object[] args)
        {
            var preparedText = string.Format(message, args);
            log.Logger.Log(MethodInfo.GetCurrentMethod().DeclaringType, SpeedLevel, preparedText, null);
        }
    }
}
