// Stand-in for Windows.Devices.Bluetooth (WinRT, not on this machine): a BLE device that a caller
// builds from GATT services and makes visible with BluetoothLEAdvertisementWatcher.AddDevice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothCacheMode
    {
        Cached,
        Uncached
    }

    public sealed class BluetoothSignalStrengthFilter
    {
        public TimeSpan? SamplingInterval { get; set; }
    }

    public sealed class BluetoothLEDevice : IDisposable
    {
        private static readonly List<BluetoothLEDevice> _added = new List<BluetoothLEDevice>();
        private readonly List<GattDeviceService> _services;

        public BluetoothLEDevice(string name, ulong bluetoothAddress, params GattDeviceService[] services)
        {
            Name = name;
            BluetoothAddress = bluetoothAddress;
            DeviceId = "BluetoothLE#BluetoothLE" + bluetoothAddress.ToString("x12");
            _services = services.ToList();
            DeviceInformation = new DeviceInformation(DeviceId, name, new Dictionary<string, object>
            {
                ["System.ItemNameDisplay"] = name,
                ["System.Devices.Aep.DeviceAddress"] = bluetoothAddress.ToString("x12"),
            });
        }

        public string Name { get; }
        public string DeviceId { get; }
        public ulong BluetoothAddress { get; }
        public DeviceInformation DeviceInformation { get; }

        internal static void Add(BluetoothLEDevice device)
        {
            lock (_added)
                _added.Add(device);
        }

        internal static List<BluetoothLEDevice> Added()
        {
            lock (_added)
                return _added.ToList();
        }

        public static string GetDeviceSelector() => "System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\"";

        /// <summary>An added device with that id, or null.</summary>
        public static Task<BluetoothLEDevice> FromIdAsync(string deviceId)
            => Task.FromResult(Added().FirstOrDefault(d => d.DeviceId == deviceId));

        /// <summary>An added device with that address, or null.</summary>
        public static Task<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
            => Task.FromResult(Added().FirstOrDefault(d => d.BluetoothAddress == bluetoothAddress));

        public Task<GattDeviceServicesResult> GetGattServicesAsync()
            => Task.FromResult(new GattDeviceServicesResult(_services));

        /// <summary>
        /// This stub always reports Allowed, while the Windows call can report access denied by the
        /// user or by the system.
        /// </summary>
        public Task<DeviceAccessStatus> RequestAccessAsync() => Task.FromResult(DeviceAccessStatus.Allowed);

        /// <summary>
        /// This does nothing in the stub, whereas the real device releases its connection and GATT
        /// services when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
