/*
 * Points the store offer data manager at its JSON file under Blueprints.
 */
using MisaFen;

public class StoreDataManager : DataManager<StoreDataManager, StoreData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Store.json");
    }
}
