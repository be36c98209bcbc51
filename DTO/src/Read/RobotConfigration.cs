/*
 * Read-side configuration of one product: serial, model and part numbers, software id, hardware
 * options, and its linked type, platform, brand and battery records.
 */
namespace DTO.Read
{
    public class RobotConfigration
    {
        
        public string ProductSerialNumber { get; set; }  
        public string Model { get; set; }
        public string PartNumber { get; set; }  
        /// <summary>
        /// The object-valued properties start as new empty instances, not null, so their nested ids
        /// read 0 until filled.
        /// </summary>
        public ProductType ProductType { get; set; } = new ProductType();
        public int SoftwareId { get; set; }        
        public Platform Platform { get; set; } = new Platform();
        public PlatformType PlatformType { get; set; } = new PlatformType();
        public int ModelId { get; set; }
        public Brand Brand { get; set; } = new Brand();        
        public string MainboardRevisions { get; set; }      
        /// <summary>
        /// Gsmenable is an int, not a bool like Gpsenabled, and nothing here limits its range.
        /// </summary>
        public int Gsmenable { get; set; }
        public bool Gpsenabled { get; set; }     
        public bool GsmbackupBatteryEnable { get; set; }
        public BatteryType BatteryType { get; set; } = new BatteryType();
        public int MowMotorQty { get; set; }        
        public string PowerSupply { get; set; }               
        
    }
}
