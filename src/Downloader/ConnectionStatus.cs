namespace Downloader
{
    /// <summary>
    /// States of AsynchronousTCPClient. NeverConnected comes first, so it is the state before any
    /// connect.
    /// </summary>
    public enum ConnectionStatus
    {
        NeverConnected,
        Connecting,
        Connected,
        Disconnecting,
        DisconnectedByUser,
        DisconnectedByHost,
        Error
    }
}
