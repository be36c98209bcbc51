/*
 * Read-side part type record: id, type name and description.
 */
namespace DTO.Read
{
    public class PartType
    {
        public int PartTypeId { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
    }
}
