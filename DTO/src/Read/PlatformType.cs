/*
 * Read-side id and type name pair for a platform type.
 */
namespace DTO.Read
{
    public class PlatformType 
    {
        public int PlatformTypeId { get; set; }
        public string Type { get; set; }
    }
}
