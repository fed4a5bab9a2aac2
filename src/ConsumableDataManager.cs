/*
 * Registers the currency and move tables as dependencies, since each consumable row looks up its
 * currency and move in them, and reads Blueprints/db_Consumable.json.
 */
using MisaFen;

public class ConsumableDataManager : DataManager<ConsumableDataManager, ConsumableData>
{
    public ConsumableDataManager()
    {
        AddDependency(DataManagerCore<CurrencyDataManager, CurrencyData>.Instance);
        AddDependency(DataManagerCore<AbilityDataManager, AbilityData>.Instance);
    }

    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Consumable.json");
    }
}
