/*
 * Pairs an error code and message with the command result it belongs to.
 */
namespace DTO.Read
{
    public class Failure
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public CommandResult Command { get; set; }
    }
}
