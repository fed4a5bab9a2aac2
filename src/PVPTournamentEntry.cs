/*
 * Builds one PVP tournament record from a blueprint row dictionary. It holds IDs and names, start
 * and end times, the PVP quest, milestone and leaderboard rewards, advertisement and art resource
 * paths, and season fields repeated on every row. When convertTime is set, spreadsheet times are
 * read as Pacific wall-clock times and converted to UTC through StringToDateTime; otherwise they
 * are taken as UTC as written. Missing times stay at the default DateTime, and the countdown
 * methods report zero seconds for them. Those countdowns measure against TFUtils.ServerTimeUtc.
 */
using System;
using System.Collections.Generic;
using MisaFen;

public class PVPTournamentEntry
{
    private string _TournamentID;
    private string _TournamentName;
    private DateTime _TournamentStartTime;
    private DateTime _TournamentEndTime;
    private QuestData _Quest;
    private PVPMilestoneRewardData _MilestoneReward;
    private PVPLeaderboardRewardData _LeaderboardReward;

    private string _PVPTournamentAdvertisementPrefab;
    private string _EventCarouselID;

    private string _SeasonName;
    private DateTime _SeasonStartTime;
    private DateTime _SeasonEndTime;
    /// <summary>
    /// Public so the owning PVPScheduleData can overwrite it after construction; the constructor
    /// first sets it from the row.
    /// </summary>
    public string SeasonID;

    public PVPTournamentEntry(Dictionary<string, object> dict, bool convertTime = false)
    {
        _TournamentID = TFUtils.LoadString(dict, "TournamentID", string.Empty);
        _TournamentName = TFUtils.LoadString(dict, "TournamentDisplayName", string.Empty);

        // Time zone info for converting times in the spreadsheet from Pacific to UTC.
        TimeZoneInfo pacificZone = null;
        if (convertTime)
        {
            string[] zoneIds = { "America/Los_Angeles", "America_Pacific", "Pacific Standard Time\\Dynamic DST" };
            // Tries each ID in order and stops at the first one the system recognises;
            // FindSystemTimeZoneById throws for an unknown ID, and the swallowed exception lets
            // the next ID be tried.
            for (int i = 0; pacificZone == null && i < zoneIds.Length; i++)
            {
                try
                {
                    pacificZone = TimeZoneInfo.FindSystemTimeZoneById(zoneIds[i]);
                }
                catch (Exception)
                {
                }
            }

            // Fall back to a generated time zone.
            if (pacificZone == null)
            {
                // Reached only when no listed ID resolves; the zone then comes from
                // PVPHubController.
                pacificZone = Singleton<PVPHubController>.Instance.GetPacificTimeZone();
            }
        }

        string startString = TFUtils.LoadString(dict, "Start", string.Empty);
        // An empty Start leaves the default DateTime, equal to DateTime.MinValue; End and both
        // season times follow the same rule.
        if (startString != string.Empty)
        {
            _TournamentStartTime = StringToDateTime(startString, pacificZone);
        }
        else
        {
            _TournamentStartTime = new DateTime();
        }
        string endString = TFUtils.LoadString(dict, "End", string.Empty);
        if (endString != string.Empty)
        {
            _TournamentEndTime = StringToDateTime(endString, pacificZone);
        }
        else
        {
            _TournamentEndTime = new DateTime();
        }

        string questID = TFUtils.LoadString(dict, "QuestID", string.Empty);
        // Looked up with the PVP_League content kind; if no quest is found, Quest stays null.
        QuestData quest = DataManagerCore<QuestDataManager, QuestData>.Instance.GetDataWithDifficulty(questID, ContentKind.PVP_League);
        if (quest != null)
        {
            _Quest = quest;
        }

        // There is no empty check here, so an empty prefab name yields just the folder prefix
        // rather than null.
        _PVPTournamentAdvertisementPrefab = "UI/Advertisements/" + TFUtils.LoadString(dict, "AdvertisementPrefab", string.Empty);
        _EventCarouselID = TFUtils.LoadString(dict, "EventCarousel_ID", string.Empty);
        string artName = TFUtils.LoadString(dict, "BackgroundArt", null);
        // A null or empty art name leaves the property null instead of a bare folder path.
        BackgroundArt = string.IsNullOrEmpty(artName) ? null : ("UI/PVPOTA/" + artName);
        artName = TFUtils.LoadString(dict, "BannerArt", null);
        BannerArt = string.IsNullOrEmpty(artName) ? null : ("UI/PVPOTA/" + artName);
        // LogoArt loads with a default logo name, unlike the other art fields whose default is
        // null; an empty result still gives null.
        artName = TFUtils.LoadString(dict, "LogoArt", "FrontEnd_EventLogo_Vs");
        LogoArt = string.IsNullOrEmpty(artName) ? null : ("UI/EventLogos/" + artName);

        string rewardID = TFUtils.LoadString(dict, "MilestoneRewardTable", string.Empty);
        PVPMilestoneRewardData milestoneReward = DataManagerCore<PVPMilestoneRewardDataManager, PVPMilestoneRewardData>.Instance.GetData(rewardID, true);
        if (milestoneReward != null)
        {
            // A null lookup result leaves MilestoneReward null.
            _MilestoneReward = milestoneReward;
        }

        rewardID = TFUtils.LoadString(dict, "LeaderboardRewardTable", string.Empty);
        _LeaderboardReward = DataManagerCore<PVPLeaderboardRewardDataManager, PVPLeaderboardRewardData>.Instance.GetData(rewardID, false);

        //season data
        SeasonID = TFUtils.LoadString(dict, "SeasonID", string.Empty);
        _SeasonName = TFUtils.LoadString(dict, "SeasonDisplayName", string.Empty);
        // Season fields are read on each row, so every entry carries its own season name, dates
        // and new-season flag apart from PVPScheduleData.
        IsNewSeason = TFUtils.LoadBool(dict, "SeasonNew", false);
        string seasonStartString = TFUtils.LoadString(dict, "SeasonStart", string.Empty);
        if (seasonStartString != string.Empty)
        {
            _SeasonStartTime = StringToDateTime(seasonStartString, pacificZone);
        }
        else
        {
            _SeasonStartTime = new DateTime();
        }
        string seasonEndString = TFUtils.LoadString(dict, "SeasonEnd", string.Empty);
        if (seasonEndString != string.Empty)
        {
            _SeasonEndTime = StringToDateTime(seasonEndString, pacificZone);
        }
        else
        {
            _SeasonEndTime = new DateTime();
        }
    }

    public string TournamentID
    {
        get { return _TournamentID; }
    }

    public string TournamentName
    {
        get { return _TournamentName; }
    }

    public DateTime TournamentStartTime
    {
        get { return _TournamentStartTime; }
    }

    public DateTime TournamentEndTime
    {
        get { return _TournamentEndTime; }
        // The only time with a setter, so the end can be moved after loading;
        // GetSecondsUntilTournamentEnd reads whatever value is current.
        set { _TournamentEndTime = value; }
    }

    public QuestData Quest
    {
        get { return _Quest; }
    }

    public PVPMilestoneRewardData MilestoneReward
    {
        get { return _MilestoneReward; }
    }

    public PVPLeaderboardRewardData LeaderboardReward
    {
        get { return _LeaderboardReward; }
    }

    public string PVPTournamentAdvertisementPrefab
    {
        get { return _PVPTournamentAdvertisementPrefab; }
    }

    public string EventCarouselID
    {
        get { return _EventCarouselID; }
    }

    public bool IsNewSeason { get; private set; }

    public string SeasonName
    {
        get { return _SeasonName; }
    }

    public DateTime SeasonStartTime
    {
        get { return _SeasonStartTime; }
    }

    public DateTime SeasonEndTime
    {
        get { return _SeasonEndTime; }
    }

    public string BackgroundArt { get; private set; }
    public string BannerArt { get; private set; }
    public string LogoArt { get; private set; }

    /// <summary>
    /// DateTime.Parse throws FormatException on an unparsable string. With a zone, the parsed value
    /// is treated as wall-clock time in that zone and converted to UTC, so 10:00 in Pacific
    /// standard time (UTC-8) becomes 18:00 UTC, or 17:00 under daylight time (UTC-7).
    /// </summary>
    private DateTime StringToDateTime(string s, TimeZoneInfo zone){
        if (zone != null)
        {
            return TimeZoneInfo.ConvertTime(DateTime.Parse(s), zone, TimeZoneInfo.Utc);
        }
        else
        {
            // Return with utc kind set because we can't convert without pacificZone!
            return DateTime.SpecifyKind(DateTime.Parse(s), DateTimeKind.Utc);
        }
    }

    /// <summary>
    /// Returns the seconds from server time to the start, clamped at zero: a start 90 seconds ahead
    /// gives 90, and a start already passed gives 0.
    /// </summary>
    public double GetSecondsUntilTournamentStart()
    {
        DateTime now = TFUtils.ServerTimeUtc;
        // A row with neither Start nor End, where both are MinValue, has no countdown.
        if (TournamentStartTime == TournamentEndTime && TournamentStartTime == DateTime.MinValue)
        {
            return 0.0;
        }
        double result = (TournamentStartTime - now).TotalSeconds;
        if (result > 0.0)
        {
            return result;
        }
        return 0.0;
    }

    /// <summary>
    /// Applies the same clamping as the start countdown, measured to the current end time; an end
    /// of MinValue returns 0 directly.
    /// </summary>
    public double GetSecondsUntilTournamentEnd()
    {
        DateTime now = TFUtils.ServerTimeUtc;
        if (TournamentEndTime == TournamentEndTime && TournamentEndTime == DateTime.MinValue)
        {
            return 0.0;
        }
        double result = (TournamentEndTime - now).TotalSeconds;
        if (result > 0.0)
        {
            return result;
        }
        return 0.0;
    }
}
