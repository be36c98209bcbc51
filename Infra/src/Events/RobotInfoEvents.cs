using Infra.GlobalVariables;
using Infra.RobotObjects;
using Infra.Testing;
using Infra.Workflows;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infra.Events
{
    /// <summary>
    /// The port the robot is searched on changed to DeviceName.
    /// </summary>
    public class ChangeRobotPortEvent : PubSubEvent<ChangeRobotPortEventArgs> { }

    public class ChangeRobotPortEventArgs
    {
        public string DeviceName { get; private set; }

        public ChangeRobotPortEventArgs(string deviceName)
        {
            DeviceName = deviceName;
        }
    }

    /// <summary>
    /// A robot was connected or disconnected; PortName is empty after a disconnection.
    /// </summary>
    public class ConnectedRobotChangeEvent : PubSubEvent<ConnectedRobotChangeEventArgs> { }

    public class ConnectedRobotChangeEventArgs
    {
        public RobotType RobotType { get; private set; }
        public ConnectionType ConnectionType { get; private set; }
        public RobotInfoType RobotInfo { get; private set; }
        public TestDevice TestDevice { get; private set; }
        public string PortName { get; private set; }

        public ConnectedRobotChangeEventArgs(RobotType robotType, ConnectionType connectionType, RobotInfoType robotInfo, TestDevice testDevice, string portName)
        {
            RobotType = robotType;
            ConnectionType = connectionType;
            RobotInfo = robotInfo;
            TestDevice = testDevice;
            PortName = portName;
        }
    }

    /// <summary>
    /// Progress of the robot search: Remaining of Timeout is left.
    /// </summary>
    public class ConnectionProgressEvent : PubSubEvent<ConnectionProgressEventArgs> { }

    public class ConnectionProgressEventArgs
    {
        public TimeSpan Timeout { get; private set; }
        public TimeSpan Remaining { get; private set; }

        public ConnectionProgressEventArgs(TimeSpan timeout, TimeSpan remaining)
        {
            Timeout = timeout;
            Remaining = remaining;
        }
    }

    /// <summary>
    /// The connection state machine entered State.
    /// </summary>
    public class DeviceConnectionStateEvent : PubSubEvent<DeviceConnectionStateEventArgs> { }

    public class DeviceConnectionStateEventArgs
    {
        public DeviceConnectionState State { get; private set; }

        public DeviceConnectionStateEventArgs(DeviceConnectionState state)
        {
            State = state;
        }
    }

    /// <summary>
    /// The last ten operations of the robot, newest first.
    /// </summary>
    public class EPROMLast10OperationsEvent : PubSubEvent<EPROMLast10OperationsEventArgs> { }

    public class EPROMLast10OperationsEventArgs
    {
        public ObservableCollection<RobotOperationDataRow> Operations { get; private set; }

        public EPROMLast10OperationsEventArgs(ObservableCollection<RobotOperationDataRow> operations)
        {
            Operations = operations;
        }
    }

    /// <summary>
    /// Stages of receiving the robot settings.
    /// </summary>
    public enum ReceiveSettingsState
    {
        Start,
        Receiving,
        Complete,
        Fail
    }

    /// <summary>
    /// Progress of receiving the robot settings, Percent from 0 to 100.
    /// </summary>
    public class GetDeviceSettingStateEvent : PubSubEvent<GetDeviceSettingStateEventArgs> { }

    public class GetDeviceSettingStateEventArgs
    {
        public ReceiveSettingsState State { get; private set; }
        public double Percent { get; private set; }

        public GetDeviceSettingStateEventArgs(ReceiveSettingsState state, double percent)
        {
            State = state;
            Percent = percent;
        }
    }

    /// <summary>
    /// The user settings were read from the robot.
    /// </summary>
    public class GetUserSettingsEvent : PubSubEvent<GetUserSettingsEventArgs> { }

    public class GetUserSettingsEventArgs
    {
        public UserSettingsResult Result { get; private set; }
        public RobotType RobotType { get; private set; }

        public GetUserSettingsEventArgs(UserSettingsResult result, RobotType robotType)
        {
            Result = result;
            RobotType = robotType;
        }
    }

    /// <summary>
    /// The user settings were written to the robot.
    /// </summary>
    public class SetUserSettingsEvent : PubSubEvent<SetUserSettingsEventArgs> { }

    public class SetUserSettingsEventArgs
    {
        public UserSettingsResult Result { get; private set; }
        public RobotType RobotType { get; private set; }

        public SetUserSettingsEventArgs(UserSettingsResult result, RobotType robotType)
        {
            Result = result;
            RobotType = robotType;
        }
    }

    /// <summary>
    /// A newer robot software is available; SoftwareVersion is null when there is none.
    /// </summary>
    public class NewRobotSWEvent : PubSubEvent<NewRobotSWEventArgs> { }

    public class NewRobotSWEventArgs
    {
        public SoftwareVersion SoftwareVersion { get; private set; }

        public NewRobotSWEventArgs(SoftwareVersion softwareVersion)
        {
            SoftwareVersion = softwareVersion;
        }
    }

    /// <summary>
    /// The configuration of the connected robot was read.
    /// </summary>
    public class RobotConfigurationEvent : PubSubEvent<RobotConfigurationEventArg> { }

    public class RobotConfigurationEventArg
    {
        public RobotType RobotType { get; private set; }
        public int RobotConfiguration { get; private set; }

        public RobotConfigurationEventArg(RobotType robotType, int robotConfiguration)
        {
            RobotType = robotType;
            RobotConfiguration = robotConfiguration;
        }
    }

    /// <summary>
    /// The model of the connected robot was found.
    /// </summary>
    public class RobotModelEvent : PubSubEvent<RobotModelEventArg> { }

    public class RobotModelEventArg
    {
        public RobotModel RobotModel { get; private set; }

        public RobotModelEventArg(RobotModel robotModel)
        {
            RobotModel = robotModel;
        }
    }

    /// <summary>
    /// The EEPROM parameters and strings of the robot were read.
    /// </summary>
    public class RobotSettingsEvent : PubSubEvent<RobotSettingsEventArgs> { }

    public class RobotSettingsEventArgs
    {
        public RobotResponse.EEpromResponse EepromParameter { get; private set; }
        public RobotResponse.EEpromStringResponse EepromString { get; private set; }

        public RobotSettingsEventArgs(RobotResponse.EEpromResponse eepromParameter, RobotResponse.EEpromStringResponse eepromString)
        {
            EepromParameter = eepromParameter;
            EepromString = eepromString;
        }
    }

    /// <summary>
    /// Telemetry was read from the robot; TelemetryIndexes gives the position of each value by
    /// name.
    /// </summary>
    public class TelemetryResponseEvent : PubSubEvent<TelemetryResponseEventArgs> { }

    public class TelemetryResponseEventArgs
    {
        public RobotResponse Response { get; private set; }
        public Dictionary<string, int> TelemetryIndexes { get; private set; }
        public int RobotWireSignal { get; private set; }

        public TelemetryResponseEventArgs(RobotResponse response, Dictionary<string, int> telemetryIndexes, int robotWireSignal)
        {
            Response = response;
            TelemetryIndexes = telemetryIndexes;
            RobotWireSignal = robotWireSignal;
        }
    }
}
