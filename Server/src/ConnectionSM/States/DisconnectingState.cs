/*
 * Tears down a connection on a worker thread and then hands control back to Idle. Entry clears the
 * global robot type and connected flag, closes the communication device, also calling Disconnect
 * on a BLE object, and logs any failure instead of throwing. Its finally block publishes
 * ConnectedRobotChangeEvent with the cleared values and an empty port and fires Success in every
 * case, moving the machine to Idle. Exit stops the robot schedulers by name, including those the
 * connecting state started.
 */
using Infra;
using Infra.Events;
using System;
using System.Threading.Tasks;

namespace Server.ConnectionSM.States
{
    public class DisconnectingState : StateBase
    {
        public DisconnectingState(ConnectionData connectionData,
            Stateless.StateMachine<IState, Triggers> stateMachine) : base(connectionData,stateMachine)
        {
            CurrentState = DeviceConnectionState.Disconnecting;
        }

        /// <summary>
        /// Disconnecting state entry operation, force in async operation, try to disconnect all device and system specific processes.
        /// fire the success trigger
        /// </summary>
        /// <returns></returns>
        public override async Task OnEntry()
        {
            await Task.Run(() =>
            {
                base.OnEntry();

                try
                {
                    // Debug mode is switched off on an RK robot over BLE while the link is still
                    // open.
                    if (_connectionData.Device.ConnectInfo.Connection_type == Infra.ConnectionType.BLE && _connectionData.FoundRobotType == Infra.RobotType.RK)
                        (_connectionData.Device as RobotAPI).debug_enable_disable(false);

                    _connectionData.Logger.InfoFormat($"disconnection procces start.");
                    // The globals are reset first, so the change event published in finally
                    // reports Unknown and an empty port.
                    GlobalVariables.Robot_info.RobotType = RobotType.Unknown;
                    GlobalVariables.Robot_info.Connected = false;

                    _connectionData.Device.Communication_device.Close();

                    if (_connectionData.Device.ConnectInfo.Connection_type == Infra.ConnectionType.BLE)
                    {
                        // Disconnect is called only when the device object really is a BLE
                        // instance; otherwise closing alone is done.
                        if (_connectionData.Device.Communication_device is BLE)
                            (_connectionData.Device.Communication_device as BLE).Disconnect();

                    }

                    _connectionData.Logger.InfoFormat($"Robot disconnected.");
                }
                catch (Exception ex)
                { DebugExceptionCategory.Bug(Logger.Log, "disconnection procces failed", ex); }
                finally
                {
                    // Runs after a failure too, so the machine leaves this state and listeners
                    // learn of the disconnect either way.
                    EventManager.RobotInfoEventAggregator.GetEvent<ConnectedRobotChangeEvent>().Publish(new ConnectedRobotChangeEventArgs(GlobalVariables.Robot_info.RobotType, _connectionData.Device.ConnectInfo.Connection_type, GlobalVariables.Robot_info, _connectionData.Device.TestDevice,""));
                    FireTrigger(Triggers.Success);
                }

            });
        }

        /// <summary>
        /// Stops each job by name, including the four started by ConnectingState's exit; the
        /// keep-alive job was already stopped by ConnectedState's exit.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            Scheduler.SchedulerManager.Stop("RobotConfigurationScheduler");
            Scheduler.SchedulerManager.Stop("RobotSettingsScheduler");
            Scheduler.SchedulerManager.Stop("RobotLastTenOperationScheduler");
            Scheduler.SchedulerManager.Stop("RobotCalStateScheduler");
            Scheduler.SchedulerManager.Stop("CheckNewRobotSWScheduler");
            Scheduler.SchedulerManager.Stop("TestingScheduler");
            Scheduler.SchedulerManager.Stop("UserSettingsScheduler");
        }
    }
}
