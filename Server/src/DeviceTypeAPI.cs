/*
 * Abstract base for a connected device. It keeps the device and robot type, the test device, the
 * communication device and the connection info. Subclasses supply the incoming and outgoing
 * communication handlers.
 */
using Infra;
using Infra.ConnectionObjects;
using Infra.RobotObjects;
using Infra.Testing;
using Server.Interfaces;

namespace Server
{
    public abstract class DeviceTypeAPI : IDeviceType
    {
        public DeviceType Device_type;
        public RobotType Robot_type;
        public TestDevice TestDevice;
        public CommunicationType Communication_device;

        public ConnectInfo ConnectInfo { get; set; }
        public abstract void IncomingCommunicationHandler(byte[] message);
        public abstract void Incoming_communication_handler();
        public abstract void Outgoing_communication_handler();

        public DeviceTypeAPI(ConnectionType connection_type, DeviceType device_type, RobotType robot_type)
        {
            // Connection info starts with false passed to its constructor, and the chosen
            // connection type is recorded on it.
            ConnectInfo = new ConnectInfo(false);
            ConnectInfo.Connection_type = connection_type;
            Device_type = device_type;
            Robot_type = robot_type;
        }
    }
}
