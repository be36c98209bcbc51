/*
 * Gathers one complete test run on a product or part, to be created: the workstation, client
 * version, timestamps, status and fail cause, connection type, temperature and voltage readings,
 * loop counts, and the results of each command. The constructor sets TestCommandResults to an
 * empty list, so callers can add to it at once. Assigning null to it later undoes that.
 */
using System;
using System.Collections.Generic;

namespace DTO.Create
{
    public class NewTestResult
    {
        public NewTestResult()
        {
            TestCommandResults = new List<NewTestCommandResult>();
        }

        public DTO.Read.WorkStation Workstation { get; set; }
        public int ClientVersionId { get; set; }        
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        public TestStatuses TestStatus { get; set; }
        public TestConnectionType ConnectionType { get; set; }
        public string ProductSerialNumber { get; set; }
        public string PartSerialNumber { get; set; }
        public int TestId { get; set; }
        public DateTime TestStartTime { get; set; }
        public DateTime TestEndTime { get; set; }
        /// <summary>
        /// The duration is stored apart from the start and end times, and nothing here derives one
        /// from the others.
        /// </summary>
        public TimeSpan TestDuration { get; set; }
        public int AmbientTemperature { get; set; }
        public int BatteryVoltage { get; set; }
        public int RequiredLoops { get; set; }
        public int RunningLoops { get; set; }
        public TestFailCauses TestFailCause { get; set; }

        public List<NewTestCommandResult> TestCommandResults { get; set; }
    }
}
