/*
 * Checks that RESTAccessor sends its requests to the local HTTP server set as the configured base
 * address, and how it turns the replies into results. Each test arranges one reply with
 * Server.Answer, calls the accessor, then awaits the requested path and query and checks the
 * parsed result.
 */
using System.Linq;
using System.Threading.Tasks;
using Infra.Helpers;
using WebAPIAccess;
using Xunit;

namespace RoboTests.Tests
{
    public class WebAPIAccessTests
    {
        // RESTAccessor reads its base address once, so all its tests share one server.
        internal static readonly LocalHttpServer Server = new LocalHttpServer();

        static WebAPIAccessTests()
        {
            // The static constructor runs before any test in the class, so the address is in the
            // settings before RESTAccessor first reads it.
            ConfigurationHelper.AppSettings["RESTBaseAddress"] = Server.BaseAddress;
        }

        [Fact]
        public async Task Part_types_are_read_from_the_configured_server()
        {
            // Awaiting the returned task gives the path and query of the request this reply
            // answered.
            var answered = Server.Answer(200, "{\"Data\":[{\"PartTypeId\":3,\"Type\":\"Mainboard\"}],\"Success\":true}");

            var result = RESTAccessor.GetPartTypes();

            Assert.Equal("/api/DataBase/GetPartTypes", await answered);
            Assert.Equal("Mainboard", result.Data.Single(p => p.PartTypeId == 3).Type);
        }

        [Fact]
        public async Task Part_info_gives_a_failed_response_not_null_on_a_server_error()
        {
            // This reply has status 500, and the test expects a result whose Success is false
            // rather than a null result.
            var answered = Server.Answer(500, "{}");

            var result = RESTAccessor.GetPartInfo("SN1");

            Assert.Equal("/api/DataBase/GetPartInfo?partSerialNumber=SN1", await answered);
            Assert.False(result.Success);
        }
    }
}
