/*
 * Result envelope: payload, success flag defaulting to true, and message.
 */
namespace WebAPIAccess
{
    public class ServiceResponse<T>
    {
        public T Data { get; set; }
        public bool Success { get; set; } = true;

        public string Message { get; set; } = string.Empty;
    }
}
