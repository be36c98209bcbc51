/*
 * Turns button presses on an ATE control panel into hardware calls on one test device, each
 * command delegating to a static Server.Manager method. Pistons are picked by number: 6 for
 * charging, 5 for the lift and 4 for BS selection, with true and false choosing the two states.
 * Garden type, length and wire thickness and the caster PWM are bindable values that the panel
 * edits. The settings and PWM commands read them at the moment they run, so they must be set
 * before the command is invoked.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Infra.Testing;
using Infra;
using Server.Events;
using Infra.DatabaseObjects;
using System;
using Server;

namespace RoboTests.ViewModels
{
  public class ATEControlViewModel : NotifyBase
  {
    public RelayCommand ChargeInCommand { get; set; }
    public RelayCommand ChargeOutCommand { get; set; }
    public RelayCommand BSResetCommand { get; set; }
    public RelayCommand LiftUpCommand { get; set; }
    public RelayCommand LiftDownCommand { get; set; }
    public RelayCommand ChangeLawmSettingsCommand { get; set; }
    /// <summary>
    /// Takes the bound boolean as the target state of piston 4, so one command covers both
    /// directions.
    /// </summary>
    public RelayCommand<bool> BSSelectCommand { get; set; }
    public RelayCommand<bool> SaftySensorOnOffCommand { get; set; }
    public RelayCommand SetCasterPWMCommand { get; set; }

    /// <summary>
    /// Device that every command acts on; it is assigned only in the constructor.
    /// </summary>
    private TestDevice ATE;

    private ATEGardenType selectedGardenType;
    public ATEGardenType SelectedGardenType
    {
      get { return selectedGardenType; }
      set
      {
        selectedGardenType = value;
        OnPropertyChanged("SelectedGardenType");
      }
    }

    private ATEGardenLength selectedGardenLength;
    public ATEGardenLength SelectedGardenLength
    {
      get { return selectedGardenLength; }
      set
      {
        selectedGardenLength = value;
        OnPropertyChanged("SelectedGardenLength");
      }
    }

    private ATEWireThickness selectedWireThickness;
    public ATEWireThickness SelectedWireThickness
    {
      get { return selectedWireThickness; }
      set
      {
        selectedWireThickness = value;
        OnPropertyChanged("SelectedWireThickness");
      }
    }

    /// <summary>
    /// Held as a double for binding; SetCasterPWM truncates it toward zero, so 37.9 is sent as 37
    /// and -2.5 as -2.
    /// </summary>
    private double casterPWM;
    public double CasterPWM
    {
      get { return casterPWM; }
      set
      {
        casterPWM = value;
        OnPropertyChanged("CasterPWM");
      }
    }
    public ATEControlViewModel(TestDevice ate)
    {
      ATE = ate;
      ChargeInCommand = new RelayCommand(ChargeIn);
      ChargeOutCommand = new RelayCommand(ChargeOut);
      BSResetCommand = new RelayCommand(BSReset);
      LiftUpCommand = new RelayCommand(LiftUp);
      LiftDownCommand = new RelayCommand(LiftDown);
      ChangeLawmSettingsCommand = new RelayCommand(ChangeLawmSettings);
      BSSelectCommand = new RelayCommand<bool>(BSSelect);
      SaftySensorOnOffCommand = new RelayCommand<bool>(SaftySensorOnOff);
      SetCasterPWMCommand = new RelayCommand(SetCasterPWM);

      // Start values the panel shows until the user changes them; ChangeLawmSettings sends
      // whichever values are current.
      SelectedGardenType = ATEGardenType.A;
      SelectedGardenLength = ATEGardenLength.Five_hundred_meter;
      SelectedWireThickness = ATEWireThickness.One_ohm;
      CasterPWM = 0;
    }

    private void ChargeIn()
    {
      AteAPI.PneumaticPistons pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_6;
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, true);
    }

    private void ChargeOut()
    {
      var pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_6;
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, false);
    }

    private async void BSReset()
    {
      // Relay 5 is passed together with 1000 and true; the awaited result is not used, and the
      // method only waits for the call to finish.
      await Server.Manager.ATEBSReset(ATE, AteAPI.HighAmperRelays.Relay_5, 1000, true);
    }

    private async void LiftUp()
    {
      AteAPI.PneumaticPistons pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_5;
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, true);
    }

    private async void LiftDown()
    {
      AteAPI.PneumaticPistons pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_5;
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, false);
    }

    private async void ChangeLawmSettings()
    {
      // Sends the three selections as they stand when the command runs; unlike the other commands,
      // no device is passed.
      Manager.Set_garden_parameters(SelectedGardenType, SelectedGardenLength, SelectedWireThickness);
    }

    private async void BSSelect(bool open)
    {
      AteAPI.PneumaticPistons pneumatic_piston = AteAPI.PneumaticPistons.Pneumatic_pistons_4;
      Server.Manager.Switch_pneumatic_pistons(ATE, pneumatic_piston, open);
    }

    private void SetCasterPWM()
    {
      Server.Manager.SetCasterWheelPWM(ATE, (int)CasterPWM);
    }

    private void SaftySensorOnOff(bool on)
    {
      Server.Manager.SetSaftySensor(ATE, on);
    }
  }
}
