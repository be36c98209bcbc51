/*
 * Read-side test definition: id, platform, type, name, visibility, version, descriptive text, fail
 * test link, connection and charging flags, optional calibration and creator details, and its
 * commands.
 */
using System.Collections.Generic;

namespace DTO.Read
{
    public class Test
    {
        /// <summary>
        /// TestCommands starts as an empty list, while the other reference properties stay null
        /// until set.
        /// </summary>
        public Test()
        {
            TestCommands = new List<TestCommand>();
        }

        public List<TestCommand> TestCommands { get; set; }
        public int TestId { get; set; }
        public Platform Platform { get; set; }
        public TestType TestType { get; set; }
        public string Name { get; set; }
        public TestVisibilty TestVisibility { get; set; }
        public int Version { get; set; }
        public string Description { get; set; }
        public string WhenToRun { get; set; }
        public int FailTestId { get; set; }
        public bool AutoTestConnection { get; set; }
        public bool ChargingEnabled { get; set; }
        public CalibrationTest CalibrationTest { get; set; }
        public string CreatorUserId { get; set; }
        public System.DateTime CreationDate { get; set; }
    }
}
