/*
 * Decides at startup whether the user goes to sign-in or straight to the main window. When the
 * page loads, bg runs off the UI thread. With no stored registration it navigates to SigninPage;
 * otherwise it calls Connect, saves the server's answer on success, or, when Connect returns null,
 * lets a user whose stored expiry is still ahead work offline. Every path that succeeds ends in
 * ShowMainWindow, which sets shared user state, runs two schedulers in order, then creates the
 * window type given to the constructor and closes the parent. A finished sign-in comes back
 * through the view model's registered event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using UIResources.ViewModels;
using SolnoTo;
using Server;
using static Server.Manager;
using System.Windows.Navigation;
using Infra;
using static Server.Logger;
using Infra.Events;
using Infra.Helpers;
using Server.Scheduler;
using EventManager = Infra.Events.EventManager;

namespace UIResources.UserControls
{   
    public partial class SplashScreenPage : Page
    {

        #region Members
        /// <summary>
        /// Window closed once the main window is shown.
        /// </summary>
        private Window _parent;
        /// <summary>
        /// Type created through Activator.CreateInstance, so it needs a public parameterless
        /// constructor.
        /// </summary>
        Type _mainWindow;

        /// <summary>
        /// Kept so the registered handler can be removed from the same view model it was added to.
        /// </summary>
        private SignInViewModel _sign_data_context;
        #endregion

         #region C'tor
        /// <summary>
        /// With this constructor _parent and _mainWindow stay null, so reaching ShowMainWindow
        /// needs the two-argument constructor.
        /// </summary>
        public SplashScreenPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SplashScreenPage_Loaded);
        }
        public SplashScreenPage(Window parent, Type mainWindow)
        {
            Log.Fatal("SPLASH Begin!");
            InitializeComponent();
            _parent = parent;
            _mainWindow = mainWindow;
            this.Loaded += new RoutedEventHandler(SplashScreenPage_Loaded);
        }
        #endregion

        #region Methods Events
        private async void SplashScreenPage_Loaded(object sender, RoutedEventArgs e)
        {
            // bg blocks on network and scheduler waits, so it runs on the thread pool while the UI
            // stays responsive.
            await Task.Run(new Action(bg));
        }
        #endregion

        #region Regular Methods
        /// <summary>
        /// Expiry is now plus ExpireInDays; for example, 30 gives a date thirty days ahead.
        /// </summary>
        private static void SaveToRegistry(LogInRequest registeredUser, LogInResponse serverUser)
        {
            DateTime expire = DateTime.Now.AddDays(serverUser.ExpireInDays);
            Log.Info($"User {registeredUser} allowed to work {serverUser.ExpireInDays} days with role {serverUser.UserType}!");
            // Stored in the current culture's format, which the offline branch of bg reads back
            // with DateTime.Parse.
            registeredUser.ExpireDate = expire.ToString();
            registeredUser.ApplicationKind = serverUser.UserType.ToString();
                       
            Connected_Mtd_Session.SaveToRegistry(registeredUser);
        }

        #endregion

        #region UI Methods
        private void ShowSignInWindow()
        {
            // bg runs off the UI thread, so the page and navigation must be created through the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                SigninPage signin = new SigninPage();
                // SigninPage's DataContext must be a SignInViewModel; otherwise the subscription
                // below fails on null.
                _sign_data_context = signin.DataContext as SignInViewModel;

                _sign_data_context.On_VELTEVEX_Registered += DataContext_On_VELTEVEX_Registered;
                NavigationService.Navigate(signin);
            });
        }       
        private void DataContext_On_VELTEVEX_Registered(object sender, EventArgs e)
        {
            var @event = e as RegisteredArg;
            // Unsubscribing first means a repeated event cannot save again or open a second main
            // window.
            _sign_data_context.On_VELTEVEX_Registered -= DataContext_On_VELTEVEX_Registered;
            SaveToRegistry(@event.LocalUser, @event.ServerUser);
            ShowMainWindow(@event.ServerUser);
        }    
        
        /// <summary>
        /// Called from both the background thread and the sign-in event, so window work is
        /// dispatched below.
        /// </summary>
        private void ShowMainWindow(LogInResponse veltevexUser)
        {
            // The signed-in role, on every way in: first sign-in, re-launch and offline start.
            Infra.GlobalVariables.ClientData.User.MaxPermissionUser = veltevexUser.UserType;
            if (veltevexUser.UserType != UserType.User)
                Infra.GlobalVariables.ClientData.User.ElapsedDays = veltevexUser.ExpireInDays;
            // CurrentUser is clamped to MaxPermissionUser when it is still User or its enum value
            // is larger.
            if (Infra.GlobalVariables.ClientData.User.CurrentUser == UserType.User || Infra.GlobalVariables.ClientData.User.CurrentUser > Infra.GlobalVariables.ClientData.User.MaxPermissionUser)
                Infra.GlobalVariables.ClientData.User.CurrentUser = Infra.GlobalVariables.ClientData.User.MaxPermissionUser;
            Manager.Check_for_user_setting_exist();
           
            Manager.Validate_local_Folders();

            var visibilitySelector = new VisibilitySelector();
            Dictionary<string, bool> vis_mapper = null;
            // A saved restart profile other than User wins over the connected user's own type for
            // visibility and Manager.User_type.
            if(Connected_Mtd_Session.AppPersonal.ProfileForRestart != UserType.User)
            {
                vis_mapper = visibilitySelector.GenerateProfile(Connected_Mtd_Session.AppPersonal.ProfileForRestart);
                Manager.User_type = Connected_Mtd_Session.AppPersonal.ProfileForRestart;

                // ChangeAccount is forced visible when the connected user's enum value is above
                // Admin for an Admin restart profile, or above Shift_Manager for a Shift_Manager
                // or Operator profile.
                if((Connected_Mtd_Session.AppPersonal.ProfileForRestart == UserType.Admin && Connected_Mtd_Session.ConnectedUser.UserType > UserType.Admin)
                    || ((Connected_Mtd_Session.AppPersonal.ProfileForRestart == UserType.Shift_Manager || Connected_Mtd_Session.AppPersonal.ProfileForRestart == UserType.Operator) && Connected_Mtd_Session.ConnectedUser.UserType > UserType.Shift_Manager))
                {
                    vis_mapper["ChangeAccount"] = true;
                }
            }
            else
            {
                vis_mapper = visibilitySelector.GenerateProfile(Connected_Mtd_Session.ConnectedUser.UserType);
                Manager.User_type = veltevexUser.UserType;
            }

                 EventManager.AppInfoEventAggregator.GetEvent<StatusEvent>().Publish(new StatusEventArgs("Updating data..."));

                // Each scheduler is started, then waited on with a limit of 20000 before the next
                // starts, so local data is balanced before web API data.
                SchedulerManager.Start("BalanceLocalDatabaseScheduler", 0);
                SchedulerManager.WaitForFinish("BalanceLocalDatabaseScheduler", 20000);
                SchedulerManager.Start("BalanceWebAPIDataScheduler", 0);
                SchedulerManager.WaitForFinish("BalanceWebAPIDataScheduler", 20000);
                                
                // A null message clears the status shown since "Updating data...".
                EventManager.AppInfoEventAggregator.GetEvent<StatusEvent>().Publish(new StatusEventArgs(null));
                ConfigurationHelper.InsertVisibilityValues(vis_mapper);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Window main = (Window)Activator.CreateInstance(_mainWindow);
                  
                    main.Show();
                    _parent.Close();
                });
          
        }
      
        #endregion

        private  void bg()
        {
            // A null result means no stored registration, so the user must sign in.
            var registered_user = Manager.Connected_Mtd_Session.Activaited();

            if (registered_user == null)
            {
                Log.Warn("No user registered! Should sign in!");
                ShowSignInWindow();
                return;
            }
          
            // A null response takes the offline branch; a response without Success counts as
            // blocked.
            var veltevex_user = Connected_Mtd_Session.Connect(registered_user);
          
            if(veltevex_user != null)
            {
                if (veltevex_user.Success)
                {
                    SaveToRegistry(registered_user, veltevex_user);
                    EventManager.AppInfoEventAggregator.GetEvent<StatusEvent>().Publish(new StatusEventArgs(null));
                    ShowMainWindow(veltevex_user);
                }
                    
                else
                {
                    Log.Error($"User {registered_user} blocked!");
                    ShowSignInWindow();
                }
            }
                
            else
            {
                // Check if user still expire day - can work offline.
                DateTime prev = DateTime.Parse(registered_user.ExpireDate);
              
                if(prev > DateTime.Now)
                {
                    Log.Fatal($"{registered_user} allowed to work offline until {prev}!");
                    LogInResponse user = registered_user.ToOfflineCustomer(Connected_Mtd_Session);
                    // Set before ShowMainWindow, which reads ConnectedUser.UserType to build the
                    // visibility profile.
                    Connected_Mtd_Session.ConnectedUser = user;
                    ShowMainWindow(user);
                }
                  
                else
                {
                    Log.Error($"User {registered_user} expired!");
                    ShowSignInWindow();
                }
            }
           
        }
    }
}
