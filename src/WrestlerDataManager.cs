/*
 * Loads wrestler forms from Blueprints/db_Wrestler.json. It registers the superstar-group and
 * ability managers as dependencies, which WrestlerData.Populate and WrestlerItem look up.
 */
using MisaFen;

public class WrestlerDataManager : DataManager<WrestlerDataManager, WrestlerData>
{
    public WrestlerDataManager()
    {
        AddDependency(DataManagerCore<SSGroupDataManager, SSGroupData>.Instance);
        AddDependency(DataManagerCore<AbilityDataManager, AbilityData>.Instance);
    }

    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Wrestler.json");
    }
}
