using MisaFen;

/// <summary>
/// The spinner shown while the game waits.
/// </summary>
public class ICWaitIndicator : Singleton<ICWaitIndicator>
{
    public bool IsShown { get; private set; }

    public void Show()
    {
        IsShown = true;
    }

    public void Hide()
    {
        IsShown = false;
    }
}
