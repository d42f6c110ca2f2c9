/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observation.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Write and read the same values in the same order, or the receiving side misreads the stream.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
