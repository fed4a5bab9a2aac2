/// <summary>
/// Where an item tile puts its amount; the short Populate passes Below.
/// </summary>
public enum ItemNumberOrientation
{
    Below,
    Above
}
