/*
 * Carries the text, image path and OK/Cancel button choices of one message used during a test. The
 * parameterless constructor sets empty strings and DialogsUserButton.None, while the other
 * constructor stores its arguments unchanged, nulls included.
 */
using Infra.Dialog;
using System;

namespace Infra.Testing
{
    [Serializable]
    public class TestMessage
    {
        public string User_message;
        public string Image_path;
        public DialogsUserButton? Ok_button;
        public DialogsUserButton? Cancel_button;

        public TestMessage()
        {
            User_message = "";
            Image_path = "";
            Ok_button = DialogsUserButton.None;
            Cancel_button = DialogsUserButton.None;
        }

        public TestMessage(string user_message, string image_path, DialogsUserButton? ok_button, DialogsUserButton? cancel_button)
        {
            User_message = user_message;
            Image_path = image_path;
            Ok_button = ok_button;
            Cancel_button = cancel_button;
        }
    }
}
