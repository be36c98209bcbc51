/*
 * Carries the data to create a part record: workstation, client version, UTC and local timestamps,
 * serial number, and platform and part type ids.
 */
using System;

namespace DTO.Create
{
    public class NewPart

    {        
        public int WorkStationId { get; set; }        
        public int ClientVersionId { get; set; }        
        /// <summary>
        /// Both times are sent, and nothing here ties one to the other.
        /// </summary>
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }        
        public string PartSerialNumber { get; set; }        
        public int PlatformId { get; set; }        
        public int PartTypeId { get; set; }       
    }
}
