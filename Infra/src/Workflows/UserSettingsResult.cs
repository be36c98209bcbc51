/*
 * Holds the outcome of reading or writing a robot's user settings: an error code that raises
 * change notifications, and a settings object whose concrete type depends on the robot type given
 * to the constructor.
 */
using Infra.RobotObjects;
using System.ComponentModel;

namespace Infra.Workflows
{
    public class UserSettingsResult : NotifyBase
    {
        public enum Errors
        {
             [Description("")] None,
            [Description("")] Canceled,
            [Description("")] OperationAborted,
            [Description("An unexpected error has occurred. Please try again.")]Exception,
            [Description("The robot settings could not be retrieved. Click on 'Receive Settings' or wait.")] RobotSettingsFailed,
            [Description("The ZalveFen couldn't restore the original User settings. Please update the settings manually.")] UserSettingsFailed,
            [Description("")] WaitForRobotFailed
        }
        #region Properties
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
        #endregion
        #region // Constructor
        public UserSettingsResult(RobotType robotType) : base()
        {
            Error = Errors.None;
            // Only RK and RT get a settings object; None, RS, RC and RX leave UserSettings null,
            // and so does any value not listed.
            switch (robotType)
            {
                case RobotType.None:

                    break;
                case RobotType.RS:
                    break;
                case RobotType.RC:
                    break;
                case RobotType.RX:
                    break;
                case RobotType.RK:
                    UserSettings = new RKUserSettings();
                    break;
                case RobotType.RT:
                    UserSettings = new RTUserSettings();
                    break;
            }
        }
        #endregion
        #region // Properties
        /// <summary>
        /// Needs both Error equal to None, value 0, and a settings object, so a result for an RS
        /// robot is never successful unless UserSettings is set afterwards.
        /// </summary>
        public bool Success => ((int)Error == 0) && (UserSettings != null);
        public UserSettingsBase UserSettings { get; set; }
        #endregion
    }
}
