/// <summary>
/// Scroller row data for one faction member.
/// </summary>
public class FactionMemberTileData : MultiViewScrollerData
{
    public AllianceUserData UserData;
    public FactionRosterController rosterController;
    public bool myEntry;

    public bool Invited { get; set; }

    public event System.Action<FactionMemberTileData> onClick;

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
