namespace Infra.RobotObjects
{
    /// <summary>
    /// User settings of an RT robot.
    /// </summary>
    public class RTUserSettings : UserSettingsBase
    {
    }
}
