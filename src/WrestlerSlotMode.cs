/// <summary>
/// Five slot modes; PVE is value 0, so it is the default.
/// </summary>
public enum WrestlerSlotMode
{
    PVE,
    OffensiveSS,
    DefensiveSS,
    OpponentSS,
    Scramble
}
