namespace Infra.GlobalVariables
{
    /// <summary>
    /// Tag text with a selection flag. Changes raise no notification.
    /// </summary>
    public class HashTag
    {
        #region Properties

        /// <summary>
        /// Is tag selected flag
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets tag string description
        /// </summary>
        public string Description
        {
            get;
            set;
        }
        #endregion

    }
}
