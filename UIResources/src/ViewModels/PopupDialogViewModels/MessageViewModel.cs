using Infra;
using Infra.UserInteractions;

namespace UIResources.ViewModels.PopupDialogViewModels
{
    /// <summary>
    /// The message of a pop-up and its picture (a full path; null or empty for none).
    /// </summary>
    public class MessageViewModel : NotifyBase
    {
        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }

        private string _imagePath;
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                OnPropertyChanged();
            }
        }

        public MessageViewModel(MessageInteraction messageInteraction)
        {
            _message = messageInteraction.Message;
            _imagePath = messageInteraction.ImagePath;
        }
    }
}
