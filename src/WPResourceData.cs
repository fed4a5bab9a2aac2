using System;
using System.Collections.Generic;

/// <summary>
/// What the player owns: currencies by ID.
/// </summary>
public class WPResourceData
{
    private readonly Dictionary<string, int> mCurrencies = new Dictionary<string, int>();

    public WPResourceData(Dictionary<string, object> dict)
    {
        foreach (KeyValuePair<string, object> pair in WPSaveData.Section(dict, "Currencies"))
        {
            mCurrencies[pair.Key] = Convert.ToInt32(pair.Value);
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
        return new Dictionary<string, object> { { "Currencies", currencies } };
    }
}
