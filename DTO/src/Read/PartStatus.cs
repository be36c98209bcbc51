/*
 * Read-side part status record: id, status text, type and description.
 */
namespace DTO.Read
{ 
    public class PartStatus
    {
        public int PartStatusId { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
    }
}
