/*
 * Static helpers around log4net and the host machine. One builds a summary string of the OS,
 * screen size and machine name. Others look up a rolling file appender by name in a logger's
 * repository to rename its file (randomly or explicitly), attach level filters, flush it, or
 * delete its file. Three extension classes add custom levels logged through ILog. Log must be
 * assigned before Os_Type fails, because its catch block writes through it.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using log4net.Config;
using log4net.Appender;
using System.IO;
using log4net.Core;
using log4net.Repository;
using log4net.Filter;
using log4net.Repository.Hierarchy;
using System.Management;

namespace Server
{
    public static class Logger
    {
        /// <summary>
        /// Created lazily by CreateRndChar on first use and then reused for every random suffix.
        /// </summary>
        private static Random RndForName;
        public static ILog Log;

        /// <summary>
        /// Produces "&lt;caption&gt; - &lt;architecture&gt;, screen WxH,on &lt;machine&gt;". The
        /// screen size comes from WPF SystemParameters in device-independent units.
        /// </summary>
        public static string OpSystemCharacteristic()
        {
            var sb = new StringBuilder();
            Os_Type(sb);
            var w = System.Windows.SystemParameters.PrimaryScreenWidth;
            var h = System.Windows.SystemParameters.PrimaryScreenHeight;
            sb.AppendFormat(", screen {0}x{1}", w, h);
            sb.AppendFormat(",on {0}", Environment.MachineName);
            return sb.ToString();
        }

        /// <summary>
        /// Appends the caption and architecture for each Win32_OperatingSystem object returned by
        /// WMI, with no separator between objects. On any exception it logs the error and keeps
        /// whatever text was already appended.
        /// </summary>
        private static void Os_Type(StringBuilder result)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    ManagementObjectCollection information = searcher.Get();
                    if (information != null)
                    {
                        foreach (ManagementObject obj in information)
                        {
                            result.AppendFormat("{0} - {1}", obj["Caption"], obj["OSArchitecture"]);
                        }
                    }
                    // These replacements scan the whole builder, not only the WMI text.
                    result.Replace("NT 5.1.2600", "XP");
                    result.Replace("NT 5.2.3790", "Server 2003");
                }
            }
            catch (Exception ex)
            {
                Log.Error("OS API issue, cannot get information - " + ex.Message);

            }
        }

        /// <summary>
        /// A missing appender, or one that is not a RollingFileAppender, is ignored. The new path
        /// takes effect only once ActivateOptions reopens the appender.
        /// </summary>
        public static void AddRandomToFileName(string appenderName, ILogger logger)
        {
            RollingFileAppender app  = logger.Repository.GetAppenders().FirstOrDefault(oneApp => oneApp.Name == appenderName) as RollingFileAppender;
            if (app != null)
            {
                string fPath = ((FileAppender)app).File;
                string fLogPath = AddRandomSuffix(fPath);
                ((FileAppender)app).File = fLogPath;
                ((AppenderSkeleton)app).ActivateOptions();
                
            }
        }

        /// <summary>
        /// For example, C:\logs\run.log becomes C:\logs\runQK.log. Replace strips every occurrence
        /// of the extension text from the name, not only the trailing one.
        /// </summary>
        private static string AddRandomSuffix(string appFName)
        {
            string justPath = System.IO.Path.GetDirectoryName(appFName);
            string fileName = Path.GetFileName(appFName);
            string extention = Path.GetExtension(appFName);
            fileName = fileName.Replace(extention, "");
            string DestinationPath = CreateRandomstring(2);
            string newLogName = Path.Combine(justPath, fileName + DestinationPath + extention);
            return newLogName;

        }

        /// <summary>
        /// Random.Next excludes its upper bound, so each character comes from codes 65 to 89, that
        /// is 'A' to 'Y'.
        /// </summary>
        private static string CreateRandomstring(int amountOfcahrs)
        {

            char[] arrchar = new char[amountOfcahrs];
            for (int i = 0; i < amountOfcahrs; i++)
            {
                arrchar[i] = CreateRndChar(65, 90);
            }
            string result = new string(arrchar);
            return result;
        }

        private static char CreateRndChar(int min, int max)
        {
            if (RndForName == null) RndForName = new Random();
            int nRndNumber = RndForName.Next(min, max);
            char c = (char)nRndNumber;
            
            return c;
        }

        /// <summary>
        /// log4net runs filters in order. The LevelMatchFilter accepts events at exactly
        /// filterLevel, and the DenyAllFilter after it drops the rest, so the appender records that
        /// one level only. Filters added after this call are never reached.
        /// </summary>
        public static void AddSingleMachFilterTo(string appenderName,Level filterLevel,ILog log)
        {
            RollingFileAppender app = log.Logger.Repository.GetAppenders().FirstOrDefault(oneApp => oneApp.Name == appenderName) as RollingFileAppender;
            if (app != null)
            {
                var filter = new LevelMatchFilter() { AcceptOnMatch = true, LevelToMatch = filterLevel };
                app.AddFilter(filter);
                app.AddFilter(new DenyAllFilter());

            }
        }

        /// <summary>
        /// Call this once per accepted level, passing lastInStack true on the final call so that a
        /// DenyAllFilter closes the chain. Without that filter, events that match no level fall
        /// through as neutral and are still logged.
        /// </summary>
        public static void AttachMachFilterTo(string appenderName, Level filterLevel, ILog log,bool lastInStack=false)
        {
            RollingFileAppender app = log.Logger.Repository.GetAppenders().FirstOrDefault(oneApp => oneApp.Name == appenderName) as RollingFileAppender;
            if (app != null)
            {
                var filter = new LevelMatchFilter() { AcceptOnMatch = true, LevelToMatch = filterLevel };
                app.AddFilter(filter);
                
                if (lastInStack)
                    app.AddFilter(new DenyAllFilter());

            }
        }

        /// <summary>
        /// Only the first matching rolling appender is changed. ActivateOptions switches the
        /// appender to loggerFile before the old path is deleted, which is why the deletion comes
        /// after it.
        /// </summary>
        public static void ChangeNameForAppender (string appenderName,string loggerFile,ILogger logger, bool deleteOld= true)
        {
            
            var appenders = logger.Repository.GetAppenders();
            string oldPath = "";
            foreach (var appender in appenders)
            {
                RollingFileAppender a = appender as RollingFileAppender;
                if (a != null)
                {
                    if (a.Name == appenderName)
                    {

                        oldPath = a.File;
                        a.File = loggerFile;
                        
                        a.ActivateOptions();
                        if (deleteOld)
                            System.IO.File.Delete(oldPath);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flush(100) waits up to 100 ms and reports whether everything was written. The loop
        /// retries until it succeeds, so this call blocks until the named appender is fully
        /// flushed.
        /// </summary>
        public static void FlushLogData(string appenderName, ILogger logger)
        {
            var appenders = logger.Repository.GetAppenders();
            foreach (var appender in appenders)
            {
                RollingFileAppender a = appender as RollingFileAppender;
                if (a != null)
                {
                    if (a.Name == appenderName)
                    {
                        bool diskFlush = false;
                        do
                        {
                            diskFlush = a.Flush(100);
                        } while (!diskFlush);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Logging moves to a sibling file (for example run.log.tmp) and the appender is
        /// reactivated before the original file is deleted.
        /// </summary>
        public static void DeleteFileOf(string appenderName, ILogger logger)
        {
            RollingFileAppender app = logger.Repository.GetAppenders().FirstOrDefault(oneApp => oneApp.Name == appenderName) as RollingFileAppender;
            if (app != null)
            {
                string oldPath = ((FileAppender)app).File;
                ((FileAppender)app).File = ((FileAppender)app).File+".tmp";
                ((AppenderSkeleton)app).ActivateOptions();
                File.Delete(oldPath);
            }

        }
    }

    public static class DebugExceptionCategory
    {
        /// <summary>
        /// The value 80100 lies above log4net's ERROR (70000) and below FATAL (110000).
        /// </summary>
        public static readonly log4net.Core.Level DebugExceptionLevel = new log4net.Core.Level(80100, "BUG");

        /// <summary>
        /// The line number comes from the exception's first stack frame. It is -1 when there is no
        /// frame and 0 when no symbol data is available. Only the immediate inner exception's
        /// message is added.
        /// </summary>
        public static void Bug(this ILog log, string additionalMessage, Exception sourceOfProblem)
        {
            var st = new System.Diagnostics.StackTrace(sourceOfProblem, true);
            //Get the first stack frame
            var frame = st.GetFrame(0);
            int lineNum = -1;
            if (frame != null)
            {
                lineNum = frame.GetFileLineNumber();
            }
            string message;
            if (sourceOfProblem.InnerException != null)
                message = String.Format("{0} - error in line {1} : {2}, inner error - {3}", additionalMessage, lineNum, sourceOfProblem.Message, sourceOfProblem.InnerException.Message);
            else
                message = String.Format("{0} - error in line {1} : {2} ", additionalMessage, lineNum,  sourceOfProblem.Message);
            // The declaring type here is this extension class, passed to log4net as the caller
            // boundary for location info.
            log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, DebugExceptionLevel, message, null);
        }
    }

    public static class RobotDebugCategory
    {
        /// <summary>
        /// The value 50100 lies between INFO (40000) and WARN (60000).
        /// </summary>
        public static readonly log4net.Core.Level RobotDebugLevel = new log4net.Core.Level(50100, "ROBOT_DEBUG");

        public static void RobotDebug(this ILog log, string message)
        {
            log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, RobotDebugLevel, message, null);
        }
        public static void RobotDebugFormat(this ILog log, string message, params object[] args)
        {
            // A format string that does not match args throws FormatException before anything is
            // logged.
            string result = string.Format(message, args);
            log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, RobotDebugLevel, result, null);
        }
    }

    public static class RobotDebugUnFileteredCategory
    {
        /// <summary>
        /// This level sits just above ROBOT_DEBUG, so a threshold of ROBOT_DEBUG passes both
        /// levels, while a threshold of ROBOT_DEBUG_FILTERED blocks ROBOT_DEBUG.
        /// </summary>
        public static readonly log4net.Core.Level RobotDebugFilteredLevel = new log4net.Core.Level(50200, "ROBOT_DEBUG_FILTERED");

        public static void RobotDebugFiltered(this ILog log, string message)
        {
            log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, RobotDebugFilteredLevel, message, null);
        }
        public static void RobotDebugFilteredFormat(this ILog log, string message, params object[] args)
        {
            string result = string.Format(message, args);
            log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, RobotDebugFilteredLevel, result, null);
        }
    }

}
