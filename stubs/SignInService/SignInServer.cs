// Stand-in for the sign-in service that SolnoTo.MtdCredentials asks (a host this machine lacks):
// it accepts only the users listed in its settings file and refuses any other.
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace SignInService
{
    /// <summary>
    /// A user the service accepts: role (an Infra.UserType name), days left and the user's ids.
    /// </summary>
    public class SignInUser
    {
        public string UserType;
        public int ExpireInDays;
        public string UserId;
        public int? DealerId;
        public int? DealerNumber;
    }

    /// <summary>
    /// Answers sign-in requests from the users listed in its settings file.
    /// </summary>
    public static class SignInServer
    {
        /// <summary>
        /// The settings file: the appSettings key "SignInServiceUsers", else SignInService.users
        /// beside this assembly. One user a line: email;UserType;days left[;user id;dealer id;dealer number].
        /// When the file is absent everyone is refused.
        /// </summary>
        public static string UsersFile => ConfigurationManager.AppSettings["SignInServiceUsers"]
            ?? Path.Combine(Path.GetDirectoryName(typeof(SignInServer).Assembly.Location), "SignInService.users");

        /// <summary>
        /// The listed user with this email, or null when the user is refused.
        /// </summary>
        public static SignInUser LogIn(string email)
        {
            if (!File.Exists(UsersFile))
                return null;

            var fields = File.ReadAllLines(UsersFile).Select(line => line.Split(';'))
                .FirstOrDefault(f => string.Equals(f[0].Trim(), email, StringComparison.OrdinalIgnoreCase));
            if (fields == null)
                return null;

            return new SignInUser
            {
                UserType = fields[1].Trim(),
                ExpireInDays = int.Parse(fields[2]),
                UserId = fields.Length > 3 ? fields[3].Trim() : null,
                DealerId = fields.Length > 4 ? int.Parse(fields[4]) : (int?)null,
                DealerNumber = fields.Length > 5 ? int.Parse(fields[5]) : (int?)null,
            };
        }
    }
}
