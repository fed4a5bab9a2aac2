using System;
using System.Collections.Generic;

/// <summary>
/// What the player owns: wrestlers, and currencies by ID (health packs among them).
/// </summary>
public class WPResourceData
{
    private readonly Dictionary<string, int> mCurrencies = new Dictionary<string, int>();

    public List<WrestlerItem> Wrestlers { get; private set; }

    /// <summary>
    /// Raised when one of the player's wrestlers changes.
    /// </summary>
    public event Action<WrestlerItem> onWrestlerUpdated;

    public WPResourceData(Dictionary<string, object> dict)
    {
        Wrestlers = dict.TryGetValue("Wrestlers", out object list) && list is List<object> l ? l.ConvertAll(o => new WrestlerItem((Dictionary<string, object>)o)) : new List<WrestlerItem>();
        foreach (KeyValuePair<string, object> pair in WPSaveData.Section(dict, "Currencies"))
        {
            mCurrencies[pair.Key] = Convert.ToInt32(pair.Value);
        }
    }

    public WrestlerItem GetWrestler(string uniqueId)
    {
        return Wrestlers.Find(w => w.UniqueId == uniqueId);
    }

    /// <summary>
    /// Tells the screens that show the wrestler that it changed.
    /// </summary>
    public void UpdateWrestler(WrestlerItem wrestler)
    {
        if (onWrestlerUpdated != null)
        {
            onWrestlerUpdated(wrestler);
        }
    }

    public int GetCurrencyAmount(string currencyId)
    {
        int amount;
        return mCurrencies.TryGetValue(currencyId, out amount) ? amount : 0;
    }

    public void AddCurrency(string currencyId, int amount)
    {
        mCurrencies[currencyId] = GetCurrencyAmount(currencyId) + amount;
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> currencies = new Dictionary<string, object>();
        foreach (KeyValuePair<string, int> pair in mCurrencies)
        {
            currencies[pair.Key] = pair.Value;
        }
        return new Dictionary<string, object> { { "Currencies", currencies }, { "Wrestlers", Wrestlers.ConvertAll(w => w.ToDict()) } };
    }
}
