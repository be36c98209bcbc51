namespace Server
{
    /// <summary>
    /// The state of a connection as the UI colours it (UIResources' StatusToColorConverter).
    /// </summary>
    public enum ConnectionStatusEnum
    {
        Disconnected,
        DeviceConnecting,
        Connected,
        RemoteConnection
    }
}
