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

    /// <summary>
    /// The title bar's back button: the top screen goes back.
    /// </summary>
    public void OnClickBack()
    {
        UIScreen top = Singleton<UIManager>.Instance.TopScreen();
        if (top != null)
        {
            top.Back();
        }
    }
}
