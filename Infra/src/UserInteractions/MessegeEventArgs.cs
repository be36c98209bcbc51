namespace Infra.UserInteractions
{
    /// <summary>
    /// Message event arg class
    /// </summary>
    public class MessegeEventArgs
    {
        /// <summary>
        /// Message header 
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        ///  Message to show
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///  Message to show
        /// </summary>
        public string InfoMessage { get; set; }

        /// <summary>
        ///  Image to show
        /// </summary>
        public string ImagePath { get; set; }
    }
}
