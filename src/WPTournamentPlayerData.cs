using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The player's standing in PVP as the server last sent it. pvpCooldownTime is when the next match may
/// start, in Unix seconds.
/// </summary>
public class WPTournamentPlayerData
{
    public int rankpoint;
    public int fame;
    public int pvpCooldownTime;

    public WPTournamentPlayerData(Dictionary<string, object> dict)
    {
        rankpoint = TFUtils.LoadInt(dict, "rankpoint", 0);
        fame = TFUtils.LoadInt(dict, "fame", 0);
        pvpCooldownTime = TFUtils.LoadInt(dict, "pvp_cooldown_time", 0);
    }
}
