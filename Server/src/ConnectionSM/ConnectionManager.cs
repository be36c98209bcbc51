/*
 * Drives one device connection through a Stateless state machine whose states are objects sharing
 * a single ConnectionData. The constructor builds every state, registers its async entry and sync
 * exit handlers, then wires the allowed transitions; from then on the states fire the next trigger
 * themselves from their entry handlers. Connect and Disconnect fire a trigger only from certain
 * states, and PortInserted re-enters connecting from connected unless ignoring is switched on.
 * Reconnect chains a disconnect and a connect, waiting for Idle and Connected notifications on
 * DeviceConnectionStateEvent, which HandleDeviceConnectionStateEvent turns into signals on two
 * AutoResetEvents.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Infra.Events;
using log4net;
using Prism.Events;

namespace Server.ConnectionSM
{
    public class ConnectionManager
    {
        /// <summary>
        /// Created in the constructor before the states, each of which is built with this instance,
        /// so manager and states read and write the same connection data.
        /// </summary>
        public ConnectionData Connection { get; set; }


        #region States

        /// <summary>
        /// Keyed by the state objects themselves, so checks such as State == _idleState compare
        /// against these fields by reference.
        /// </summary>
        private Stateless.StateMachine<States.IState, Triggers> _connectionSM;

        private States.IdleState _idleState;
        private States.SearchDeviceState _searchDeviceState;
        private States.ConnectingState _connectingState;
        private States.ReconnectingState _reconnectingState;
        private States.RecoverConnectionState _recoverConnectionState;
        private States.ConnectedState _connectedState;
        private States.DisconnectingState _disconnectingState;

        #endregion    
        /// <summary>
        /// When true, PortInserted does nothing; set through IgnorDisconnections and false after
        /// construction.
        /// </summary>
        private bool ignorDisconnection;
        /// <summary>
        /// Set by HandleDeviceConnectionStateEvent on a Connected notification; Reconnect creates a
        /// new one before each connect attempt.
        /// </summary>
        private AutoResetEvent _connectedStateAutoResetEvent;
        /// <summary>
        /// Set on an Idle notification; Reconnect waits on it after disconnecting, and again during
        /// the connect wait as the sign of failure.
        /// </summary>
        private AutoResetEvent _idelStateAutoResetEvent;
        /// <summary>
        /// Connection must exist before InitStates, since each state is built with it, and
        /// InitStates must run before InitStateMachine, whose transitions refer to the state
        /// fields.
        /// </summary>
        public ConnectionManager(ILog log)
        {
            Connection = new ConnectionData();
            Connection.Logger = log;
            InitStates();
            InitStateMachine();
            ignorDisconnection = false;
        }
        private void InitStates()
        {
            // The idle state is built without a machine because the machine needs it as its
            // initial state; SetStateMachine supplies the machine afterwards, while every other
            // state gets it in its constructor.
            _idleState = new States.IdleState(Connection, null);
            _connectionSM = new Stateless.StateMachine<States.IState, Triggers>(_idleState);
            _idleState.SetStateMachine(_connectionSM);
            // Each state's OnEntry returns a Task and is registered as an async entry action;
            // OnExit runs synchronously.
            _connectionSM.Configure(_idleState)
                .OnEntryAsync(_idleState.OnEntry)
                .OnExit(_idleState.OnExit);

            _searchDeviceState = new States.SearchDeviceState(Connection, _connectionSM);
            _connectionSM.Configure(_searchDeviceState)
                .OnEntryAsync(_searchDeviceState.OnEntry)
                .OnExit(_searchDeviceState.OnExit);

            _connectingState = new States.ConnectingState(Connection, _connectionSM);
            _connectionSM.Configure(_connectingState)
                .OnEntryAsync(_connectingState.OnEntry)
                .OnExit(_connectingState.OnExit);

            _reconnectingState = new States.ReconnectingState(Connection, _connectionSM);
            _connectionSM.Configure(_reconnectingState)
                .OnEntryAsync(_reconnectingState.OnEntry)
                .OnExit(_reconnectingState.OnExit);

            _recoverConnectionState = new States.RecoverConnectionState(Connection, _connectionSM);
            _connectionSM.Configure(_recoverConnectionState)
                .OnEntryAsync( _recoverConnectionState.OnEntry)
                .OnExit(_recoverConnectionState.OnExit);

            _connectedState = new States.ConnectedState(Connection, _connectionSM);
            _connectionSM.Configure(_connectedState)
                .OnEntryAsync(_connectedState.OnEntry)
                .OnExit(_connectedState.OnExit);

            _disconnectingState = new States.DisconnectingState(Connection, _connectionSM);
            _connectionSM.Configure(_disconnectingState)
                .OnEntryAsync(_disconnectingState.OnEntry)
                .OnExit(_disconnectingState.OnExit);
        }

        private void InitStateMachine()
        {
            // A normal connect runs Idle, SearchDevice, Connecting, Connected. A failed search
            // goes to Reconnecting and back on Retry; a failed connect returns to SearchDevice. A
            // connected device with no response goes to RecoverConnection, which returns on
            // Success or drops to Disconnecting, which ends in Idle. A trigger not permitted in
            // the current state is rejected by Stateless.
            _connectionSM.Configure(_idleState)
                .Permit(Triggers.Connect, _searchDeviceState);

            _connectionSM.Configure(_searchDeviceState)
                .Permit(Triggers.Fail, _reconnectingState);

            _connectionSM.Configure(_searchDeviceState)
                .Permit(Triggers.UnSupportedDevice, _disconnectingState);
            
            // Cancel from searching or reconnecting and Success from disconnecting are the only
            // routes back to Idle.
            _connectionSM.Configure(_searchDeviceState)
                .Permit(Triggers.Cancel, _idleState);

            _connectionSM.Configure(_reconnectingState)
                .Permit(Triggers.Retry, _searchDeviceState);

            _connectionSM.Configure(_reconnectingState)
                .Permit(Triggers.Cancel, _idleState);

            _connectionSM.Configure(_searchDeviceState)
                .Permit(Triggers.Success, _connectingState);

            _connectionSM.Configure(_connectingState)
                .Permit(Triggers.Success, _connectedState);

            _connectionSM.Configure(_connectingState)
                .Permit(Triggers.Fail, _searchDeviceState);

            _connectionSM.Configure(_connectedState)
                .Permit(Triggers.Disconnect, _disconnectingState);

            // A port insertion while connected re-enters Connecting, whose entry closes the
            // current device and builds a new API object.
            _connectionSM.Configure(_connectedState)
                .Permit(Triggers.PortInserted, _connectingState);

            _connectionSM.Configure(_disconnectingState)
                .Permit(Triggers.Success, _idleState);

            _connectionSM.Configure(_connectedState)
                .Permit(Triggers.NoResponse, _recoverConnectionState);

            _connectionSM.Configure(_recoverConnectionState)
                .Permit(Triggers.Success, _connectedState);

            _connectionSM.Configure(_recoverConnectionState)
                .Permit(Triggers.Disconnect, _disconnectingState);
            
            _connectionSM.Configure(_recoverConnectionState)
                .Permit(Triggers.Fail, _disconnectingState);
        }

        /// <summary>
        /// Stores the token in a static on StateBase, so it applies to every state entered from now
        /// on. Only Idle (Connect) and Reconnecting (Retry) fire anything; in any other state the
        /// call only logs. The trigger is not awaited, and true is returned in all cases.
        /// </summary>
        public bool Connect(CancellationToken cancellationToken)
        {
            States.StateBase.CancellationToken = cancellationToken;
            Connection.Logger.InfoFormat($"Connecting request,  State = {_connectionSM.State}, Prev State = {Connection.PrevState}.");
            if (_connectionSM.State == _idleState)
            {
                _connectionSM.FireAsync(Triggers.Connect);
            }
            else if (_connectionSM.State == _reconnectingState)
                _connectionSM.FireAsync(Triggers.Retry);
            return true;
        }

        /// <summary>
        /// Fires only in Connected and only while disconnections are not being ignored; every other
        /// case drops the call.
        /// </summary>
        public void PortInserted()
        {
            if ((_connectionSM.State == _connectedState) && !ignorDisconnection)
            {
                Connection.Logger.InfoFormat($"{this} Fire Trigger = {Triggers.PortInserted}");
                _connectionSM.FireAsync(Triggers.PortInserted);
            }
        }

        public void IgnorDisconnections(bool ignore)
        {
            ignorDisconnection = ignore;
        }
        /// <summary>
        /// Checks the state's DeviceConnectionState value rather than the object; Connected and
        /// Recover are the states with a Disconnect transition. Returns true once the trigger is
        /// fired, without waiting for Idle.
        /// </summary>
        public bool Disconnect()
        {
            Connection.Logger.InfoFormat($"Disconnect request,  State = {_connectionSM.State}, Prev State = {Connection.PrevState}.");
            if (_connectionSM.State.CurrentState == Infra.DeviceConnectionState.Connected ||
                _connectionSM.State.CurrentState == Infra.DeviceConnectionState.Recover)
            {
                _connectionSM.FireAsync(Triggers.Disconnect);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subscribes before starting so no Idle or Connected notification is missed, then on a
        /// worker thread disconnects and waits for Idle, asks for a port change to deviceName,
        /// connects and waits for Connected. Returns true only if Connected arrives first; Idle,
        /// cancellation or any exception gives false, and the handler is unsubscribed on every
        /// return path.
        /// </summary>
        public async Task<bool> Reconnect(string deviceName, CancellationToken cancellationToken)
        {
            EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Subscribe(HandleDeviceConnectionStateEvent);
            Task<bool> task = Task.Run(async () =>
            {
                // Created before Disconnect fires so the Idle notification of that disconnect has
                // a handle to set.
                _idelStateAutoResetEvent = new AutoResetEvent(false);
                _idelStateAutoResetEvent.Reset();
                // The wait has no timeout but ends if the token is cancelled. If the machine is not
                // connected or recovering, Disconnect returns false, no Idle state is published,
                // and the wait is skipped.
                if (Disconnect())
                    WaitHandle.WaitAny(new WaitHandle[] { _idelStateAutoResetEvent, cancellationToken.WaitHandle });
                // A cancel that ended the wait above leaves here with OperationCanceledException,
                // which the caller side turns into false.
                cancellationToken.ThrowIfCancellationRequested();
                // Created before the port change and connect so the Connected notification of this
                // attempt can set it.
                _connectedStateAutoResetEvent = new AutoResetEvent(false);
                _connectedStateAutoResetEvent.Reset();
                // Publishes the requested device name to listeners of ChangeRobotPortEvent, then
                // pauses 100 ms before connecting.
                EventManager.RobotInfoEventAggregator.GetEvent<ChangeRobotPortEvent>().Publish(new ChangeRobotPortEventArgs(deviceName));
                await Task.Delay(100);
                // Fires Connect only from Idle, or Retry from Reconnecting; otherwise nothing is
                // fired and the wait below ends only on a notification or cancellation.
                Connect(cancellationToken);
                // Idle instead of Connected means the connection was given up; it returns false
                // like a cancellation.
                if (WaitHandle.WaitAny(new WaitHandle[] { _connectedStateAutoResetEvent, _idelStateAutoResetEvent, cancellationToken.WaitHandle }) != 0)
                    throw new OperationCanceledException();
                return true;
            },cancellationToken);
            try
            {
                // Awaiting surfaces any exception of the task; a token already cancelled before
                // the task starts also ends up in the first catch.
                await task;
            }
            catch (OperationCanceledException)
            {
                
                EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Unsubscribe(HandleDeviceConnectionStateEvent);
                return false;
            }
            catch (Exception)
            {
                
                EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Unsubscribe(HandleDeviceConnectionStateEvent);
                return false;
            }

            EventManager.RobotInfoEventAggregator.GetEvent<DeviceConnectionStateEvent>().Unsubscribe(HandleDeviceConnectionStateEvent);
            return true;
        }

        /// <summary>
        /// Only Connected and Idle are acted on; other states are ignored. Example: during the
        /// connect wait an Idle notification sets the idle handle, WaitAny returns 1, and Reconnect
        /// returns false.
        /// </summary>
        private void HandleDeviceConnectionStateEvent(DeviceConnectionStateEventArgs eventArgs)
        {
            if (eventArgs.State == DeviceConnectionState.Connected)
                _connectedStateAutoResetEvent.Set();
            else if (eventArgs.State == DeviceConnectionState.Idle)
                _idelStateAutoResetEvent.Set();
        }
    }
}
