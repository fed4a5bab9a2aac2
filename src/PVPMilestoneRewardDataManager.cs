/*
 * Loads PVP milestone reward rows from db_PVPMilestoneReward.json under Blueprints, through the
 * base DataManager.
 */
using System.IO;
using MisaFen;

public class PVPMilestoneRewardDataManager : DataManager<PVPMilestoneRewardDataManager, PVPMilestoneRewardData>
{
    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_PVPMilestoneReward.json");
    }
}
