// Stand-in for Windows.Devices.Bluetooth.Advertisement (WinRT, not on this machine): a scanning
// watcher that hears no device until one is added with AddDevice.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth.Advertisement
{
    public enum BluetoothLEScanningMode
    {
        Passive,
        Active
    }

    public enum BluetoothLEAdvertisementWatcherStatus
    {
        Created,
        Started,
        Stopped
    }

    public sealed class BluetoothLEAdvertisement
    {
        public string LocalName { get; internal set; }
    }

    public sealed class BluetoothLEAdvertisementReceivedEventArgs
    {
        public BluetoothLEAdvertisement Advertisement { get; internal set; }
        public ulong BluetoothAddress { get; internal set; }
        public short RawSignalStrengthInDBm { get; internal set; }
    }

    public sealed class BluetoothLEAdvertisementWatcher
    {
        private static readonly object _lock = new object();
        private static readonly List<BluetoothLEAdvertisementWatcher> _started = new List<BluetoothLEAdvertisementWatcher>();
        private static readonly List<BluetoothLEAdvertisementReceivedEventArgs> _advertising = new List<BluetoothLEAdvertisementReceivedEventArgs>();

        public BluetoothLEScanningMode ScanningMode { get; set; }
        public BluetoothSignalStrengthFilter SignalStrengthFilter { get; set; } = new BluetoothSignalStrengthFilter();
        public BluetoothLEAdvertisementWatcherStatus Status { get; private set; } = BluetoothLEAdvertisementWatcherStatus.Created;

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        /// <summary>
        /// Puts a device in range of the stand-in: it advertises its name with this signal
        /// strength to every started watcher (now and when one starts later), and
        /// BluetoothLEDevice.FromIdAsync / FromBluetoothAddressAsync and
        /// DeviceInformation.FindAllAsync find it.
        /// </summary>
        public static void AddDevice(BluetoothLEDevice device, short rawSignalStrengthInDBm = -50)
        {
            BluetoothLEDevice.Add(device);
            var advertisement = new BluetoothLEAdvertisementReceivedEventArgs
            {
                Advertisement = new BluetoothLEAdvertisement { LocalName = device.Name },
                BluetoothAddress = device.BluetoothAddress,
                RawSignalStrengthInDBm = rawSignalStrengthInDBm
            };
            List<BluetoothLEAdvertisementWatcher> started;
            lock (_lock)
            {
                _advertising.Add(advertisement);
                started = _started.ToList();
            }
            foreach (var watcher in started)
                watcher.Raise(advertisement);
        }

        public void Start()
        {
            List<BluetoothLEAdvertisementReceivedEventArgs> advertising;
            lock (_lock)
            {
                Status = BluetoothLEAdvertisementWatcherStatus.Started;
                if (!_started.Contains(this))
                    _started.Add(this);
                advertising = _advertising.ToList();
            }
            foreach (var advertisement in advertising)
                Raise(advertisement);
        }

        /// <summary>Like the real watcher, raises Received off the caller's thread.</summary>
        private void Raise(BluetoothLEAdvertisementReceivedEventArgs advertisement)
            => Task.Run(() => Received?.Invoke(this, advertisement));
    }
}
