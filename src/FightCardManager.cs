using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The fight cards of the active daily leagues.
/// </summary>
public class FightCardManager : Singleton<FightCardManager>
{
    private List<FightCard> mCards;

    public FightCard GetFightCardOfLeagueID(string leagueId)
    {
        return GetCurrentFightCards(false).Find(c => c.League.ID == leagueId);
    }

    /// <summary>
    /// The loot a fight-card quest can drop, with the card it belongs to.
    /// </summary>
    public FightCardLootData GetFightCardLootData(QuestData quest, out FightCard fightCard)
    {
        fightCard = GetFightCardOfLeagueID(quest.League.ID);
        return fightCard == null ? null : new FightCardLootData(quest);
    }

    /// <summary>
    /// The cards of today, made once and again when refresh is set or a card has ended.
    /// </summary>
    public List<FightCard> GetCurrentFightCards(bool refresh)
    {
        if (refresh || mCards == null || mCards.Exists(c => c.EndTime != default(System.DateTime) && c.HasEnded))
        {
            mCards = new List<FightCard>();
            foreach (LeagueData league in DataManagerCore<LeagueDataManager, LeagueData>.Instance.GetDatabase())
            {
                if (league.DailyLeague && LeagueDataManager.IsLeagueActive(league))
                {
                    mCards.Add(Fill(new FightCard(league)));
                }
            }
        }
        return mCards;
    }

    /// <summary>
    /// Sets the card's quests and end, and reads its join state and booked wrestlers from the save.
    /// </summary>
    public FightCard Fill(FightCard card)
    {
        card.Init();
        card.RefreshJoinState();
        card.RefreshWrestlerList();
        return card;
    }
}
