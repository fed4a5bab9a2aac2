/*
 * Loads rules-based event rows, with their milestone segments, from Blueprints/db_RBEEvent.json.
 */
using MisaFen;

public class RBEEventDataManager : DataManager<RBEEventDataManager, RBEEventData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_RBEEvent.json");
    }
}
