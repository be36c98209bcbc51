/*
 * Checks that SQLDataBaseAPI, when its connection is refused, answers each call with a failure
 * value (false, an empty table or null) instead of throwing.
 */
using MSSQLDataAccess;
using Xunit;

namespace RoboTests.Tests
{
    public class SQLDataBaseAPITests
    {
        [Fact]
        public void Without_a_server_each_call_gives_its_failure_value()
        {
            // Port 1 on this machine refuses the connection at once.
            var database = new SQLDataBaseAPI(new SQLDataBaseConfiguration { DataBaseName = "VELTEVEX_PC_COMMON", ConnectionPath = "127.0.0.1,1" },
                log4net.LogManager.GetLogger(typeof(SQLDataBaseAPITests)));

            Assert.False(database.IsConnected());
            // On failure GetTable gives an empty table, not null.
            Assert.Equal(0, database.GetTable("RobotModel").Rows.Count);
            Assert.Null(database.SendQuery("SELECT 1"));
            Assert.False(database.RunQuery("DELETE FROM RobotModel"));
            Assert.Null(database.GetHashFromTable("RobotModel"));
        }
    }
}
