using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A move: its gem colour, the animation it triggers, the MP it takes to fill, whether it is a
/// submission, its card icon and its description, whose &lt;val&gt; slot takes the move's power.
/// </summary>
public class AbilityData : LoadableData
{
    public GemType CType { get; set; }
    public string AnimTrigger { get; set; }
    public int Cost { get; set; }
    public bool Submission { get; set; }
    public string MoveCardIconTexture { get; set; }
    public string Description { get; set; }
    public int Power { get; set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        CType = TFUtils.LoadEnum(dict, "CType", GemType.None);
        AnimTrigger = TFUtils.LoadString(dict, "AnimTrigger", string.Empty);
        Cost = TFUtils.LoadInt(dict, "Cost", 0);
        Submission = TFUtils.LoadBool(dict, "Submission", false);
        MoveCardIconTexture = TFUtils.LoadString(dict, "MoveCardIconTexture", string.Empty);
        Description = TFUtils.LoadString(dict, "Description", string.Empty);
        Power = TFUtils.LoadInt(dict, "Power", 0);
    }
}
