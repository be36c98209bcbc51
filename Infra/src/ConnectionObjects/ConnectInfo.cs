/*
 * Describes one connection target as an observable record. Id, Name, Address, RSSI and Baud_rate
 * raise PropertyChanged on every set, while Connection_type, Auto_search and Search_robot are
 * plain properties that notify no one. Instances are built empty, copied from another instance or
 * taken from a DeviceInfo, and equality, hashing and ToString all rest on Name alone.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Infra.ConnectionObjects
{
    public class ConnectInfo : INotifyPropertyChanged
    {
        private string id;
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                On_property_changed();
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                On_property_changed();
            }
        }

        private string address;
        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                On_property_changed();
            }
        }

        private int rssi;
        public int RSSI
        {
            get { return rssi; }
            set
            {
                rssi = value;
                On_property_changed();
            }
        }

        private int baud_rate;

        public int Baud_rate
        {
            get { return baud_rate; }
            set
            {
                baud_rate = value;
                On_property_changed();
            }
        }

        public ConnectionType Connection_type { get; set;}

        public bool Auto_search { get; set; }
        public bool Search_robot { get; set; }

        /// <summary>
        /// Only Auto_search is set, so strings start null and numbers zero.
        /// </summary>
        public ConnectInfo(bool isAutoSearch = false)
        {
            Auto_search = isAutoSearch;
        }
        /// <summary>
        /// Copies Id, Name, Address, RSSI and Auto_search only, so Baud_rate, Connection_type and
        /// Search_robot keep their defaults; a null source gives a default instance.
        /// </summary>
        public ConnectInfo(ConnectInfo copy)
        {
            if (copy == null) return;

            // These setters raise PropertyChanged, but no handler can be attached during
            // construction, so nothing is notified.
            Id = copy.id;
            Name = copy.Name;
            Address = copy.address;
            RSSI = copy.RSSI;
            Auto_search = copy.Auto_search;
        }

        public ConnectInfo(DeviceInfo oldData)
        {
            Id = oldData.id;
            Name = oldData.name;
            Address = oldData.address;
            RSSI = oldData.rssi;
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            ConnectInfo o = obj as ConnectInfo;
            if (o == null) return false;
            // Instances with the same Name are equal even when Id or Address differ, and two null
            // Names count as equal.
            return this.Name == o.Name;
        }

        public override int GetHashCode()
        {
            // Uses Name, matching Equals, and 0 when it is null.
            return Name?.GetHashCode() ?? 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills prop with the calling property's name, so setting RSSI sends
        /// "RSSI".
        /// </summary>
        internal void On_property_changed([CallerMemberName] string prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
