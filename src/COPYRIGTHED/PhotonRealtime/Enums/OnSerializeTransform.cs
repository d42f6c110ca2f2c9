/// <summary>Options to define how Transforms are synchronized by the PhotonTransformView.</summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// Implicit values follow declaration order; inserting a member renumbers the ones after it.
    /// </summary>
    OnlyPosition,

    OnlyRotation,

    OnlyScale,

    PositionAndRotation,

    All,
}
