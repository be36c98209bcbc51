/*
 * Runs a derived class's periodic work on a System.Timers.Timer and exposes its status and timing
 * for data binding. Each tick goes through PreTimerHandler, which sets IsActive, calls the
 * abstract TimerHandler, and records the last and average run time. Start, Pause, Continue and
 * Stop move Status between Running, Paused and Stopped, and StartCommand and StopCommand are
 * enabled from that status. FinishedAutoResetEvent is reset by Start and set by Stop, so
 * WaitForFinish blocks until Stop runs or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Infra;

namespace Server.Scheduler
{
  public abstract class SchedulerBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = null)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(prop));
      }
    }

    protected System.Timers.Timer Timer { get; set; }

    protected System.Threading.AutoResetEvent FinishedAutoResetEvent { get; set; }

    private List<int> _activeTimeList = new List<int>();

    protected abstract void TimerHandler(object sender, ElapsedEventArgs args);

    protected Dictionary<string, object> parameters;

    public SchedulerBase(int interval)
    {
      this.Interval = interval;
      // The event starts signalled, so WaitForFinish returns at once if Start has never been
      // called.
      this.FinishedAutoResetEvent = new AutoResetEvent(true);
      this.FinishedAutoResetEvent.Set();
      Timer = new System.Timers.Timer(interval);

      Timer.Enabled = false;
      Timer.Elapsed += new ElapsedEventHandler(this.PreTimerHandler);
      // Each command runs its work as a thread-pool task, so the calling thread is not held while
      // the dispatcher is invoked.
      StartCommand = new RelayCommand(() => Task.Run(() => StartOrContinue()), () => CanStartCommandExecute());
      StopCommand = new RelayCommand(() => Task.Run(() => Stop()), () => CanStopCommandExecute());
      parameters = new Dictionary<string, object>();
    }

    private void PreTimerHandler(object sender, ElapsedEventArgs args)
    {
      // Environment.TickCount is in milliseconds, so LaseActiveTime and AvgActiveTime are
      // milliseconds.
      int tick = Environment.TickCount;
      IsActive = true;
      TimerHandler(sender, args);
      IsActive = false;
      tick = Environment.TickCount - tick;
      LaseActiveTime = tick;
      // The check runs before Add, so the list holds up to 11 samples: at count 11, one is removed
      // and one added, leaving 11.
      if (_activeTimeList.Count > 10)
        _activeTimeList.RemoveAt(0);
      _activeTimeList.Add(tick);
      // The int cast truncates, so samples of 10 and 15 ms give an average of 12.
      AvgActiveTime = (int)_activeTimeList.Average();
    }

    public void Pause()
    {
      if (Status == ScheduleStatus.Running)
      {
        Timer.Enabled = false;
        Status = ScheduleStatus.Paused;
      }
    }
    public void Continue(int duetime = 0)
    {
      if (Status == ScheduleStatus.Paused)
      {
        // Continue returns immediately, and Status stays Paused until duetime milliseconds have
        // passed on the pool thread.
        ThreadPool.QueueUserWorkItem(s =>
        {
          Thread.Sleep(duetime);
          Timer.Enabled = true;
          Status = ScheduleStatus.Running;
        }, null);
      }
    }

    public void SetTimerInterval(int interval)
    {
      Timer.Interval = interval;
    }

    public virtual void Start(int duetime = 0)
    {
      // Reset comes first, so a WaitForFinish started after Start waits for Stop.
      FinishedAutoResetEvent.Reset();
      ThreadPool.QueueUserWorkItem(s =>
      {
        Thread.Sleep(duetime);
        Timer.Enabled = true;
        Status = ScheduleStatus.Running;
        Timer.Start();
        // With an interval over 500 ms, the work also runs once right away instead of only after
        // the first interval; the handler then gets null for its event args.
        if (Timer.Interval > 500)
          PreTimerHandler(this, null);
      }, null);
      Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        StartCommand.RaiseCanExecuteChanged();
        StopCommand.RaiseCanExecuteChanged();
      }));
      }

    public void Stop()
    {
      // Setting the event releases any caller blocked in WaitForFinish.
      FinishedAutoResetEvent.Set();
      Timer.Enabled = false;
      Timer.Stop();

      Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        Status = ScheduleStatus.Stopped;
        StartCommand.RaiseCanExecuteChanged();
        StopCommand.RaiseCanExecuteChanged();
      }));
    }

    public void Restart()
    {
      // Stop followed by Start restarts the interval countdown, and only while the timer is
      // enabled.
      if (Timer.Enabled == true)
      {
        Timer.Stop();
        Timer.Start();
      }
    }

    public bool CallOnce()
    {
      try
      {
        this.Start();
        // AutoReset is set to false after Start returns, so the timer raises Elapsed once instead
        // of repeating; the method returns false only if Start throws.
        this.Timer.AutoReset = false;
      }
      catch
      {
        return false;
      }
      return true;
    }

    public bool WaitForFinish(int timeout, CancellationToken cancellationToken)
    {
      bool finishOK = false;
      try
      {
              if (this.FinishedAutoResetEvent.WaitOne(timeout))
              {
                finishOK = true;
                // WaitOne consumes the AutoResetEvent's signal, so it is set again to let other
                // waiters and later calls also pass.
                this.FinishedAutoResetEvent.Set();
              }
            }
      catch
      {
        finishOK = false;
      }
      return finishOK;
    }

    public Dictionary<string, object> GetParameters()
    {
      // Callers get the same dictionary instance the scheduler holds, so their changes are seen by
      // it.
      return parameters;
    }

    private ScheduleStatus _status;
    public ScheduleStatus Status
    {
      get { return _status; }
      set
      {
        _status = value;
        OnPropertyChanged();
      }
    }

    private bool _isactive;
    public bool IsActive
    {
      get { return _isactive; }
      private set
      {
        _isactive = value;
        OnPropertyChanged();
      }
    }

    private int _avgActiveTime;
    public int AvgActiveTime
    {
      get { return _avgActiveTime; }
      set
      {
        _avgActiveTime = value;
        OnPropertyChanged();
      }
    }

    private int _lastActiveTime;
    public int LaseActiveTime
    {
      get { return _lastActiveTime; }
      set
      {
        _lastActiveTime = value;
        OnPropertyChanged();
      }
    }
    public int Interval { get; private set; }
    /// <summary>
    /// A DescriptionAttribute on the type, including one inherited from a base class, gives the
    /// name; otherwise the type name is used.
    /// </summary>
    public string Name { get { return (GetType().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true).FirstOrDefault() as System.ComponentModel.DescriptionAttribute)?.Description ?? GetType().Name; } }

    #region "StartCommand"
    public RelayCommand StartCommand { get; set; }
    public void StartOrContinue()
    {
      // Paused resumes with Continue, Stopped begins a fresh Start, and Running does nothing.
      if (Status == ScheduleStatus.Paused)
        Continue();
      else if (Status == ScheduleStatus.Stopped)
        Start();
    }
    private bool CanStartCommandExecute()
    {
      return (Status == ScheduleStatus.Stopped || Status == ScheduleStatus.Paused);
    }

    #endregion


    #region "StopCommand"
    public RelayCommand StopCommand { get; set; }
    private bool CanStopCommandExecute()
    {
      return (Status == ScheduleStatus.Running);
    }

    #endregion

  }
}
