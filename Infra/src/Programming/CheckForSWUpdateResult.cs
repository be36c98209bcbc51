using Infra.RobotObjects;

namespace Infra.Programming
{
    /// <summary>
    /// Result of comparing a robot's versions with a package: why it must be programmed, if at
    /// all. Setting Error raises PropertyChanged, which the activity turns into an abort.
    /// </summary>
    public class CheckForSWUpdateResult : NotifyBase
    {
        public enum Errors
        {
            None,
            Cancelled,
            Unknown,
            MissingSWVersion,
            FailedGetTelemetry,
            FailedZeroControllerVersion,
            FailedZeroMonitorVersion,
            FailedZeroUIVersion,
            ControllerBootloaderVersionUpdateRequired,
            UIBootloaderVersionUpdateRequired,
            BLEBootloaderVersionUpdateRequired,
        }

        public enum UpdateReasons
        {
            None,
            Manual,
            Force,
            RobotNotConnected,
            Controller,
            Monitor,
            UI,
        }

        private Errors error;
        public Errors Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        public UpdateReasons UpdateReason { get; set; }

        public SoftwareVersion SoftwareVersion { get; set; }

        public bool HaveUpdate => UpdateReason != UpdateReasons.None;

        public bool Success => Error == Errors.None;

        public CheckForSWUpdateResult(SoftwareVersion softwareVersion)
        {
            SoftwareVersion = softwareVersion;
        }
    }
}
