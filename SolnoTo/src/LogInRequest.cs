using System;
using Infra;

namespace SolnoTo
{
    /// <summary>
    /// The user registered on this machine, as kept in the registry: the date until which the user
    /// may work offline and the role the service last gave.
    /// </summary>
    public class LogInRequest
    {
        public string Email { get; set; }
        public string ExpireDate { get; set; }
        public string ApplicationKind { get; set; }

        /// <summary>
        /// The registered user signed in without the service, with the role and days left saved
        /// at the last sign-in.
        /// </summary>
        public LogInResponse ToOfflineCustomer(MtdCredentials credentials)
        {
            return new LogInResponse
            {
                Success = true,
                UserType = (UserType)Enum.Parse(typeof(UserType), ApplicationKind),
                ExpireInDays = (DateTime.Parse(ExpireDate) - DateTime.Now).Days,
                Body = new LogInResponseBody { Email = Email },
            };
        }

        public override string ToString() => Email;
    }
}
