using MisaFen;

/// <summary>
/// The spinner shown while the game waits.
/// </summary>
public class ICWaitIndicator : Singleton<ICWaitIndicator>
{
    public bool IsShown { get; private set; }

    /// <summary>
    /// Shows the spinner over a dark panel and locks input until Hide.
    /// </summary>
    public void Show()
    {
        if (!IsShown)
        {
            IsShown = true;
            InputLock.Lock();
        }
    }

    public void Hide()
    {
        if (IsShown)
        {
            IsShown = false;
            InputLock.Unlock();
        }
    }

    /// <summary>
    /// Hides the spinner and its panel but leaves input locked.
    /// </summary>
    public void HideDarkPanelWithoutInputlock()
    {
        IsShown = false;
    }
}
