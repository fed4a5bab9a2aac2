using MisaFen;

/// <summary>
/// Each side's pin meter: a side is pinned when its notches left reach 0.
/// </summary>
public class PinMeter : Singleton<PinMeter>
{
    public int NotchCount = 10;

    /// <summary>
    /// Notches left before each side is pinned, by PlayerType.IntValue.
    /// </summary>
    public int[] NotchesLeftToPin = { 10, 10 };

    public int GetNotchCount()
    {
        return NotchCount;
    }

    public int GetNotchesLeftToPin(int playerIndex)
    {
        return NotchesLeftToPin[playerIndex];
    }
}
