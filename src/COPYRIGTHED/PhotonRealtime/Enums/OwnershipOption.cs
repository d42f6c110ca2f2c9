/// <summary>
/// Defines how the Ownership Transfer for a PhotonView can be handled.
/// </summary>
/// <remarks>
/// This is defined by the PhotonView.OwnershipTransfer at development time in the inspector, while the current state for an actual
/// PhotonView is reflected in PhotonView.isOwnershipTransfer.
/// </remarks>
public enum OwnershipOption
{
    /// <summary>Ownership can't be transfered.</summary>
    Fixed,

    /// <summary>Ownership transfered to the one requesting it.</summary>
    Takeover,

    /// <summary>Ownership requests handled by interface IPunCallbackss.OnOwnershipRequested.</summary>
    Request,
}
