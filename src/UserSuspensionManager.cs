using MisaFen;

/// <summary>
/// Whether the server has suspended the player from tournaments.
/// </summary>
public class UserSuspensionManager : Singleton<UserSuspensionManager>
{
    public bool TournamentSuspended { get; set; }

    /// <summary>
    /// True when the player may enter tournaments; a suspended player is told so instead.
    /// </summary>
    public bool BlockTournamentAccessIfRequested()
    {
        if (!TournamentSuspended)
        {
            return true;
        }
        Singleton<SimplePopupController>.Instance.ShowMessage(KFFLocalization.Get("!!SUSPENDED_TITLE"), KFFLocalization.Get("!!SUSPENDED_TOURNAMENT_DESC"), true);
        return false;
    }
}
