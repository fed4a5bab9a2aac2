using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A consumable: the currency that counts how many the player holds and the move it plays. One made
/// for a class (UsefulFor) is useless without a wrestler of that class on the team.
/// </summary>
public class ConsumableData : LoadableData
{
    public CurrencyData ConsumableCurrency { get; private set; }
    public AbilityData ConsumableAbility { get; private set; }
    public GemType UsefulFor { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        ConsumableCurrency = DataManagerCore<CurrencyDataManager, CurrencyData>.Instance.GetData(TFUtils.LoadString(dict, "Currency", string.Empty), true);
        ConsumableAbility = DataManagerCore<AbilityDataManager, AbilityData>.Instance.GetData(TFUtils.LoadString(dict, "Ability", string.Empty));
        UsefulFor = TFUtils.LoadEnum(dict, "UsefulFor", GemType.None);
    }

    public bool IsUseful()
    {
        return UsefulFor == GemType.None || Array.Exists(Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers, w => w != null && w.GetMainGemType() == UsefulFor);
    }
}
