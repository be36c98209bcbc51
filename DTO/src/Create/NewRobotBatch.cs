/*
 * Carries the data to create a batch of robots: one model name, the first and last serial numbers,
 * a count, and the usual workstation, client version and timestamp fields.
 */
using System;

namespace DTO.Create
{
    public class NewRobotBatch
    {
        public int ClientVersionId { get; set; }        
        public int WorkstationId { get; set; }        
        public int ProductTypeId { get; set; }        
        public DateTime UTCTime { get; set; }
        public DateTime LocalTime { get; set; }        
        public string ModelName { get; set; }        
        public string FirstSerialNumber { get; set; }        
        public string LastSerialNumber { get; set; }      
        /// <summary>
        /// Set on its own, apart from the serial range, and nothing here checks that the two agree.
        /// </summary>
        public int Quantity { get; set; }                           
                            
    }
}
