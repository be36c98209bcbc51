/*
 * Sets the status id of a part found by serial number, stamped with workstation, client version,
 * and UTC and local times.
 */
using System;

namespace DTO.Update
{
    public class UpdatePartStatus
    {
     
        public int WorkStationId { get; set; }
        public int ClientVersionId { get; set; }
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        public string PartSerialNumber { get; set; }
        public int PartStatusId { get; set; }
    }
}
