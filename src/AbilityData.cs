using MisaFen;

/// <summary>
/// An ability's design: its gem colour, its animation trigger, the MP it takes to fill and whether it is a
/// submission.
/// </summary>
public class AbilityData : LoadableData
{
    public GemType CType { get; set; }

    public string AnimTrigger { get; set; }

    public int Cost { get; set; }

    public bool Submission { get; set; }
}
