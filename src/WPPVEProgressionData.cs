using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The player's way through the quests: stars per quest, the last quest played, features unlocked
/// and not yet shown, and the fight cards joined.
/// </summary>
public class WPPVEProgressionData
{
    public string LastActiveQuest;

    private readonly Dictionary<string, int> mQuestStars = new Dictionary<string, int>();
    private readonly List<string> mUnlockFeatures;

    public List<string> JoinedFightCards { get; private set; }

    /// <summary>
    /// The quests the player has started, and the quests and leagues still marked new.
    /// </summary>
    private readonly List<string> mCompletedQuests;
    private readonly List<string> mNewQuests;
    private readonly List<string> mNewLeagues;

    private readonly Dictionary<string, object> mFightCardWrestlers;

    public WPPVEProgressionData(Dictionary<string, object> dict)
    {
        LastActiveQuest = TFUtils.LoadString(dict, "LastActiveQuest", string.Empty);
        foreach (KeyValuePair<string, object> pair in WPSaveData.Section(dict, "QuestStars"))
        {
            mQuestStars[pair.Key] = Convert.ToInt32(pair.Value);
        }
        mUnlockFeatures = WPSaveData.StringList(dict, "UnlockFeatures");
        JoinedFightCards = WPSaveData.StringList(dict, "JoinedFightCards");
        mFightCardWrestlers = WPSaveData.Section(dict, "FightCardWrestlers");
        mCompletedQuests = WPSaveData.StringList(dict, "CompletedQuests");
        mNewQuests = WPSaveData.StringList(dict, "NewQuests");
        mNewLeagues = WPSaveData.StringList(dict, "NewLeagues");
    }

    /// <summary>
    /// Records a quest played (at least stars stars); its stars only go up.
    /// </summary>
    public void AddQuestToCompList(int progressIndex, QuestData quest, int stars)
    {
        if (!mCompletedQuests.Contains(quest.ID))
        {
            mCompletedQuests.Add(quest.ID);
        }
        int current;
        GetQuestStarCount(quest.Difficulty, quest, out current);
        mQuestStars[quest.Difficulty + ":" + quest.ID] = System.Math.Max(current, stars);
    }

    public void RemoveQuestFromNewList(int progressIndex, QuestData quest, string flag)
    {
        mNewQuests.Remove(quest.ID);
    }

    public void RemoveLeagueFromNewList(int progressIndex, LeagueData league, string flag)
    {
        if (league != null)
        {
            mNewLeagues.Remove(league.ID);
        }
    }

    /// <summary>
    /// The wrestlers booked on a league's fight card, by ID.
    /// </summary>
    public List<string> GetFightCardWrestlers(string leagueId)
    {
        return WPSaveData.StringList(mFightCardWrestlers, leagueId);
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>
        {
            { "LastActiveQuest", LastActiveQuest },
            { "QuestStars", mQuestStars },
            { "UnlockFeatures", mUnlockFeatures },
            { "JoinedFightCards", JoinedFightCards },
            { "FightCardWrestlers", mFightCardWrestlers },
            { "CompletedQuests", mCompletedQuests },
            { "NewQuests", mNewQuests },
            { "NewLeagues", mNewLeagues },
        };
    }

    /// <summary>
    /// The stars won on a quest at a difficulty, 0 to 3.
    /// </summary>
    public void GetQuestStarCount(ContentKind difficulty, QuestData quest, out int stars)
    {
        mQuestStars.TryGetValue(difficulty + ":" + quest.ID, out stars);
    }

    /// <summary>
    /// The first quest of the road (within league, when given) without a star, or the last one when all
    /// have stars.
    /// </summary>
    public QuestData FindFurthestQuest(LeagueData league)
    {
        QuestData furthest = null;
        foreach (QuestData quest in DataManagerCore<QuestDataManager, QuestData>.Instance.GetDatabase())
        {
            if (quest.League == null || quest.Difficulty != ContentKind.Normal || (league != null && quest.League != league))
            {
                continue;
            }
            furthest = quest;
            int stars;
            GetQuestStarCount(ContentKind.Normal, quest, out stars);
            if (stars == 0)
            {
                break;
            }
        }
        return furthest;
    }

    public void ClearAllUnlockFeatures()
    {
        mUnlockFeatures.Clear();
    }
}
