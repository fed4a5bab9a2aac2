/// <summary>
/// Blocks the player's taps while the game runs a sequence of its own. Locks nest.
/// </summary>
public static class InputLock
{
    private static int s_Locks;

    public static void Lock()
    {
        s_Locks++;
    }

    public static void Unlock()
    {
        if (s_Locks > 0)
        {
            s_Locks--;
        }
    }

    public static void ForceUnlock()
    {
        s_Locks = 0;
    }
}
