/*
 * Fills one faction member row from its tile data and passes taps on to that data's onClick
 * listeners. A tap is ignored while data is unset, so Populate or assigning data must come first.
 */
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// Draws one faction member row: name, rank and power, with the player's own row marked.
/// </summary>
public class FactionMemberTileController : MonoBehaviour
{
    [SerializeField]
    private KFFTextMeshProUGUI memberName;

    [SerializeField]
    private KFFTextMeshProUGUI rank;

    [SerializeField]
    private KFFTextMeshProUGUI power;

    [SerializeField]
    private GameObject myEntryHighlight;

    public FactionMemberTileData data;

    public void Populate(FactionMemberTileData tileData)
    {
        data = tileData;
        memberName.text = data.UserData.Name;
        rank.text = data.UserData.PlayerRankInFaction.ToString();
        power.text = UnityUtils.FormatTruncateLargeNum(data.UserData.PlayerPower);
        // Sets the highlight both ways, so a tile populated again drops a stale highlight.
        myEntryHighlight.SetActive(data.myEntry);
    }

    public void OnClickTile()
    {
        if (data != null)
        {
            data.OnClick();
        }
    }
}
