using MisaFen;
using UnityEngine;

/// <summary>
/// The title bar over the front-end screens.
/// </summary>
public class TopMenuTitleBarController : Singleton<TopMenuTitleBarController>
{
    [SerializeField]
    private bool titlebarEnabled = true;

    public bool IsTitlebarEnabled()
    {
        return titlebarEnabled;
    }
}
