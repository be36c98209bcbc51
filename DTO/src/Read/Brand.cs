/*
 * Read-side id and name pair for a brand.
 */
namespace DTO.Read
{
    public class Brand
    {
        public int BrandId { get; set; }
        public string Name { get; set; }
    }
}
