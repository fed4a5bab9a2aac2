/*
 * Loads the PVP schedule blueprint and groups its rows into per-season PVPScheduleData records,
 * each holding its tournament entries. The constructor registers the quest manager and both PVP
 * reward managers as dependencies; the entry constructor looks up their data while rows are
 * parsed. BuildFilePath names the JSON file under Blueprints, and ParseRows walks the rows in file
 * order.
 */
using System.Collections.Generic;
using System.IO;
using MisaFen;

/// <summary>
/// A data manager for PVP tournament schedules.
/// </summary>
public class PVPScheduleDataManager : DataManager<PVPScheduleDataManager, PVPScheduleData>
{
    /// <summary>
    /// Creates a new instance of PVPScheduleDataManager.
    /// </summary>
    public PVPScheduleDataManager()
    {
        AddDependency(DataManagerCore<QuestDataManager, QuestData>.Instance);
        AddDependency(DataManagerCore<PVPMilestoneRewardDataManager, PVPMilestoneRewardData>.Instance);
        AddDependency(DataManagerCore<PVPLeaderboardRewardDataManager, PVPLeaderboardRewardData>.Instance);
        if (Singleton<PVPHubController>.HasInstance)
        {
            Singleton<PVPHubController>.Instance.GetPacificTimeZone();
        }
    }

    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_PVPSchedule.json");
    }

    protected override void ParseRows(List<object> jlist)
    {
        PVPScheduleData scheduleData = null;
        foreach (object row in jlist)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)row;
            string seasonId = TFUtils.LoadString(dict, "SeasonID", string.Empty);
            // A row starts a new season unless its SeasonID is "^", which continues the previous
            // one; the first row always starts a season. Rows S1, ^, ^, S2 give season S1 with
            // three entries and S2 with one.
            if (scheduleData == null || seasonId != "^")
            {
                string rewardId = TFUtils.LoadString(dict, "LeaderboardRewardTable", string.Empty);
                string seasonName = TFUtils.LoadString(dict, "SeasonDisplayName", string.Empty);
                scheduleData = new PVPScheduleData(seasonId, seasonName, rewardId);
                AddToDatabase(scheduleData, dict);
            }

            PVPTournamentEntry entry = new PVPTournamentEntry(dict, true);
            // Every row, including a season's first, also becomes a tournament entry, with its
            // times converted to UTC because true is passed.
            scheduleData.AddTournamentEntry(entry);
        }
    }
}
