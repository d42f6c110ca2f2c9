/// <summary>
/// A room's MatchmakingMode affects how players are ordered in the rooms player-list and who gets
/// the Master Client role assigned automatically (if not manually controlled).
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>Default mode uses the room's player-list to fill gaps left by leaving players before new ones get added. Master Client is the player who created the room (the longest in the room).</summary>
    FillRoom = 0,

    /// <summary>Sorts players into a 2nd list (out of 2 lists in total) which is used when players leave the room. The list with more joined
    /// players is the "serial" list. Master Client is the longest player in the "serial" list.</summary>
    SerialMatching,

    /// <summary>A finished game becomes invisible to new matchmaking but clients can still rejoin until they leave.
    /// Instead of filling by room player-list, this client takes a random spot in the player order.</summary>
    RandomMatching,
}
