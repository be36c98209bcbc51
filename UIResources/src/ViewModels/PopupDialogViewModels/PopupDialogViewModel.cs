using Infra;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace UIResources.ViewModels.PopupDialogViewModels
{
    /// <summary>
    /// One pop-up of the InteractionDialog: a header, the content pieces shown one under the other
    /// (message, input, choice), a row of buttons, an optional progress bar and an optional
    /// timeout in milliseconds.
    /// </summary>
    public class PopupDialogViewModel : NotifyBase
    {
        private Timer _timer;

        public ObservableCollection<object> ContentList { get; } = new ObservableCollection<object>();
        public ObservableCollection<ButtonMetaDataViewModel> ButtonBoard { get; } = new ObservableCollection<ButtonMetaDataViewModel>();

        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged();
            }
        }

        private int? _timeOut;
        /// <summary>
        /// A running countdown starts over with the new value, as the view's bar does.
        /// </summary>
        public int? TimeOut
        {
            get { return _timeOut; }
            set
            {
                _timeOut = value;
                _timer?.Change(value ?? Timeout.Infinite, Timeout.Infinite);
                OnPropertyChanged();
            }
        }

        private bool _isProgress;
        public bool IsProgress
        {
            get { return _isProgress; }
            set
            {
                _isProgress = value;
                OnPropertyChanged();
            }
        }

        private double _progressMin;
        public double ProgressMin
        {
            get { return _progressMin; }
            set
            {
                _progressMin = value;
                OnPropertyChanged();
            }
        }

        private double _progressMax;
        public double ProgressMax
        {
            get { return _progressMax; }
            set
            {
                _progressMax = value;
                OnPropertyChanged();
            }
        }

        private double _progress;
        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged();
            }
        }

        private string _progressText;
        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                OnPropertyChanged();
            }
        }

        public PopupDialogViewModel(string header, int? timeOut = null)
        {
            _header = header;
            _timeOut = timeOut;
        }

        /// <summary>
        /// Calls onTimeOut once, on a pool thread, when TimeOut milliseconds have passed.
        /// </summary>
        public void StartTimeOut(Action onTimeOut)
        {
            StopTimeOut();
            _timer = new Timer(_ => onTimeOut(), null, TimeOut ?? Timeout.Infinite, Timeout.Infinite);
        }

        public void StopTimeOut()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
