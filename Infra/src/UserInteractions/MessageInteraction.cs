/*
 * Holds the header, message, info text, image path and optional time-out of a user message, and
 * raises the base class update event whenever one is set. The four text values live in the shared
 * Args object, while the time-out has its own field. Constructors build a fresh Args, and
 * SetNewContent copies another instance's values in through the setters.
 */
namespace Infra.UserInteractions
{
    public class MessageInteraction : InteractionBase<MessegeEventArgs>
    {
        /// <summary>
        /// Kept outside Args, so no constructor sets it and it starts as null.
        /// </summary>
        private int? _timeOut;

        public string ImagePath
        {
            get { return Args.ImagePath; }
            // Stores the value as given; unlike the four-argument constructor, it does not prefix
            // the test images directory.
            set
            {
                Args.ImagePath = value;
                RaiseUpdateEvent();
            }
        }
        public string Header
        {
            get { return Args.Header; }
            set
            {
                Args.Header = value;
                RaiseUpdateEvent();
            }
        }
        public string Message
        {
            get { return Args.Message; }
            set
            {
                Args.Message = value;
                RaiseUpdateEvent();
            }
        }
        public string InfoMessage
        {
            get { return Args.InfoMessage; }
            set
            {
                Args.InfoMessage = value;
                RaiseUpdateEvent();
            }
        }
        public int? TimeOut
        {
            get { return _timeOut; }
            set
            {
                _timeOut = value;
                RaiseUpdateEvent();
            }
        }
        public MessageInteraction() : this("", "", "", "") { }
        public MessageInteraction(string header, string message) : this(header, message, "", "") { }
        /// <summary>
        /// Passes an empty info message, so the image path lands in the fourth argument.
        /// </summary>
        public MessageInteraction(string header, string message, string imagePath) : this(header, message, "", imagePath) { }
        public MessageInteraction(string header, string message, string infoMessage, string imagePath)
        {
            // A null or empty image path is stored unchanged; otherwise it is joined to
            // DirectoryHelper.TestImages, so "a.png" becomes that directory plus "a.png".
            Args = new MessegeEventArgs()
            {
                Header = header,
                Message = message,
                InfoMessage = infoMessage,
                ImagePath = string.IsNullOrEmpty(imagePath) ? imagePath : System.IO.Path.Combine(DirectoryHelper.TestImages, imagePath)
            };
        }

        /// <summary>
        /// Copies the already joined image path, so it is not prefixed a second time; the time-out
        /// is not copied and stays null.
        /// </summary>
        public MessageInteraction(MessageInteraction messageInteraction)
        {
            Args = new MessegeEventArgs()
            {
                Header = messageInteraction.Header,
                Message = messageInteraction.Message,
                InfoMessage = messageInteraction.InfoMessage,
                ImagePath = messageInteraction.ImagePath
            };
        }

        /// <summary>
        /// Assigns only differing values, so each changed property raises one update event and an
        /// identical source raises none.
        /// </summary>
        public void SetNewContent(MessageInteraction messageInteraction)
        {
            if (Header != messageInteraction.Header)
                Header = messageInteraction.Header;
            if (Message != messageInteraction.Message)
                Message = messageInteraction.Message;
            if (InfoMessage != messageInteraction.InfoMessage)
                InfoMessage = messageInteraction.InfoMessage;
            if (ImagePath != messageInteraction.ImagePath)
                ImagePath = messageInteraction.ImagePath;
            if (TimeOut != messageInteraction.TimeOut)
                TimeOut = messageInteraction.TimeOut;
        }
    }
}
