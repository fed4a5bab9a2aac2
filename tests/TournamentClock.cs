using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

/// <summary>
/// Before anything loads, sets the tournaments' start and end, in the schedule the game reads and in the
/// seed the server stand-in reads, around the clock the tests run on: T1 and T2 have ended, T3 runs for
/// 30 more days, T4 follows it. The season columns keep their shipped dates.
/// </summary>
internal static class TournamentClock
{
    // The nth tournament of each file runs from Days[n] to Days[n + 1] days from now.
    private static readonly int[] Days = { -21, -14, -7, 30, 37 };

    [ModuleInitializer]
    internal static void Write()
    {
        // The schedule's times are Pacific days at noon; the seed's are UTC.
        Rewrite(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Blueprints", "db_PVPSchedule.json"), null, "Start", "End", "yyyy-MM-dd '12:00'");
        Rewrite(Path.Combine(AppContext.BaseDirectory, "seed.json"), "tournaments", "start", "end", "yyyy-MM-dd'T'HH:mm:ss'Z'");
    }

    private static void Rewrite(string path, string list, string start, string end, string format)
    {
        JsonNode root = JsonNode.Parse(File.ReadAllText(path));
        JsonArray rows = (list == null ? root : root[list]).AsArray();
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i][start] = DateTime.UtcNow.AddDays(Days[i]).ToString(format, CultureInfo.InvariantCulture);
            rows[i][end] = DateTime.UtcNow.AddDays(Days[i + 1]).ToString(format, CultureInfo.InvariantCulture);
        }
        File.WriteAllText(path, root.ToJsonString());
    }
}
