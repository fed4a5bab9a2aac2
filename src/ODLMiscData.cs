using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A named path of on-demand art.
/// </summary>
public class ODLMiscData : LoadableData
{
    public string Path { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Path = TFUtils.LoadString(dict, "Path", string.Empty);
    }
}
