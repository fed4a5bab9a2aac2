using MisaFen;

/// <summary>
/// The match being set up: the teams, the quest and the kind of match.
/// </summary>
public class GameStateData
{
    public const int MaxTeamSize = 5;

    private bool mIsFactionFeud;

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

    /// <summary>
    /// A faction feud match. While one is set up, the player's own wrestlers standing on the player's feud
    /// teams are marked InFactionFeud, as the prep screen fills and keeps its slot from those.
    /// </summary>
    public bool IsFactionFeud
    {
        get { return mIsFactionFeud; }
        set
        {
            mIsFactionFeud = value;
            Singleton<FactionFeudManager>.Instance.MarkPlayerWrestlers(value);
        }
    }

    public bool IsFightCard { get; set; }

    public void SetActiveQuest(QuestData quest, LeagueData league)
    {
        CurrentActiveQuest = quest;
    }
}
