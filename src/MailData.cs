/// <summary>
/// A mail of the player's, with rewards to claim.
/// </summary>
public class MailData
{
    public string Id;
    public bool IsClaimed { get; set; }
}
