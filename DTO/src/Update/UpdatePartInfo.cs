/*
 * Carries updated details for a part found by serial number: status id, tester time, SIM, IMEI and
 * MAC identifiers, and type and region ids, stamped with workstation, client version and times.
 */
using System;

namespace DTO.Update
{
    public class UpdatePartInfo
    {
        public int ClientVersionId { get; set; }               
        public int WorkStationId { get; set; }
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        public string PartSerialNumber { get; set; }
        public int PartStatusId { get; set; }
        /// <summary>
        /// Not nullable here, unlike PartInfo.TesterTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime TesterTime { get; set; }
        public string SimId { get; set; }
        public string Imei { get; set; }
        public string MacAdress { get; set; }
        public int GSMTypeId { get; set; }
        public int GSMRegionId { get; set; }
    }
}
