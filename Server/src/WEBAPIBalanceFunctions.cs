/*
 * Fills DataStore from the web API with the test devices, then the tests with their commands and
 * parameters, and separately the latest robot software versions. API objects are turned into Infra
 * types by one AutoMapper mapper, built in the static constructor. DataStoreInitTests and
 * DataStoreInitRobotSoftwareVersions return whether they finished without an exception. Both
 * report status through SentDataStatusEvent, which records the last status in DataStore before it
 * publishes it.
 */
using AutoMapper;
using DTO.Read;
using Infra;
using Infra.Events;
using System;
using System.Collections.Generic;
using System.Linq;




namespace Server
{
    public class WEBAPIBalanceFunctions
    {
        /// <summary>
        /// Built once by ConfigureAutoMapper. It stays null if the configuration threw; each Map
        /// call then throws inside the init methods, and they return false.
        /// </summary>
        static Mapper _objectMapper;

        /// <summary>
        /// Runs once, before the class is first used, so the mapper is configured before either
        /// init method runs.
        /// </summary>
        static WEBAPIBalanceFunctions()
        {
            ConfigureAutoMapper();
        }

        private static void ConfigureAutoMapper()
        {
            try
            {
                var config = new MapperConfiguration(cfg =>
                {
                    // Maps without ForMember rely on AutoMapper matching properties by name.
                    cfg.CreateMap<Test, Infra.Testing.Test>();
                    cfg.CreateMap<CalibrationTest, Infra.Testing.CalibrationTest>();
                    cfg.CreateMap<TestVisibilty, Infra.Testing.TestVisibilty>();
                    cfg.CreateMap<Bit, Infra.Testing.BIT>();
                    cfg.CreateMap<TestCommand, Infra.Testing.TestCommand>();
                    cfg.CreateMap<TestCommandParam, Infra.Testing.TestCommandParam>();
                    // The controller's major and minor versions are its release and test ids; of the
                    // monitor and the UI only the minor version is kept, the one the robot reports.
                    cfg.CreateMap<ProductSWVersion, Infra.RobotObjects.SoftwareVersion>()
                        .ForMember(dest => dest.SoftwareVersionName, x => x.MapFrom(src => src.Name))
                        .ForMember(dest => dest.SoftwareVersionPath, x => x.MapFrom(src => src.DownloadLink))
                        .ForMember(dest => dest.SoftwareVersionRelease, x => x.MapFrom(src => src.ControllerMajorVersion))
                        .ForMember(dest => dest.SoftwareVersionTest, x => x.MapFrom(src => src.ControllerMinorVersion))
                        .ForMember(dest => dest.MonitorVersion, x => x.MapFrom(src => src.MonitorMinorVersion))
                        .ForMember(dest => dest.UIVersion, x => x.MapFrom(src => src.UiminorVersion))
                        .ForMember(dest => dest.ControllerBootloaderVersion, x => x.MapFrom(src => src.ControllerBootVersion))
                        .ForMember(dest => dest.UIBootloaderVersion, x => x.MapFrom(src => src.UibootVersion));
                    cfg.CreateMap<TestDevice, Infra.Testing.TestDevice>();
                });
                _objectMapper = new Mapper(config);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Test devices are loaded before tests because each mapped test is initialised against
        /// DataStore.TestDeviceList. Any exception, including a failed request, is reported as
        /// success with no data received from the server, and gives false.
        /// </summary>
        public static bool DataStoreInitTests()
        {
            try
            {
                var testDevicesResponse = WebAPIAccess.RESTAccessor.GetTestDevices();
                // Wait blocks the calling thread until the request ends.
                testDevicesResponse.Wait();
                // If the devices response is unsuccessful, the existing device list is kept and
                // the tests still load against it.
                if (testDevicesResponse != null && testDevicesResponse.Result.Success)
                {
                    // Filled in place, so the lists that hold it see the server's devices alone.
                    DataStore.TestDeviceList.Clear();
                    foreach (var td in testDevicesResponse.Result.Data)
                    {
                        DataStore.TestDeviceList.Add(new Infra.Testing.TestDevice()
                        {
                            TestDeviceID = td.TestDeviceId,
                            DeviceType = (Infra.DeviceType)td.DeviceType,
                            RobotType = (RobotType)td.RobotType,
                            DeviceName = td.DeviceName
                        });
                    }
                }

                var testResponse = WebAPIAccess.RESTAccessor.GetTests();
                testResponse.Wait();
                if (testResponse != null && testResponse.Result.Success)
                {
                    // TestList is replaced with a new list, so code holding the old one keeps the
                    // old tests.
                    DataStore.TestList = new System.Collections.Generic.List<Infra.Testing.Test>();
                    foreach (var test in testResponse.Result.Data)
                    {
                        var tst = _objectMapper.Map<Test, Infra.Testing.Test>(test);
                        // Init receives the device list refreshed just above.
                        tst.Init(DataStore.TestDeviceList);
                        DataStore.TestList.Add(tst);
                    }
                    // Each parameter gets its typed TestResult, as the SQL balance gives it.
                    DataStore.TestCommandParamList = DataStore.TestList.SelectMany(t => t.TestCommands).SelectMany(c => c.TestCommandParams).ToList();
                    DatabaseBalanceFunctions.UpdateTestCommandWithTestCommandParams();

                    // isConnected is true only when at least one test was loaded. An unsuccessful
                    // tests response sends no event at all, yet the method still returns true.
                    if (DataStore.TestList != null && DataStore.TestList.Count > 0)
                        SentDataStatusEvent(new DataStatusEventArgs(initd: true, isConnected: true, testResult: Manager.Connection_test(false)));
                    else
                        SentDataStatusEvent(new DataStatusEventArgs(initd: true, isConnected: false, testResult: Manager.Connection_test(false)));
                }
                return true;
            }
            catch (Exception)
            {
                SentDataStatusEvent(new DataStatusEventArgs(initd: true, isConnected: false, testResult: Manager.Connection_test(false)));
            }
            return false;
        }

        /// <summary>
        /// On success no status event is published. Only a failure announces anything, and gives
        /// false.
        /// </summary>
        public static bool DataStoreInitRobotSoftwareVersions()
        {
            try
            {
                var response = WebAPIAccess.RESTAccessor.GetLatestProductsVersions(Infra.GlobalVariables.ClientData.Client);
                // Replaced before the loop, so a failure partway through leaves only the versions
                // mapped so far.
                DataStore.SoftwareVersions = new List<Infra.RobotObjects.SoftwareVersion>();
                foreach (var socVersion in response.Data)
                {
                    var socVersionObj = _objectMapper.Map<Infra.RobotObjects.SoftwareVersion>(socVersion);
                    DataStore.SoftwareVersions.Add(socVersionObj);
                }
                return true;
            }
            catch (Exception)
            {
                SentDataStatusEvent(new DataStatusEventArgs(initd: true, isConnected: false, testResult: Manager.Connection_test(false)));
            }
            return false;
        }

        private static void SentDataStatusEvent(DataStatusEventArgs args)
        {
            // Stored before publishing, so code that reads DataStore.LastDataStatus later sees the
            // same status the subscribers received.
            DataStore.LastDataStatus = args;
            EventManager.AppInfoEventAggregator.GetEvent<DataStatusEvent>().Publish(DataStore.LastDataStatus);
        }
    }
}
