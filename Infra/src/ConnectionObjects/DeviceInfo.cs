/*
 * Device found during a scan, with its id, name, address and signal strength. ToString shows the
 * name, or the address when the name is null, followed by the RSSI. A null name with address AA
 * and rssi -60 gives AA, two spaces, then -60dBm.
 */
namespace Infra.ConnectionObjects
{
    public class DeviceInfo
    {
        public string id;
        public string name;
        public string address;
        public int rssi;
        public override string ToString()
        {
            return string.Format("{0}  {1}dBm", name != null ? name : address, rssi);
        }

    }
}
