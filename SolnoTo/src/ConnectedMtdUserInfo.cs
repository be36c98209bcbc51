namespace SolnoTo
{
    /// <summary>
    /// The details of the user signed in to a session.
    /// </summary>
    public class ConnectedMtdUserInfo
    {
        public ConnectedMtdUserInfo(MtdCredentials credentials)
        {
            Email = credentials.ConnectedUser.Body.Email;
        }

        public string Email { get; }
    }
}
