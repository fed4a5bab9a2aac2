using Jaeger;
using MisaFen;

/// <summary>
/// The roster's wrestler list, in the mode it was opened for.
/// </summary>
public static class RosterInventoryController
{
    public enum MenuMode
    {
        WrestlerSelect,
        FightCard,
        Booking,
        FactionFeud,
        PVPOffensive,
        PVPDefensive
    }

    public delegate void OnWrestlerSelect(WrestlerItem wrestler);

    /// <summary>
    /// The kind of match the team being set up is for.
    /// </summary>
    public static MatchMode GetPreMatchMode()
    {
        GameStateData state = Singleton<PlayerInfoScript>.Instance.StateData;
        if (state.IsFactionFeud)
        {
            return MatchMode.FF;
        }
        return state.IsPVP ? MatchMode.PVP : MatchMode.PVE;
    }
}
