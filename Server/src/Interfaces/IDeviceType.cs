namespace Server.Interfaces
{
    /// <summary>
    /// A device the station talks to (robot, ATE, multimeter, docking station, modem, cobot).
    /// </summary>
    public interface IDeviceType
    {
    }
}
