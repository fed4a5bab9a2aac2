/// <summary>
/// The idle state in which a strike variation is left out: standing, in the corner or on the ground.
/// </summary>
public enum exclusion_type
{
    normal,
    corner,
    ground
}
