/*
 * Tries to restore a lost robot link for up to 30 seconds. A worker reopens the communication
 * device whenever it is closed and queries the robot type every 50 ms. Once the type matches the
 * one found earlier, it republishes the connected robot, restarts the keep-alive scheduler and
 * fires Success. Cancellation fires Disconnect and other errors fire Fail. The notification shown
 * on entry is removed on exit.
 */
using System;
using System.Threading.Tasks;
using Infra;
using Infra.Events;
using Stateless;

namespace Server.ConnectionSM.States
{
    public class RecoverConnectionState : StateBase
    {
        public RecoverConnectionState(ConnectionData connectionData, StateMachine<IState, Triggers> stateMachine) : base(connectionData, stateMachine)
        {
            CurrentState = DeviceConnectionState.Recover;
        }

        public override async Task OnEntry()
        {
            var isWorking = true;
            // The shared StateBase token is also passed to Task.Run. If it is already cancelled,
            // the body never runs and only the Fail below is fired.
            Task t = Task.Run(() =>
            {
                try
                {
                    base.OnEntry();
                    Manager.Send_notifications("The robot connection has been lost. Reconnecting.");
                    while (isWorking)
                    {
                        CancellationToken.ThrowIfCancellationRequested();
                        var usedCOMPort = _connectionData.Device.Communication_device.Get_port_name();
                        if (_connectionData.Device.Communication_device.Is_open() == false)
                        {
                            _connectionData.Device.Communication_device.Open(3, false);
                        }
                        // Success needs the reported type to equal FoundRobotType. A mismatch just
                        // sleeps 50 ms and tries again.
                        if (Manager.Robot_get_type(true) == _connectionData.FoundRobotType)
                        {
                            // The event carries ConnectionPortName as it was before this pass. The
                            // port read at the top of the pass is stored just after.
                            EventManager.RobotInfoEventAggregator.GetEvent<ConnectedRobotChangeEvent>().Publish(new ConnectedRobotChangeEventArgs(_connectionData.FoundRobotType, _connectionData.Device.ConnectInfo.Connection_type, GlobalVariables.Robot_info, _connectionData.Device.TestDevice, _connectionData.ConnectionPortName));
                            Scheduler.SchedulerManager.Start("DeviceKeepAliveScheduler");
                            _connectionData.ConnectionPortName = usedCOMPort;
                            FireTrigger(Triggers.Success);
                            return;
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
                catch (OperationCanceledException)
                {
                    FireTrigger(Triggers.Disconnect);
                }
                catch (Exception)
                {
                    FireTrigger(Triggers.Fail);
                }
            }, CancellationToken);
            // Completes after whichever finishes first: the worker, or 30000 ms.
            await Task.WhenAny(t,
    Task.Delay(30000));
            // Stops the loop at its next check if the worker is still running after the timeout.
            isWorking = false;
            // Fired whichever task finished first. When the worker already fired a trigger,
            // StateBase's gate decides whether this one goes through.
            FireTrigger(Triggers.Fail);
        }

        public override void OnExit()
        {
            Manager.Remove_notifications("The robot connection has been lost. Reconnecting.");
            base.OnExit();
        }
    }
}
