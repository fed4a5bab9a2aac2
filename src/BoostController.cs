using System.Collections.Generic;
using MisaFen;

/// <summary>
/// Boosts and buffs. Before a match it previews each side's buffs: one from each trainer of a wrestler
/// and a link buff for each teammate sharing an era or stable with it. In a match, boosts that change how
/// many gems, lines or area cells an ability reaches: none is active in this fragment, so each Apply*
/// returns the count unchanged.
/// </summary>
public class BoostController : Singleton<BoostController>
{
    private readonly Dictionary<string, List<BuffData>>[] mPreviewBuffs = { new Dictionary<string, List<BuffData>>(), new Dictionary<string, List<BuffData>>() };

    /// <summary>
    /// Works out both sides' buffs for the teams about to fight (side 0 the player, 1 the opponent).
    /// </summary>
    public void UpdatePreviewBoosts(WrestlerItem[] players, WrestlerItem[] opponents, bool specialMatch)
    {
        WrestlerItem[][] sides = { players, opponents };
        for (int side = 0; side < sides.Length; side++)
        {
            mPreviewBuffs[side].Clear();
            if (sides[side] == null)
            {
                continue;
            }
            foreach (WrestlerItem wrestler in sides[side])
            {
                if (wrestler == null)
                {
                    continue;
                }
                List<BuffData> buffs = new List<BuffData>();
                for (int i = 0; i < wrestler.TrainerCount; i++)
                {
                    buffs.Add(new BuffData(BuffData.BuffSource.Trainer));
                }
                foreach (WrestlerItem mate in sides[side])
                {
                    if (mate != null && mate != wrestler && mate.Form.EraIDs.Exists(wrestler.Form.EraIDs.Contains))
                    {
                        buffs.Add(new BuffData(BuffData.BuffSource.Link));
                    }
                }
                mPreviewBuffs[side][wrestler.Form.GroupID] = buffs;
            }
        }
    }

    /// <summary>
    /// The previewed buffs of a superstar group on a side, or null.
    /// </summary>
    public IEnumerable<BuffData> GetPreviewBuffs(int side, string groupId)
    {
        List<BuffData> buffs;
        return mPreviewBuffs[side].TryGetValue(groupId, out buffs) ? buffs : null;
    }

    /// <summary>
    /// The boosts running for the wrestler in the match being set up, plus its previewed buffs.
    /// </summary>
    public int GetBoostCountOfWreslter(WrestlerItem wrestler, bool isOpponent)
    {
        IEnumerable<BuffData> buffs = GetPreviewBuffs(isOpponent ? 1 : 0, wrestler.Form.GroupID);
        return DataManagerCore<BoostDataManager, BoostData>.Instance.GetActiveBoosts(wrestler.Form, RosterInventoryController.GetPreMatchMode()).Count
            + (buffs == null ? 0 : new List<BuffData>(buffs).Count);
    }

    public int ApplyDestroyGemCount(PlayerState player, int count, bool secondly, GemType type)
    {
        return count;
    }

    public int ApplyModGemCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier = GemModifier.None)
    {
        return count;
    }

    public int ApplyModGemLineCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier)
    {
        return count;
    }

    public int ApplyModGemAreaCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier = GemModifier.None)
    {
        return count;
    }
}
