using MisaFen;
using TMPro;

/// <summary>
/// The PVP hub panel: the player's standing in the tournament.
/// </summary>
public class PVPHubPanel : UIScreen
{
    public KFFTextMeshProUGUI RankPoints;

    public void PopulateHubPanel()
    {
        RankPoints.text = ICMultiplayer.lastTournamentPlayerData == null ? "0" : ICMultiplayer.lastTournamentPlayerData.rankpoint.ToString();
    }
}
