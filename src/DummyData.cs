using MisaFen;

/// <summary>
/// The row type of data managers whose rows hold no data class of their own, such as MiscParams.
/// </summary>
public class DummyData : LoadableData
{
}
