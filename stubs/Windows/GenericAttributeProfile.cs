// Stand-in for Windows.Devices.Bluetooth.GenericAttributeProfile (WinRT, not on this machine):
// GATT services and characteristics of the BLE stand-in. A characteristic accepts every write
// and keeps it in Written; Notify sends a value to the subscribers of ValueChanged once
// notifications were switched on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public enum GattCommunicationStatus
    {
        Success,
        Unreachable,
        ProtocolError,
        AccessDenied
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None,
        Notify,
        Indicate
    }

    public sealed class GattSession
    {
        /// <summary>The default ATT MTU: the stand-in negotiates no larger one.</summary>
        public ushort MaxPduSize => 23;
    }

    public sealed class GattDeviceService : IDisposable
    {
        private readonly List<GattCharacteristic> _characteristics;

        public GattDeviceService(Guid uuid, params GattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            _characteristics = characteristics.ToList();
        }

        public Guid Uuid { get; }
        public GattSession Session { get; } = new GattSession();

        /// <summary>
        /// The cache mode is ignored in this stub, while on Windows Uncached makes the call read
        /// from the device itself.
        /// </summary>
        public Task<GattCharacteristicsResult> GetCharacteristicsForUuidAsync(Guid characteristicUuid, BluetoothCacheMode cacheMode)
            => Task.FromResult(new GattCharacteristicsResult(_characteristics.Where(c => c.Uuid == characteristicUuid).ToList()));

        /// <summary>
        /// This is empty in the stub, whereas the real service closes its session when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(IReadOnlyList<GattDeviceService> services) { Services = services; }
        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(IReadOnlyList<GattCharacteristic> characteristics) { Characteristics = characteristics; }
        /// <summary>
        /// The stub always reports Success; the real result reports Unreachable, ProtocolError or
        /// AccessDenied when the lookup fails.
        /// </summary>
        public GattCommunicationStatus Status => GattCommunicationStatus.Success;
        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    public sealed class GattWriteResult
    {
        internal GattWriteResult(GattCommunicationStatus status) { Status = status; }
        public GattCommunicationStatus Status { get; }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(IBuffer value) { CharacteristicValue = value; }
        public IBuffer CharacteristicValue { get; }
    }

    public sealed class GattCharacteristic
    {
        private GattClientCharacteristicConfigurationDescriptorValue _configuration;

        public GattCharacteristic(Guid uuid) { Uuid = uuid; }

        public Guid Uuid { get; }

        /// <summary>Every value written to this characteristic, oldest first.</summary>
        public List<byte[]> Written { get; } = new List<byte[]>();

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public Task<GattWriteResult> WriteValueWithResultAsync(IBuffer value)
        {
            lock (Written)
                Written.Add(((ByteBuffer)value).Bytes.ToArray());
            return Task.FromResult(new GattWriteResult(GattCommunicationStatus.Success));
        }

        public Task<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            _configuration = clientCharacteristicConfigurationDescriptorValue;
            return Task.FromResult(GattCommunicationStatus.Success);
        }

        /// <summary>The device side: sends value to the subscribers, if notifications are on.</summary>
        public void Notify(byte[] value)
        {
            if (_configuration != GattClientCharacteristicConfigurationDescriptorValue.None)
                ValueChanged?.Invoke(this, new GattValueChangedEventArgs(new ByteBuffer(value.ToArray())));
        }
    }
}
