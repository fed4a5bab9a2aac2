/// <summary>
/// How many wrestlers a match puts on each side: the player's team and each wave of opponents.
/// </summary>
public class XvYMatchType
{
    public int playerTeamSize;

    private readonly int[] mOpponentWaves;

    public XvYMatchType(int playerSize, int[] opponentWaves)
    {
        playerTeamSize = playerSize;
        mOpponentWaves = opponentWaves;
    }

    public int getOpponentWaveSize(int wave)
    {
        return wave < mOpponentWaves.Length ? mOpponentWaves[wave] : 0;
    }

    public bool EqualsWaveMatchup(int playerSize, int opponentSize, int wave)
    {
        return playerTeamSize == playerSize && getOpponentWaveSize(wave) == opponentSize;
    }

    public bool Equals(XvYMatchType other)
    {
        return playerTeamSize == other.playerTeamSize && System.Linq.Enumerable.SequenceEqual(mOpponentWaves, other.mOpponentWaves);
    }
}
