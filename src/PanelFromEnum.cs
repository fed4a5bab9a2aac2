/// <summary>
/// The panel a roster screen was opened from, so it knows where to go back.
/// </summary>
public enum PanelFromEnum
{
    PVE,
    PVP_OffensiveSS,
    PVP_DefensiveSS
}
