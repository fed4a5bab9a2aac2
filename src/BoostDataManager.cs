/*
 * Reads boosts from Blueprints/db_Boost.json and answers which are running now, whether any marks
 * one wrestler, and their joined text.
 */
using System.Collections.Generic;
using Jaeger;
using MisaFen;

public class BoostDataManager : DataManager<BoostDataManager, BoostData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Boost.json");
    }

    /// <summary>
    /// The boosts running now for the form in that kind of match.
    /// </summary>
    public List<BoostData> GetActiveBoosts(WrestlerData form, MatchMode mode)
    {
        // BoostData.IsActive checks server time, match mode and target IDs for each row.
        return GetDatabase().FindAll(b => b.IsActive(form, mode));
    }

    public bool IsIndividualBoostActive(List<BoostData> boosts)
    {
        return boosts.Exists(b => b.Individual);
    }

    public static string GetBoostsDescription(List<BoostData> boosts)
    {
        List<string> descriptions = new List<string>();
        foreach (BoostData boost in boosts)
        {
            descriptions.Add(LORNETIALocalization.Get(boost.Description));
        }
        // One localized description per line, in list order; an empty list gives an empty string.
        return string.Join("\n", descriptions);
    }
}
