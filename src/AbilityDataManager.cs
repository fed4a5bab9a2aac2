/*
 * Names the file the move table comes from: Blueprints/db_Ability.json.
 */
using MisaFen;

public class AbilityDataManager : DataManager<AbilityDataManager, AbilityData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_Ability.json");
    }
}
