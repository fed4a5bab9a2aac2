using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The class advantage table: each class beats one other.
/// </summary>
public class RPSDataManager : DataManager<RPSDataManager, RPSData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_RPS.json");
    }

    /// <summary>
    /// 1 when a's class beats b's, -1 when b's beats a's, else 0.
    /// </summary>
    public int CompareAdvantage(WrestlerData a, WrestlerData b)
    {
        return CompareAdvantage(a.GemType, b.GemType);
    }

    public int CompareAdvantage(WrestlerData a, WPOpponentWrestlerData b)
    {
        WrestlerData opponent = DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(b.ID, true);
        return opponent == null ? 0 : CompareAdvantage(a, opponent);
    }

    /// <summary>
    /// By class IDs (EraAndStableData class rows).
    /// </summary>
    public int CompareAdvantage(string classA, string classB)
    {
        EraAndStableDataManager eras = DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance;
        return CompareAdvantage(eras.GetGemTypeForClass(classA), eras.GetGemTypeForClass(classB));
    }

    /// <summary>
    /// The sum of every class of a against every class of b: above 0 when a has the better of it.
    /// </summary>
    public int CompareAdvantage(List<string> classesA, List<string> classesB)
    {
        int total = 0;
        foreach (string a in classesA)
        {
            foreach (string b in classesB)
            {
                total += CompareAdvantage(a, b);
            }
        }
        return total;
    }

    public int CompareAdvantage(GemType a, GemType b)
    {
        RPSData aRow = GetData(a.ToString(), true);
        RPSData bRow = GetData(b.ToString(), true);
        if (aRow != null && aRow.Strong == b)
        {
            return 1;
        }
        if (bRow != null && bRow.Strong == a)
        {
            return -1;
        }
        return 0;
    }
}
