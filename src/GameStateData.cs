/// <summary>
/// The match being set up: the teams, the quest and the kind of match.
/// </summary>
public class GameStateData
{
    public const int MaxTeamSize = 5;

    public WrestlerItem[] PlayerWrestlers = new WrestlerItem[MaxTeamSize];

    public WrestlerItem[] OpponentWrestlers = new WrestlerItem[MaxTeamSize];

    public QuestData CurrentActiveQuest { get; set; }

    public bool IsPVP { get; set; }

    public bool IsFactionFeud { get; set; }

    public bool IsFightCard { get; set; }
}
