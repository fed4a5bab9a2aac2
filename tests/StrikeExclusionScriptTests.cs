using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StrikeExclusionScriptTests
{
    [Fact]
    public void AnExcludedVariationGivesWayToTheLowestFreeOneForTheIdleState()
    {
        Engine.Reset();
        WrestlerFightController.Instance.ComboVariationCount = new[] { 1, 4 };
        StrikeExclusionScript script = new GameObject("strikes").AddComponent<StrikeExclusionScript>();
        script.exclusion_list = new List<StrikeVariationItem>();
        foreach ((int var, exclusion_type type) in new[] { (1, exclusion_type.normal), (2, exclusion_type.corner), (1, exclusion_type.ground),
                                                           (2, exclusion_type.ground), (3, exclusion_type.ground) })
        {
            script.exclusion_list.Add(new StrikeVariationItem { tier = 1, var = var, type = type });
        }

        // Standing (idle 0-1): 1 is left out, 2 and 3 are free.
        Assert.Equal(2, script.ProcessExclusionList(1, 1, 0));
        Assert.Equal(3, script.ProcessExclusionList(1, 3, 1));
        // In the corner (2-3): 2 is left out.
        Assert.Equal(1, script.ProcessExclusionList(1, 2, 3));
        Assert.False(script.isExclusionListFull(1, 0, 2));
        // On the ground (4 and up): 1 to 3 are all left out, so the variation stands.
        Assert.True(script.isExclusionListFull(1, 0, 4));
        Assert.Equal(2, script.ProcessExclusionList(1, 2, 4));
        // No idle state leaves nothing out.
        Assert.Equal(1, script.ProcessExclusionList(1, 1));
    }
}
