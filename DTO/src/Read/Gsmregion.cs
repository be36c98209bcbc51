/*
 * Read-side id and name pair for a region record.
 */
namespace DTO.Read
{
    public class Gsmregion 
    {
        public int GsmregionId { get; set; }
        public string GSMRegion { get; set; }
    }
}
