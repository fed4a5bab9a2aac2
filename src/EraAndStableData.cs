using System.Collections.Generic;
using MisaFen;

/// <summary>
/// An era, stable, class or rarity that wrestlers belong to; quests and fight cards require them.
/// </summary>
public class EraAndStableData : LoadableData
{
    public string Name { get; private set; }
    public string LogoTexture { get; private set; }

    /// <summary>
    /// The gem of a class row; None for the other rows.
    /// </summary>
    public GemType ClassGem { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Name = TFUtils.LoadString(dict, "Name", string.Empty);
        LogoTexture = TFUtils.LoadString(dict, "LogoTexture", string.Empty);
        ClassGem = TFUtils.LoadEnum(dict, "ClassGem", GemType.None);
    }
}
