using MisaFen;
using UnityEngine.UI;

public class EraAndStableDataManager : DataManager<EraAndStableDataManager, EraAndStableData>
{
    protected override string BuildFilePath()
    {
        return System.IO.Path.Combine("Blueprints", "db_EraAndStable.json");
    }

    public void LoadEraIconFromODL(EraAndStableData era, Image image)
    {
        Singleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(era.LogoTexture, image);
    }
}
