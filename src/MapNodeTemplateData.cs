/// <summary>
/// A map node of a league's map template.
/// </summary>
public class MapNodeTemplateData
{
}
