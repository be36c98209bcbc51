using System.Linq;
using System.Threading.Tasks;
using Infra;
using Server;
using Xunit;

namespace RoboTests.Tests
{
    public class ServerTests
    {
        [Fact]
        public void Test_list_is_loaded_from_the_server_and_each_command_joined_to_its_device()
        {
            ProgramSettings.RunInProgram(LoadTestList);
        }

        static void LoadTestList()
        {
            BootStrapTests.StartProgram();
            var rest = WebAPIAccessTests.Server;
            var answered = Task.Run(async () =>
            {
                await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestDeviceId\":3,\"DeviceType\":0,\"RobotType\":4,\"DeviceName\":\"Mower\"}]}");
                return await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestId\":1,\"Name\":\"Drive\"," +
                    "\"TestVisibility\":{\"PlatformId\":4}," +
                    "\"TestCommands\":[{\"CommandId\":20,\"TestDeviceId\":3,\"TestDevice\":{\"TestDeviceId\":3},\"CommandParameters\":\"[7,9]\",\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"}," +
                    "{\"CommandId\":10,\"TestDeviceId\":3,\"TestDevice\":{\"TestDeviceId\":3},\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"}]}]}");
            });

            Assert.True(WEBAPIBalanceFunctions.DataStoreInitTests());
            answered.Wait();

            var device = Assert.Single(DataStore.TestDeviceList);
            Assert.Equal(DeviceType.Robot, device.DeviceType);
            var test = Assert.Single(DataStore.TestList);
            Assert.Equal(RobotType.RK, test.RobotType);
            Assert.Equal(10, test.Current_command.CommandId);
            var command = test.TestCommands.Single(c => c.CommandId == 20);
            Assert.Same(device, command.TestDevice);
            Assert.Equal(9, command.CmdParamsDic[1]);
        }

        [Fact]
        public void Software_versions_are_loaded_from_the_server_with_their_names_paths_and_versions()
        {
            ProgramSettings.RunInProgram(LoadSoftwareVersions);
        }

        static void LoadSoftwareVersions()
        {
            BootStrapTests.StartProgram();
            var rest = WebAPIAccessTests.Server;
            // A refused request gives false, so the balance scheduler keeps retrying.
            var refused = rest.Answer(500, "{}");
            Assert.False(WEBAPIBalanceFunctions.DataStoreInitTests());
            refused.Wait();
            refused = rest.Answer(500, "{}");
            Assert.False(WEBAPIBalanceFunctions.DataStoreInitRobotSoftwareVersions());
            refused.Wait();

            var answered = rest.Answer(200, "{\"Success\":true,\"Data\":[{\"Name\":\"RK 3.12\",\"DownloadLink\":\"MTDSoftwareVersions/RK/RK_3_12.rks\"," +
                "\"ControllerMajorVersion\":3,\"ControllerMinorVersion\":12,\"MonitorMajorVersion\":1,\"MonitorMinorVersion\":7," +
                "\"UimajorVersion\":2,\"UiminorVersion\":9,\"ControllerBootVersion\":18,\"UibootVersion\":5}]}");
            Assert.True(WEBAPIBalanceFunctions.DataStoreInitRobotSoftwareVersions());

            Assert.Equal("/api/DataBase/GetLatestProductsVersions?clientType=Robotests", answered.Result);
            var version = Assert.Single(DataStore.SoftwareVersions);
            Assert.Equal("RK 3.12", version.SoftwareVersionName);
            Assert.Equal("MTDSoftwareVersions/RK/RK_3_12.rks", version.SoftwareVersionPath);
            Assert.Equal(new[] { 3, 12, 7, 9, 18, 5 }, new[] { version.SoftwareVersionRelease, version.SoftwareVersionTest,
                version.MonitorVersion, version.UIVersion, version.ControllerBootloaderVersion, version.UIBootloaderVersion });
        }
    }
}
