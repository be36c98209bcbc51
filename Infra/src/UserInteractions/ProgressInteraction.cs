namespace Infra.UserInteractions
{
    /// <summary>
    /// Update Percantage interaction
    /// </summary>
    public class ProgressInteraction : InteractionBase<ProgressEventArgs>
    {
        /// <summary>
        ///  Init constructor
        /// </summary>
        public ProgressInteraction()
        {
            // The same Args instance is reused for every event, so handlers receive the current
            // values and not a snapshot.
            Args = new ProgressEventArgs();
        }

        /// <summary>
        /// Text Propterty holder
        /// </summary>
        public string Text
        {
            get
            {
                return Args.Text;
            }
            set
            {
                Args.Text = value;
                // Each setter raises the event immediately, so setting Text and then Value fires
                // twice.
                RaiseUpdateEvent();
            }
        }

        /// <summary>
        /// Value Propterty holder
        /// </summary>
        public double Value
        {
            get
            {
                return Args.Value;
            }
            set
            {
                Args.Value = value;
                RaiseUpdateEvent();
            }
        }

        /// <summary>
        /// IsProgress Propterty holder 
        /// </summary>
        private bool _isProgress;
        /// <summary>
        /// This flag lives outside Args, so handlers do not see it in the event arguments.
        /// </summary>
        public bool IsProgress
        {
            get
            {
                return _isProgress;
            }
            set
            {
                _isProgress = value;
                RaiseUpdateEvent();
            }
        }

        /// <summary>
        /// Minimum Propterty holder
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Maximum Propterty holder
        /// </summary>
        public double Maximum { get; set; }

    }
}
