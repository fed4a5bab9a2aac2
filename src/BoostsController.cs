/// <summary>
/// The boosts panel of a prep screen.
/// </summary>
public class BoostsController
{
}
