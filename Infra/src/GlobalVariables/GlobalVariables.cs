namespace Infra.GlobalVariables
{
    /// <summary>
    /// A class to store globel variables
    /// </summary>
    public class GlobalVariables
    {
        #region Constructor

        /// <summary>
        /// Ctor
        /// </summary>
        public GlobalVariables() { }

        #endregion
    }
}
