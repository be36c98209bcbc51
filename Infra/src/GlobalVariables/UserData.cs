namespace Infra.GlobalVariables
{
    /// <summary>
    /// Per-session user roles and mail. ClientData creates one instance, and it can be replaced
    /// through ClientData.User.
    /// </summary>
    public class UserData
    {
        #region Properties

        /// <summary>
        /// Gets/sets current user type
        /// </summary>
        public UserType CurrentUser
        {
            get;set;
        }

        /// <summary>
        /// Gets/sets max permission user type
        /// </summary>
        public UserType MaxPermissionUser
        {
            get;set;
        }

        /// <summary>
        /// Gets current logged user adfs mail
        /// </summary>
        public string UserMail
        {
            get;
            set;
        }

        /// <summary>
        /// Gets number of days the user needed to change his password
        /// </summary>
        public int ElapsedDays
        {
            get;set;
        }

        #endregion
    }
}
