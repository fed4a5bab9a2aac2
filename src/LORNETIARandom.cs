/// <summary>
/// The game's random draws, on UnityEngine.Random, so Random.InitState makes them repeatable.
/// </summary>
public static class LORNETIARandom
{
    /// <summary>
    /// An index from 0 up to, but not including, count; 0 when count is 0 or less.
    /// </summary>
    public static int GetRandomIndex(int count)
    {
        return UnityEngine.Random.Range(0, count);
    }
}
