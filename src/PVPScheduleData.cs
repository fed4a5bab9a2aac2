/*
 * Groups the tournament entries of one PVP season under the season ID, with its display name and a
 * leaderboard reward looked up once at construction. Entries are appended in order through
 * AddTournamentEntry, and the season's start and end are read from the first and last entry.
 */
using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// Represents a schedule of PVP tournaments.
/// </summary>
[System.Obsolete("PVPScheduleData is no longer necessary because all the season data is in PVPTournamentEntry. Also, it shouldn't be reading the PVP schedule blueprints.")]
public class PVPScheduleData : LoadableData
{
    private string _SeasonName;
    private PVPLeaderboardRewardData _LeaderboardReward;

    private List<PVPTournamentEntry> _Entries = new List<PVPTournamentEntry>();

    public PVPScheduleData(string seasonId, string seasonName, string rewardId)
    {
        ID = seasonId;
        _SeasonName = seasonName;

        _LeaderboardReward = DataManagerCore<PVPLeaderboardRewardDataManager, PVPLeaderboardRewardData>.Instance.GetData(rewardId, false);
    }
    
    public string SeasonName
    {
        get { return _SeasonName; }
    }

    public List<PVPTournamentEntry> Tournaments
    {
        get { return _Entries; }
    }

    public DateTime SeasonStartTime
    {
        // Assumes entries were added in chronological order; with no entries, both this and
        // SeasonEndTime throw from the list indexer.
        get { return Tournaments[0].TournamentStartTime; }
    }

    public DateTime SeasonEndTime
    {
        get { return Tournaments[Tournaments.Count - 1].TournamentEndTime; }
    }

    public override void Populate(Dictionary<string, object> dict)
    {
        //DEPRECATED
    }

    public void AddTournamentEntry(PVPTournamentEntry entry)
    {
        _Entries.Add(entry);
        // Overwrites the entry's own SeasonID, so rows loaded with the continuation marker end up
        // with the real season ID.
        entry.SeasonID = ID;
    }
}
