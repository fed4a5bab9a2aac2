using System.Collections.Generic;
using MisaFen;

/// <summary>
/// What a fight-card slot asks of its wrestler: a given superstar (form or group ID), or membership of
/// one of the eras or stables.
/// </summary>
public class FightCardSlotRequirement
{
    public string SuperStarID;
    public List<string> EraGroupIDs;

    public FightCardSlotRequirement(Dictionary<string, object> dict)
    {
        SuperStarID = TFUtils.LoadString(dict, "SuperStarID", null);
        EraGroupIDs = dict.ContainsKey("EraGroupIDs") ? WPSaveData.StringList(dict, "EraGroupIDs") : null;
    }

    public bool DoesWrestlerMeetRequirements(WrestlerItem wrestler)
    {
        if (!string.IsNullOrEmpty(SuperStarID) && wrestler.Form.ID != SuperStarID && (wrestler.Form.SSGroup == null || wrestler.Form.SSGroup.ID != SuperStarID))
        {
            return false;
        }
        return EraGroupIDs == null || EraGroupIDs.Count == 0 || wrestler.Form.EraIDs.Exists(EraGroupIDs.Contains);
    }
}
