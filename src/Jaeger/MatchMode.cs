namespace Jaeger
{
    /// <summary>
    /// The kind of match a team is picked for: a quest, a PVP tournament match or a faction-feud brawl.
    /// </summary>
    public enum MatchMode
    {
        PVE,
        PVP,
        FF
    }
}
