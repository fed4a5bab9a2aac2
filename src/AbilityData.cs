using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A move: its gem colour, the animation it triggers, its card icon and its description, whose
/// &lt;val&gt; slot takes the move's power.
/// </summary>
public class AbilityData : LoadableData
{
    public GemType CType { get; private set; }
    public string AnimTrigger { get; private set; }
    public string MoveCardIconTexture { get; private set; }
    public string Description { get; private set; }
    public int Power { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        CType = (GemType)Enum.Parse(typeof(GemType), TFUtils.LoadString(dict, "CType", GemType.None.ToString()));
        AnimTrigger = TFUtils.LoadString(dict, "AnimTrigger", string.Empty);
        MoveCardIconTexture = TFUtils.LoadString(dict, "MoveCardIconTexture", string.Empty);
        Description = TFUtils.LoadString(dict, "Description", string.Empty);
        Power = TFUtils.LoadInt(dict, "Power", 0);
    }
}
