namespace Server
{
    /// <summary>
    /// A feedback message for support: the MailFeedbackType name it is sent as, its subject and
    /// its (HTML) content.
    /// </summary>
    public class FeedBackHeader
    {
        public string type { get; set; }
        public string Subject { get; set; }
        public string feedback_content { get; set; }

        /// <summary>
        /// The text that goes into the mail body and the log: the content.
        /// </summary>
        public override string ToString()
        {
            return feedback_content;
        }
    }
}
