/// <summary>
/// The kind of content a quest row belongs to; one quest ID can have a row of each kind.
/// </summary>
public enum ContentKind
{
    Normal,
    PVP_League
}
