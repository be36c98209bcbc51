/*
 * Drives a collaborative robot arm from a panel. Commands start named cobot programs with a
 * timeout value, take control or reset alarms through Server.Manager, and one setup routine holds
 * piston 6 out while a program runs. The cobot's current command list arrives as CobotCommandEvent
 * messages on the shared Publisher and replaces the bound table.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Infra.Testing;
using Infra;
using Server.Events;
using System.Collections.ObjectModel;
using Infra.DatabaseObjects;
using System;
using Server;

namespace RoboTests.ViewModels
{
  public class CobotControlViewModel : NotifyBase
  {
    public RelayCommand TakeControlCommand { get; set; }
    public RelayCommand RunProgramCommand { get; set; }
    public RelayCommand ResetAlarmCommand { get; set; }
    public RelayCommand HomePositionCommand { get; set; }
    public RelayCommand TestPositionCommand { get; set; }
    public RelayCommand OneTimeSetupCommand { get; set; }

    private string programName;
    public string ProgramName
    {
      get { return programName; }
      set
      {
        programName = value;
        OnPropertyChanged("ProgramName");
      }
    }

    private ObservableCollection<CobotCommandBase> cobotCommandTable;
    public ObservableCollection<CobotCommandBase> CobotCommandTable
    {
      get { return cobotCommandTable; }
      set
      {
        cobotCommandTable = value;
        OnPropertyChanged("CobotCommandTable");
      }
    }

    private TestDevice ATE;

    public CobotControlViewModel(TestDevice ate)
    {
      ATE = ate;
      // Subscribes to every event the shared publisher raises; ProcessEventCore keeps only cobot
      // command events.
      Publisher.Instance.Raise_custom_event += ProcessEventCore;

      TakeControlCommand = new RelayCommand(TakeControl);
      RunProgramCommand = new RelayCommand(RunProgram);
      ResetAlarmCommand = new RelayCommand(ResetAlarm);
      HomePositionCommand = new RelayCommand(HomePosition);
      TestPositionCommand = new RelayCommand(TestPosition);
      OneTimeSetupCommand = new RelayCommand(OneTimeSetupHandler);

      CobotCommandTable = new ObservableCollection<CobotCommandBase>();
    }

    private void ProcessEventCore(object sender, BaseEventArgs eventToProcess)
    {
      if (eventToProcess as CobotCommandEvent != null)
      {
        HandleCobotCommandEvent(eventToProcess as CobotCommandEvent);
      }
    }

    private void HandleCobotCommandEvent(CobotCommandEvent cobotCommandEvent)
    {
      // Builds a new collection copied from the event's table and assigns it through the property,
      // so the view gets one change notification for the whole table rather than one per item.
      CobotCommandTable = new ObservableCollection<CobotCommandBase>(cobotCommandEvent.CobotCommandTable);
    }

    private void TakeControl()
    {
      Server.Manager.CobotTakeControl();
    }

    private async void RunProgram()
    {
      // Runs whatever name ProgramName holds when the command fires, with 5000 as the second
      // argument; the fixed-position programs below use 10000.
      await Server.Manager.CobotStartProgram(ProgramName, 5000);
    }

    private void ResetAlarm()
    {
      Server.Manager.CobotResetAlarm();
    }

    private async void HomePosition()
    {
      await Server.Manager.CobotStartProgram("EOLHomePosition", 10000);
    }

    private async void TestPosition()
    {
      await Server.Manager.CobotStartProgram("EOLTestPosition", 10000);
    }

    private async void OneTimeSetupHandler()
    {
      var pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_6;

      // Piston 6 goes out first and returns only after the awaited program call completes, so it
      // stays out for the whole setup run.
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, true);
      await Server.Manager.CobotStartProgram("OneTimeSetup", 20000);
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, false);
    }
  }
}
