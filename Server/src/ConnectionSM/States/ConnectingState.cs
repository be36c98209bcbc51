/*
 * Turns a robot found by the search into a live connection, on a worker thread. Entry first tears
 * down the previous device's communication and threads, then builds a new API object for the found
 * robot type, loads type-filtered data into the global robot info, requests GSM data, opens the
 * port and, on BLE, sends a test command; it fires Success at the end, or Fail on any exception.
 * The connectSucceeded flag carries that outcome to OnExit, which only after success publishes
 * ConnectedRobotChangeEvent, registers and starts the polling schedulers and sets the keep-alive
 * interval of the job ConnectedState registered.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Infra.Events;
using log4net.Repository.Hierarchy;

namespace Server.ConnectionSM.States
{
    /// <summary>
    /// Connecting to a found device.
    /// Check legacy robot case,
    /// Create a proper connectionAPI object
    /// </summary>
    public class ConnectingState : StateBase
    {
        /// <summary>
        /// Keep-alive period in ms applied on a successful exit: 2000 normally, 4000 for BLE. Reset
        /// to 2000 on each exit so a previous BLE value is not carried over.
        /// </summary>
        private int keepAliveInterval = 2000;

        /// <summary>
        /// True only when the last entry completed the connection and fired Success.
        /// </summary>
        private volatile bool connectSucceeded = false;

        public ConnectingState(ConnectionData connectionData,
            Stateless.StateMachine<IState, Triggers> stateMachine) :
            base(connectionData, stateMachine)
        {
            CurrentState = DeviceConnectionState.Connecting;
        }

        /// <summary>
        /// Set SearchDeviceState entry operation, force in async operation
        /// Create a proper connectionAPI object
        /// Set in another thread the robot dependent state machine states (Connect robot state)
        /// </summary>
        public override async Task OnEntry()
        {
            // The whole entry runs on the thread pool, and every outcome ends in FireTrigger from
            // this worker thread.
            await Task.Run(() =>
            {
                try
                {
                    // Cleared first so that if anything below throws, OnExit skips the
                    // post-connect work.
                    connectSucceeded = false;
                    base.OnEntry();
                    if (_connectionData.Device != null)
                    {
                        try
                        {
                            #region Close robot api
                            // Tears down the previous device: closes its port, clears Is_alive,
                            // wakes the incoming and outgoing threads through their reset events
                            // before aborting them, then waits up to 5000 ms for the incoming
                            // thread's end signal, where a timeout is only logged. Errors in this
                            // block are logged and the connect still goes on.
                            if (_connectionData.Device.Communication_device != null)
                                _connectionData.Device.Communication_device.Close();


                            if (Manager.Robot_api.Is_alive)
                                Manager.Robot_api.Is_alive = false;
                            if (Manager.Robot_api.incoming_communication_buffer_handler_thread != null)
                            {
                                Manager.Robot_api.Incoming_auto_reset_event.Set();
                                Manager.Robot_api.incoming_communication_buffer_handler_thread.Abort();
                            }

                            if (Manager.Robot_api.outgoing_communication_handler_thread != null)
                            {
                                Manager.Robot_api.Outgoing_packets_queue.m_outgoing_communication_auto_reset_event.Set();
                                Manager.Robot_api.outgoing_communication_handler_thread.Abort();
                            }


                            if (!Manager.Robot_api.KillIncomingAutoResetEvent.WaitOne(5000))
                                Logger.Log.Error("Incomming Thread stay alive");
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            DebugExceptionCategory.Bug(Logger.Log, "Can't close api's threads", ex);
                        }
                        
                    }
                    // Connected is true for any found type whose numeric value is non-zero.
                    GlobalVariables.Robot_info.RobotType = _connectionData.FoundRobotType;
                    GlobalVariables.Robot_info.Connected = (uint) _connectionData.FoundRobotType != 0;

                    //Check legacy robot case
                    switch (_connectionData.FoundRobotType)
                    {
                        // The new API object takes the connection type from the previous Device
                        // and the port name that the search stored.
                        case RobotType.RK:
                            _connectionData.Device = new RkAPI(_connectionData.Device.ConnectInfo.Connection_type,_connectionData.ConnectionPortName);
                            break;
                        case RobotType.RT:
                            _connectionData.Device = new RtAPI(_connectionData.Device.ConnectInfo.Connection_type, _connectionData.ConnectionPortName);
                            break;
                        default:
                            return;
                    }
                    
                    // Robot_api and the robot slot of Devices both point at the new object, so
                    // code using either reaches this connection.
                    Manager.Robot_api = _connectionData.Device as RobotAPI;
                    Manager.Devices[(int)DeviceType.Robot] = Manager.Robot_api;

                    /* init dictionay value*/

                    if (DataStore.RobotMessages != null)
                        GlobalVariables.Robot_info.RobotMessages = DataStore.RobotMessages.FindAll(
                            mess => mess.RobotType == _connectionData.FoundRobotType);
                    // Each DataStore list, when present, is filtered to the found robot type; a
                    // null list leaves the previous value in Robot_info.
                    if (DataStore.RobotModels != null)
                        GlobalVariables.Robot_info.RobotModels = DataStore.RobotModels.FindAll(
                            mod => mod.RobotType == _connectionData.FoundRobotType);
                    if (DataStore.AllZonesAreas != null)
                        GlobalVariables.Robot_info.OperationZonesAreas = DataStore.AllZonesAreas.FindAll(
                            mod => mod.RobotType == _connectionData.FoundRobotType);
                    if (DataStore.SoftwareVersions != null)
                        GlobalVariables.Robot_info.SoftwareVersions = DataStore.SoftwareVersions.FindAll(mess =>
                            mess.RobotType == _connectionData.FoundRobotType);
                    if (DataStore.RobotDebugParamList != null)
                        GlobalVariables.Robot_info.RobotDebugParams = DataStore.RobotDebugParamList.FindAll(mess =>
                            mess.RobotType == _connectionData.FoundRobotType);

                    // Notifications are cleared before being checked again for the new robot.
                    Manager.Clear_notification();
                    Manager.Check_for_notifications();

                    // Up to 10 GSM requests, each passed a 500 ms argument; the first true ends
                    // the loop. If all 10 fail, only one log line is written at i = 9 and the
                    // connect continues.
                    for (int i = 0; i < 10; i++)
                    {
                        if (Manager.Robot_api.RobotSendGetGSMData(true,500))
                                break;
                        else if (i == 9)
                            Logger.Log.Info("GSM data not recived");
                    }


                    // Reopens the port only if it is not already open; an exception here fires
                    // Fail through the catch below.
                    if (!_connectionData.Device.Communication_device.Is_open())
                    {
                        _connectionData.Device.Communication_device.Open(3, false);
                    }

                    if (_connectionData.Device.ConnectInfo.Connection_type == ConnectionType.BLE)
                    {
                        bool isSuccess = false;
                        // Sends the test command three times without stopping on success, with a
                        // 50 ms pause after each; isSuccess keeps only the last result, so true,
                        // true, false still logs the no-beep message.
                        for (int i = 0; i < 3; i++)
                        {
                        isSuccess = (_connectionData.Device as RobotAPI).RobotSendMiscellaneous(
                                        Manager.Get_index_of_enum_value("MiscellaneousType", "audio_test", ""),
                                        new System.Collections.Generic.List<byte>() { 0x08, 0x06 },false, 500);
                            Task.Delay(50).Wait();
                        }

                        if (!isSuccess)
                            Logger.Log.Info("Robot connected via BLE without beeping");
                        // For an RK robot on BLE, debug mode is switched off before success is
                        // reported.
                        if(_connectionData.FoundRobotType == RobotType.RK)
                        (_connectionData.Device as RobotAPI).debug_enable_disable(false);
                    }
                    // Set before Success is fired, since OnExit reads it when the machine leaves
                    // on that trigger.
                    connectSucceeded = true;
                    FireTrigger(Triggers.Success);
                }
                catch (Exception e)
                {
                    // Any exception from the steps above fires Fail, which returns the machine to
                    // SearchDevice.
                    Logger.Log.Error("-----------Error connecting to Device------------", e);
                    connectSucceeded = false;
                    FireTrigger(Triggers.Fail);
                    Manager.Send_notifications("Retrying to connect to device");
                }
            });
        }

        /// <summary>
        /// Connected state exit operation
        /// </summary>
        public override void OnExit()
        {
            // Exit also runs after Fail; only a completed connection goes on to publish and start
            // the schedulers.
            base.OnExit();
            if (!connectSucceeded)
                return;
            // Tells subscribers which robot type, connection type, device and port are now
            // connected.
            EventManager.RobotInfoEventAggregator.GetEvent<ConnectedRobotChangeEvent>().Publish(new ConnectedRobotChangeEventArgs(_connectionData.FoundRobotType,_connectionData.Device.ConnectInfo.Connection_type, GlobalVariables.Robot_info, _connectionData.Device.TestDevice, _connectionData.ConnectionPortName));
            // The calibration-state job polls Get_calibrations_state of the new device with 1000,
            // and the last-ten-operations job uses the new Robot_api with 250.
            Scheduler.SchedulerManager.Register("RobotCalStateScheduler", new Scheduler.RobotCalStateScheduler(GlobalVariables.Robot_info, (_connectionData.Device as RobotAPI).Get_calibrations_state, 1000));
            Scheduler.SchedulerManager.Register("RobotLastTenOperationScheduler", new Scheduler.RobotLastTenOperationScheduler(Manager.Robot_api, GlobalVariables.Robot_info, 250));
            keepAliveInterval = 2000;
            // if it's a BLE connection - set timer to 4 seconds interval
            if (_connectionData.Device.ConnectInfo.Connection_type == ConnectionType.BLE)
                keepAliveInterval = 4000;

            // Applies the interval to the keep-alive job that ConnectedState registered;
            // ConnectedState stops it again on exit.
            Scheduler.SchedulerManager.SetTimerInterval("DeviceKeepAliveScheduler", keepAliveInterval);
            // Starts the schedulers by name; DisconnectingState's exit stops each of these four.
            Scheduler.SchedulerManager.Start("RobotConfigurationScheduler");
            Scheduler.SchedulerManager.Start("RobotSettingsScheduler", 500);
            Scheduler.SchedulerManager.Start("RobotCalStateScheduler");
            Scheduler.SchedulerManager.Start("TestingScheduler");

        }
    }
}
