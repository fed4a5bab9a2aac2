/// <summary>
/// How an ability picks gems among those it may take.
/// </summary>
public enum GemSelectionType
{
    Random,
    Highest
}
