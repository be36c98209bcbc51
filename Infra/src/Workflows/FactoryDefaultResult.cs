using Infra.AppStatistics;
using System.ComponentModel;

namespace Infra.Workflows
{
    /// <summary>
    /// Result of a factory default run; the settings read before the reset are written back after
    /// it when the user chose to save them.
    /// </summary>
    public class FactoryDefaultResult : StagedWorkflowResult<FactoryDefaultResult.ProcessStages>
    {
        /// <summary>
        /// In the order the workflow runs them; an empty description shows no progress message.
        /// </summary>
        public enum ProcessStages
        {
            [Description("")] CheckRobotConectivity,
            [Description("")] GetUserApproval,
            [Description("")] GetUserSettings,
            [Description("")] FactoryDefaultPerforme,
            [Description("")] WaitForRobot,
            [Description("")] SetDateTime,
            [Description("")] SetUserSettings
        }

        public enum Errors
        {
            None,
            Canceled,
            Abort,
            UnhandledExcpetion,
            RobotConectivityError,
            InvalidFactoryDefaultType,
            ActionDenied,
            StopTheProcess,
            FactoryDefaultPerformeFailed,
            RobotNotResponding
        }

        private Errors error;
        /// <summary>
        /// Raises PropertyChanged, which the workflow turns into an abort.
        /// </summary>
        public Errors Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        public bool SaveUserSettings;
        public UserSettingsResult GetUserSettingsResult;
        public UserSettingsResult SetUserSettingsResult;
        public FactoryDefaultProcessDetail ProcessDetails { get; set; } = new FactoryDefaultProcessDetail();

        public bool Success => Error == Errors.None;
    }
}
