/// <summary>
/// The match being set up: the teams, the quest and the kind of match.
/// </summary>
public class GameStateData
{
    public const int MaxTeamSize = 5;

    public WrestlerItem[] PlayerWrestlers = new WrestlerItem[MaxTeamSize];

    public WrestlerItem[] OpponentWrestlers = new WrestlerItem[MaxTeamSize];

    public QuestData CurrentActiveQuest { get; private set; }

    /// <summary>
    /// The headline opponent of the match.
    /// </summary>
    public WrestlerItem OpponentWrestler { get; set; }

    public WPOpponentData PVPOpponent { get; set; }

    public QuestBonusType ActiveQuestBonus { get; set; }

    public bool IsPVP { get; set; }

    public bool IsFactionFeud { get; set; }

    public bool IsFightCard { get; set; }

    public void SetActiveQuest(QuestData quest, LeagueData league)
    {
        CurrentActiveQuest = quest;
    }
}
