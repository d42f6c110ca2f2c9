/// <summary>Options that describe how to approach a room.</summary>
public enum JoinMode : byte
{
    /// <summary>
    /// Explicit values; renumbering changes the byte each mode maps to.
    /// </summary>
    Default = 0,

    CreateIfNotExists = 1,

    JoinOrRejoin = 2,

    RejoinOnly = 3,
}
