/*
 * Base for the connection states: holds the shared ConnectionData and the Stateless machine.
 * OnEntry logs, reopens the trigger gate and publishes DeviceConnectionStateEvent with
 * CurrentState. OnExit records the state as PrevState. FireTrigger admits one trigger per state
 * entry through a static flag shared by all states.
 */
using Infra;
using System.Threading.Tasks;
using Infra.Events;
using Stateless;
using System.Threading;

namespace Server.ConnectionSM.States
{
    public abstract class StateBase : IState
    {
        protected ConnectionData _connectionData;
        protected StateMachine<IState, Triggers> _stateMachine;
        /// <summary>
        /// Static, so every state shares one token. The default token is never cancelled.
        /// </summary>
        public static CancellationToken CancellationToken;
        /// <summary>
        /// Shared by all state instances: true from a fired trigger until the next OnEntry or a
        /// faulted transition.
        /// </summary>
        private static bool _mutexIsLocked;

        public DeviceConnectionState CurrentState { get; protected set; }

        public virtual Task OnEntry()
        {
            // Derived states must call this from their own OnEntry, otherwise the gate stays
            // closed and their triggers are dropped.
            _mutexIsLocked = false;
            Logger.Log.Info($"On Entry = {this}");
            var eventArg = new DeviceConnectionStateEventArgs(CurrentState);
            EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Publish(eventArg);
            // Returns a completed task so callers can await this directly.
            return Task.CompletedTask;
        }

        protected void FireTrigger(Triggers trigger)
        {
            // A second trigger before the transition reaches the next state's OnEntry is logged
            // and ignored.
            if (_mutexIsLocked)
            {
                Logger.Log.Error($"Trigger from {CurrentState} is illegal, Trigger = {trigger}");
                return;
            }
            _mutexIsLocked = true;

            Logger.Log.Info($"{this} Fire Trigger = {trigger}");
            // Not awaited; the transition runs on its own, and a fault inside it is logged and
            // reopens the trigger gate.
            _stateMachine.FireAsync(trigger).ContinueWith(t =>
            {
                // Reopens the gate only on a fault, so the state that fired can try another
                // trigger.
                _mutexIsLocked = false;
                Logger.Log.Error($"Trigger {trigger} from {CurrentState} failed: {t.Exception}");
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public StateBase(ConnectionData connectionData, StateMachine<IState, Triggers> stateMachine)
        {
            _connectionData = connectionData;
            _stateMachine = stateMachine;
        }

        public virtual void OnExit()
        {
            Logger.Log.Info($"On Exit = {this}");
            // Stateless runs exit before entry, so PrevState is already set when the next state's
            // OnEntry runs.
            _connectionData.PrevState = this;
        }
    }
}
