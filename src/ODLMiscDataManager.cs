using MisaFen;

public class ODLMiscDataManager : DataManager<ODLMiscDataManager, ODLMiscData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_ODLMisc.json");
    }

    /// <summary>
    /// The art path under key, or null.
    /// </summary>
    public string GetODLPath(string key)
    {
        ODLMiscData data = GetData(key);
        return data == null ? null : data.Path;
    }
}
