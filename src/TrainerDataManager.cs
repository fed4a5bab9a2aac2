/// <summary>
/// Trainers a match asks for: a slot requirement that is a number asks for that many trainers.
/// </summary>
public static class TrainerDataManager
{
    public static int GetRequiredTrainerCountForMatch(string requirement)
    {
        int count;
        return int.TryParse(requirement, out count) ? count : 0;
    }
}
