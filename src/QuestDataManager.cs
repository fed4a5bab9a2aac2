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
    /// The row of this quest ID that is of the given kind, or null.
    /// </summary>
    public QuestData GetDataWithDifficulty(string id, ContentKind difficulty)
    {
        return GetDatabase().Find(q => q.ID == id && q.Difficulty == difficulty);
    }
}
