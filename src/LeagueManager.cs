using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The leagues' quest maps.
/// </summary>
public class LeagueManager : Singleton<LeagueManager>
{
    /// <summary>
    /// The map node at index of a league's map, one per quest, or null.
    /// </summary>
    public MapNodeTemplateData GetLeagueMapTemplateData(string leagueId, int index)
    {
        List<QuestData> quests = DataManagerCore<LeagueDataManager, LeagueData>.Instance.GetData(leagueId).Quests;
        return index < quests.Count ? new MapNodeTemplateData() : null;
    }
}
