using System.IO;
using MisaFen;

public class QuestDataManager : DataManager<QuestDataManager, QuestData>
{
    public QuestDataManager()
    {
        AddDependency(DataManagerCore<LeagueDataManager, LeagueData>.Instance);
    }

    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_Quest.json");
    }

    /// <summary>
    /// The ID of the first quest whose teams are of that size, among the special-match quests only when
    /// specialOnly is set; null when none is.
    /// </summary>
    public string FindQuestNameForSpecialMatchType(XvYMatchType matchType, bool specialOnly)
    {
        QuestData quest = GetDatabase().Find(q => (!specialOnly || q.SpecialMatchType) && q.GetXvYMatchType().Equals(matchType));
        return quest == null ? null : quest.ID;
    }

    /// <summary>
    /// The row of this quest ID that is of the given kind, or null.
    /// </summary>
    public QuestData GetDataWithDifficulty(string id, ContentKind difficulty)
    {
        return GetDatabase().Find(q => q.ID == id && q.Difficulty == difficulty);
    }
}
