/// <summary>
/// When an ability script's trigger fires.
/// </summary>
public enum ScriptTriggerType
{
}
