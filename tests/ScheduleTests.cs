/*
 * Checks PVP schedule data: seasons loaded with their tournaments through the DataManagerCore
 * singletons, and PVPTournamentEntry objects built straight from dictionaries. The tests cover
 * season grouping, conversion of Pacific times to UTC, linked quest and reward data, art paths
 * with fallbacks, and countdowns measured against TFUtils.ServerTimeUtc.
 */
using System;
using System.Collections.Generic;
using MisaFen;
using Xunit;

public class ScheduleTests
{
    [Fact]
    public void ScheduleLoadsSeasonsWithTheirTournamentsInUtc()
    {
        PVPScheduleDataManager schedule = DataManagerCore<PVPScheduleDataManager, PVPScheduleData>.Instance;
        List<PVPScheduleData> seasons = schedule.GetDatabase();

        // GetDatabase keeps the seasons in the order S1 then S2.
        Assert.Equal(new[] { "S1", "S2" }, seasons.ConvertAll(s => s.ID));
        PVPScheduleData s1 = schedule.GetData("S1");
        Assert.Equal("Season One", s1.SeasonName);
        Assert.Equal(new[] { "T1", "T2" }, s1.Tournaments.ConvertAll(t => t.TournamentID));
        // The "^" row joins the season above and takes its ID.
        Assert.Equal("S1", s1.Tournaments[1].SeasonID);

        // 10:00 Pacific is 17:00 UTC in June (daylight time) and 18:00 UTC in December.
        PVPTournamentEntry t1 = s1.Tournaments[0];
        Assert.Equal(new DateTime(2026, 6, 1, 17, 0, 0), t1.SeasonStartTime);
        // S1's end is the end of its second and last tournament.
        Assert.Equal(s1.Tournaments[1].TournamentEndTime, s1.SeasonEndTime);
        PVPTournamentEntry t3 = schedule.GetData("S2").Tournaments[0];
        Assert.Equal(new DateTime(2026, 12, 7, 18, 0, 0), t3.SeasonStartTime);

        // Assert.Same checks that the entry holds the very quest object the quest manager returns
        // for the PVP_League kind.
        Assert.Same(DataManagerCore<QuestDataManager, QuestData>.Instance.GetDataWithDifficulty("PVP_Quest_1", ContentKind.PVP_League), t1.Quest);
        Assert.Equal("MS_Standard", t1.MilestoneReward.ID);
        Assert.Equal("LB_S1", t1.LeaderboardReward.ID);
        Assert.Equal("UI/Advertisements/PVPAd_RumbleCup", t1.PVPTournamentAdvertisementPrefab);
        Assert.Equal("UI/PVPOTA/BG_RumbleCup", t1.BackgroundArt);
        Assert.Equal("UI/PVPOTA/Banner_RumbleCup", t1.BannerArt);
        Assert.Equal("UI/EventLogos/Logo_RumbleCup", t1.LogoArt);

        // Set around the test's clock (TournamentClock): T1 is over; T3 runs now; T4 has not begun.
        Assert.Equal(0.0, t1.GetSecondsUntilTournamentStart());
        Assert.Equal(0.0, t1.GetSecondsUntilTournamentEnd());
        Assert.Equal(0.0, t3.GetSecondsUntilTournamentStart());
        AssertSecondsUntil(t3.TournamentEndTime, t3.GetSecondsUntilTournamentEnd);
        PVPTournamentEntry t4 = schedule.GetData("S2").Tournaments[1];
        AssertSecondsUntil(t4.TournamentStartTime, t4.GetSecondsUntilTournamentStart);
    }

    private static void AssertSecondsUntil(DateTime time, Func<double> secondsUntil)
    {
        // Server time is sampled before and after the call. The countdown can only shrink as time
        // passes, so the result must lie between the later sample, the low bound, and the earlier
        // one, the high bound.
        double most = (time - TFUtils.ServerTimeUtc).TotalSeconds;
        double seconds = secondsUntil();
        Assert.InRange(seconds, (time - TFUtils.ServerTimeUtc).TotalSeconds, most);
    }

    [Fact]
    public void BlankTimesAreUnscheduledAndCountNothing()
    {
        // An empty Start string and a missing End both give DateTime.MinValue, and the countdowns
        // then report 0.
        PVPTournamentEntry entry = new PVPTournamentEntry(new Dictionary<string, object> { { "TournamentID", "X" }, { "Start", "" } }, true);

        Assert.Equal(DateTime.MinValue, entry.TournamentStartTime);
        Assert.Equal(DateTime.MinValue, entry.TournamentEndTime);
        Assert.Equal(0.0, entry.GetSecondsUntilTournamentStart());
        Assert.Equal(0.0, entry.GetSecondsUntilTournamentEnd());
    }

    [Fact]
    public void QuestLinksOnlyToAPvpLeagueQuest()
    {
        // Quest_1_1 exists, but not as a PVP_League quest.
        Assert.Null(DataManagerCore<PVPScheduleDataManager, PVPScheduleData>.Instance.GetData("S2").Tournaments[1].Quest);
        // An ID with no matching quest yields null rather than throwing.
        Assert.Null(new PVPTournamentEntry(new Dictionary<string, object> { { "QuestID", "NoSuchQuest" } }).Quest);
    }

    [Fact]
    public void BlankArtIsNullAndTheLogoFallsBackOnlyWhenAbsent()
    {
        PVPTournamentEntry absent = new PVPTournamentEntry(new Dictionary<string, object>());
        Assert.Null(absent.BackgroundArt);
        Assert.Null(absent.BannerArt);
        // With the key absent, the logo falls back to the default Vs logo and the advertisement
        // path is the bare folder prefix; a present but empty value gives null instead.
        Assert.Equal("UI/EventLogos/FrontEnd_EventLogo_Vs", absent.LogoArt);
        Assert.Equal("UI/Advertisements/", absent.PVPTournamentAdvertisementPrefab);

        PVPTournamentEntry blank = new PVPTournamentEntry(new Dictionary<string, object> { { "BackgroundArt", "" }, { "LogoArt", "" } });
        Assert.Null(blank.BackgroundArt);
        Assert.Null(blank.LogoArt);
    }

    [Fact]
    public void WithoutConversionTimesAreTakenAsUtc()
    {
        PVPTournamentEntry entry = new PVPTournamentEntry(new Dictionary<string, object> { { "Start", "2026-06-01 10:00" } });

        // The one-argument constructor keeps the written time unchanged and marks it Utc, unlike
        // the converted schedule times above.
        Assert.Equal(new DateTime(2026, 6, 1, 10, 0, 0), entry.TournamentStartTime);
        Assert.Equal(DateTimeKind.Utc, entry.TournamentStartTime.Kind);
    }

    [Fact]
    public void FallbackPacificZoneFollowsDaylightTime()
    {
        TimeZoneInfo zone = PVPHubController.Instance.GetPacificTimeZone();

        // 10:00 Pacific becomes 18:00 UTC in winter and 17:00 UTC in summer, so the zone applies
        // its daylight offset.
        Assert.Equal(new DateTime(2026, 1, 10, 18, 0, 0), TimeZoneInfo.ConvertTime(new DateTime(2026, 1, 10, 10, 0, 0), zone, TimeZoneInfo.Utc));
        Assert.Equal(new DateTime(2026, 7, 10, 17, 0, 0), TimeZoneInfo.ConvertTime(new DateTime(2026, 7, 10, 10, 0, 0), zone, TimeZoneInfo.Utc));
    }
}
