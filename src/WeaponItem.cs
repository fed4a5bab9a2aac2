using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A weapon the player owns, with the matches it has left before it breaks.
/// </summary>
public class WeaponItem
{
    public int Durability;

    public WeaponItem(Dictionary<string, object> dict)
    {
        Durability = TFUtils.LoadInt(dict, "Durability", 1);
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object> { { "Durability", Durability } };
    }
}
