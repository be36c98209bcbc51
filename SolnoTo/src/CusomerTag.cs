using DTO;

namespace SolnoTo
{
    /// <summary>
    /// Names the application that signs in: its owner (client and project) and its kind.
    /// </summary>
    public class CusomerTag
    {
        public string ApplicationOwner { get; set; }
        public ClientType ApplicationType { get; set; }
    }
}
