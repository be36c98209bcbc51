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

            WEBAPIBalanceFunctions.DataStoreInitTests();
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
    }
}
