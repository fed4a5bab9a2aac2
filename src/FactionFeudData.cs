using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A faction feud: its team slots, each with a title.
/// </summary>
public class FactionFeudData : LoadableData
{
    public class Slot
    {
        public string Title;
    }

    public List<Slot> slots = new List<Slot>();

    public FactionFeudData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        foreach (object o in (List<object>)dict["slots"])
        {
            slots.Add(new Slot { Title = TFUtils.LoadString((Dictionary<string, object>)o, "title", string.Empty) });
        }
    }
}
