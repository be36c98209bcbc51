/*
 * Sets the fail cause id of a recorded test, named by PTestId, stamped with workstation, client
 * version, and UTC and local times.
 */
using System;

namespace DTO.Update
{
    public class UpdateTestFailCause
    {        
        public int WorkStationId { get; set; }
        public int ClientVersionId { get; set; }
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        public int PTestId { get; set; }
        public int TestFailCauseId { get; set; }
    }
}
