/// <summary>
/// Lobby type defines how rooms get ordered and matched into a lobby.
/// </summary>
/// <remarks>
/// The lobby type defines which Lobby variant is being used.
/// 
/// Lobbies of different types are totally independent and their room names could be used multiple times.
/// Unlike default lobbies, SqlLobby and AsyncRandomLobby do not send room lists by default.
/// To get a list of available rooms, filtered by SQL syntax, set SqlLobbyFilter accordingly 
/// and either register to the update a ILobbyCallbacks.OnRoomListUpdate or periodically fetch the GetCustomRoomList().
/// 
/// With LobbyType.SqlLobby, setting room options involves the TypedLobby, ExpectedCustomRoomProperties and CustomRoomPropertiesForLobby. It allows matchmaking
/// by SQL statement.
/// 
/// AsyncRandomLobby does not support filtering but work for two players only, which each call a self-stop method.
/// It tends to respond with a match but that match might have become full or disappear in the meantime.
/// Race conditions are more likely to happen with this lobby type.
/// </remarks>
/// <seealso cref="TypedLobby"/>
public enum LobbyType : byte
{
    /// <summary>
    /// This lobby is used unless another is defined by join or random-join.
    /// </summary>
    /// <remarks>
    /// Room-lists will be sent and you can use limited matchmaking.
    /// </remarks>
    Default = 0,

    /// <summary>
    /// Room list is not sent on join or when listing gets subscribed (to the default-lobby).
    /// </summary>
    SqlLobby = 2,

    /// <summary>
    /// Matchmaking is supported for randomized player matching.
    /// </summary>
    AsyncRandomLobby = 3,
}
