/*
 * Holds one faction member, built either from explicit values or from a server dictionary whose
 * keys map onto the same fields.
 */
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// One member of a faction. LastOnline is milliseconds since the Unix epoch; 0 means online now.
/// </summary>
public class AllianceUserData
{
    public string Id;
    public string Name;
    public string AllianceID = string.Empty;
    public int Level;
    public int PlayerPower;
    public int Role;
    public int PlayerRankInFaction;
    public long LastOnline;

    public AllianceUserData(string id, string name, int level, int playerPower, int role, int playerRankInFaction, long lastOnline)
    {
        Id = id;
        Name = name;
        Level = level;
        PlayerPower = playerPower;
        Role = role;
        PlayerRankInFaction = playerRankInFaction;
        LastOnline = lastOnline;
    }

    /// <summary>
    /// The dictionary has no rank key, so PlayerRankInFaction starts at 0; a missing level reads as
    /// 1.
    /// </summary>
    public AllianceUserData(Dictionary<string, object> dict)
        : this(TFUtils.LoadString(dict, "id", string.Empty), TFUtils.LoadString(dict, "name", string.Empty), TFUtils.LoadInt(dict, "level", 1),
            TFUtils.LoadInt(dict, "power", 0), TFUtils.LoadInt(dict, "role", 0), 0, TFUtils.LoadLong(dict, "last_online", 0L))
    {
        // The chained constructor takes no faction ID, so alliance_id is set here; AllianceManager
        // compares it with the player's faction ID.
        AllianceID = TFUtils.LoadString(dict, "alliance_id", string.Empty);
    }
}
