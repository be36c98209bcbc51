/*
 * Pairs a product serial number with its status text.
 */
namespace DTO.Read
{
    public class RobotStatus
    {
        public string ProductSerialNumber { get; set; }
        public string Status { get; set; }
    }
}
