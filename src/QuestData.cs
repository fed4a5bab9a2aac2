using System;
using System.Collections.Generic;
using MisaFen;

public class QuestData : LoadableData
{
    public ContentKind Difficulty { get; private set; }

    public LeagueData League { get; private set; }

    public string LevelName { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        League = DataManagerCore<LeagueDataManager, LeagueData>.Instance.GetData(TFUtils.LoadString(dict, "League", null), true);
        LevelName = TFUtils.LoadString(dict, "LevelName", string.Empty);
        Difficulty = (ContentKind)Enum.Parse(typeof(ContentKind), TFUtils.LoadString(dict, "Difficulty", ContentKind.Normal.ToString()));
    }
}
