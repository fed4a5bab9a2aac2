/// <summary>
/// A league's tile on the road, with the stars won in it.
/// </summary>
public class CircuitTileCell : ScrollerDataBase
{
    public class StarProgress
    {
        public int CurrentStars;
        public int TotalStars;
    }

    public LeagueData League;

    public StarProgress Progress;
}
