/*
 * Carries a part swap on a product: the product serial, the old and new part serials, product type
 * id, workstation, client version, and UTC and local times.
 */
using System;

namespace DTO.Update
{
    public class ReplaceRobotPart
    {      
        public int ClientVersionId { get; set; }       
        public int WorkStationId { get; set; }
        public int ProductTypeId { get; set; }
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }
        
        public string ProductSerialNumber { get; set; }
        public string NewPartSerialNumber { get; set; }      
        public string OldPartSerialNumber { get; set; }      
    }
}
