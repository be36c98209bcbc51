/*
 * Describes a battery type: two integer ids, brand, model, capacity and a free text description.
 */
namespace DTO.Read
{
    public class BatteryType
    {
        public int BatteryTypeId { get; set; }
        public int RobotBatteryType { get; set; }
        public string Brand { get; set; }
        public string Model { get; set; }
        public int Capacity { get; set; }
        public string Description { get; set; }
    }
}
