/*
 * Wraps the Windows Bluetooth LE APIs to find nearby devices whose advertised name starts with
 * RBLE_DEVICE_NAME_PREFIX, connect to one, exchange bytes over GATT characteristics of one
 * service, and send fixed command frames for a programming mode. Discovery starts in the
 * constructor. The advertisement watcher feeds addAsync and the device watcher reports removals;
 * both update the static _discovered map and raise DeviceAdded or DeviceRemoved. Connect and Write
 * block their caller by running async work on a separate thread and waiting on ManualResetEvent
 * fields that the async side sets. Notifications then flow through Rx_ValueChanged into a buffer
 * and the DataReceived event, while Write splits outgoing data into max_size_packet chunks.
 */
namespace BLELib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Runtime.CompilerServices;
    using Windows.Foundation;
    using Windows.Storage.Streams;
    using Windows.Storage;
    using Windows.Devices.Enumeration;
    using Windows.Devices.Bluetooth;
    using Windows.Devices.Bluetooth.Advertisement;
    using Windows.Devices.Bluetooth.GenericAttributeProfile;

    using Infra.ConnectionObjects;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Security.Policy;
    using Windows.Devices.Radios;

    /// <summary>
    /// Reachable as a shared object through Instance, but the constructor is public too, and every
    /// construction replaces the static discovery map and both watchers.
    /// </summary>
    public class BleAPI
    {
        /// <summary>
        /// Keyed by device id, so Values enumerates in sorted id order and a repeated id overwrites
        /// its entry. Being static, it is shared by all instances and recreated by each constructor
        /// call.
        /// </summary>
        public static SortedDictionary<string, DeviceInfo> _discovered;

        protected const string RBLE_DEVICE_NAME_PREFIX = "Mo";
        /// <summary>
        /// Created in the constructor with an association-endpoint query; the constructor
        /// subscribes only its Removed event.
        /// </summary>
        public static DeviceWatcher _deviceWatcher;
        private const int CONNECT_TIMEOUT = 10000;
        private const int MAX_WRITE_DELAY = 100; // ms
        private const int MAX_WRITE_RETRY = 4;

        private const int INIT_PACKET_SIZE = 20;
        /// <summary>
        /// Chunk size used by WriteAsync, set to INIT_PACKET_SIZE (20) by the constructor; for
        /// example 45 bytes go out as chunks of 20, 20 and 5.
        /// </summary>
        public int max_size_packet;

        public delegate void DataReceivedHandler(object sender, byte[] data);
        public delegate void DeviceHandler(SortedDictionary<string, DeviceInfo> device_info);
        public event DeviceHandler DeviceAdded;
        public event DeviceHandler DeviceRemoved;
        public event DataReceivedHandler DataReceived;

        public static Guid RBLE_UUID = Guid.Parse("ff00A501-d020-913c-1234-56d97200a6a6");
        public static Guid AUTH_UUID = Guid.Parse("ff00A502-d020-913c-1234-56d97200a6a6");
        public static Guid TX_UUID = Guid.Parse("ff00A503-d020-913c-1234-56d97200a6a6");
        public static Guid RX_UUID = Guid.Parse("ff00A506-d020-913c-1234-56d97200a6a6");
        public static Guid PROGRAMMING_UUID = Guid.Parse("ff00A507-d020-913c-1234-56d97200a6a6");
        public static volatile List<byte> payload = new List<byte>();
        /// <summary>
        /// Connect sets this true at its start; if it is false when the attempt ends, Connect tears
        /// the link down even after a successful setup.
        /// </summary>
        public bool NeedConnect = false;

        /// <summary>
        /// When false, Disconnect unpairs the device; changed through SetKeepBLEParing.
        /// </summary>
        protected bool KeepBLEParing;

        public bool Connected { get; protected set; }
        public bool Start_communication { get; set; } = false;

        /// <summary>
        /// Cleared by Write before each send; WriteAsync sets it after all chunks succeed and also
        /// when a write attempt throws.
        /// </summary>
        public bool finish_write = false;
        protected bool _paused = false;

        protected string _id;
        protected BluetoothLEDevice _device;
        protected GattDeviceService _service;
        protected GattCharacteristic _auth;
        protected GattCharacteristic _tx;
        protected GattCharacteristic _rx;
        protected GattCharacteristic _programming;
        /// <summary>
        /// Becomes true only when the init routine resolved every characteristic it requires;
        /// Connect needs it to report success.
        /// </summary>
        protected volatile bool _characteristicsConfigured = false;
        /// <summary>
        /// Connect resets this to false; AuthenticateAsync sets it true when its second write
        /// succeeds.
        /// </summary>
        protected volatile bool _authenticated = false;

        /// <summary>
        /// Connect waits on _connected, which the connect routines set; _writeFinished is set by
        /// WriteAsync on each of its exits and awaited by Write.
        /// </summary>
        protected ManualResetEvent _connected = new ManualResetEvent(false);
        protected ManualResetEvent _disconnected = new ManualResetEvent(false);
        protected ManualResetEvent _writeFinished = new ManualResetEvent(false);

        /// <summary>
        /// Accumulates notification bytes until FlushInput sets it back to null; access is guarded
        /// by _readLock.
        /// </summary>
        protected byte[] _readData;
        protected readonly object _readLock = new object();
        protected volatile bool _writeEnabled;

        public static BluetoothLEAdvertisementWatcher _bleWatcher;

        /// <summary>
        /// Because connectLock is static, Connect attempts on different instances are also
        /// serialized; obj_thread serializes the advertisement handler.
        /// </summary>
        private static readonly object connectLock = new object();
        private static readonly object obj_thread = new object();

        public Thread _sendThread;
        public Thread _receiveThread;


        private static volatile BleAPI instance;
        private static readonly object lockObj = new object();

        /// <summary>
        /// Singleton class
        /// </summary>
        public static BleAPI Instance
        {
            // Double-checked locking: the outer test avoids taking the lock once an instance
            // exists, and the inner test stops two threads that both saw null from each creating
            // one.
            get
            {
                if (instance == null)
                {
                    lock (lockObj)
                    {
                        if (instance == null)
                        {
                            instance = new BleAPI();
                        }
                    }
                }
                return instance;
            }
            set
            {
                // Replaces the shared instance without locking and accepts null, in which case the
                // next get creates a fresh instance.
                instance = value;
            }
        }

        public BleAPI()
        {
            // Discovery begins as soon as an instance is constructed, because both watchers are
            // started at the end of this constructor.
            this.Connected = false;

            this.max_size_packet = INIT_PACKET_SIZE;
            _discovered = new SortedDictionary<string, DeviceInfo>();

            // These are the property keys that DevWatcher_Added and DevWatcher_Updated later read
            // from DeviceInformation.Properties.
            string[] requestedProperties = { "System.Devices.Aep.DeviceAddress", "System.Devices.Aep.IsConnected", "System.Devices.Aep.SignalStrength" };
            string aqsAllBluetoothLEDevices = @"(System.Devices.Aep.ProtocolId:=""{bb7bb05e-5972-42b5-94fc-76eaa7084d49}"")";
            _deviceWatcher =
             DeviceInformation.CreateWatcher(
                    aqsAllBluetoothLEDevices,
                    requestedProperties,
                    DeviceInformationKind.AssociationEndpoint);

            _bleWatcher = new BluetoothLEAdvertisementWatcher { ScanningMode = BluetoothLEScanningMode.Active };
            // TimeSpan(10000) counts 100 ns ticks, so the sampling interval is 1 ms.
            _bleWatcher.SignalStrengthFilter.SamplingInterval = new TimeSpan(10000);
            _bleWatcher.Received += async (s, e) =>
            {
                lock (obj_thread)
                {
                    // The handler returns as soon as any stored entry has the same local name, so
                    // each name is stored once regardless of address. An empty name also returns
                    // here, but only when the map has at least one entry; with an empty map it
                    // still fails the prefix test below.
                    foreach (var x in _discovered.Values.ToList())
                    {
                        if (x.name == e.Advertisement.LocalName.ToString()) return;
                        if ((x.name == e.Advertisement.LocalName.ToString() || e.Advertisement.LocalName.ToString() == "")) return;
                    }
                    var address = e.BluetoothAddress;
                    // Accepts advertisements stronger than -88 dBm (for example -80 passes, -90 is
                    // dropped) whose name starts with the prefix and does not contain "Mouse".
                    // addAsync is not awaited, so obj_thread covers only the part before its first
                    // await; the map write later takes its own lock on _discovered.
                    if (e.RawSignalStrengthInDBm > -88 && e.Advertisement.LocalName.ToString().StartsWith(RBLE_DEVICE_NAME_PREFIX) && (!e.Advertisement.LocalName.ToString().Contains("Mouse")))
                        addAsync(e.Advertisement.LocalName.ToString(), e.BluetoothAddress, e.RawSignalStrengthInDBm);
                }
            };
            _bleWatcher.Start();
            // DevWatcher_Removed is the only handler attached to the device watcher here.
            _deviceWatcher.Removed += DevWatcher_Removed;

            _deviceWatcher.Start();
        }

        /// <summary>
        /// Runs on the finalizer thread and disposes whichever service and device objects are still
        /// referenced.
        /// </summary>
        ~BleAPI()
        {
            if (_service != null)
            {
                _service.Dispose();
            }

            if (_device != null)
            {
                _device.Dispose();
            }
        }

        /// <summary>
        /// Connect to device with id.
        /// </summary>
        /// <param name="id">id of an advertising ble device</param>
        /// <returns></returns>
        public bool Connect(string id)
        {
            // Returns true at once when already connected, without comparing id to the current
            // device.
            NeedConnect = true;
            if (Connected)
            {
                return true;
            }

            // Polls the static lock every 100 ms instead of blocking, so concurrent Connect calls
            // run one after another.
            while (!Monitor.TryEnter(connectLock))
            {
                Thread.Sleep(100);
            }
            try
            {

                _id = id;

                // Resetting _connected and clearing _authenticated first means a signal or flag
                // from an earlier attempt cannot make this attempt look successful.
                _connected.Reset();
                _authenticated = false;

                // The async lambda makes the thread body async void, so the thread ends at the
                // first await that does not complete synchronously. The wait on _connected, not
                // the Join, is what holds Connect until ConnectAsync signals.
                Thread connectThread = new Thread(async () => await ConnectAsync());
                connectThread.Start();
                // If ConnectAsync throws or FromIdAsync yields null, _connected is never set and
                // this wait runs the full 20000 ms.
                bool signaled = _connected.WaitOne(20000);
                if (!signaled)
                {
                    connectThread.Abort();
                }

                connectThread.Join(); 

                // _authenticated is set once the second auth write succeeds.
                Connected = signaled && _characteristicsConfigured && _authenticated;

                // Tears down any partial state from a failed attempt, and also a completed link
                // when NeedConnect has been cleared meanwhile.
                if (!Connected || !NeedConnect)
                    Disconnect();
            }
            catch
            {
                // The lock is released on both the exception path and the normal path before
                // returning.
                Monitor.Exit(connectLock);
                return false;
            }

            Monitor.Exit(connectLock);
            return Connected;
        }

        public void Disconnect()
        {
            try{
            // Runs DisconnectAsync on its own thread and waits at most 1000 ms on _disconnected
            // before joining that thread.
            _disconnected.Reset();

            Thread disconnectThread = new Thread(async () => await DisconnectAsync());
            disconnectThread.Start();
           
                _disconnected.WaitOne(1000);     
            disconnectThread.Join();
            // UnpairAsync is started without awaiting, so unpairing may still be in progress when
            // Disconnect returns.
            if (this._device != null && !KeepBLEParing)this._device.DeviceInformation.Pairing.UnpairAsync();
            
                // Clearing _tx makes any later WriteAsync attempt return false at its null check.
                _auth = null;
                _tx = null;
                _rx = null;

                // Only one object is disposed: the service when present, otherwise the device.
                // When the service is disposed, _device keeps its reference.
                if (_service != null)
                {
                    _service.Dispose();
                    _service = null;
                }
                else if (_device != null)
                {
                    _device.Dispose();
                    _device = null;
                }

                Connected = false;
            }
            catch
            {
                // Even when teardown throws, the state is marked disconnected and unpairing is
                // still attempted.
                Connected = false;
                if (this._device != null && !KeepBLEParing)this._device.DeviceInformation.Pairing.UnpairAsync();
            }
        }

        public int GetMtuSize()
        {
            // Reads the maximum PDU size from the GATT session of the connected service and
            // returns 0 when not connected; WriteAsync chunks by max_size_packet, not by this
            // value.
            if (Connected)
            {
                return this._service.Session.MaxPduSize;
            }
            else return 0;
        }

        protected async Task DisconnectAsync()
        {
            // Acts only when a service is held, then requests device access; the returned status
            // is not inspected.
            if (_service != null)
            {
                DeviceAccessStatus result = await this._device.RequestAccessAsync();
            }
        }

        /// <summary>
        /// Connection procedure. Returns task that will end after connection is established.
        /// </summary>
        /// <returns></returns>
        private async Task ConnectAsync()
        {

            // Every listed device whose name contains the prefix and not "Mouse" is unpaired
            // first, not only the one with _id. This is a Contains test, unlike the StartsWith
            // test used during discovery.
            DeviceInformationCollection devices = await DeviceInformation.FindAllAsync(BluetoothLEDevice.GetDeviceSelector());
            foreach (DeviceInformation x in devices)
            {
                if (x.Name.Contains(RBLE_DEVICE_NAME_PREFIX) && !x.Name.Contains("Mouse"))
                {
                    await x.Pairing.UnpairAsync();
                }
            }

            // _id is set by Connect. A null result skips everything below, so _connected stays
            // unset.
            _device = await BluetoothLEDevice.FromIdAsync(_id);

            if (_device != null)
            {
                GattDeviceServicesResult serviceResult = await _device.GetGattServicesAsync();
                _service = null;
                // The loop does not stop at a match, so if several services carry RBLE_UUID the
                // last one is kept.
                foreach (var service in serviceResult.Services)
                {
                    if (service.Uuid == RBLE_UUID)
                    {
                        _service = service;
                    }
                }

                if (_service != null)
                {
                    await InitCharacteristicsAsync();
                }

                // This is skipped when the auth characteristic was not resolved.
                if (_auth != null)
                    await AuthenticateAsync();

                // Signals Connect even when the service or characteristics were not found; Connect
                // then decides success from _characteristicsConfigured and _authenticated.
                this._connected.Set();
            }
        }

        /// <summary>
        /// Connection procedure for programming. Returns task that will end after connection is established.
        /// </summary>
        /// <returns></returns>
        private async Task ConnectRTProgrammingAsync()
        {

            // Follows the same steps as ConnectAsync, but resolves the characteristic set used for
            // programming and calls AuthenticateAsync without first checking _auth.
            DeviceInformationCollection devices = await DeviceInformation.FindAllAsync(BluetoothLEDevice.GetDeviceSelector());
            foreach (DeviceInformation x in devices)
            {
                if (x.Name.Contains(RBLE_DEVICE_NAME_PREFIX) && !x.Name.Contains("Mouse"))
                {
                    await x.Pairing.UnpairAsync();
                }
            }

            _device = await BluetoothLEDevice.FromIdAsync(_id);

            if (_device != null)
            {
                GattDeviceServicesResult serviceResult = await _device.GetGattServicesAsync();
                _service = null;
                foreach (var service in serviceResult.Services)
                {
                    if (service.Uuid == RBLE_UUID)
                    {
                        _service = service;
                    }
                }

                if (_service != null)
                {
                    await InitCharacteristicsAsyncForProgramming();
                }

                await AuthenticateAsync();

                this._connected.Set();
            }
        }

        /// <summary>
        /// Reports the advertisement watcher's status, not the state of the GATT link.
        /// </summary>
        public BluetoothLEAdvertisementWatcherStatus Connection_status { get { return _bleWatcher.Status; } }

        public async Task<bool> start_rt_rx_programming()
        {
            try
            {
                // Drops the current link and reconnects through the programming path. It then
                // writes three five-byte frames to the programming characteristic in order,
                // returning false at the first write that does not report Success. Any exception,
                // for example from a null _programming, also yields false.
                Disconnect();

                await ConnectRTProgrammingAsync();

                byte[] data = new byte[] { 0xaa, 0x01, 0x02, 0x05, 0x01 };
                DataWriter writer = new DataWriter();
                writer.WriteBytes(data);
                IBuffer buffer = writer.DetachBuffer();

                // Re-resolves _device from its Bluetooth address before the first write; the
                // _programming characteristic resolved earlier is used unchanged.
                _device = await BluetoothLEDevice.FromBluetoothAddressAsync(_device.BluetoothAddress);
                var status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }

                data = new byte[] { 0xaa, 0x02, 0x02, 0x0a, 0x01 };
                writer = new DataWriter();
                writer.WriteBytes(data);
                buffer = writer.DetachBuffer();

                status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }

                data = new byte[] { 0xaa, 0x03, 0x02, 0x0b, 0x64 };
                writer = new DataWriter();
                writer.WriteBytes(data);
                buffer = writer.DetachBuffer();

                status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public async Task<bool> finish_rt_rx_programming()
        {
            try
            {
                // Mirrors start_rt_rx_programming step for step. The first frame differs from the
                // start sequence in its last two bytes and the second in its last byte; the third
                // frame is identical.
                Disconnect();

                await ConnectRTProgrammingAsync();

                byte[] data = new byte[] { 0xaa, 0x01, 0x02, 0x02, 0x00 };
                DataWriter writer = new DataWriter();
                writer.WriteBytes(data);
                IBuffer buffer = writer.DetachBuffer();

                _device = await BluetoothLEDevice.FromBluetoothAddressAsync(_device.BluetoothAddress);
                var status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }

                data = new byte[] { 0xaa, 0x02, 0x02, 0x0a, 0x00 };
                writer = new DataWriter();
                writer.WriteBytes(data);
                buffer = writer.DetachBuffer();

                status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }

                data = new byte[] { 0xaa, 0x03, 0x02, 0x0b, 0x64 };
                writer = new DataWriter();
                writer.WriteBytes(data);
                buffer = writer.DetachBuffer();

                status = await _programming.WriteValueWithResultAsync(buffer);

                if (status.Status != GattCommunicationStatus.Success)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolve characteristics needed for further communication.
        /// </summary>
        private async Task InitCharacteristicsAsync()
        {
            // Cleared first, so a failed or partial resolve leaves Connect seeing false.
            this._characteristicsConfigured = false;
            try
            {
                GattCharacteristicsResult gattChar = await _service.GetCharacteristicsForUuidAsync(AUTH_UUID, BluetoothCacheMode.Uncached);
                // Only AccessDenied skips an assignment, and a skipped field keeps whatever it
                // held before. Any other non-success status reaches First() on a possibly empty
                // list, which throws into the catch below with the flag still false.
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._auth = gattChar.Characteristics.First();

                gattChar = await _service.GetCharacteristicsForUuidAsync(TX_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._tx = gattChar.Characteristics.First();

                gattChar = await _service.GetCharacteristicsForUuidAsync(RX_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._rx = gattChar.Characteristics.First();

                if (_auth != null && _tx != null && _rx != null)
                {
                    // Enables notifications on the receive characteristic. Rx_ValueChanged is
                    // attached only when that descriptor write succeeds, but
                    // _characteristicsConfigured is set true either way.
                    GattCommunicationStatus serviceResult =
                        await this._rx.WriteClientCharacteristicConfigurationDescriptorAsync(
                            GattClientCharacteristicConfigurationDescriptorValue.Notify);

                    if (serviceResult == GattCommunicationStatus.Success)
                    {
                        GattCharacteristic rx = this._rx;
                        rx.ValueChanged += Rx_ValueChanged;
                    }

                    this._characteristicsConfigured = true;
                }
            }
            catch (Exception e)
            {
                // Errors are logged to the console and not rethrown, so the caller continues and
                // relies on the flag.
                System.Console.WriteLine("BLE Init problem - " + e.Message);
            }
        }

        /// <summary>
        /// Resolve characteristics needed for further communication.
        /// </summary>
        private async Task InitCharacteristicsAsyncForProgramming()
        {
            // Resolves the same characteristics as InitCharacteristicsAsync plus the programming
            // one; the completion check requires _programming, _tx and _rx, but not _auth.
            this._characteristicsConfigured = false;
            try
            {
                GattCharacteristicsResult gattChar = await _service.GetCharacteristicsForUuidAsync(AUTH_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._auth = gattChar.Characteristics.First();

                gattChar = await _service.GetCharacteristicsForUuidAsync(PROGRAMMING_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._programming = gattChar.Characteristics.First();

                gattChar = await _service.GetCharacteristicsForUuidAsync(TX_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._tx = gattChar.Characteristics.First();

                gattChar = await _service.GetCharacteristicsForUuidAsync(RX_UUID, BluetoothCacheMode.Uncached);
                if (gattChar.Status != GattCommunicationStatus.AccessDenied)
                    this._rx = gattChar.Characteristics.First();

                if (_programming != null && _tx != null && _rx != null)
                {
                    GattCommunicationStatus serviceResult =
                        await this._rx.WriteClientCharacteristicConfigurationDescriptorAsync(
                            GattClientCharacteristicConfigurationDescriptorValue.Notify);

                    if (serviceResult == GattCommunicationStatus.Success)
                    {
                        GattCharacteristic rx = this._rx;
                        rx.ValueChanged += Rx_ValueChanged;
                    }

                    this._characteristicsConfigured = true;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("BLE Init programming problem - " + e.Message);
            }
        }

        public async Task<bool> Start_dfu()
        {
            // Only the writes of 0xa5 0x1f and then 0xa5 0x01 reach the auth characteristic. The
            // Thread.Sleep calls of 500 ms and 1000 ms block the thread running this method.
            bool status = false;
            bool[] protocol_type = { true, true, true, true, true, false };
            // The bitmap of {true,true,true,true,true,false} is 1+2+4+8+16 = 31, the same value as
            // the 0x1f literal written below.
            byte[] array2 = new byte[] { 0xa5, (byte)BleAPI.Convert_bool_array_to_bitmap(protocol_type) };

            DataWriter writer2 = new DataWriter();
            writer2.WriteBytes(array2);
            IBuffer x2 = writer2.DetachBuffer();

            x2 = writer2.DetachBuffer();

            Thread.Sleep(500);
            array2 = new byte[] { 0xa5, 0x1f };

            writer2.WriteBytes(array2);
            x2 = writer2.DetachBuffer();

            var serviceResult = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult.Status == GattCommunicationStatus.Success)
            {
                status = true;
            }
            Thread.Sleep(1000);

            // status is only ever set to true, so the method returns true if either write reports
            // Success.
            array2 = new byte[] { 0xa5, 0x01 };
            writer2.WriteBytes(array2);
            x2 = writer2.DetachBuffer();

            serviceResult = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult.Status == GattCommunicationStatus.Success)
            {
                status = true;
            }

            return status;
        }

        public async Task Stop_dfu()
        {
            // The bitmap of {false,true,true,true,false,true} is 2+4+8+32 = 46, the same value as
            // the 0x2e literal written below. The results of both writes in this method are not
            // acted on.
            bool[] protocol_type = { false, true, true, true, false, true };
            byte[] array2 = new byte[] { 0xa5, (byte)BleAPI.Convert_bool_array_to_bitmap(protocol_type) };

            DataWriter writer2 = new DataWriter();
            writer2.WriteBytes(array2);
            IBuffer x2 = writer2.DetachBuffer();

            x2 = writer2.DetachBuffer();

            Thread.Sleep(500);
            array2 = new byte[] { 0xa5, 0x2e };

            writer2.WriteBytes(array2);
            x2 = writer2.DetachBuffer();

            var serviceResult2 = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult2.Status == GattCommunicationStatus.Success)
            {
            }

            Thread.Sleep(500);
            // A new bool[2] is all false, so its bitmap is 0 and the last frame written is 0xa5
            // followed by 0.
            protocol_type = new bool[2];
            array2 = new byte[] { 0xa5, (byte)BleAPI.Convert_bool_array_to_bitmap(protocol_type) };

            writer2.WriteBytes(array2);
            x2 = writer2.DetachBuffer();

            serviceResult2 = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult2.Status == GattCommunicationStatus.Success)
            {
            }
        }

        protected async Task AuthenticateAsync()
        {
            // default
            bool[] protocol_type = { true, true, true, true, true, false };
            // The same bitmap as in Start_dfu, 31, is the second byte of the first frame written
            // to the auth characteristic.
            byte[] array2 = new byte[] { 0xa5, (byte)BleAPI.Convert_bool_array_to_bitmap(protocol_type) };

            // Write to report characteristic
            DataWriter writer2 = new DataWriter();
            writer2.WriteBytes(array2);
            IBuffer x2 = writer2.DetachBuffer();

            // This dereferences _auth without a null check, so if the auth characteristic was
            // never resolved, this throws and the caller's _connected is never set.
            var serviceResult2 = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult2.Status == GattCommunicationStatus.Success)
            {
            }

            // Blocks the thread running this continuation for one second between the two writes.
            Thread.Sleep(1000);

            array2 = new byte[] { 0xa5, 0x01 };
            writer2.WriteBytes(array2);
            x2 = writer2.DetachBuffer();

            // Only the second write's result counts: _authenticated becomes true only when it
            // reports Success, and Connect reads that flag.
            serviceResult2 = await _auth.WriteValueWithResultAsync(x2);
            if (serviceResult2.Status == GattCommunicationStatus.Success)
            {
                await Task.Delay(0);
                _authenticated = true;
            }
        }

        private void handlerPairingReq(DeviceInformationCustomPairing CP, DevicePairingRequestedEventArgs DPR)
        {
            // Accepts each custom pairing request passed to it, supplying the fixed string "0" as
            // the pin.
            DPR.Accept("0");
        }

        protected void Rx_ValueChanged(GattCharacteristic rx, GattValueChangedEventArgs args)
        {
            // Copies every unread byte of the notification buffer into a new array sized to match.
            var reader = DataReader.FromBuffer(args.CharacteristicValue);
            byte[] data = new byte[reader.UnconsumedBufferLength];
            reader.ReadBytes(data);

            // The first chunk becomes _readData and later chunks are appended with
            // Utility.Combine, so notifications of 3 and then 5 bytes leave 8 bytes buffered.
            // Subscribers to DataReceived get only the new chunk.
            lock (_readLock)
            {
                if (_readData == null)
                {
                    _readData = data;
                }
                else
                {
                    _readData = Utility.Combine(_readData, data);
                }
            }
            // Actuall handling of received data        
            DataReceived(this, data);
        }

        public void FlushInput()
        {
            // Takes the same lock as Rx_ValueChanged, so a clear cannot interleave with an append.
            lock (_readLock)
            {
                _readData = null;
            }
        }

        /// <summary>
        /// Synchronized locks on the instance, so Write calls on one object run one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Write(byte[] data)
        {
            bool write_ok = false;
            // Reset before the thread starts, so the wait below reacts only to this call's signal.
            _writeFinished.Reset();
            finish_write = false;
            // The thread blocks on WriteAsync, so Join returns only after write_ok is assigned.
            var writeThread = new Thread(() =>
            {
                write_ok = WriteAsync(data).GetAwaiter().GetResult();
            });
            writeThread.Start();
            // The Join that follows has no timeout, so the total duration is set by WriteAsync
            // rather than by this 2500 ms wait.
            _writeFinished.WaitOne(2500);
            writeThread.Join();

            return write_ok;
        }

        protected async Task<bool> WriteAsync(byte[] data)
        {
            try
            {
                // Null data throws here and is caught below, returning false.
                int dataLength = data.Length;
                bool status = true;

                // Empty data skips the loop and returns true without touching the device. For 45
                // bytes and a chunk size of 20, the offsets are 0, 20 and 40, the sizes 20, 20 and
                // 5, and dataLength falls to 25, 5 and 0.
                while (dataLength > 0 & status)
                {
                    int size = Math.Min(this.max_size_packet, dataLength);
                    byte[] package = new byte[size];

                    // data.Length - dataLength is the index of the first byte not yet sent.
                    Array.Copy(data, data.Length - dataLength, package, 0, size);
                    dataLength = dataLength - size;

                    var writer = new DataWriter();
                    writer.WriteBytes(package);
                    var buffer = writer.DetachBuffer();

                    // Reset for every chunk, so the outer loop moves on only after this chunk
                    // succeeds.
                    status = false;

                    // Each chunk gets up to 4 attempts, which matches MAX_WRITE_RETRY, and there
                    // is no delay between them. If a chunk never succeeds, the loop stops and the
                    // method returns false.
                    for (int i = 4; i > 0; i--)
                    {
                        GattWriteResult res = null;
                        try
                        {
                            if (this._tx == null)
                            {
                                this._writeFinished.Set();
                                return false;
                            }

                            res = await _tx.WriteValueWithResultAsync(buffer);

                            // Unreachable calls Disconnect, which clears _tx, so the next attempt
                            // returns false at the null check above.
                            if (res.Status == GattCommunicationStatus.Unreachable)
                                this.Disconnect();
                        }
                        catch (Exception e)
                        {
                            // An exception ends the attempts for this chunk with status false;
                            // finish_write is set even though the write failed.
                            System.Console.WriteLine(e.Message);
                            this.Connected = false;
                            this.finish_write = true;
                            break;
                        }
                        if (res.Status == GattCommunicationStatus.Success)
                        {
                            status = true;
                            break;
                        }

                    }
                }

                // A chunk that fails all attempts stops the send, so the later chunks are never
                // written.
                if (!status)
                {
                    this._writeFinished.Set();
                    return false;
                }
            }
            catch
            {
                this._writeFinished.Set();
                return false;
            }

            // Every exit path sets _writeFinished, so the wait in Write is always released.
            this._writeFinished.Set();
            this.finish_write = true;
            return true;
        }

        /// <summary>
        /// Start scan for available devices nearby.
        /// Results are passed to handler.
        /// </summary>
        public void Start()
        {
            // The device watcher is started only from the Stopped or Created states and left alone
            // otherwise; the 500 ms sleep then gives it time to report.
            if (_deviceWatcher.Status == DeviceWatcherStatus.Stopped || _deviceWatcher.Status == DeviceWatcherStatus.Created)
                _deviceWatcher.Start();


            Thread.Sleep(500);
        }

        public void Stop()
        {
            // Stops only the device watcher; the advertisement watcher started in the constructor
            // keeps running.
            _deviceWatcher.Stop();
        }

        public int GetDiscoveredCount()
        {
            return _discovered.Count;
        }

        public List<DeviceInfo> GetDiscovered()
        {
            // Builds a new list in sorted id order, so later additions or removals in the map do
            // not change it.
            List<DeviceInfo> s_discovered = new List<DeviceInfo>();
            foreach (var val in _discovered.Values)
            {
                s_discovered.Add(val);
            }
            return s_discovered;
        }

        private void DevWatcher_Added(DeviceWatcher watcher, DeviceInformation devInfo)
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            // Names that are missing or lack the prefix are ignored. If a property is absent or
            // has a different type, the cast throws and the device is skipped.
            string name = (string)devInfo.Properties["System.ItemNameDisplay"];
            if (name == null || !name.StartsWith(RBLE_DEVICE_NAME_PREFIX))
                return;

            try
            {
                deviceInfo = new DeviceInfo()
                {
                    id = devInfo.Id,
                    name = name,
                    address = (string)devInfo.Properties["System.Devices.Aep.DeviceAddress"],
                    rssi = (int)devInfo.Properties["System.Devices.Aep.SignalStrength"]
                };
            }
            catch
            {
                return;
            }
            // The bound is inclusive of -90: an rssi of -90 is kept and -91 is dropped.
            if (deviceInfo.rssi < -90) return;

            lock (_discovered)
            {
                // Overwrites any entry with the same id. Handlers receive the live map, not a
                // copy, while the lock on _discovered is held.
                _discovered[devInfo.Id] = deviceInfo;
                DeviceAdded(_discovered);
            }
        }

        private async Task addAsync(string _name, UInt64 _address, short bluetoothSignalStrengthFilter)
        {

            // Resolves the device from its 64-bit address; a null result adds nothing.
            BluetoothLEDevice d = await BluetoothLEDevice.FromBluetoothAddressAsync(_address);

            DeviceInfo deviceInfo = new DeviceInfo();

            if (_name != null && _name.StartsWith(RBLE_DEVICE_NAME_PREFIX))
            {
                if (d != null)
                {
                    deviceInfo = new DeviceInfo()
                    {
                        id = d.DeviceId,
                        name = _name,
                        address = _address.ToString(),
                        rssi = bluetoothSignalStrengthFilter
                    };
                    if (deviceInfo.rssi < -90) return;

                    lock (_discovered)
                    {
                        _discovered[d.DeviceId] = deviceInfo;
                        if (DeviceAdded != null)
                            DeviceAdded(_discovered);
                    }
                }
                else return;
            }
        }

        private void DevWatcher_Updated(DeviceWatcher watcher, DeviceInformationUpdate devInfo)
        {
            try
            {
                // Only ids already in the map are updated; updates for unknown ids are ignored.
                if (!_discovered.ContainsKey(devInfo.Id))
                {
                    return;
                }

                lock (_discovered)
                {
                    DeviceInfo deviceInfo = _discovered[devInfo.Id];
                    if (devInfo.Properties.ContainsKey("System.Devices.Aep.SignalStrength"))
                    {
                        // Only rssi changes. Writing the entry back keeps the map current whether
                        // DeviceInfo is a class or a struct, and the empty catch discards lookup
                        // or cast errors.
                        deviceInfo.rssi = (int)devInfo.Properties["System.Devices.Aep.SignalStrength"];
                    }
                    _discovered[devInfo.Id] = deviceInfo;
                }
            }
            catch { };
        }

        private void DevWatcher_Removed(DeviceWatcher watcher, DeviceInformationUpdate devInfo)
        {
            // DeviceAdded handlers are raised first, with the map not yet changed. When no
            // DeviceAdded handler is attached, the method returns without removing anything.
            if (DeviceAdded != null) DeviceAdded(_discovered);
            else return;
            if (!_discovered.ContainsKey(devInfo.Id))
            {
                return;
            }
            DeviceInfo deviceInfo = new DeviceInfo()
            {
                id = devInfo.Id
            };
            lock (_discovered)
            {
                // Removal and the DeviceRemoved call happen under the same lock, so handlers see
                // the map without the removed id.
                _discovered.Remove(devInfo.Id);
                if (DeviceRemoved != null)
                    DeviceRemoved(_discovered);
            }

        }

        private void _DevWatcher_Removed(DeviceInfo devInfo)
        {
            // Follows DevWatcher_Removed but takes a DeviceInfo and keys by its id field, raising
            // both events unconditionally.
            DeviceAdded(_discovered);
            if (!_discovered.ContainsKey(devInfo.id))
            {
                return;
            }
            DeviceInfo deviceInfo = new DeviceInfo()
            {
                id = devInfo.id
            };
            lock (_discovered)
            {
                _discovered.Remove(devInfo.id);
                DeviceRemoved(_discovered);
            }

        }

        private void DevWatcher_EnumCompleted(DeviceWatcher watcher, Object obj)
        {
        }

        private void DevWatcher_Stopped(DeviceWatcher watcher, Object obj)
        {
        }

        public static double Convert_bool_array_to_bitmap(bool[] array)
        {
            // Bit i of the result is set when array[i] is true: {true,false,true} gives 1+4 = 5,
            // and an empty array gives 0. Callers cast the double result to byte.
            double bitmap = 0;
            for (int i = 0; i < array.Count(); i++)
            {
                if (array[i] == true)
                {
                    bitmap = bitmap + System.Math.Pow(2, i);
                }
            }

            return bitmap;
        }

        public void SetKeepBLEParing(bool enable)
        {
            // Affects the unpair decision in the next Disconnect call.
            this.KeepBLEParing = enable;
        }
    }
}
