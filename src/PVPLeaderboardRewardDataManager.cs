/*
 * Loads PVP leaderboard reward rows from db_PVPLeaderboardReward.json under Blueprints, through
 * the base DataManager.
 */
using System.IO;
using MisaFen;

public class PVPLeaderboardRewardDataManager : DataManager<PVPLeaderboardRewardDataManager, PVPLeaderboardRewardData>
{
    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_PVPLeaderboardReward.json");
    }
}
