/*
 * Leaderboard reward row; adds no members to what LoadableData loads.
 */
using MisaFen;

public class PVPLeaderboardRewardData : LoadableData
{
}
