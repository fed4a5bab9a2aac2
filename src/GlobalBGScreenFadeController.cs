using MisaFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The background behind the front-end screens.
/// </summary>
public class GlobalBGScreenFadeController : Singleton<GlobalBGScreenFadeController>
{
    [SerializeField]
    private Image BackgroundImage;

    public void SetODLBackground(string path)
    {
        Singleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(path, BackgroundImage);
    }
}
