using System.Collections.Generic;
using Infra.DatabaseObjects;

namespace Infra.Testing
{
    /// <summary>
    /// A device that test commands run against (robot, ATE, multimeter, cobot, ...).
    /// </summary>
    public class TestDevice : TestDeviceBase
    {
        public DeviceType TestDeviceType { get => DeviceType; set => DeviceType = value; }
        public DeviceType DeviceTypeEnum { get => DeviceType; set => DeviceType = value; }
        public RobotType DeviceRobotType { get => RobotType; set => RobotType = value; }
        public string DeviceSerialNumber { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string Device_name { get => DeviceName; set => DeviceName = value; }
        /// <summary>
        /// The port the station reaches the device on, and whether it is connected now.
        /// </summary>
        public string Port { get; set; }
        public bool Connected { get; set; }

        public TestDevice()
        {
        }

        public TestDevice(TestDevice testDevice)
        {
            TestDeviceID = testDevice.TestDeviceID;
            DeviceType = testDevice.DeviceType;
            RobotType = testDevice.RobotType;
            DeviceName = testDevice.DeviceName;
            DeviceSerialNumber = testDevice.DeviceSerialNumber;
            ConnectionType = testDevice.ConnectionType;
            Port = testDevice.Port;
        }
    }
}
