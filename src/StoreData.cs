using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A store offer converting one currency into another: CurrencyCountFrom of CurrencyConvertFrom buys
/// CurrencyCountTo of CurrencyConvertTo (each currency given by its name's localization key).
/// </summary>
public class StoreData : LoadableData
{
    public string CurrencyConvertFrom { get; private set; }
    public int CurrencyCountFrom { get; private set; }
    public string CurrencyConvertTo { get; private set; }
    public int CurrencyCountTo { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        CurrencyConvertFrom = TFUtils.LoadString(dict, "From", string.Empty);
        CurrencyCountFrom = TFUtils.LoadInt(dict, "FromAmount", 0);
        CurrencyConvertTo = TFUtils.LoadString(dict, "To", string.Empty);
        CurrencyCountTo = TFUtils.LoadInt(dict, "ToAmount", 0);
    }
}
