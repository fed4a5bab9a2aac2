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

    /// <summary>
    /// Darkens the background to alpha (0 clear, 1 black); onDarkened runs once it is dark.
    /// </summary>
    public void DarkenPanel(System.Action onDarkened = null, float alpha = 0.5f)
    {
        if (onDarkened != null)
        {
            onDarkened();
        }
    }

    public void SetODLBackground(string path)
    {
        Singleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(path, BackgroundImage);
    }
}
