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
