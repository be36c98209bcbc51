using System.Linq;
using BLELib;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Xunit;

namespace RoboTests.Tests
{
    public class BLELibTests
    {
        /// <summary>
        /// Sets BleAPI's _tx directly, so Write can be tested without going through Connect.
        /// </summary>
        private class LinkedBleAPI : BleAPI
        {
            public LinkedBleAPI(GattCharacteristic tx) { _tx = tx; }
        }

        [Fact]
        public void Write_sends_the_data_in_chunks_of_max_size_packet()
        {
            var tx = new GattCharacteristic(BleAPI.TX_UUID);
            var ble = new LinkedBleAPI(tx);

            Assert.True(ble.Write(Enumerable.Range(0, 45).Select(i => (byte)i).ToArray()));

            // The 45 bytes go out as 20, 20 and 5, one entry of Written per write.
            Assert.Equal(new[] { 20, 20, 5 }, tx.Written.Select(w => w.Length));
            // The third packet starts at byte 40, so its index 4 holds the value 44.
            Assert.Equal(44, tx.Written[2][4]);
        }

        [Fact]
        public void Connect_to_a_robot_that_authenticates_returns_true()
        {
            var auth = new GattCharacteristic(BleAPI.AUTH_UUID);
            var device = new BluetoothLEDevice("MoTEST01", 0x0000A1B2C3D4E5,
                new GattDeviceService(BleAPI.RBLE_UUID, auth, new GattCharacteristic(BleAPI.TX_UUID), new GattCharacteristic(BleAPI.RX_UUID)));
            BluetoothLEAdvertisementWatcher.AddDevice(device);
            var ble = new BleAPI();

            Assert.True(ble.Connect(device.DeviceId));
            Assert.NotEmpty(auth.Written);
            ble.Disconnect();
        }
    }
}
