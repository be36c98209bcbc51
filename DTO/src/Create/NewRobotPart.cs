/*
 * Links a part to a product by their serial numbers, stamped with workstation, client version, and
 * UTC and local times.
 */
using System;


namespace DTO.Create
{
    public class NewRobotPart
    {               
        public int ClientVersionId { get; set; }        
        public int WorkStationId { get; set; }       
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        
        /// <summary>
        /// Both serial numbers are plain strings with no default, so either may be null.
        /// </summary>
        public string ProductSerialNumber { get; set; }        
        public string PartSerialNumber { get; set; }      
      
    }
}
