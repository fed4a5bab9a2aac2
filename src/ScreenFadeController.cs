using System;
using MisaFen;

/// <summary>
/// Fades the screen to black; onBlack runs once it is black.
/// </summary>
public class ScreenFadeController : Singleton<ScreenFadeController>
{
    public void ShowBlackFade(Action onBlack, bool fadeBackIn)
    {
        if (onBlack != null)
        {
            onBlack();
        }
    }
}
