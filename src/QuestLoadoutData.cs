using System.Collections.Generic;
using MisaFen;

/// <summary>
/// One opponent a quest fields: the wrestler form and its level.
/// </summary>
public class QuestLoadoutData
{
    public string WrestlerID;
    public int Level;
    public int Trainers;

    public QuestLoadoutData(Dictionary<string, object> dict)
    {
        WrestlerID = TFUtils.LoadString(dict, "WrestlerID", string.Empty);
        Level = TFUtils.LoadInt(dict, "Level", 1);
        Trainers = TFUtils.LoadInt(dict, "Trainers", 0);
    }
}
