// Stand-in for Windows.Devices.Enumeration (WinRT, not on this machine): device information for
// the BLE devices of the stand-in; a watcher that finds none unless one is added (see
// BluetoothLEAdvertisementWatcher.AddDevice).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public enum DeviceInformationKind
    {
        Unknown,
        AssociationEndpoint
    }

    public enum DeviceWatcherStatus
    {
        Created,
        Started,
        Stopped
    }

    public enum DeviceAccessStatus
    {
        Unspecified,
        Allowed
    }

    public sealed class DeviceInformation
    {
        internal DeviceInformation(string id, string name, IReadOnlyDictionary<string, object> properties)
        {
            Id = id;
            Name = name;
            Properties = properties;
        }

        public string Id { get; }
        public string Name { get; }
        public IReadOnlyDictionary<string, object> Properties { get; }
        public DeviceInformationPairing Pairing { get; } = new DeviceInformationPairing();

        public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties, DeviceInformationKind kind)
            => new DeviceWatcher();

        /// <summary>The devices added to the stand-in; the filter is not read.</summary>
        public static Task<DeviceInformationCollection> FindAllAsync(string aqsFilter)
            => Task.FromResult(new DeviceInformationCollection(BluetoothLEDevice.Added().Select(d => d.DeviceInformation).ToList()));
    }

    public sealed class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> list) : base(list) { }
    }

    public sealed class DeviceInformationPairing
    {
        public Task UnpairAsync() => Task.CompletedTask;
    }

    public sealed class DeviceInformationUpdate
    {
        public string Id { get; }
        public IReadOnlyDictionary<string, object> Properties { get; }
    }

    /// <summary>Only its state is kept: the stand-in never removes a device, so Removed is not raised.</summary>
    public sealed class DeviceWatcher
    {
        public DeviceWatcherStatus Status { get; private set; } = DeviceWatcherStatus.Created;

        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;

        public void Start() => Status = DeviceWatcherStatus.Started;
        public void Stop() => Status = DeviceWatcherStatus.Stopped;
    }

    public sealed class DeviceInformationCustomPairing
    {
    }

    public sealed class DevicePairingRequestedEventArgs
    {
        /// <summary>The stand-in's devices need no pairing, so the PIN is not used.</summary>
        public void Accept(string pin)
        {
        }
    }
}
