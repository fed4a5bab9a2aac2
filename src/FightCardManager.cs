using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The fight cards of the active daily leagues.
/// </summary>
public class FightCardManager : Singleton<FightCardManager>
{
    private List<FightCard> mCards;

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
                    mCards.Add(new FightCard(league));
                }
            }
        }
        return mCards;
    }
}
