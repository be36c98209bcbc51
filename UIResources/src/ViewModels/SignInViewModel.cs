using GalaSoft.MvvmLight.Command;
using Infra;
using Server;
using SolnoTo;
using System;
using System.Threading.Tasks;

namespace UIResources.ViewModels
{
    /// <summary>
    /// Signs a user in through the sign-in service (Manager.Connected_Mtd_Session). A user the
    /// service accepts is raised with On_VELTEVEX_Registered; any other answer, or no answer, keeps
    /// the user on the page with a message.
    /// </summary>
    public class SignInViewModel : NotifyBase
    {
        public event EventHandler On_VELTEVEX_Registered;

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged();
            }
        }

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

        public RelayCommand SignInCommand { get; }

        public SignInViewModel()
        {
            SignInCommand = new RelayCommand(async () => await Task.Run(new Action(SignIn)));
        }

        private void SignIn()
        {
            var localUser = new LogInRequest { Email = Email };
            var serverUser = Manager.Connected_Mtd_Session.Connect(localUser);

            if (serverUser != null && serverUser.Success)
                On_VELTEVEX_Registered?.Invoke(this, new RegisteredArg(localUser, serverUser));
            else
                Message = $"User {Email} can't sign in.";
        }
    }

    /// <summary>
    /// The user as registered on this machine and the service's answer for it.
    /// </summary>
    public class RegisteredArg : EventArgs
    {
        public LogInRequest LocalUser { get; }
        public LogInResponse ServerUser { get; }

        public RegisteredArg(LogInRequest localUser, LogInResponse serverUser)
        {
            LocalUser = localUser;
            ServerUser = serverUser;
        }
    }
}
