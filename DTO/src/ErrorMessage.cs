/*
 * One error entry for ServiceResponse; its text fields default to empty, not null.
 */
namespace DTO
{
    public class ErrorMessage
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
