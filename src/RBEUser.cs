using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The player's progress in one rules-based event: the score and the milestones claimed.
/// </summary>
public class RBEUser
{
    public string EventID;
    public int Score;
    public List<int> ClaimedIndexes = new List<int>();

    /// <summary>
    /// The lowest milestone the score reaches that is not claimed yet, or null.
    /// </summary>
    public RBEMilestoneEntry GetNextClaimable()
    {
        RBEEventData eventData = DataManagerCore<RBEEventDataManager, RBEEventData>.Instance.GetData(EventID);
        foreach (RBESegmentEntry segment in eventData.Segments)
        {
            RBEMilestoneEntry entry = segment.MilestoneReward.Milestones.Find(m => m.MilestonePoint <= Score && !ClaimedIndexes.Contains(m.MilestoneIndex));
            if (entry != null)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Claims the next claimable milestone on the server; its rewards go to the player, then callback runs.
    /// </summary>
    public void OnClickClaim(MessageCallback callback)
    {
        RBEMilestoneEntry entry = GetNextClaimable();
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "event_id", EventID },
            { "milestone_index", entry == null ? -1 : entry.MilestoneIndex },
        };
        TFServerOp op = new TFServerOp(Multiplayer.ICUrls.CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD, Singleton<SessionManager>.Instance.theSession, parameters, (success, dict) =>
        {
            Singleton<MailManager>.Instance.AddRewards();
            Singleton<MailManager>.Instance.RewardsDict = null;
            if (callback != null)
            {
                callback(success, dict);
            }
        });
        Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD, null, op);
        op.Execute();
    }
}
