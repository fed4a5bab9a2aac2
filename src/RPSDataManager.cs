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
