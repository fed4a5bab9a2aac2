/*
 * Holds one faction's fields, either left at their defaults or read from a server dictionary by
 * snake_case keys, with a fallback for each missing key.
 */
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A faction as the server describes it.
/// </summary>
public class AllianceData
{
    public string ID = string.Empty;
    public string Name = string.Empty;
    public int Level;
    public long Power;
    public string Symbol = string.Empty;
    public string RecruitmentStatus = string.Empty;
    public int MemberCount;
    public int MaxMemberCount;
    public List<string> MemberIds = new List<string>();

    /// <summary>
    /// AllianceManager uses this empty record for a player with no faction, so Name stays empty.
    /// </summary>
    public AllianceData()
    {
    }

    public AllianceData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        Name = TFUtils.LoadString(dict, "name", string.Empty);
        // A missing level reads as 1, not 0 as the counts below do.
        Level = TFUtils.LoadInt(dict, "level", 1);
        Power = TFUtils.LoadLong(dict, "power", 0L);
        Symbol = TFUtils.LoadString(dict, "symbol", string.Empty);
        RecruitmentStatus = TFUtils.LoadString(dict, "recruitment_status", string.Empty);
        MemberCount = TFUtils.LoadInt(dict, "member_count", 0);
        MaxMemberCount = TFUtils.LoadInt(dict, "max_member_count", 0);
        // AllianceManager adds and removes IDs in this list and keeps MemberCount equal to its
        // count.
        MemberIds = WPSaveData.StringList(dict, "member_ids");
    }

    /// <summary>
    /// A player outside any faction holds an AllianceData without a name.
    /// </summary>
    public bool hasRealAllianceName()
    {
        return !string.IsNullOrEmpty(Name);
    }
}
