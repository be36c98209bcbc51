/*
 * Read-side view of a part: serial number, tester pass flag and time, SIM, IMEI and MAC
 * identifiers, and its linked region, type, status and platform records.
 */
using System;

namespace DTO.Read
{
    public class PartInfo
    {
        public string PartSerialNumber { get; set; }
        public bool PassTester { get; set; }
        /// <summary>
        /// Nullable, so a part with no tester time holds null here.
        /// </summary>
        public DateTime? TesterTime { get; set; }
        public string SimId { get; set; }
        public string Imei { get; set; }
        public string MacAdress { get; set; }
        public Gsmregion Gsmregion { get; set; }
        public Gsmtype Gsmtype { get; set; }
        public PartStatus PartStatus { get; set; }
        public PartType PartType { get; set; }
        public Platform Platform { get; set; }

    }
}
