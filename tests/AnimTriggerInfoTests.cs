/*
 * Checks the trigger name an AnimTriggerInfo takes from an ability: plain ability data keeps its
 * own AnimTrigger, passive data switches it to the passive trigger, and submission passive data
 * switches it to the submission trigger and adds the submission start type and ability parameters.
 */
using MisaFen;
using Xunit;

public class AnimTriggerInfoTests
{
    [Fact]
    public void PassiveAndSubmissionAbilitiesOverrideTheFormsTrigger()
    {
        PlayerState player = new PlayerState(PlayerType.Player);
        AbilityState plain = new AbilityState(player, new AbilityItem(new AbilityData { AnimTrigger = "Slam" }, false, false));
        AbilityState passive = new AbilityState(player, new AbilityItem(new PassiveAbilityData { AnimTrigger = "Slam" }, false, false));
        AbilityState submission = new AbilityState(player, new AbilityItem(new PassiveAbilityData { AnimTrigger = "Slam", Submission = true }, false, false));

        AnimTriggerInfo info = new AnimTriggerInfo(null, plain);
        Assert.Equal("Slam", info.trigger_name);
        Assert.False(info.IntParams.ContainsKey("Sub_Start_Type"));

        Assert.Equal("Ability_Passive_Trigger", new AnimTriggerInfo(null, passive).trigger_name);

        // The submission ability is the third AbilityState built for this player, and both
        // Ability_ID and Ability_Index read 2.
        info = new AnimTriggerInfo(null, submission);
        Assert.Equal("Submission_Trigger", info.trigger_name);
        Assert.Equal(0, info.IntParams["Sub_Start_Type"]);
        Assert.Equal(2, info.IntParams["Ability_ID"]);
        Assert.Equal(2f, info.FloatParams["Ability_Index"]);
    }
}
