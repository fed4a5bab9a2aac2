using System.Collections.Generic;
using System.IO;
using MisaFen;

/// <summary>
/// Single game settings by name ({ID, Value} rows of db_MiscParams.json).
/// </summary>
public class MiscParams : DataManagerCore<MiscParams, DummyData>
{
    private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_MiscParams.json");
    }

    protected override void ParseRows(List<object> jlist)
    {
        foreach (object o in jlist)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)o;
            mValues[TFUtils.LoadString(dict, "ID", string.Empty)] = dict["Value"];
        }
    }

    private static Dictionary<string, object> Values
    {
        get { return Instance.mValues; }
    }

    public static string FirstPostFTUEQuest
    {
        get { return TFUtils.LoadString(Values, "FirstPostFTUEQuest", string.Empty); }
    }

    public static int HPPerHealthPack
    {
        get { return TFUtils.LoadInt(Values, "HPPerHealthPack", 1); }
    }

    /// <summary>
    /// The level PVP opponents' wrestlers fight at.
    /// </summary>
    public static int PVPAILevel
    {
        get { return TFUtils.LoadInt(Values, "PVPAILevel", 0); }
    }

    /// <summary>
    /// The soft currency a forced refresh of PVP opponents costs.
    /// </summary>
    public static int PVPCostToFindNewMatch
    {
        get { return TFUtils.LoadInt(Values, "PVPCostToFindNewMatch", 0); }
    }

    /// <summary>
    /// What clearing the PVP match cooldown costs.
    /// </summary>
    public static CurrencyCost PVP_ReplayCost
    {
        get { return Values.ContainsKey("PVP_ReplayCost") ? new CurrencyCost((Dictionary<string, object>)Values["PVP_ReplayCost"]) : null; }
    }

    /// <summary>
    /// The share of the team's full HP that may be missing before the health warning shows.
    /// </summary>
    public static float BattlePrepHealthWarning
    {
        get { return (float)System.Convert.ToDouble(Values["BattlePrepHealthWarning"]); }
    }

    /// <summary>
    /// The share of the opponents' talent their lead may reach before the talent warning shows.
    /// </summary>
    public static float BattlePrepTalentWarning
    {
        get { return (float)System.Convert.ToDouble(Values["BattlePrepTalentWarning"]); }
    }

    /// <summary>
    /// The rank level a team needs to bring that many trainers: TrainerRankPerCount a trainer.
    /// </summary>
    public static int GetPlayerLevelForRequiredTrainerCount(int trainerCount)
    {
        return trainerCount * TFUtils.LoadInt(Values, "TrainerRankPerCount", 0);
    }

    /// <summary>
    /// Whether a trainer slot is still locked for the player's rank.
    /// </summary>
    public static bool IsTrainerSlotLocked(int slot)
    {
        return Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.Rank < GetPlayerLevelForRequiredTrainerCount(slot + 1);
    }

    /// <summary>
    /// The store offer that converts hard currency into this currency (Upsell_&lt;currency&gt;), or null.
    /// </summary>
    public StoreData GetUpsellForCurrency(string currencyId)
    {
        return DataManagerCore<StoreDataManager, StoreData>.Instance.GetData(TFUtils.LoadString(Values, "Upsell_" + currencyId, null), true);
    }

    public static int HPRegenPerMinute
    {
        get { return TFUtils.LoadInt(Values, "HPRegenPerMinute", 1); }
    }

    /// <summary>
    /// How many "don't warn me again" flags the player's save holds.
    /// </summary>
    public static int WarningCount
    {
        get { return TFUtils.LoadInt(Values, "WarningCount", 0); }
    }

    /// <summary>
    /// The index of the useless-consumable warning among the player's DisableWarnings.
    /// </summary>
    public static int UselessConsumableWarningPos
    {
        get { return TFUtils.LoadInt(Values, "UselessConsumableWarningPos", 0); }
    }

    /// <summary>
    /// The grab bag offered when the player wants more consumables.
    /// </summary>
    public static string GrabBagUpSell_Consumable
    {
        get { return TFUtils.LoadString(Values, "GrabBagUpSell_Consumable", string.Empty); }
    }

    /// <summary>
    /// The player rank that unlocks a menu; 0 when it is always open.
    /// </summary>
    public static int GetMenuUnlockRank(MenuType menu)
    {
        return TFUtils.LoadInt(Values, "MenuUnlockRank_" + menu, 0);
    }
}
