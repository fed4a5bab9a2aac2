/// <summary>
/// What the front end's wrestler camera shows.
/// </summary>
public enum WrestlerCamMode
{
    None
}
