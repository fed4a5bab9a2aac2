using MisaFen;

/// <summary>
/// A move as a wrestler or a consumable holds it, at a level. Each level above 1 adds a tenth of the
/// move's power.
/// </summary>
public class AbilityItem
{
    public AbilityData Form { get; private set; }

    public int AbilityLevel { get; private set; }

    public AbilityItem(AbilityData form, bool isLocked, bool isConsumable, int level = 1)
    {
        Form = form;
        AbilityLevel = level;
    }

    public int GetPower()
    {
        return Form.Power + Form.Power * (AbilityLevel - 1) / 10;
    }

    public string GetParsedDescription()
    {
        return LORNETIALocalization.Get(Form.Description).Replace("<val>", GetPower().ToString());
    }
}
