using System;
using Infra;
using log4net;
using Microsoft.Win32;
using SignInService;

namespace SolnoTo
{
    /// <summary>
    /// The sign-in client: keeps the registered user in the registry (HKCU, one key per application
    /// owner) and asks the sign-in service whether that user may work, and with which role.
    /// </summary>
    public class MtdCredentials
    {
        private readonly ILog _log;
        private readonly string _registryPath;

        public MtdCredentials(ILog log, CusomerTag tag)
        {
            _log = log;
            _registryPath = $@"Software\SolnoTo\{tag.ApplicationOwner}";
        }

        public AppPersonal AppPersonal { get; } = new AppPersonal();

        /// <summary>
        /// The user signed in to this session, by the service or offline.
        /// </summary>
        public LogInResponse ConnectedUser { get; set; }

        /// <summary>
        /// The user registered on this machine, or null when none is.
        /// </summary>
        public LogInRequest Activaited()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(_registryPath))
            {
                if (key?.GetValue("Email") == null)
                    return null;

                return new LogInRequest
                {
                    Email = (string)key.GetValue("Email"),
                    ExpireDate = (string)key.GetValue("ExpireDate"),
                    ApplicationKind = (string)key.GetValue("ApplicationKind"),
                };
            }
        }

        public void SaveToRegistry(LogInRequest user)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_registryPath))
            {
                key.SetValue("Email", user.Email);
                key.SetValue("ExpireDate", user.ExpireDate);
                key.SetValue("ApplicationKind", user.ApplicationKind);
            }
        }

        /// <summary>
        /// Asks the sign-in service for the user; an accepted user becomes ConnectedUser. Returns
        /// null when the service cannot be asked, so the caller may let the user work offline.
        /// </summary>
        public LogInResponse Connect(LogInRequest user)
        {
            try
            {
                var answer = SignInServer.LogIn(user.Email);
                if (answer == null)
                    return new LogInResponse { Success = false };

                ConnectedUser = new LogInResponse
                {
                    Success = true,
                    UserType = (UserType)Enum.Parse(typeof(UserType), answer.UserType),
                    ExpireInDays = answer.ExpireInDays,
                    Body = new LogInResponseBody { Email = user.Email, UserId = answer.UserId, DealerId = answer.DealerId, DealerNumber = answer.DealerNumber },
                };
                return ConnectedUser;
            }
            catch (Exception exception)
            {
                _log.Error($"Sign-in service not reached for {user}", exception);
                return null;
            }
        }
    }

    /// <summary>
    /// The profile to open with after a restart; User means the connected user's own profile.
    /// </summary>
    public class AppPersonal
    {
        public UserType ProfileForRestart { get; set; }
    }
}
