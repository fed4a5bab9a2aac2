using System.Collections.Generic;
using MisaFen;

/// <summary>
/// What the client knows of factions: the player's own with its members, the open list and the last
/// search. ICMultiplayer fills it from the server's messages.
/// </summary>
public class AllianceManager : Singleton<AllianceManager>
{
    public bool debug_mode;

    private readonly Dictionary<string, AllianceUserData> mUsers = new Dictionary<string, AllianceUserData>();

    public AllianceData PlayerAlliance { get; private set; } = new AllianceData();

    public List<AllianceData> OpenAlliances { get; set; }

    public List<AllianceData> LastSearchResult { get; set; } = new List<AllianceData>();

    public AllianceUserData GetAllianceUserData(string id)
    {
        AllianceUserData user;
        return mUsers.TryGetValue(id, out user) ? user : null;
    }

    public static List<AllianceData> ParseAlliances(Dictionary<string, object> data)
    {
        List<AllianceData> alliances = new List<AllianceData>();
        foreach (object o in (List<object>)data["alliances"])
        {
            alliances.Add(new AllianceData((Dictionary<string, object>)o));
        }
        return alliances;
    }

    /// <summary>
    /// The player's faction ({alliance, members}); a null alliance leaves the player without one.
    /// </summary>
    public void SetPlayerAlliance(Dictionary<string, object> data)
    {
        Dictionary<string, object> alliance = data["alliance"] as Dictionary<string, object>;
        PlayerAlliance = alliance == null ? new AllianceData() : new AllianceData(alliance);
        foreach (Dictionary<string, object> member in WPSaveData.Rows(data, "members"))
        {
            AllianceUserData user = new AllianceUserData(member);
            mUsers[user.Id] = user;
        }
    }

    public AllianceUserData AddMember(Dictionary<string, object> data)
    {
        AllianceUserData user = UpdateMember(data);
        if (user.AllianceID == PlayerAlliance.ID && !PlayerAlliance.MemberIds.Contains(user.Id))
        {
            PlayerAlliance.MemberIds.Add(user.Id);
            PlayerAlliance.MemberCount = PlayerAlliance.MemberIds.Count;
        }
        return user;
    }

    /// <summary>
    /// Takes the server's record of a member ({user}); a member already known is updated in place.
    /// </summary>
    public AllianceUserData UpdateMember(Dictionary<string, object> data)
    {
        AllianceUserData user = new AllianceUserData((Dictionary<string, object>)data["user"]);
        AllianceUserData known = GetAllianceUserData(user.Id);
        if (known == null)
        {
            mUsers[user.Id] = user;
            return user;
        }
        known.Name = user.Name;
        known.AllianceID = user.AllianceID;
        known.Level = user.Level;
        known.PlayerPower = user.PlayerPower;
        known.Role = user.Role;
        known.LastOnline = user.LastOnline;
        return known;
    }

    public void RemoveMember(string allianceId, string userId)
    {
        if (allianceId == PlayerAlliance.ID && PlayerAlliance.MemberIds.Remove(userId))
        {
            PlayerAlliance.MemberCount = PlayerAlliance.MemberIds.Count;
        }
    }
}
