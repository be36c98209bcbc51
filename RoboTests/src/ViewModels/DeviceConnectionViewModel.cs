using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Infra;
using Infra.Events;
using Infra.Testing;
using Server;

using GalaSoft.MvvmLight.Command;

namespace RoboTests.ViewModels
{
    /// <summary>
    /// The device set-up screen: one of the station's devices is connected on the chosen
    /// connection type and port and kept in the LocalDevices setting, from which MainWindow adds
    /// it again at the next start; Remove releases it and drops it from the setting.
    /// </summary>
    public class DeviceConnectionViewModel : ViewModelBase
    {
        public RelayCommand ConnectCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }

        public List<TestDevice> Devices => DataStore.TestDeviceList;
        public Array ConnectionTypes => Enum.GetValues(typeof(ConnectionType));
        public TestDevice SelectedDevice { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string Port { get; set; }

        /// <summary>
        /// The robot connects through the connection state machine, which reports Connected later;
        /// it is kept then.
        /// </summary>
        private TestDevice connectingRobot;

        public DeviceConnectionViewModel()
        {
            TestDevicelist = DataStore.TestDeviceList;
            ConnectCommand = new RelayCommand(() => Connect());
            RemoveCommand = new RelayCommand(Remove);
            EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Subscribe(HandleDeviceConnectionStateEvent);
        }

        /// <summary>
        /// Off the UI thread: the connection checks wait for the devices.
        /// </summary>
        public Task Connect()
        {
            if (SelectedDevice == null) return Task.CompletedTask;
            var device = new TestDevice(SelectedDevice) { ConnectionType = ConnectionType, Port = Port };
            return Task.Run(() =>
            {
                // A robot of this type that is already held keeps its connection manager; only
                // its link changes.
                if (device.DeviceType == DeviceType.Robot && Manager.Robot_api?.Robot_type == device.RobotType)
                    Manager.SetConnectionType(device.ConnectionType, device.Port);
                else
                    Manager.Add_new_device(device.DeviceType, device.ConnectionType, device.RobotType, device.Port, device);
                if (device.DeviceType == DeviceType.Robot)
                {
                    // Without a port the search tries every port.
                    connectingRobot = device;
                    Manager.SetDevicePortName(device.Port, string.IsNullOrEmpty(device.Port));
                    Manager.ConnectToDevice(CancellationToken.None);
                    return;
                }
                device.Connected = Manager.Robotest_connection_test(device).Result;
                Keep(device);
            });
        }

        private void HandleDeviceConnectionStateEvent(DeviceConnectionStateEventArgs eventArgs)
        {
            if (eventArgs.State != DeviceConnectionState.Connected || connectingRobot == null) return;
            connectingRobot.Connected = true;
            Keep(connectingRobot);
            connectingRobot = null;
        }

        /// <summary>
        /// A device already kept is replaced, so it is not stored twice.
        /// </summary>
        private void Keep(TestDevice device)
        {
            if (device.Connected && GetLocalDevices().Exists(a => a.TestDeviceID == device.TestDeviceID))
                UpdateLocalDevices(device);
            else
                AddLocalDevices(device);
        }

        public void Remove()
        {
            if (SelectedDevice == null) return;
            if (SelectedDevice.DeviceType == DeviceType.Robot)
                Manager.DisconnectFromDevice();
            Manager.Release_device(SelectedDevice.DeviceType, ConnectionType);
            RemoveLocalDevices(SelectedDevice);
        }
    }
}
