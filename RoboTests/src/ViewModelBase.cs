/*
 * Base view model that raises property-change notifications and keeps a list of test devices as a
 * JSON string in the LocalDevices application setting. SelectedTest and Tests are instance
 * properties backed by static fields. Every instance therefore shares the same values, but only
 * the listeners of the instance whose setter ran are notified. Each local-device method
 * deserializes the stored string, changes the list, serializes it back and calls Save.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Infra.Testing;

using Newtonsoft.Json;

namespace RoboTests
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private static Test selectedTest;
        public Test SelectedTest
        {
            get
            {
                return selectedTest;
            }
            set
            {
                selectedTest = value;
                this.OnPropertyChanged("SelectedTest");
            }
        }

        private static Dictionary<Test, string> tests;
        public Dictionary<Test, string> Tests
        {
            get
            {
                return tests;
            }
            set
            {
                tests = value;
                this.OnPropertyChanged("Tests");
            }
        }

        /// <summary>
        /// Must be assigned before AddLocalDevices runs, because that method searches it to copy a
        /// device name.
        /// </summary>
        public static List< TestDevice> TestDevicelist;
        public ViewModelBase()
        {

        }

        /// <summary>
        /// Returns a new list on each call, or an empty one when the setting is null or empty.
        /// Changes to the returned list are not stored.
        /// </summary>
        public List<TestDevice> GetLocalDevices()
        {
            if (!string.IsNullOrEmpty(Properties.Settings.Default.LocalDevices))
            {
                return JsonConvert.DeserializeObject<List<TestDevice>>(Properties.Settings.Default.LocalDevices);
            }
            return new List<TestDevice>();
        }

        /// <summary>
        /// Only replaces an existing entry and never adds one. It does nothing when Port is null or
        /// when no stored entry has the same TestDeviceID.
        /// </summary>
        public void UpdateLocalDevices(TestDevice testDevice)
        {
            if (testDevice.Port == null) return;
            List<TestDevice> testDeviceList;
            if (!string.IsNullOrEmpty(Properties.Settings.Default.LocalDevices))
            {
                testDeviceList = JsonConvert.DeserializeObject<List<TestDevice>>(Properties.Settings.Default.LocalDevices);
            }
            else
            {
                testDeviceList = new List<TestDevice>();
            }
            // FindIndex gives -1 when nothing matches. For example, with stored IDs A and B, an
            // update for C leaves the setting unchanged.
            int ios = testDeviceList.FindIndex(a => a.TestDeviceID == testDevice.TestDeviceID);
            if (ios != -1 && testDeviceList[ios] != null)
            {
                testDeviceList[ios] = testDevice;
                Properties.Settings.Default.LocalDevices = JsonConvert.SerializeObject(testDeviceList);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Devices that are not Connected are ignored. There is no check for an existing entry, so
        /// two calls for the same ID store two entries.
        /// </summary>
        public void AddLocalDevices(TestDevice testDevice)
        {
            if (testDevice.Connected == false) return;
            List<TestDevice> testDeviceList;
            if (!string.IsNullOrEmpty(Properties.Settings.Default.LocalDevices))
            {
                testDeviceList = JsonConvert.DeserializeObject<List<TestDevice>>(Properties.Settings.Default.LocalDevices);
            }
            else
            {
                testDeviceList = new List<TestDevice>();
            }
            // When the static list holds a device with the same ID, its Device_name replaces the
            // given one. Otherwise the given name is kept.
            TestDevice device = TestDevicelist.Find(a => a.TestDeviceID == testDevice.TestDeviceID);
            if (device != null)
                testDevice.Device_name = device.Device_name;
            testDeviceList.Add(testDevice);
            Properties.Settings.Default.LocalDevices = JsonConvert.SerializeObject(testDeviceList);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Removes only the first stored entry whose TestDeviceID matches. If none matches, nothing
        /// is saved.
        /// </summary>
        public void RemoveLocalDevices(TestDevice deviceConnectionViewModel)
        {
            if (Properties.Settings.Default.LocalDevices != null)
            {
                List<TestDevice> testDeviceList = JsonConvert.DeserializeObject<List<TestDevice>>(Properties.Settings.Default.LocalDevices);
                if (testDeviceList != null)
                {
                    int ios = testDeviceList.FindIndex(a => a.TestDeviceID == deviceConnectionViewModel.TestDeviceID);
                    if (ios != -1)
                    {
                        testDeviceList.RemoveAt(ios);
                        Properties.Settings.Default.LocalDevices = JsonConvert.SerializeObject(testDeviceList);
                        Properties.Settings.Default.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Stores an empty string, which GetLocalDevices and UpdateLocalDevices treat as no stored
        /// devices.
        /// </summary>
        public void ClearLocalDevices()
        {
            Properties.Settings.Default.LocalDevices = "";
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// When no argument is given, CallerMemberName fills prop with the calling member's name.
        /// The setters above pass their property names explicitly.
        /// </summary>
        internal void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
