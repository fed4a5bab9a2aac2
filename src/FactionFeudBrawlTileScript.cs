/// <summary>
/// The faction feud brawl's member tiles.
/// </summary>
public static class FactionFeudBrawlTileScript
{
    /// <summary>
    /// Orders members by their feud score, highest first, then by name.
    /// </summary>
    public static int MemberComparison(FactionFeudMember a, FactionFeudMember b)
    {
        int byScore = b.score.CompareTo(a.score);
        return byScore != 0 ? byScore : string.CompareOrdinal(a.name, b.name);
    }
}
