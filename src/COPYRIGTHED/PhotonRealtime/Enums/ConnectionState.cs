/// <summary>
/// Disconnected is value 0, so a default-initialized field reads as Disconnected.
/// </summary>
public enum ConnectionState
{
    /// <summary>Summarizes the state of the client: offline, connecting, connected, disconnecting.</summary>
    Disconnected,

    /// <summary>Summarizes the state of the client: offline, connecting, connected, disconnecting.</summary>
    Connecting,

    /// <summary>Summarizes the state of the client: offline, connecting, connected, disconnecting.</summary>
    Connected,

    /// <summary>Summarizes the state of the client: offline, connecting, connected, disconnecting.</summary>
    Disconnecting,

    /// <summary>Summarizes the state of the client: offline, connecting, connected, disconnecting.</summary>
    InitializingApplication,
}
