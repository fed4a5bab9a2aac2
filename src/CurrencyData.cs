using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A currency the player can hold, with its display name and icon.
/// </summary>
public class CurrencyData : LoadableData
{
    public string CurrencyName { get; private set; }
    public string IconTexture { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        CurrencyName = LORNETIALocalization.Get(TFUtils.LoadString(dict, "Name", string.Empty));
        IconTexture = TFUtils.LoadString(dict, "IconTexture", string.Empty);
    }
}
