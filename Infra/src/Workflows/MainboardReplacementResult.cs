/*
 * Holds the outcome of one mainboard replacement run: its stages, its error codes, the process
 * details and a Success flag. Stage tracking and the process log come from StagedWorkflowResult,
 * keyed by ProcessStages. Error raises its notification on every set, even when the value is
 * unchanged. Success is worked out from Error on each read, so it is true only while Error is
 * None.
 */
using Infra.AppStatistics;
using System.ComponentModel;

namespace Infra.Workflows
{
    /// <summary>
    /// Result of a mainboard replacement run.
    /// </summary>
    public class MainboardReplacementResult : StagedWorkflowResult<MainboardReplacementResult.ProcessStages>
    {
        /// <summary>
        /// In the order the workflow runs them; an empty description shows no progress message.
        /// </summary>
        public enum ProcessStages
        {
            [Description("")] CheckRobotConectivity,
            [Description("")] RobotProgrammingWizard,
            [Description("")] GetRobotSerial,
            [Description("")] CheckRobotSerialVsErp,
            [Description("")] RobotGetSettings,
            [Description("")] GetMainboardSerial,
            [Description("")] GetERPData,
            [Description("")] WriteRobotSerialNumber,
            [Description("")] WriteModelId,
            [Description("")] WriteSoftwareId,
            [Description("")] WriteBrandId,
            [Description("")] GSMConfig,
            [Description("")] FactoryDefault,
            [Description("")] ClearUserMessages,
            [Description("")] SetBLEName,
            [Description("")] UpdatePriority,
            [Description("")] Reset,
            [Description("")] WaitForRobot,
            [Description("")] SetDateTime,
            [Description("")] ClearCalibrations
        }

        public enum Errors
        {
            /// <summary>
            /// None has to stay first. As value 0 it is what the error field holds on a new result,
            /// so a fresh result reads as a success.
            /// </summary>
            None,
            Canceled,
            Abort,
            ApplicationException,
            RobotConnection,
            RobotSoftwareVersionNotFound,
            IncorrectRobotSoftwareVersion,
            UpgradedRobotSoftware,
            IncorrectRobotSerialNumber,
            ERPNotConnected,
            ERPFailed,
            RobotGetSettingsFailed,
            MainboardSerialRead,
            MainboardSerialInvalid,
            ICPValidationFailed,
            RobotEOLFailed,
            RobotSerialWrite,
            ModelIdWrite,
            SoftwareIdWrite,
            BrandIdWrite,
            GsmType,
            GsmDataMissed,
            GsmFalse,
            GsmNetworkConnectionFalse,
            FactoryDefaultFail,
            BLEFailed,
            PriorityUpdateFail,
            RobotResetFail,
            RobotResponseTimeout,
            /// <summary>
            /// Has the same name as the ClearCalibrations stage, but the two belong to different
            /// enums and are never equal to each other.
            /// </summary>
            ClearCalibrations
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
                // The field is stored before the event is raised, so a handler that reads Error
                // sees the new value.
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        /// <summary>
        /// Created together with the result, so it is not null unless it is replaced.
        /// </summary>
        public MainboardReplacementProcessDetail ProcessDetails { get; set; } = new MainboardReplacementProcessDetail();

        /// <summary>
        /// For example, after Error = Canceled this reads false, and after Error is set back to
        /// None it reads true again.
        /// </summary>
        public bool Success => Error == Errors.None;
    }
}
