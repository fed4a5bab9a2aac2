using System;
using MisaFen;

/// <summary>
/// Fades the screen to black; onBlack runs once it is black.
/// </summary>
public class ScreenFadeController : Singleton<ScreenFadeController>
{
    public bool IsBlack { get; private set; }

    public void ShowBlackFade(Action onBlack, bool fadeBackIn)
    {
        IsBlack = !fadeBackIn;
        if (onBlack != null)
        {
            onBlack();
        }
    }
}
