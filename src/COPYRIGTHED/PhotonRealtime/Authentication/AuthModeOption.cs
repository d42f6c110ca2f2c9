/// <summary>
/// Defines authentication options on the server, matching photon server-side code.
/// Related functionality is <see cref="AuthenticationValues.AuthType"/>.
/// </summary>
public enum AuthModeOption : int
{
    /// <summary>
    /// Implicit values 0, 1, 2 must keep this order to match the server.
    /// </summary>
    Auth,
    AuthOnce,
    AuthOnceWss,
}
