using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A mail of the player's, with rewards to claim.
/// </summary>
public class MailData
{
    public string Id;
    public bool IsRead;
    public bool IsClaimed { get; set; }

    public MailData(Dictionary<string, object> dict)
    {
        Id = TFUtils.LoadString(dict, "id", string.Empty);
        IsRead = TFUtils.LoadBool(dict, "read", false);
        IsClaimed = TFUtils.LoadBool(dict, "claimed", false);
    }
}
