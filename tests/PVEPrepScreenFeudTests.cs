/*
 * Checks the prep screen in faction feud mode against a claimed rival member. The constructor
 * finds member p002 in the current matchup and claims it for the hero, so every test opens prep on
 * that rival. OpenFeud pushes prep with screen info marking a non-PVE feud fight, plus the
 * opponent to attack, which can be null. Assertions read the game state's player and opponent
 * lists, the shown portraits and the match the GameServer records.
 */
using System.Linq;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The prep screen in a faction feud: the player has claimed member p002 (Thorn and Onyx standing, Volt and
/// Blaze defeated).
/// </summary>
public class PVEPrepScreenFeudTests : PVEPrepTest
{
    private readonly FactionFeudMember mRival;

    public PVEPrepScreenFeudTests()
    {
        mRival = Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID("p002");
        mRival.Claim("t_p002_1", "p_hero", "t_hero_1");
    }

    private static PVEPrepScreenController OpenFeud(WrestlerItem opponent)
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add(PVEPrepScreenController.infoIsPVE, false);
        info.Add(PVEPrepScreenController.infoIsFactionFeud, true);
        info.Add(PVEPrepScreenController.infoWrestlerToAttack, opponent);
        Host.Push(PVEPrepScreenController.prefabName, info);
        return Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>();
    }

    [Fact]
    public void FeudPrepFightsTheChosenWrestlerAndStepsThroughTheStandingOnes()
    {
        PVEPrepScreenController prep = OpenFeud(mRival.Find("WR_Onyx"));

        // The chosen wrestler object itself, not an equal one, becomes the first opponent, and two
        // of the rival's four wrestlers still stand.
        Assert.Same(mRival.Find("WR_Onyx"), State.OpponentWrestlers[0]);
        Assert.Equal(new[] { "SUPERSTARS 2/4" }, Shown("val_FeudSuperStars"));
        Assert.False(Field<GameObject>(prep, "LootRoot").activeSelf);
        Assert.True(Field<GameObject>(prep, "FeudWrestlerSelectionRoot").activeSelf);
        // The lead, Blaze, stands on the hero's feud team and takes the 1v1 slot.
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Blaze]", "[UI/WrestlersPortraitBig/Onyx]" }, Shown("CharacterPortraitImage"));

        // Next and Prev step through the rival's standing wrestlers and wrap around. From Onyx,
        // Next gives Thorn, Next again returns to Onyx, and Prev goes back to Thorn.
        prep.OnClickFactionFeudNext();
        Host.StepUntilIdle();
        Assert.Equal("WR_Thorn", State.OpponentWrestler.Form.ID);
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Blaze]", "[UI/WrestlersPortraitBig/Thorn]" }, Shown("CharacterPortraitImage"));
        prep.OnClickFactionFeudNext();
        Assert.Equal("WR_Onyx", State.OpponentWrestlers[0].Form.ID);
        prep.OnClickFactionFeudPrev();
        Assert.Equal("WR_Thorn", State.OpponentWrestlers[0].Form.ID);

        // Auto-fill takes the most talented of the feud teams; a roster pick replaces it and starts.
        prep.OnClickAutoFill();
        Assert.Equal("WR_Shade", State.PlayerWrestlers[0].Form.ID);
        // Booking Thorn into slot 1 replaces the auto-filled Shade, so both the player's and the
        // opponent's portraits show Thorn.
        Book(prep, 1, "Thorn");
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Thorn]", "[UI/WrestlersPortraitBig/Thorn]" }, Shown("CharacterPortraitImage"));
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Contains("LoadScene Battle", Log);
        // The server records the started match as type ff, with Thorn as its first wrestler.
        Assert.Equal("ff", (string)Server.State["players"][0]["match"]["type"]);
        Assert.Equal("WR_Thorn", (string)Server.State["players"][0]["match"]["wrestler_ids"][0]);
    }

    [Fact]
    public void BookOffersOnlyTheOwnedWrestlersOnTheFeudTeams()
    {
        PVEPrepScreenController prep = OpenFeud(mRival.Find("WR_Onyx"));

        // The hero's feud teams hold Blaze, Thorn and Shade; Blaze stands in the slot.
        prep.OnBookButtonPressed(1);
        Host.StepUntilIdle();
        // Blaze is left out because it already fills the slot, so index 1 of the list is Shade.
        Assert.Equal(new[] { "Thorn", "Shade" }, Shown("entryTemplate(Clone)"));
        Singleton<UIManager>.Instance.GetScreen<RosterHubController>().OnClickWrestler(1);
        Host.StepUntilIdle();
        Assert.Equal("WR_Shade", State.PlayerWrestlers[0].Form.ID);
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Shade]", "[UI/WrestlersPortraitBig/Onyx]" }, Shown("CharacterPortraitImage"));
    }

    [Fact]
    public void WithoutAnOpponentTheSelectorOpensAndStartIsOff()
    {
        PVEPrepScreenController prep = OpenFeud(null);

        // With no opponent given, the opponent selection screen is pushed over prep, the opponent
        // slot stays null and start cannot be pressed.
        Assert.Equal("frontEnd_factionFeud_opponentSelection", Screens()[0]);
        Assert.Equal(1, prep.GetPlayerWrestlerCount());
        Assert.Null(State.OpponentWrestlers[0]);
        Assert.False(prep.StartButton.GetComponent<UnityEngine.UI.Button>().interactable);
    }
}
