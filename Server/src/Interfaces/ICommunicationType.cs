namespace Server.Interfaces
{
    /// <summary>
    /// A link to a device (serial port, USB, BLE, HTTP, cobot master).
    /// </summary>
    public interface ICommunicationType
    {
    }
}
