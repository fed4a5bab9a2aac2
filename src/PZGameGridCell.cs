/// <summary>
/// One place on the puzzle board; block is null while the place is empty.
/// </summary>
public class PZGameGridCell
{
    public PZGameBlock block;
}
