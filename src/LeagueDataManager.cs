/*
 * Loads the league blueprint, then groups the leagues by book ID for BookDict.
 */
using System.Collections.Generic;
using System.IO;
using MisaFen;

public class LeagueDataManager : DataManager<LeagueDataManager, LeagueData>
{
    private readonly Dictionary<string, List<LeagueData>> mBookDict = new Dictionary<string, List<LeagueData>>();

    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_League.json");
    }

    protected override void ParseRows(List<object> jlist)
    {
        // Must run first, because GetDatabase holds no leagues until the base parse has added
        // them.
        base.ParseRows(jlist);
        // Walks the parsed rows in blueprint order, so each book's list keeps that order.
        foreach (LeagueData league in GetDatabase())
        {
            if (!mBookDict.ContainsKey(league.BookID))
            {
                mBookDict[league.BookID] = new List<LeagueData>();
            }
            mBookDict[league.BookID].Add(league);
        }
    }

    /// <summary>
    /// The leagues of each book, by book ID, in blueprint order.
    /// </summary>
    public static Dictionary<string, List<LeagueData>> BookDict
    {
        // Reading BookDict loads the blueprint on first use, through Instance.
        get { return Instance.mBookDict; }
    }

    public static bool IsLeagueActive(LeagueData league)
    {
        return league.Active;
    }
}
