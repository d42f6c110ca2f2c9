/// <summary>Enumeration for Room join methods.</summary>
internal enum JoinType : int
{
    /// <summary>
    /// Implicit values 0 to 3 follow declaration order; inserting a member renumbers later ones.
    /// </summary>
    CreateRoom,

    JoinRoom,

    JoinRandomRoom,

    JoinOrCreateRoom,
}
