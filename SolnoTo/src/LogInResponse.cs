using Infra;

namespace SolnoTo
{
    /// <summary>
    /// The sign-in service's answer: whether the user may work, with which role and for how many days.
    /// </summary>
    public class LogInResponse
    {
        public bool Success { get; set; }
        public int ExpireInDays { get; set; }
        public UserType UserType { get; set; }
        public LogInResponseBody Body { get; set; }
    }

    /// <summary>
    /// The signed-in user's details.
    /// </summary>
    public class LogInResponseBody
    {
        public string Email { get; set; }
        public string UserId { get; set; }
        public int? DealerId { get; set; }
        public int? DealerNumber { get; set; }
    }
}
