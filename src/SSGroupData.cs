using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A superstar group: the forms of one superstar, sharing a style and a big portrait.
/// </summary>
public class SSGroupData : LoadableData
{
    public string SuperstarStyle { get; private set; }
    public string PortraitTextureBig { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        SuperstarStyle = TFUtils.LoadString(dict, "SuperstarStyle", string.Empty);
        PortraitTextureBig = TFUtils.LoadString(dict, "PortraitTextureBig", string.Empty);
    }
}
