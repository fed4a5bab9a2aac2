/// <summary>
/// A map node of a league's map template: the quest it holds.
/// </summary>
public class MapNodeTemplateData
{
    public QuestData Quest;
}
