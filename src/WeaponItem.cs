using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A weapon the player owns, at a level, with the matches it has left before it breaks.
/// </summary>
public class WeaponItem
{
    public string ID;
    public int Level;
    public int Durability;

    public WeaponItem(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "ID", string.Empty);
        Level = TFUtils.LoadInt(dict, "Level", 1);
        Durability = TFUtils.LoadInt(dict, "Durability", 1);
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object> { { "ID", ID }, { "Level", Level }, { "Durability", Durability } };
    }
}
