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
        QuestRequirements = null;
        if (dict.ContainsKey("Requirements"))
        {
            List<string> requirements = WPSaveData.StringList(dict, "Requirements");
            QuestRequirements = new string[requirements.Count];
            for (int i = 0; i < requirements.Count; i++)
            {
                QuestRequirements[i] = string.IsNullOrEmpty(requirements[i]) ? null : requirements[i];
            }
        }
        SetLoadouts = new List<QuestLoadoutData>();
        foreach (Dictionary<string, object> row in WPSaveData.Rows(dict, "Loadouts"))
        {
            SetLoadouts.Add(new QuestLoadoutData(row));
        }
        SetLoadout = SetLoadouts.Count > 0 ? SetLoadouts[0] : null;
        WeightsTables = new List<GachaWeightTable>();
        foreach (Dictionary<string, object> row in WPSaveData.Rows(dict, "WeightsTables"))
        {
            WeightsTables.Add(new GachaWeightTable(row));
        }
        object drop;
        dict.TryGetValue("GuaranteedDrop", out drop);
        Dictionary<string, object> dropRow = drop as Dictionary<string, object>;
        GuaranteedDrop = dropRow == null ? null : new RewardEntry(dropRow);
        SpecialMatchType = TFUtils.LoadBool(dict, "SpecialMatchType", false);
        object waves;
        dict.TryGetValue("OpponentWaves", out waves);
        List<object> waveList = waves as List<object>;
        if (waveList == null)
        {
            mOpponentWaves = new int[] { Math.Max(SetLoadouts.Count, 1) };
        }
        else
        {
            mOpponentWaves = new int[waveList.Count];
            for (int i = 0; i < waveList.Count; i++)
            {
                mOpponentWaves[i] = Convert.ToInt32(waveList[i]);
            }
        }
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
