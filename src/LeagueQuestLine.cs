/// <summary>
/// One of two league quest lines: MainRoad or Event.
/// </summary>
public enum LeagueQuestLine
{
    MainRoad,
    Event
}
