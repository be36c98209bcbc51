using System.Linq;
using BLELib;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Xunit;

namespace RoboTests.Tests
{
    public class BLELibTests
    {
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

            Assert.Equal(new[] { 20, 20, 5 }, tx.Written.Select(w => w.Length));
            Assert.Equal(44, tx.Written[2][4]);
        }
    }
}
