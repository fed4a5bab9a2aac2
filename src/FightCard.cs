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
    /// The wrestler booked in each slot, or null.
    /// </summary>
    public WrestlerItem[] Wrestlers { get; private set; }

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

    /// <summary>
    /// Reads the wrestlers booked on the card from the save, one per slot of the league.
    /// </summary>
    public void RefreshWrestlerList()
    {
        WPSaveData save = Singleton<PlayerInfoScript>.Instance.SaveData;
        List<string> booked = save.PVEProgressionData.GetFightCardWrestlers(League.ID);
        Wrestlers = new WrestlerItem[League.FightCardSlots.Count];
        for (int i = 0; i < Wrestlers.Length && i < booked.Count; i++)
        {
            Wrestlers[i] = save.ResourcesData.GetWrestler(booked[i]);
        }
    }

    public bool HasEnded
    {
        get { return TFUtils.ServerTimeUtc >= EndTime; }
    }
}
