namespace Server.Data_History.Mapping
{
    /// <summary>
    /// this class should inherited by any class to enable the mapping from database.
    /// </summary>
    public abstract class InfoBase
    {
        /// <summary>
        /// Protected constructor, so only derived classes can be created.
        /// </summary>
        protected InfoBase()
        {
        }
    }
}
