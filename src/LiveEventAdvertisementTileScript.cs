using MisaFen;

/// <summary>
/// The live-event tiles of the front end.
/// </summary>
public static class LiveEventAdvertisementTileScript
{
    /// <summary>
    /// Fetches the tournaments; ICMultiplayer then holds the active one.
    /// </summary>
    public static void GetPvPTournamentEvent(MessageCallback callback)
    {
        TFServerOp op = Multiplayer.Multiplayer.GetTournaments(Singleton<SessionManager>.Instance.theSession, callback);
        Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.GET_TOURNAMENTS, null, op);
        op.Execute();
    }
}
