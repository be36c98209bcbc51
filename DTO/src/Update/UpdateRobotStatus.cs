/*
 * Sets the status id of a product found by serial number, stamped with workstation, client
 * version, and UTC and local times.
 */
using System;

namespace DTO.Update
{
    public class UpdateRobotStatus
    {
        public int WorkStationId { get; set; }
        public int ClientVersionId { get; set; }
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        public string ProductSerialNumber { get; set; }
        public int ProductStatusId { get; set; }
    }
}
