/*
 * Tests MtdCredentials, each session built from a logger and a tag naming the application owner. A
 * user saved to the registry under an owner is read back by a new session for that owner. Connect
 * accepts only the emails listed in the sign-in server's users file.
 */
using System.IO;
using Infra;
using log4net;
using Microsoft.Win32;
using SignInService;
using SolnoTo;
using Xunit;

namespace RoboTests.Tests
{
    public class SolnoToTests
    {
        private static MtdCredentials Session(string owner) =>
            new MtdCredentials(LogManager.GetLogger(typeof(SolnoToTests)), new CusomerTag { ApplicationOwner = owner });

        [Fact]
        public void Registered_user_is_read_back_from_the_registry()
        {
            // An owner with nothing saved gives null from Activaited.
            Assert.Null(Session("SolnoToTests none").Activaited());

            Session("SolnoToTests").SaveToRegistry(new LogInRequest { Email = "a@b.c", ExpireDate = "2030-01-02", ApplicationKind = "Operator" });
            var user = Session("SolnoToTests").Activaited();
            // The registry key is deleted before the asserts, so a failing assert does not leave
            // it behind.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\SolnoTo\SolnoToTests");

            Assert.Equal("a@b.c", user.Email);
            Assert.Equal("2030-01-02", user.ExpireDate);
            Assert.Equal("Operator", user.ApplicationKind);
        }

        [Fact]
        public void Connect_accepts_only_the_listed_users()
        {
            // One semicolon-separated user line; the asserts show the user type, the expiry days
            // and the dealer id coming from its second, third and fifth fields
            // (RoboTestProductionTec, 30 and 4).
            File.WriteAllText(SignInServer.UsersFile, "tec@b.c;RoboTestProductionTec;30;7;4;12");
            var session = Session("SolnoToTests connect");
            try
            {
                // An unlisted email fails and leaves no connected user on the session.
                Assert.False(session.Connect(new LogInRequest { Email = "someone@b.c" }).Success);
                Assert.Null(session.ConnectedUser);

                var user = session.Connect(new LogInRequest { Email = "tec@b.c" });
                Assert.True(user.Success);
                Assert.Equal(UserType.RoboTestProductionTec, user.UserType);
                Assert.Equal(30, user.ExpireInDays);
                Assert.Equal(4, session.ConnectedUser.Body.DealerId);
            }
            finally
            {
                File.Delete(SignInServer.UsersFile);
            }
        }
    }
}
