namespace Infra.RobotObjects
{
    /// <summary>
    /// The user settings of a robot, as read from and written to its EEPROM.
    /// </summary>
    public abstract class UserSettingsBase : NotifyBase
    {
    }
}
