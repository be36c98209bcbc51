using Infra.RobotObjects;

namespace Infra.Programming
{
    /// <summary>
    /// Result of choosing the software package for a robot. Setting Error raises PropertyChanged,
    /// which the activity turns into an abort.
    /// </summary>
    public class GetSWVersionResult : NotifyBase
    {
        public enum Errors
        {
            None,
            Cancelled,
            Unknown,
            FailedGetTelemetry,
            FailedNullSoftwareVersion,
            FailedNullSoftwareVersionTable,
            MissingGetSWVersionInfo,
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

        public SoftwareVersion SoftwareVersion { get; set; }

        public bool Success => (Error == Errors.None) && (SoftwareVersion != null);
    }
}
