/*
 * Shows the robot's debug stream in an AvalonEdit text editor and lets the user pause, resume,
 * filter, clear and save it. Debug events arrive through the server publisher, are kept only while
 * playing, and are appended on the UI thread. Play and Pause set a shared flag, switch robot debug
 * on or off through Manager, and then refresh both commands so that exactly one of them is
 * enabled. The mask command toggles bits in a debug bitmap and sends the whole bitmap to the
 * robot.
 */
using Infra;
using System;
using System.IO;
using System.Linq;
using System.Windows;


using GalaSoft.MvvmLight.Command;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

using Server;
using Server.Events;
using RoboTests.Properties;

namespace RoboTests.ViewModels
{
    public class DebugViewModel : NotifyBase
    {
        private TextEditor debug_data;
        private bool timestampEnable;
        /// <summary>
        /// Mask of debug categories last sent to the robot; it starts at zero and is changed here
        /// by XOR in MaskCommandHandler.
        /// </summary>
        private uint _debug_bitmap;
        /// <summary>
        /// Decides whether incoming DebugEvents are shown and which of Play and Pause can execute.
        /// </summary>
        private bool _isDebugPlaying;

        public RelayCommand ClearCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand PauseCommand { get; set; }
        public RelayCommand PlayCommand { get; set; }
        public RelayCommand<object> MaskCommand { get; set; }

        public TextEditor Debug_data
        {
            get
            {
                return debug_data;
            }
            set
            {
                debug_data = value;
                OnPropertyChanged("Debug_data");
            }
        }

        public bool TimestampEnable
        {
            get
            {
                return timestampEnable;
            }
            set
            {
                timestampEnable = value;
                OnPropertyChanged("TimestampEnable");
            }
        }

        public uint Debug_bitmap
        {
            get
            {
                return _debug_bitmap;
            }
            set
            {
                // Skips the change notice when a toggle leaves the mask unchanged, such as a
                // parameter of 0.
                if (value != _debug_bitmap)
                {
                    _debug_bitmap = value;
                    OnPropertyChanged("Debug_bitmap");
                }
            }
        }

        public DebugViewModel()
        {
            Publisher.Instance.Raise_custom_event += Process_event_core; //hack - registering server publisher event!!!
            // The initial play or pause state comes from the signed-in profile's DebugEnable key.
            _isDebugPlaying = Infra.Helpers.ConfigurationHelper.AppSettings.TryGetValue("DebugEnable", out string debugEnable) && bool.TryParse(debugEnable, out bool enable) && enable;

            ClearCommand = new RelayCommand(Clear);
            SaveCommand = new RelayCommand(Save);
            PlayCommand = new RelayCommand(PlayCommandHandler, () => !_isDebugPlaying);
            PauseCommand = new RelayCommand(PauseCommandHandler, () => _isDebugPlaying);
            MaskCommand = new RelayCommand<object>(MaskCommandHandler);

            Clear();
        }

        /// <summary>
        /// Runs for every publisher event. Anything other than a DebugEvent is dropped, and so is
        /// any DebugEvent that arrives while paused.
        /// </summary>
        private void Process_event_core(object sender, BaseEventArgs event_to_process)
        {
            if (event_to_process is DebugEvent)
            {
                if (_isDebugPlaying)
                    Handle_debug_event(event_to_process as DebugEvent);
            }
        }

        #region Public methods
        public void Handle_debug_event(DebugEvent debug_event)
        {
            // Invoke blocks the publishing thread until the editor is updated on the UI thread,
            // which owns the TextEditor.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string display_me = "";
                // With timestamps, each entry is trimmed and gets its own line. Without them, the
                // raw data is appended as received, with or without a newline.
                if (TimestampEnable)
                    display_me = debug_event.Time_stamp.ToString("dd/MM/yy HH:mm:ss") + " - " + debug_event.Debug_raw_data.Trim() + Environment.NewLine;
                else
                    display_me = debug_event.Debug_raw_data;

                Debug_data.AppendText(display_me);
                Debug_data.ScrollToEnd();
            }));
        }
        public void Clear()
        {
            // Clearing swaps in a fresh editor rather than emptying the old one, and the change
            // notice makes the view show the new instance.
            Debug_data = new TextEditor() { IsReadOnly = false, IsEnabled = true, VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto };
        }

        #endregion

        #region Private Methods
        private void PlayCommandHandler()
        {
            _isDebugPlaying = true;
            // The robot raises DebugEvents only while its debug is enabled.
            Manager.Robot_debug_enable(true);
            // The flag is set before the refresh so the CanExecute checks see the new state.
            RefreshCanExecute();
        }
        private void PauseCommandHandler()
        {
            _isDebugPlaying = false;
            Manager.Robot_debug_enable(false);
            RefreshCanExecute();
        }
        private void MaskCommandHandler(object parameter)
        {
            // The parameter is parsed as an unsigned number and XORed in, so the same button
            // toggles its bits. For example, a mask of 5 with parameter 4 becomes 1, and a second
            // press turns it back to 5.
            Debug_bitmap ^= uint.Parse(parameter.ToString());
            Manager.Set_robot_debug_misc_bitmap(Debug_bitmap);
        }

        #endregion

        #region public methods
        public void RefreshCanExecute()
        {
            PlayCommand.RaiseCanExecuteChanged();
            PauseCommand.RaiseCanExecuteChanged();
        }
        public void Save()
        {
            // Saves the whole editor text, not only what arrived since the last save.
            Save_to_file(Debug_data.Text);
        }

        public void Save_to_file(string text)
        {
            // Application_local_folder_path is joined by plain concatenation, so it must end with
            // a path separator.
            string fullpath = Manager.Application_local_folder_path + @"Debug Files\Debug Log.txt";
            string path = Manager.Application_local_folder_path + @"Debug Files\";
            string helloString = string.Empty;

            // Create the specified directory if it does not exist.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Create a file to write text
            if (!File.Exists(fullpath))
            {
                // Each save adds the text plus a line break to the end of one fixed log file,
                // which is created on first use.
                using (StreamWriter sw = File.CreateText(fullpath))
                {
                    sw.WriteLine(text);
                }
            }
            else
            {
                // Open the file to write from the bottom
                using (StreamWriter sw = File.AppendText(fullpath))
                {
                    sw.WriteLine(text);
                }
            }
        }
        #endregion
    }
}
