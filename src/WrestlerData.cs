/*
 * Holds one wrestler form read from a blueprint row. Populate runs base.Populate first, then fills
 * each read-only property, falling back to empty strings, GemType.None, rarity 1, base HP and
 * talent 100, and empty lists for missing keys. The superstar group is looked up by key in the
 * SSGroupDataManager singleton, so that data must already be loaded.
 */
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A wrestler form: its class gem, rarity, base stats at level 1, portraits, moves and the eras and
/// stables it belongs to.
/// </summary>
public class WrestlerData : LoadableData
{
    public string Name { get; private set; }
    public string Title { get; private set; }
    public SSGroupData SSGroup { get; private set; }

    public string GroupID
    {
        // Reads SSGroup, so it only works after Populate has set it.
        get { return SSGroup.ID; }
    }
    public GemType GemType { get; private set; }
    public int Rarity { get; private set; }
    public int BaseHP { get; private set; }
    public int BaseTalent { get; private set; }
    public string PortraitTexture { get; private set; }
    public List<string> AbilityIDs { get; private set; }
    public List<string> EraIDs { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Name = TFUtils.LoadString(dict, "Name", string.Empty);
        Title = TFUtils.LoadString(dict, "Title", string.Empty);
        SSGroup = DataManagerCore<SSGroupDataManager, SSGroupData>.Instance.GetData(TFUtils.LoadString(dict, "SSGroup", string.Empty));
        GemType = TFUtils.LoadEnum(dict, "GemType", GemType.None);
        Rarity = TFUtils.LoadInt(dict, "Rarity", 1);
        BaseHP = TFUtils.LoadInt(dict, "BaseHP", 100);
        BaseTalent = TFUtils.LoadInt(dict, "BaseTalent", 100);
        PortraitTexture = TFUtils.LoadString(dict, "PortraitTexture", string.Empty);
        // A missing or non-list value gives an empty list; any element that is not a string throws
        // on the cast.
        AbilityIDs = WPSaveData.StringList(dict, "Abilities");
        EraIDs = WPSaveData.StringList(dict, "Eras");
    }
}
