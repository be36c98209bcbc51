/*
 * Read-side product type record: id and type name.
 */
namespace DTO.Read
{
    public class ProductType
    {
        public int ProductTypeId { get; set; }
        public string Type { get; set; }
    }
}
