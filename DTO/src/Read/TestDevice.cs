/*
 * Read-side device record: id, device type, robot type and device name.
 */
namespace DTO.Read
{
    public class TestDevice
    {
        public int TestDeviceId { get; set; }
        public int DeviceType { get; set; }
        public int RobotType { get; set; }
        public string DeviceName { get; set; }
    }
}
