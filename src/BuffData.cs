/// <summary>
/// A buff a wrestler gets before a match, and where it comes from.
/// </summary>
public class BuffData
{
    public enum BuffSource
    {
        Trainer,
        Link
    }

    public BuffSource Source;

    public BuffData(BuffSource source)
    {
        Source = source;
    }
}
