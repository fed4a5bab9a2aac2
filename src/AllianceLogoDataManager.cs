using System.Collections.Generic;
using System.IO;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;

public class AllianceLogoDataManager : DataManager<AllianceLogoDataManager, AllianceLogoData>
{
    private readonly Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

    protected override string BuildFilePath()
    {
        return Path.Combine("Blueprints", "db_AllianceLogo.json");
    }

    /// <summary>
    /// The symbol's logo once it has been loaded, else null.
    /// </summary>
    public Sprite GetSprite(string symbol)
    {
        Sprite sprite;
        return mSprites.TryGetValue(symbol, out sprite) ? sprite : null;
    }

    /// <summary>
    /// Loads the symbol's logo texture into the image and keeps the sprite for GetSprite.
    /// </summary>
    public void LoadLogoIconFromODL(string symbol, Image image)
    {
        AllianceLogoData data = GetData(symbol);
        if (data != null)
        {
            Singleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(data.Texture, image, null, (path, texture, userData) => mSprites[symbol] = image.sprite);
        }
    }
}
