/// <summary>
/// Byte keys 0, 1 and 2 identify entries of encryption data; renumbering changes which entry each
/// key reads.
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Type of encryption currently used
    /// </summary>
    public const byte Mode = 0;

    /// <summary>
    /// Server-generated secret 1.
    /// This secret must be combined with a client-generated secret via bitwise exclusive-or (XOR).
    /// </summary>
    public const byte Secret1 = 1;

    /// <summary>
    /// Server-generated secret 2.
    /// This secret must be combined with a client-generated secret via bitwise exclusive-or (XOR).
    /// </summary>
    public const byte Secret2 = 2;
}
