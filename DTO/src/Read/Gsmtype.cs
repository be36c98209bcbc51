/*
 * Read-side id and type name pair, referenced by PartInfo.
 */
namespace DTO.Read
{
    public class Gsmtype 
    {
        public int GsmtypeId { get; set; }
        public string Type { get; set; }
    }
}
