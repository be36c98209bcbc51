/*
 * Gives the robot panel a reset command that calls Server.Manager.Robot_reset with false, false
 * and 500.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Infra.Testing;
using Infra;
using Server.Events;
using Infra.DatabaseObjects;
using Server;

namespace RoboTests.ViewModels
{
  public class RobotControlViewModel : NotifyBase
  {
    private TestDevice Robot;
    public RelayCommand ResetCommand { get; set; }

    public RobotControlViewModel(TestDevice robot)
    {
      // Registers with the shared publisher, but ProcessEventCore ignores every event it receives.
      Publisher.Instance.Raise_custom_event += ProcessEventCore;

      ResetCommand = new RelayCommand(Reset);

      Robot = robot;
    }

    private void ProcessEventCore(object sender, BaseEventArgs eventToProcess)
    {
    }

    public void Reset()
    {
      Server.Manager.Robot_reset(false, false, 500);
    }
  }
}
