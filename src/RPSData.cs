using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A class (gem) and the class it beats.
/// </summary>
public class RPSData : LoadableData
{
    public GemType Strong { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Strong = TFUtils.LoadEnum(dict, "Strong", GemType.None);
    }
}
