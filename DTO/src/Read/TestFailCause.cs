/*
 * Read-side fail cause record: id and cause text.
 */
namespace DTO.Read
{
    public class TestFailCause
    {
        public int TestFailCauseId { get; set; }
        public string FailCause { get; set; }
    }
}
