/*
 * Holds one league row of a blueprint: Populate fills its properties from a parsed row, most with
 * a default when the key is missing. Quests scans the whole quest database for quests tied to this
 * instance, and GetBonusStatus checks the bonus against server time.
 */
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
    public QuestBonusType BonusType { get; private set; }
    public string BonusText { get; private set; }
    public DateTime BonusEnd { get; private set; }

    /// <summary>
    /// A fight card ("Blitz") league: a daily league whose quests are played from its card.
    /// </summary>
    public bool IsFightCard
    {
        get { return DailyLeague; }
    }

    /// <summary>
    /// The league's quests, in blueprint order.
    /// </summary>
    public List<QuestData> Quests
    {
        // League is compared by reference, so only quests whose League is this very object match;
        // each call scans every quest and builds a new list.
        get { return DataManagerCore<QuestDataManager, QuestData>.Instance.GetDatabase().FindAll(q => q.League == this); }
    }

    /// <summary>
    /// Whether the league's bonus runs now, and which bonus it is.
    /// </summary>
    public void GetBonusStatus(out bool hasBonus, out QuestBonusType bonusType, out string bonusText)
    {
        // A bonus counts only while server time is before BonusEnd, so a row with no BonusEnd
        // falls back to an end date that gives no bonus.
        hasBonus = BonusType != QuestBonusType.None && TFUtils.ServerTimeUtc < BonusEnd;
        bonusType = hasBonus ? BonusType : QuestBonusType.None;
        bonusText = hasBonus ? LORNETIALocalization.Get(BonusText) : string.Empty;
    }

    public override void Populate(Dictionary<string, object> dict)
    {
        // Sets ID first, which the data manager keys its database on.
        base.Populate(dict);
        Name = TFUtils.LoadString(dict, "Name", string.Empty);
        BookID = TFUtils.LoadString(dict, "BookID", string.Empty);
        BookName = TFUtils.LoadString(dict, "BookName", string.Empty);
        BookTexture = TFUtils.LoadString(dict, "BookTexture", string.Empty);
        QuestLine = TFUtils.LoadEnum(dict, "QuestLine", LeagueQuestLine.MainRoad);
        DailyLeague = TFUtils.LoadBool(dict, "DailyLeague", false);
        Active = TFUtils.LoadBool(dict, "Active", true);
        BonusType = TFUtils.LoadEnum(dict, "BonusType", QuestBonusType.None);
        BonusText = TFUtils.LoadString(dict, "BonusText", string.Empty);
        // DateTime.Parse reads a zoneless string as local time before converting to UTC, and
        // throws on a malformed string.
        BonusEnd = DateTime.Parse(TFUtils.LoadString(dict, "BonusEnd", "2000-01-01")).ToUniversalTime();
        // Rebuilt on each call, so populating again replaces the slots instead of adding to them.
        FightCardSlots = new List<FightCardSlotRequirement>();
        foreach (Dictionary<string, object> row in WPSaveData.Rows(dict, "FightCardSlots"))
        {
            FightCardSlots.Add(new FightCardSlotRequirement(row));
        }
    }
}
