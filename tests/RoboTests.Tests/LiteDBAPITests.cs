/*
 * Exercises the LiteDB-backed document store through IDocumentDataBaseAPI, against database files
 * in a fresh temporary folder for each test instance. One test inserts rows typed as object, reads
 * them back as their row type and deletes the collection. The other inserts a statistics record,
 * reads it back through its base type and deletes it by its id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infra.AppStatistics;
using Infra.DatabaseObjects;
using Infra.Interfaces;
using LiteDBDataAccess;
using Xunit;

namespace RoboTests.Tests
{
    public class LiteDBAPITests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path; xUnit makes a new instance for each test, so no
        /// two tests share database files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        /// <summary>
        /// Deletes the folder and every database file in it once the test ends.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Rows_inserted_as_objects_load_back_as_their_row_type_until_the_collection_is_deleted()
        {
            IDocumentDataBaseAPI db = new LiteDBAPI(Path.Combine(_dir, "Local"));

            // The rows go in as a List<object>, so this checks that the row type survives storage
            // without a typed insert.
            db.InsertMany("CobotCommands", new List<object> { new CobotCommandBase { ID = 1, FunctionID = 7, Comments = "grip" }, new CobotCommandBase { ID = 2, FunctionID = 8 } }, true);

            // The path given to LiteDBAPI gains a .db extension to name the file.
            Assert.True(File.Exists(Path.Combine(_dir, "Local.db")));
            var rows = db.LoadDocuments<CobotCommandBase>("CobotCommands");
            Assert.Equal(new[] { 7, 8 }, rows.Select(r => r.FunctionID));
            Assert.Equal("grip", rows[0].Comments);
            db.DeleteCollection("CobotCommands");
            Assert.Empty(db.LoadDocuments<CobotCommandBase>("CobotCommands"));
        }

        [Fact]
        public void Statistics_load_back_with_their_data_and_are_deleted_by_id()
        {
            IDocumentDataBaseAPI db = new LiteDBAPI(Path.Combine(_dir, "Statistics"));
            var detail = new TestProcessDetail { TestName = "Motors" };
            detail.AppStatisticsData.ClientID = 7;

            Assert.True(db.InsertDocument("TestProcessDetail", detail));

            // The cast to AppStatisticsBase checks that the loaded record is a statistics record;
            // the cast back to TestProcessDetail reads its own fields.
            var stored = (TestProcessDetail)Assert.Single(db.LoadDocuments<TestProcessDetail>("TestProcessDetail").Cast<AppStatisticsBase>());
            Assert.Equal("Motors", stored.TestName);
            Assert.Equal(7, stored.AppStatisticsData.ClientID);
            // The record is deleted through the base type by the Id it was given on insert.
            db.DeleteRecord<AppStatisticsBase>("TestProcessDetail", stored.Id);
            Assert.Empty(db.LoadDocuments<TestProcessDetail>("TestProcessDetail"));
        }
    }
}
