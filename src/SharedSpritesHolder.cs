using MisaFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprites and colours many screens share: class icons (Black, Blue, Green, Purple, Red, Yellow),
/// gem colours and wrestler portraits.
/// </summary>
public class SharedSpritesHolder : Singleton<SharedSpritesHolder>
{
    private static readonly GemType[] ClassOrder = { GemType.Black, GemType.Blue, GemType.Green, GemType.Purple, GemType.Red, GemType.Yellow };

    public Sprite[] ClassIcons;

    protected override void Awake()
    {
        base.Awake();
        ClassIcons = new Sprite[ClassOrder.Length];
        for (int i = 0; i < ClassOrder.Length; i++)
        {
            ClassIcons[i] = Resources.Load<Sprite>("UI/ClassIcons/Class" + ClassOrder[i]);
        }
    }

    public Sprite GetWrestlerPortrait(WrestlerItem wrestler)
    {
        return GetWrestlerPortrait(wrestler.PortraitTexture);
    }

    public Sprite GetWrestlerPortrait(string portraitId)
    {
        return Resources.Load<Sprite>("UI/Wrestlers/" + portraitId);
    }

    public Sprite GetClassIcon(GemType gem)
    {
        int index = System.Array.IndexOf(ClassOrder, gem);
        return index < 0 ? null : ClassIcons[index];
    }

    /// <summary>
    /// The index of a gem's class among the class icons, -1 for none.
    /// </summary>
    public int GetGemTypeIndex(GemType gem)
    {
        return System.Array.IndexOf(ClassOrder, gem);
    }

    /// <summary>
    /// The name of a class icon in the text sprite sheet, for "&lt;sprite name&gt;" tags.
    /// </summary>
    public string GetTMPClassIconName(GemType gem)
    {
        return gem == GemType.None ? null : "Class" + gem;
    }

    /// <summary>
    /// Loads the gem of class index gemIndex, in a superstar style, into image.
    /// </summary>
    public void SetClassGemSpriteODL(Image image, int gemIndex, string style)
    {
        Singleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage("UI/Gems/Gem_" + ClassOrder[gemIndex] + "_" + style, image);
    }

    public Sprite GetSSEnhanceTypeIcon(EnhanceInfo.InfoType type)
    {
        return Resources.Load<Sprite>("UI/Enhance/" + type);
    }

    public Color GetGemColor(GemType gem)
    {
        switch (gem)
        {
            case GemType.Red:
                return new Color(0.86f, 0.2f, 0.2f);
            case GemType.Blue:
                return new Color(0.2f, 0.4f, 0.9f);
            case GemType.Green:
                return new Color(0.3f, 0.75f, 0.25f);
            case GemType.Yellow:
                return new Color(0.95f, 0.8f, 0.2f);
            case GemType.Purple:
                return new Color(0.55f, 0.3f, 0.8f);
            case GemType.Black:
                return new Color(0.2f, 0.2f, 0.2f);
            default:
                return Color.white;
        }
    }
}
