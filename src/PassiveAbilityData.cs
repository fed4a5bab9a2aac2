/// <summary>
/// An ability that acts by itself rather than being fired.
/// </summary>
public class PassiveAbilityData : AbilityData
{
}
