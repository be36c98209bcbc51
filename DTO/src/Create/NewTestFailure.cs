/*
 * Describes a failed test command: its message, error code, the value seen, retry count and pass
 * flag.
 */
namespace DTO.Create
{
    public class NewTestFailure
    {
        public string FailMassage { get; set; }
        public string ErrorCode { get; set; }
        public string Value { get; set; }
        public int Retries { get; set; }
        public bool Pass { get; set; }
    }
}
