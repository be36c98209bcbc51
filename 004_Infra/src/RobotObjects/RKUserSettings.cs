namespace Infra.RobotObjects
{
    /// <summary>
    /// User settings of an RK robot.
    /// </summary>
    public class RKUserSettings : UserSettingsBase
    {
    }
}
