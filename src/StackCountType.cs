/// <summary>
/// Names each notification bubble count; its one member is PVP.
/// </summary>
public enum StackCountType
{
    Stack_PVP
}
