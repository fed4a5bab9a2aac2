/// <summary>
/// An ability a wrestler holds, made from its design.
/// </summary>
public class AbilityItem
{
    public AbilityItem(AbilityData form)
    {
        Form = form;
    }

    public AbilityData Form { get; private set; }
}
