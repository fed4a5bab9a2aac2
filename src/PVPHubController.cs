using System;
using MisaFen;

public class PVPHubController : Singleton<PVPHubController>
{
    public const string RivalriesScreenName = "frontEnd_pvp_hub";

    public PVPTournamentEntry ActiveTournament { get; set; }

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
