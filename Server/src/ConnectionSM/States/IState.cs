using Infra;

namespace Server.ConnectionSM.States
{
    /// <summary>
    /// A state of the connection state machine; CurrentState is what it publishes.
    /// </summary>
    public interface IState
    {
        DeviceConnectionState CurrentState { get; }
    }
}
