/*
 * Gathers what failed in one product test: workstation, serial numbers, two test ids, test type,
 * fail cause, status, and the list of single failures.
 */
using System.Collections.Generic;

namespace DTO.Read
{
    public class RobotFailureInfo
    {
        public WorkStation WorkStation { get; set; }
        public string ProductSerialNumber { get; set; }
        public string PartSerialNumber { get; set; }
        public int PtestId { get; set; }
        public int TestID { get; set; }
        public TestType TestType { get; set; }
        public TestFailCause TestFailCause { get; set; }
        public TestStatus TestStatus { get; set; }
        /// <summary>
        /// No initializer, so Failures stays null until assigned.
        /// </summary>
        public List<Failure> Failures { get; set; }
    }
}
