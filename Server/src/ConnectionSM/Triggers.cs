namespace Server.ConnectionSM
{
    /// <summary>
    /// Triggers of the connection state machine.
    /// </summary>
    public enum Triggers
    {
        Connect,
        Retry,
        Cancel,
        Success,
        Fail,
        UnSupportedDevice,
        Disconnect,
        PortInserted,
        NoResponse,
    }
}
