using System;
using System.Collections.Generic;
using MisaFen;

public class PVPHubController : Singleton<PVPHubController>
{
    public const string RivalriesScreenName = "frontEnd_pvp_hub";

    public PVPTournamentEntry ActiveTournament { get; set; }

    /// <summary>
    /// The opponents the server last offered.
    /// </summary>
    public List<WPOpponentData> RequestedOpponents { get; set; }

    public WPOpponentData SelectedOpponent { get; set; }

    /// <summary>
    /// The opponent of the battle-log entry the player takes revenge on, or null.
    /// </summary>
    public WPOpponentData RevengeOpponent { get; set; }

    /// <summary>
    /// Sends the player's PVP name and defense team to the server; true when the call is on its way.
    /// </summary>
    public bool SetPVPData(string multiplayerName, bool sendDefense, bool sendOffense, bool blocking, MessageCallback callback)
    {
        WPMultiplayerData teams = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData;
        Dictionary<string, object> parameters = new Dictionary<string, object> { { "name", multiplayerName } };
        if (sendDefense)
        {
            parameters["defense"] = FormIDs(teams.DefensiveSS);
        }
        if (sendOffense)
        {
            parameters["offense"] = FormIDs(teams.OffensiveSS);
        }
        TFServerOp op = new TFServerOp(Multiplayer.ICUrls.SET_PVP, Singleton<SessionManager>.Instance.theSession, parameters, callback);
        if (blocking)
        {
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.SET_PVP, null, op);
        }
        op.Execute();
        return true;
    }

    /// <summary>
    /// The form IDs of a team's wrestlers, empty slots left out.
    /// </summary>
    private static List<string> FormIDs(List<WrestlerItem> team)
    {
        List<string> ids = new List<string>();
        foreach (WrestlerItem wrestler in team)
        {
            if (wrestler != null)
            {
                ids.Add(wrestler.Form.ID);
            }
        }
        return ids;
    }

    /// <summary>
    /// Whole seconds left in the tournament; 0 without one.
    /// </summary>
    public int SecondsUntilTournamentEnd(PVPTournamentEntry tournament)
    {
        return tournament == null ? 0 : (int)tournament.GetSecondsUntilTournamentEnd();
    }

    /// <summary>
    /// Opens the rivalries screen, on the given menu when it is not None.
    /// </summary>
    public void OnClickRivalries(MenuType deepLinkJump)
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("DeepLinkJump", deepLinkJump);
        Singleton<UIManager>.Instance.QueuePush(RivalriesScreenName, info);
    }

    /// <summary>
    /// US Pacific time built by hand (UTC-8, daylight time from the second Sunday of March to the first
    /// Sunday of November), for systems that know no Pacific zone id.
    /// </summary>
    public TimeZoneInfo GetPacificTimeZone()
    {
        TimeZoneInfo.TransitionTime start = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0), 3, 2, DayOfWeek.Sunday);
        TimeZoneInfo.TransitionTime end = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0), 11, 1, DayOfWeek.Sunday);
        TimeZoneInfo.AdjustmentRule rule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, TimeSpan.FromHours(1), start, end);
        return TimeZoneInfo.CreateCustomTimeZone("Pacific", TimeSpan.FromHours(-8), "Pacific", "PST", "PDT", new[] { rule });
    }
}
