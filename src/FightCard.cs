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
        Quests = League.Quests;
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
        get { return GetTimeRemaining() <= 0; }
    }

    /// <summary>
    /// Seconds until the card ends.
    /// </summary>
    public double GetTimeRemaining()
    {
        return (EndTime - TFUtils.ServerTimeUtc).TotalSeconds;
    }

    /// <summary>
    /// The match state for a quest of the card: the booked wrestlers against the quest's opponents.
    /// </summary>
    public GameStateData BuildGameStateData(QuestData quest)
    {
        GameStateData state = new GameStateData();
        state.IsFightCard = true;
        state.SetActiveQuest(quest, League);
        for (int i = 0; i < Wrestlers.Length && i < state.PlayerWrestlers.Length; i++)
        {
            state.PlayerWrestlers[i] = Wrestlers[i];
        }
        for (int i = 0; i < quest.SetLoadouts.Count && i < state.OpponentWrestlers.Length; i++)
        {
            state.OpponentWrestlers[i] = new WrestlerItem(quest.SetLoadouts[i]);
        }
        state.OpponentWrestler = state.OpponentWrestlers[0];
        return state;
    }

    /// <summary>
    /// The total talent of a quest's opponents (the strongest only when highestOnly is set).
    /// </summary>
    public int GetOpponentTalent(string questId, bool highestOnly)
    {
        QuestData quest = Quests.Find(q => q.ID == questId);
        int total = 0;
        foreach (QuestLoadoutData loadout in quest.SetLoadouts)
        {
            int talent = new WrestlerItem(loadout).Talent;
            total = highestOnly ? System.Math.Max(total, talent) : total + talent;
        }
        return total;
    }

    /// <summary>
    /// The prizes of the card's quests, one per quest in order.
    /// </summary>
    public FightCardRewardsData GetRewardTier()
    {
        return new FightCardRewardsData(Quests);
    }
}
