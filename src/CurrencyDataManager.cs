/*
 * Loads the currency rows from Blueprints/db_Currency.json through its DataManager base.
 */
using MisaFen;

public class CurrencyDataManager : DataManager<CurrencyDataManager, CurrencyData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Currency.json");
    }
}
