using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A league: a season of quests within a book.
/// </summary>
public class LeagueData : LoadableData
{
    public string Name { get; private set; }
    public string BookID { get; private set; }
    public string BookName { get; private set; }
    public string BookTexture { get; private set; }
    public LeagueQuestLine QuestLine { get; private set; }
    public bool DailyLeague { get; private set; }
    public bool Active { get; private set; }
    public List<FightCardSlotRequirement> FightCardSlots { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Name = TFUtils.LoadString(dict, "Name", string.Empty);
        BookID = TFUtils.LoadString(dict, "BookID", string.Empty);
        BookName = TFUtils.LoadString(dict, "BookName", string.Empty);
        BookTexture = TFUtils.LoadString(dict, "BookTexture", string.Empty);
        QuestLine = (LeagueQuestLine)Enum.Parse(typeof(LeagueQuestLine), TFUtils.LoadString(dict, "QuestLine", LeagueQuestLine.MainRoad.ToString()));
        DailyLeague = TFUtils.LoadBool(dict, "DailyLeague", false);
        Active = TFUtils.LoadBool(dict, "Active", true);
        FightCardSlots = dict.TryGetValue("FightCardSlots", out object slots) && slots is List<object> list
            ? list.ConvertAll(o => new FightCardSlotRequirement((Dictionary<string, object>)o)) : new List<FightCardSlotRequirement>();
    }
}
