/*
 * Detail record of a programming run for three parts: controller, monitor and UI. For each part it
 * holds the result text and the version before and after. It also holds retry, manual and
 * brick-mode flags and nullable step outcomes. The blank constructor creates its own Programming
 * statistics record, while the full one adopts the caller's record.
 */
using System;

namespace Infra.AppStatistics
{
    public class ProgrammingProcessDetail : AppStatisticsBase
    {
        public string ControllerResult;
        public string MonitorResult;
        public string UIResult;
        public int ControllerOldVersion;
        public int MonitorOldVersion;
        public int UIOldVersion;
        public int ControllerNewVersion;
        public int MonitorNewVersion;
        public int UINewVersion;
        public bool BrickMode;
        public string FailedReason;

        public bool ManualProgramming;

        public int RetryCount;

        /// <summary>
        /// Nullable, so a step with no reported outcome stays null, which is distinct from false.
        /// </summary>
        public Nullable<bool> UpToDate;
        public Nullable<bool> GetUserSettingsSuccess;
        public Nullable<bool> SetUserSettingsSuccess;
        public Nullable<bool> FactoryDefaultSuccess;
        public Nullable<bool> SetDateTimeSuccess;
        public string Port;

        /// <summary>
        /// Numbers start at 0 and strings start empty. Port and all nullable outcomes start as
        /// null.
        /// </summary>
        public ProgrammingProcessDetail()
        {
            AppStatisticsData = new AppStatistics(ProcessType.Programming);
            ControllerResult = "";
            MonitorResult = "";
            UIResult = "";
            ControllerOldVersion = 0;
            MonitorOldVersion = 0;
            UIOldVersion = 0;
            ControllerNewVersion = 0;
            MonitorNewVersion = 0;
            UINewVersion = 0;
            BrickMode = false;
            ManualProgramming = false;
            FailedReason = "";
            RetryCount = 0;
            UpToDate = null;
            GetUserSettingsSuccess = null;
            SetUserSettingsSuccess = null;
            FactoryDefaultSuccess = null;
            SetDateTimeSuccess = null;
            Port = null;
        }

        /// <summary>
        /// Sets every non-nullable field and Port from the arguments. UpToDate and the four success
        /// flags stay null.
        /// </summary>
        public ProgrammingProcessDetail(string controllerResult, string monitorResult, string uIResult, int controllerOldVersion,
            int monitorOldVersion, int uIOldVersion, int controllerNewVersion, int monitorNewVersion, int uINewVersion, bool brickMode, bool manualProgramming,
            string failedReason, int retryCount, AppStatistics appStatistics, string port)
        {
            AppStatisticsData = appStatistics;
            ControllerResult = controllerResult;
            MonitorResult = monitorResult;
            UIResult = uIResult;
            ControllerOldVersion = controllerOldVersion;
            MonitorOldVersion = monitorOldVersion;
            UIOldVersion = uIOldVersion;
            ControllerNewVersion = controllerNewVersion;
            MonitorNewVersion = monitorNewVersion;
            UINewVersion = uINewVersion;
            BrickMode = brickMode;
            FailedReason = failedReason;
            ManualProgramming = manualProgramming;
            RetryCount = retryCount;
            Port = port;
        }
    }
}
