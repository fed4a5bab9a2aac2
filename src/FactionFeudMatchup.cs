using System.Collections.Generic;
using MisaFen;

/// <summary>
/// One faction's side of a feud: its members.
/// </summary>
public class FactionFeudMatchup
{
    public FactionFeudMember[] members;

    public FactionFeudMatchup(Dictionary<string, object> dict)
    {
        List<object> list = (List<object>)dict["members"];
        members = new FactionFeudMember[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            members[i] = new FactionFeudMember((Dictionary<string, object>)list[i]);
        }
    }

    public FactionFeudMember GetMemberByID(string memberId)
    {
        return System.Array.Find(members, m => m.ID == memberId);
    }

    /// <summary>
    /// The member of this side that team teamId attacks.
    /// </summary>
    public FactionFeudMember GetClaimedMemberByTeamId(string teamId)
    {
        FactionFeudMember.ClaimData claim = Singleton<FactionFeudManager>.Instance.Claims.Find(c => c.teamId == teamId && GetMemberByID(c.targetMemberId) != null);
        return claim == null ? null : GetMemberByID(claim.targetMemberId);
    }

    /// <summary>
    /// The member of this side that member memberId attacks.
    /// </summary>
    public FactionFeudMember GetClaimedMemberByMemberId(string memberId)
    {
        return GetMemberByID(GetMemberIDClaimedByMemberID(memberId));
    }

    public string GetMemberIDClaimedByMemberID(string memberId)
    {
        FactionFeudMember.ClaimData claim = Singleton<FactionFeudManager>.Instance.Claims.Find(c => c.memberId == memberId && GetMemberByID(c.targetMemberId) != null);
        return claim == null ? null : claim.targetMemberId;
    }
}
