/*
 * Loads superstar group rows from Blueprints/db_SSGroup.json.
 */
using MisaFen;

public class SSGroupDataManager : DataManager<SSGroupDataManager, SSGroupData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_SSGroup.json");
    }
}
