/*
 * Tests the history extractor against a local HTTP server: each test queues one canned answer,
 * reads the history for robot serial R1, and checks the request path, the order of the returned
 * operations, or that a failing status gives an empty list.
 */
using System;
using System.Threading.Tasks;
using DalneRel;
using JalteZa;
using Xunit;

namespace RoboTests.Tests
{
    public class DalneRelTests
    {
        readonly LocalHttpServer _server = new LocalHttpServer();

        public DalneRelTests()
        {
            // Assigns the static Logger.Log on each construction; xUnit builds a new instance per
            // test, so it is set before every test runs.
            Logger.Log = log4net.LogManager.GetLogger(typeof(DalneRelTests));
        }

        [Fact]
        public async Task Operations_are_read_and_sorted_by_charge_start_else_operation_start()
        {
            // 2023-01-01 and 2023-01-02 UTC; the second operation has no charge start.
            var answered = _server.Answer(200, @"[
                {""Charge"":{""StartDatetime"":""\/Date(1672531200000)\/""},""OperationData"":{""StartDatetime"":""\/Date(1672617600000)\/""}},
                {""Charge"":{},""OperationData"":{""StartDatetime"":""\/Date(1672617600000)\/""}}]");

            var operations = new DALRONODataHistoryRestApiExtractor(_server.BaseAddress).ReadHistoryNow(new HistorySearchFilter("R1"));

            // The awaited task gives the path and query the server received, once the extractor
            // has called it.
            var asked = await answered;
            Assert.StartsWith("/ReadAllOperations?", asked);
            Assert.Contains("RobotSerial=%22R1%22", asked);
            Assert.Equal(new DateTime(2023, 1, 1), operations[0].SortingDatetime);
            Assert.Equal(new DateTime(2023, 1, 2), operations[1].SortingDatetime);
        }

        [Fact]
        public void A_server_error_gives_no_operations()
        {
            _server.Answer(500, "");

            var operations = new DALRONODataHistoryRestApiExtractor(_server.BaseAddress).ReadHistoryNow(new HistorySearchFilter("R1"));

            Assert.Empty(operations);
        }
    }
}
