using System.Collections.Generic;
using MisaFen;

/// <summary>
/// An amount of one currency, as a price.
/// </summary>
public class CurrencyCost
{
    public string CurrencyID;
    public int CurrencyAmount;

    public CurrencyCost(Dictionary<string, object> dict)
    {
        CurrencyID = TFUtils.LoadString(dict, "CurrencyID", string.Empty);
        CurrencyAmount = TFUtils.LoadInt(dict, "CurrencyAmount", 0);
    }
}
