using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A fight card: a daily league's quests, open until the end of the day (UTC).
/// </summary>
public class FightCard
{
    public LeagueData League { get; private set; }

    public List<QuestData> Quests { get; private set; }

    public DateTime EndTime { get; private set; }

    public bool Joined { get; private set; }

    /// <summary>
    /// The IDs of the wrestlers the player has booked on this card.
    /// </summary>
    public List<string> WrestlerIDs { get; private set; }

    public FightCard(LeagueData league)
    {
        League = league;
    }

    public void Init()
    {
        Quests = DataManagerCore<QuestDataManager, QuestData>.Instance.GetDatabase().FindAll(q => q.League == League);
        EndTime = TFUtils.ServerTimeUtc.Date.AddDays(1);
    }

    public void RefreshJoinState()
    {
        Joined = Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.JoinedFightCards.Contains(League.ID);
    }

    public void RefreshWrestlerList()
    {
        WrestlerIDs = Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.GetFightCardWrestlers(League.ID);
    }

    public bool HasEnded
    {
        get { return TFUtils.ServerTimeUtc >= EndTime; }
    }
}
