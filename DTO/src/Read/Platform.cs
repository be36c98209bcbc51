/*
 * Read-side platform record: id, name and its product type.
 */
namespace DTO.Read
{
    public class Platform
    {
        public int PlatformId { get; set; }
        public string PlatformName { get; set; }

        public ProductType ProductType { get; set; }
    }
}
