using System.Collections.Generic;
using MisaFen;

/// <summary>
/// One reward: an amount of a currency or item, with the icon that shows it.
/// </summary>
public class RewardEntry
{
    public string ID;
    public int Amount;
    public string IconTexture;

    public RewardEntry(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "ID", string.Empty);
        Amount = TFUtils.LoadInt(dict, "Amount", 0);
        IconTexture = TFUtils.LoadString(dict, "Icon", "UI/Icons/Icon_" + ID);
    }

    /// <summary>
    /// One of a currency by its ID; an ID that names no currency is refused.
    /// </summary>
    public RewardEntry(string stringID, string amountText, string iconTexture)
    {
        if (DataManagerCore<CurrencyDataManager, CurrencyData>.Instance.GetData(stringID, true) == null)
        {
            throw new System.ArgumentException("No reward " + stringID);
        }
        ID = stringID;
        Amount = string.IsNullOrEmpty(amountText) ? 1 : int.Parse(amountText);
        IconTexture = iconTexture == null ? "UI/Icons/Icon_" + ID : iconTexture;
    }

    public static List<RewardEntry> ParseList(Dictionary<string, object> dict, string key)
    {
        List<RewardEntry> entries = new List<RewardEntry>();
        foreach (Dictionary<string, object> row in WPSaveData.Rows(dict, key))
        {
            entries.Add(new RewardEntry(row));
        }
        return entries;
    }
}
