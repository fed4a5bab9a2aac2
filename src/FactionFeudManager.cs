using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The feud the player's faction is in, as the server sends it: the two sides, the phase and the claims.
/// </summary>
public class FactionFeudManager : Singleton<FactionFeudManager>
{
    public enum State
    {
        None,
        Brawl
    }

    public FactionFeudData curFactionFeud { get; private set; }

    public FactionFeudMatchup curAllianceMatchup { get; private set; }

    public FactionFeudMatchup curOpponentMatchup { get; private set; }

    public State curState { get; private set; }

    public List<FactionFeudMember.ClaimData> Claims { get; private set; } = new List<FactionFeudMember.ClaimData>();

    /// <summary>
    /// The player's own member on the faction's side.
    /// </summary>
    public FactionFeudMember curPlayerRoster
    {
        get { return curAllianceMatchup.GetMemberByID(Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID); }
    }

    /// <summary>
    /// Takes the feud ({state, feud, alliance, opponent, claims}).
    /// </summary>
    public void SetFeud(Dictionary<string, object> data)
    {
        curState = TFUtils.LoadEnum(data, "state", State.None);
        curFactionFeud = new FactionFeudData((Dictionary<string, object>)data["feud"]);
        curAllianceMatchup = new FactionFeudMatchup((Dictionary<string, object>)data["alliance"]);
        curOpponentMatchup = new FactionFeudMatchup((Dictionary<string, object>)data["opponent"]);
        List<FactionFeudMember.ClaimData> claims = new List<FactionFeudMember.ClaimData>();
        foreach (object o in (List<object>)data["claims"])
        {
            Dictionary<string, object> claim = (Dictionary<string, object>)o;
            claims.Add(new FactionFeudMember.ClaimData
            {
                memberId = TFUtils.LoadString(claim, "member_id"),
                teamId = TFUtils.LoadString(claim, "team_id"),
                targetMemberId = TFUtils.LoadString(claim, "target_member_id"),
                targetTeamId = TFUtils.LoadString(claim, "target_team_id"),
            });
        }
        Claims = claims;
    }

    /// <summary>
    /// Marks the player's own wrestlers that stand on the player's feud teams as in the feud; with inFeud
    /// false, or without a feud, none.
    /// </summary>
    public void MarkPlayerWrestlers(bool inFeud)
    {
        FactionFeudMember roster = curAllianceMatchup == null ? null : curPlayerRoster;
        foreach (WrestlerItem wrestler in Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers)
        {
            WrestlerItem onTeam = roster == null ? null : roster.Find(wrestler.Form.ID);
            wrestler.InFactionFeud = inFeud && onTeam != null && !onTeam.isDefeatedFF();
        }
    }
}
