/*
 * Loads era, stable, class and rarity rows from Blueprints/db_EraAndStable.json and maps between
 * class rows and their gems. A missing class ID yields GemType.None.
 */
using MisaFen;
using UnityEngine.UI;

public class EraAndStableDataManager : DataManager<EraAndStableDataManager, EraAndStableData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_EraAndStable.json");
    }

    /// <summary>
    /// The class row of a gem, or null.
    /// </summary>
    public EraAndStableData GetClassData(GemType gem)
    {
        // None is excluded because rows without a class gem load as None, so Find would return the
        // first such era or stable.
        return gem == GemType.None ? null : GetDatabase().Find(e => e.ClassGem == gem);
    }

    public GemType GetGemTypeForClass(string classId)
    {
        EraAndStableData data = GetData(classId, true);
        return data == null ? GemType.None : data.ClassGem;
    }

    public void LoadEraIconFromODL(EraAndStableData era, Image image)
    {
        Singleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(era.LogoTexture, image);
    }
}
