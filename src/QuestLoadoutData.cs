/// <summary>
/// One set of opponents a quest wave can field.
/// </summary>
public class QuestLoadoutData
{
}
