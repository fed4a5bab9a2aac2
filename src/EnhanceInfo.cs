/// <summary>
/// The kinds of superstar enhancement, each with its icon.
/// </summary>
public static class EnhanceInfo
{
    public enum InfoType
    {
        NewTrainerSkill
    }
}
