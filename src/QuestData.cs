using System;
using System.Collections.Generic;
using MisaFen;

public class QuestData : LoadableData
{
    public ContentKind Difficulty { get; private set; }

    public LeagueData League { get; private set; }

    public string LevelName { get; private set; }

    public int PlayerTeamSize { get; private set; }

    /// <summary>
    /// The requirement of each player slot (an era, stable, class, rarity, wrestler or a trainer count);
    /// null when no slot has one.
    /// </summary>
    public string[] QuestRequirements { get; private set; }

    /// <summary>
    /// The quest's headline opponent.
    /// </summary>
    public QuestLoadoutData SetLoadout { get; private set; }

    /// <summary>
    /// The opponents of the first wave, one per slot.
    /// </summary>
    public List<QuestLoadoutData> SetLoadouts { get; private set; }

    public List<GachaWeightTable> WeightsTables { get; private set; }

    /// <summary>
    /// The prize the first win of the quest gives, or null.
    /// </summary>
    public RewardEntry GuaranteedDrop { get; private set; }

    /// <summary>
    /// A quest kept for matches set up outside the quest map (faction feud).
    /// </summary>
    public bool SpecialMatchType { get; private set; }

    private int[] mOpponentWaves;

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        League = DataManagerCore<LeagueDataManager, LeagueData>.Instance.GetData(TFUtils.LoadString(dict, "League", null), true);
        LevelName = TFUtils.LoadString(dict, "LevelName", string.Empty);
        PlayerTeamSize = TFUtils.LoadInt(dict, "PlayerTeamSize", 1);
        QuestRequirements = dict.ContainsKey("Requirements") ? WPSaveData.StringList(dict, "Requirements").ConvertAll(r => string.IsNullOrEmpty(r) ? null : r).ToArray() : null;
        SetLoadouts = WPSaveData.Rows(dict, "Loadouts").ConvertAll(o => new QuestLoadoutData(o));
        SetLoadout = SetLoadouts.Count > 0 ? SetLoadouts[0] : null;
        WeightsTables = WPSaveData.Rows(dict, "WeightsTables").ConvertAll(o => new GachaWeightTable(o));
        GuaranteedDrop = dict.TryGetValue("GuaranteedDrop", out object drop) && drop is Dictionary<string, object> d ? new RewardEntry(d) : null;
        SpecialMatchType = TFUtils.LoadBool(dict, "SpecialMatchType", false);
        mOpponentWaves = dict.TryGetValue("OpponentWaves", out object waves) && waves is List<object> w ? w.ConvertAll(Convert.ToInt32).ToArray() : new[] { Math.Max(SetLoadouts.Count, 1) };
        Difficulty = TFUtils.LoadEnum(dict, "Difficulty", ContentKind.Normal);
    }

    public int GetOpponentWrestlerCount(int wave)
    {
        return wave < mOpponentWaves.Length ? mOpponentWaves[wave] : 0;
    }

    public XvYMatchType GetXvYMatchType()
    {
        return new XvYMatchType(PlayerTeamSize, mOpponentWaves);
    }
}
