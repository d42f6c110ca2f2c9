/// <summary>Options to define how Rigidbodies are synchronized by the PhotonRigidbodyView.</summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Implicit values follow declaration order; inserting a member renumbers the ones after it.
    /// </summary>
    OnlyVelocity,

    OnlyAngularVelocity,

    All,
}
