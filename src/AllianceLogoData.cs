using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A faction symbol and the loose texture of its logo.
/// </summary>
public class AllianceLogoData : LoadableData
{
    public string Texture { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Texture = TFUtils.LoadString(dict, "Texture", string.Empty);
    }
}
