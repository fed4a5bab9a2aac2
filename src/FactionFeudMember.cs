using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A faction member in a feud, with its squads (teams) of wrestlers. A team is claimed while a member of
/// the other faction attacks it (FactionFeudManager.Claims).
/// </summary>
public class FactionFeudMember
{
    /// <summary>
    /// A claim: member memberId, with its team teamId, attacks team targetTeamId of member targetMemberId.
    /// </summary>
    public class ClaimData
    {
        public string memberId;
        public string teamId;
        public string targetMemberId;
        public string targetTeamId;
    }

    public string ID;
    public string name;
    public int score;
    public string[] teamIds;
    public WrestlerItem[][] wrestlerTeams;

    public FactionFeudMember(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        name = TFUtils.LoadString(dict, "name", string.Empty);
        score = TFUtils.LoadInt(dict, "score", 0);
        List<object> teams = (List<object>)dict["teams"];
        teamIds = new string[teams.Count];
        wrestlerTeams = new WrestlerItem[teams.Count][];
        for (int t = 0; t < teams.Count; t++)
        {
            Dictionary<string, object> team = (Dictionary<string, object>)teams[t];
            teamIds[t] = TFUtils.LoadString(team, "id", string.Empty);
            List<object> wrestlers = (List<object>)team["wrestlers"];
            wrestlerTeams[t] = new WrestlerItem[wrestlers.Count];
            for (int w = 0; w < wrestlers.Count; w++)
            {
                if (wrestlers[w] != null)
                {
                    wrestlerTeams[t][w] = Wrestler((Dictionary<string, object>)wrestlers[w]);
                }
            }
        }
    }

    private static WrestlerItem Wrestler(Dictionary<string, object> dict)
    {
        WrestlerItem wrestler = new WrestlerItem(DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(TFUtils.LoadString(dict, "id", string.Empty)), TFUtils.LoadInt(dict, "level", 1));
        wrestler.InFactionFeud = true;
        wrestler.SetCurrentHP(TFUtils.LoadInt(dict, "hp", wrestler.HP));
        return wrestler;
    }

    public bool isPlayer
    {
        get { return ID == Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID; }
    }

    private IEnumerable<WrestlerItem> AllWrestlers()
    {
        foreach (WrestlerItem[] team in wrestlerTeams)
        {
            foreach (WrestlerItem wrestler in team)
            {
                if (wrestler != null)
                {
                    yield return wrestler;
                }
            }
        }
    }

    public bool ContainWrestler(string formId)
    {
        return Find(formId) != null;
    }

    public WrestlerItem Find(string formId)
    {
        foreach (WrestlerItem wrestler in AllWrestlers())
        {
            if (wrestler.Form.ID == formId)
            {
                return wrestler;
            }
        }
        return null;
    }

    public int GetTotalWrestlerCount()
    {
        return new List<WrestlerItem>(AllWrestlers()).Count;
    }

    public int GetUninjuredWrestlerCount()
    {
        return new List<WrestlerItem>(AllWrestlers()).FindAll(w => !w.isDefeatedFF()).Count;
    }

    public int GetUninjuredWrestlerCount(int team)
    {
        return System.Array.FindAll(wrestlerTeams[team], w => w != null && !w.isDefeatedFF()).Length;
    }

    /// <summary>
    /// A team is defeated once none of its wrestlers is left standing.
    /// </summary>
    public bool IsDefeated(int team)
    {
        return GetUninjuredWrestlerCount(team) == 0;
    }

    public WrestlerItem[] GetWrestlerTeamById(string teamId)
    {
        int team = System.Array.IndexOf(teamIds, teamId);
        return team < 0 ? null : wrestlerTeams[team];
    }

    /// <summary>
    /// The wrestler after (or before) current among those still standing, going round; null when none is.
    /// </summary>
    public WrestlerItem GetNextPrevAvailableWrestler(WrestlerItem current, bool next)
    {
        List<WrestlerItem> standing = new List<WrestlerItem>(AllWrestlers()).FindAll(w => !w.isDefeatedFF());
        if (standing.Count == 0)
        {
            return null;
        }
        int index = current == null ? -1 : standing.FindIndex(w => w.Form.ID == current.Form.ID);
        if (next)
        {
            index = index + 1;
        }
        else if (index < 0)
        {
            index = standing.Count - 1;
        }
        else
        {
            index = index - 1;
        }
        return standing[(index + standing.Count) % standing.Count];
    }

    public ClaimData GetClaim(int team)
    {
        return Singleton<FactionFeudManager>.Instance.Claims.Find(c => c.targetTeamId == teamIds[team]);
    }

    public bool IsClaimed(int team)
    {
        return GetClaim(team) != null;
    }

    /// <summary>
    /// A member is attacked by one member at a time: it can be claimed while none of its teams is.
    /// </summary>
    public bool CanBeClaimed()
    {
        for (int team = 0; team < teamIds.Length; team++)
        {
            if (IsClaimed(team))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Records that member attackerId, with its team attackerTeamId, attacks this member's team teamId.
    /// </summary>
    public void Claim(string teamId, string attackerId, string attackerTeamId)
    {
        Singleton<FactionFeudManager>.Instance.Claims.Add(new ClaimData { memberId = attackerId, teamId = attackerTeamId, targetMemberId = ID, targetTeamId = teamId });
    }
}
