/*
 * Searches for a robot on a worker thread until a time budget runs out, while a timer ticking
 * every 500 ms publishes progress and counts the budget down. Serial and USB connections probe a
 * list of ports, BLE and HTTP probe the configured name. The search ends with Success after
 * storing the port name, UnSupportedDevice after a user dialog for legacy types, Cancel when the
 * token is cancelled, or Fail on a probe exception or timeout. A retry counter survives the trips
 * through Reconnecting, and on the third timeout in a row a failure dialog is shown and Cancel
 * returns the machine to Idle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Infra.Events;
using log4net.Repository.Hierarchy;

namespace Server.ConnectionSM.States
{
    /// <summary>
    /// State that represents the robot search activity.
    /// </summary>
    public class SearchDeviceState : StateBase
    {
        /// <summary>
        /// Remaining ticks of the budget: set on entry from ReconnectionTimeout, lowered on the
        /// timer thread, and read by the search loop, which stops at zero.
        /// </summary>
        private int _elapsedCount;
        /// <summary>
        /// Created on each entry; disposed on exit and before the dialogs.
        /// </summary>
        private Timer _timer;
        private TimerCallback _timeCallBack;
        /// <summary>
        /// Tick length in ms, used both as the timer period and in the budget arithmetic.
        /// </summary>
        private int _updatePeriod = 500;
        /// <summary>
        /// Counts search entries in a row without success; reset when entering from Idle or
        /// Connecting, and after the failure dialog.
        /// </summary>
        private int _retriesCounter = 0;

        public SearchDeviceState(ConnectionData connectionData,
            Stateless.StateMachine<IState, Triggers> stateMachine) : base(connectionData, stateMachine)
        {
            // The callback is built once; each entry creates a new timer with it.
            _timeCallBack = new TimerCallback(ProcessTimerEvent);
            CurrentState = DeviceConnectionState.SearchDevice;
        }


        /// <summary>
        /// Search for robot in SearchDeviceState entry operation,
        /// Entry operation, in async operation, create timer and connect cancellation flow.
        /// if connection type is usb or ble - search in all robot serial ports, connection cancellation won't work
        /// during timeout delay.
        /// </summary>
        public override async Task OnEntry()
        {
            await Task.Run(() =>
            {
                
                base.OnEntry();
                
                // Example: Idle to SearchDevice sets 1; a timeout fires Fail to Reconnecting, a
                // later Retry brings 2, then 3, and the third timeout shows the dialog instead of
                // failing again.
                if(_connectionData.PrevState is IdleState || _connectionData.PrevState is ConnectingState)
                    _retriesCounter= 0;
                _retriesCounter++;

                // Integer division: a 30 s timeout gives 60 ticks, 1200 ms gives 2, and anything
                // under 500 ms gives 0, which skips the loop and goes straight to the retry check.
                _elapsedCount = (int) _connectionData.ReconnectionTimeout.TotalMilliseconds / _updatePeriod;
                // First tick after 100 ms, then every 500 ms.
                _timer = new Timer(_timeCallBack, null, 100, _updatePeriod);

                _connectionData.Logger.InfoFormat($"Connect to robot, Connection type = {_connectionData.Device.ConnectInfo.Connection_type}, " +
                                                  $"Auto Search = {_connectionData.Device.ConnectInfo.Auto_search}, Port Name = " +
                                                  $"{_connectionData.Device.ConnectInfo.Name}");
                //------USB or BT Connection-------
                while (_elapsedCount > 0)
                {
                    // Each pass either scans every port once or probes the named device once;
                    // passes repeat until the timer has counted the budget down.
                    if (CancellationToken.IsCancellationRequested)
                    {
                        FireTrigger(Triggers.Cancel);
                        return;
                    }

                    switch (_connectionData.Device.ConnectInfo.Connection_type)
                    {
                        case ConnectionType.USB:
                        case ConnectionType.Serial_port:
                            List<string> ports = new List<string>();
                            
                            //get all available ports names in the computer
                            if (_connectionData.Device.ConnectInfo.Auto_search ||
                                String.IsNullOrEmpty(_connectionData.Device.ConnectInfo.Name))
                            {
                                // Auto search or an empty name means every available port is
                                // probed; otherwise only the configured one.
                                ports = _connectionData.Device.Communication_device.Get_available_port_names(true);
                            }
                            else //search only for the defined port name
                                ports.Add(_connectionData.Device.ConnectInfo.Name);

                            //iterate throw available ports and try to find supported robot
                            foreach (var portName in ports)
                            {
                                try
                                {
                                    //find robot in current port
                                    if (CancellationToken.IsCancellationRequested)
                                    {
                                        FireTrigger(Triggers.Cancel);
                                        return;
                                    }

                                    // Unknown means no robot on this port, and the next port is
                                    // tried after a 20 ms pause.
                                    _connectionData.FoundRobotType =
                                        (_connectionData.Device as RobotAPI).Find_robot(portName, CancellationToken);

                                    // Check for legacy robot (RS,RC,RX) and send the robot as unsupported device
                                    if (_connectionData.FoundRobotType == RobotType.RS ||
                                        _connectionData.FoundRobotType == RobotType.RC ||
                                        _connectionData.FoundRobotType == RobotType.RX)
                                    {
                                        // The timer is stopped before the dialog so progress ends
                                        // while the user answers; OnExit disposes it again, which
                                        // Timer allows.
                                        _timer.Dispose();
                                        UserInteractionEventArgs eventArgs = new UserInteractionEventArgs(
                                                "Unsupported Device",
                                                $"This version of ZalveFen does not support RS, RC or RX robots. Please use ZalveFen-1",
                                                Infra.Dialog.DialogsUserButton.OK, Infra.Dialog.DialogsUserButton.Cancel);
                                        EventManager.UserInteractionAggregator.GetEvent<UserInteractionEvent>().Publish(eventArgs);
										// Blocks this worker thread until the dialog signals
										// ContinueEvent; the button pressed is not read, so either
										// one leads to UnSupportedDevice and Disconnecting.
										eventArgs.ContinueEvent.WaitOne();

                                        _connectionData.Logger.InfoFormat($"Legacy device founded (Not supported");
                                        FireTrigger(Triggers.UnSupportedDevice);
                                        return;
                                    }

                                    if (_connectionData.FoundRobotType != RobotType.Unknown)
                                    {
                                        _connectionData.Logger.InfoFormat($"Robot found, Robot type = {_connectionData.FoundRobotType}, Port = {portName}");
                                        // The port name is stored before the trigger, because the
                                        // connecting state reads it.
                                        _connectionData.ConnectionPortName = portName;
                                        FireTrigger(Triggers.Success);
                                        return;
                                    }

                                    Thread.Sleep(20);
                                }
                                catch
                                {
                                    FireTrigger(Triggers.Fail);
                                    return;
                                }
                            }
                            // After every port comes back empty, the while loop starts another
                            // full scan if budget remains.
                            break;
                        //------BLE or HTTP Connection--------
                        case ConnectionType.BLE:
                        case ConnectionType.Http_client:
                            if (CancellationToken.IsCancellationRequested)
                            {
                                FireTrigger(Triggers.Cancel);
                                return;
                            }

                            // With an empty BLE name nothing is probed, and the loop spins until
                            // the timeout runs out. HTTP needs no name.
                            if (!String.IsNullOrEmpty(_connectionData.Device.ConnectInfo.Name) || _connectionData.Device.ConnectInfo.Connection_type == ConnectionType.Http_client)
                            {
                                // Probes the configured name, which for HTTP may be empty.
                                _connectionData.FoundRobotType =
                                    (_connectionData.Device as RobotAPI).Find_robot(
                                        _connectionData.Device.ConnectInfo.Name, CancellationToken);

                                // Check for legacy robot (RS,RC,RX) and send the robot as unsupported device
                                if (_connectionData.FoundRobotType == RobotType.RS ||
                                    _connectionData.FoundRobotType == RobotType.RC ||
                                    _connectionData.FoundRobotType == RobotType.RX)
                                {
                                    UserInteractionEventArgs eventArgs = new UserInteractionEventArgs(
										"Unsupported Device",
										$"This version of ZalveFen does not support RS, RC or RX robots. Please use ZalveFen-1",
										Infra.Dialog.DialogsUserButton.OK, Infra.Dialog.DialogsUserButton.Cancel);
									
									EventManager.UserInteractionAggregator.GetEvent<UserInteractionEvent>().Publish(eventArgs);
									// As in the port scan, waits for the dialog and then reports
									// the device as unsupported.
									eventArgs.ContinueEvent.WaitOne();

									_connectionData.Logger.InfoFormat($"Legacy device founded (Not supported)");
									FireTrigger(Triggers.UnSupportedDevice);
									return;
                                }

                                // A 150 ms pause follows every probe, so a BLE search that keeps
                                // finding nothing repeats at most about every 150 ms plus probe
                                // time.
                                Thread.Sleep(150);
                                if (_connectionData.FoundRobotType != RobotType.Unknown)
                                {
                                    Logger.Log.Info(string.Format("Robot found , BLE Name {0}, Robot Type = {1}",
                                        _connectionData.Device.ConnectInfo.Name, _connectionData.FoundRobotType));
                                    // The configured name is stored as the port name read by the
                                    // connecting state.
                                    _connectionData.ConnectionPortName = _connectionData.Device.ConnectInfo.Name;
                                    FireTrigger(Triggers.Success);
                                    return;
                                }
                            }

                            break;
                        // Other connection types probe nothing, and the loop runs until the budget
                        // is spent.
                        default:
                            break;
                    }
                }
                // Reached once the budget is spent: from the third attempt in a row the user sees
                // a failure dialog, the counter resets and Cancel returns to Idle; earlier
                // attempts fire Fail toward Reconnecting.
                if (_retriesCounter > 2)
                {
                    _timer.Dispose();
                    // BLE gets a message suggesting a cable; every other type gets the general
                    // one.
                    string subText = (_connectionData.Device.ConnectInfo.Connection_type == ConnectionType.BLE)
                                ? "The application can't create a connection to the robot. Please try to communicate by cable." 
                                : "The application can't establish a connection with the robot. Make sure the cable, the computer, and the robot are working correctly.";
                    UserInteractionEventArgs eventArgs = new UserInteractionEventArgs("Connection failed", subText,
                                    Infra.Dialog.DialogsUserButton.OK, Infra.Dialog.DialogsUserButton.Cancel);
                    EventManager.UserInteractionAggregator.GetEvent<UserInteractionEvent>().Publish(eventArgs);
                    eventArgs.ContinueEvent.WaitOne();
                    _retriesCounter = 0;
                    FireTrigger(Triggers.Cancel);
                }
                else
                    FireTrigger(Triggers.Fail);
            });
        }

        /// <summary>
        /// Dispose timer in exit
        /// </summary>
        public override void OnExit()
        {
            // Stops progress ticks on every way of leaving, including Success and Cancel.
            _timer.Dispose();
            base.OnExit();
        }

        /// <summary>
        /// Fire event on timer time elapsed operation
        /// </summary>
        /// <param name="obj"></param>
        private void ProcessTimerEvent(object obj)
        {
            // The span sent is the time left, not spent: ticks remaining times 500 ms, so 60 ticks
            // gives 30 s and after 10 ticks 25 s.
            var elapsedTimeSpan = TimeSpan.FromMilliseconds(_updatePeriod * _elapsedCount);
            ConnectionProgressEventArgs eventArgs = new ConnectionProgressEventArgs(_connectionData.ReconnectionTimeout, elapsedTimeSpan);

            EventManager.RobotInfoEventAggregator.GetEvent<ConnectionProgressEvent>().Publish(eventArgs);
            
            // Stops at zero, so once the budget is spent later ticks keep reporting zero until the
            // timer is disposed.
            if (_elapsedCount > 0)
                _elapsedCount--;
        }
    }
}
