namespace Infra.UserInteractions
{
    /// <summary>
    /// Update Percantage event arg class
    /// </summary>
    public class ProgressEventArgs
    {
        /// <summary>
        /// The text to show
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        ///  The value of the percantage
        /// </summary>
        public double Value { get; set; }
    }
}
