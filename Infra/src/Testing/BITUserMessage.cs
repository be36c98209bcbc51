/*
 * Describes one prompt a BIT can show the user: its ID, its text and image, and the OK and Cancel
 * buttons. It also says whether the prompt is shown at all and holds an internal command ID, along
 * with a LastInternalCommandID that starts at 0.
 */
using Infra.Dialog;

namespace Infra.Testing
{
    [System.Serializable]
    public class BITUserMessage
    {
        #region Members

        public int Message_id;
        public string Message;
        public string Image_path;
        public DialogsUserButton OK_button_text;
        public DialogsUserButton Cancel_button_text;
        public bool Show_message;
        public int InternalCommandID; // for example: 5
        /// <summary>
        /// Set to 0 by the constructor and again by BIT.Clear, and dropped to 0 when BIT copies its
        /// messages.
        /// </summary>
        public int LastInternalCommandID; // for example: 0x05 
        #endregion

        /// <summary>
        /// BITUM ctor
        /// </summary>
        /// <param name="message_id"></param> In ID Message
        /// <param name="message"></param> Message string
        /// <param name="image_path"></param> Image path for the message
        /// <param name="ok_button_text"></param>
        /// <param name="cancel_button_text"></param>
        /// <param name="show_message"></param>
        public BITUserMessage(int message_id,
                              string message,
                              string image_path,
                              DialogsUserButton ok_button_text,
                              DialogsUserButton cancel_button_text,
                              bool show_message = true,
                              int internal_command_id = 0)
        {
            Message_id = message_id;
            Message = message;
            Image_path = image_path;
            OK_button_text = ok_button_text;
            Cancel_button_text = cancel_button_text;
            Show_message = show_message;
            InternalCommandID = internal_command_id;
            LastInternalCommandID = 0;
        }
        /// <summary>
        /// Returns an empty string instead of null, so callers that display the object always get
        /// text.
        /// </summary>
        public override string ToString()
        {
            return this.Message ?? "";
        }

    }
}
