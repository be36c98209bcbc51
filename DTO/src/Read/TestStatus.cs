/*
 * Read-side test status record: id and status text.
 */
namespace DTO.Read
{
    public class TestStatus
    {
        public int TestStatusId { get; set; }
        public string Status { get; set; }
    }
}
