using Infra;
using System;
using System.Threading.Tasks;

namespace Server.ConnectionSM.States
{
    /// <summary>
    /// State that represents when device is connected
    /// </summary>
    public class ConnectedState : StateBase
    {
        public ConnectedState(ConnectionData connectionData,
            Stateless.StateMachine<IState, Triggers> stateMachine) : base(connectionData, stateMachine)
        {
            // Each connection manager registers its own keep-alive job when its state object is
            // built, replacing the one of an earlier manager. It is not started here; the
            // connecting state sets its interval on exit, and this state stops it on exit.
            Scheduler.SchedulerManager.Register("DeviceKeepAliveScheduler", new Scheduler.DeviceKeepAliveScheduler(GlobalVariables.Robot_info, Manager.Robot_get_type, LostConnectionAction, 2000));
            CurrentState = DeviceConnectionState.Connected;
        }

        /// <summary>
        /// Connected state entry operation
        /// </summary>
        /// <returns></returns>
        public override async Task OnEntry()
        {
            await Task.Run(() =>
            {
                base.OnEntry();
                // The port may have been closed while the connecting state rebuilt the device, so
                // it is reopened if needed.
                if (!_connectionData.Device.Communication_device.Is_open())
                {
                    _connectionData.Device.Communication_device.Open(3, false);
                }

                _connectionData.Logger.InfoFormat($"Robot Connected.");
            });
        }

        /// <summary>
        /// Called by the keep-alive scheduler when the robot stops answering; NoResponse moves the
        /// machine to recovery.
        /// </summary>
        private void LostConnectionAction()
        {
            _connectionData.Logger.InfoFormat($"Robot lost connection.");
            FireTrigger(Triggers.NoResponse);
        }


        /// <summary>
        /// Device connected state exit operation
        /// </summary>
        public override void OnExit()
        {
            // Stopped on every exit, including recovery, so a lost link is reported only once per
            // connected period.
            Scheduler.SchedulerManager.Stop("DeviceKeepAliveScheduler");
            base.OnExit();
        }
    }
}
