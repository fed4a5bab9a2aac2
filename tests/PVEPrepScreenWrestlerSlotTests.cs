/*
 * Tests the prep screen's wrestler slot component. Each test adds a bare slot under the prep
 * screen the base class opens, drives it through its public calls and reads its widgets, some
 * private ones through the Field helper. The first test is one ordered sequence, so later steps
 * lean on earlier ones: Populate sets Blaze, which the link icons, popup and manage steps then
 * use. The info button step goes last because it leaves the screen in transition.
 */
using System.Linq;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The wrestler slots of the prep screen, on Quest_1_2 with Blaze (one trainer) and Tide booked.
/// </summary>
public class PVEPrepScreenWrestlerSlotTests : PVEPrepTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a freshly opened prep screen
    /// here.
    /// </summary>
    private readonly PVEPrepScreenController mPrep;

    public PVEPrepScreenWrestlerSlotTests()
    {
        mPrep = Open("Quest_1_2");
        // Slot 2 is booked so that GetWrestlerList(false) returns a team for the link and trainer
        // icon step.
        Book(mPrep, 2, "Tide");
    }

    private PVEPrepScreenWrestlerSlot AddSlot(int slot)
    {
        GameObject go = new GameObject("slot" + slot);
        go.transform.SetParent(mPrep.transform);
        PVEPrepScreenWrestlerSlot script = go.AddComponent<PVEPrepScreenWrestlerSlot>();
        script.Slot = slot;
        script.SlotMode = WrestlerSlotMode.Scramble;
        return script;
    }

    [Fact]
    public void SlotShowsItsWrestlerEffectsAndPopupAndOpensManage()
    {
        PVEPrepScreenWrestlerSlot slot = AddSlot(1);
        slot.Populate(null, false);
        Assert.False(slot.WrestlerInfoGroup.activeSelf);
        Assert.True(slot.ClickToSelect.gameObject.activeSelf);
        Assert.Equal("UI/WrestlersPortraitBig/Mystery", slot.PortraitBig.sprite.name);

        slot.Populate(Resources.GetWrestler("WR_Blaze"), false);
        Assert.True(slot.WrestlerInfoGroup.activeSelf);
        Assert.Equal("5", slot.WrestlerLevel.text);
        Assert.Equal("Blaze", slot.WrestlerName.text);
        Assert.Equal("The Inferno", slot.WrestlerTitle.text);
        Assert.Equal("UI/WrestlersPortraitBig/Blaze", slot.PortraitBig.sprite.name);
        // Blaze's rarity lights exactly three of the star objects; the count ignores inactive
        // ones.
        Assert.Equal(3, Field<GameObject[]>(slot, "RarityStars").Count(s => s.activeSelf));
        Assert.Equal("UI/Gems/Gem_Red_Power", Field<UnityEngine.UI.Image[]>(slot, "mFocusGems")[0].sprite.name);

        slot.Refresh();
        Assert.Equal(1f, slot.GetComponentInChildren<HealthInfoGroup>().HealthBar.fillAmount);

        // Only this one slot is passed to the static update, together with the booked team from
        // the screen.
        PVEPrepScreenController.UpdateLinkAndTrainerIcons(new[] { slot }, false, mPrep.GetWrestlerList(false));
        Assert.True(Field<GameObject>(slot, "BoostVFX").activeSelf);
        Assert.Equal("1", Field<TMPro.LORNETIATextMeshProUGUI>(slot, "BuffCountText").text);

        PVEPrepScreenWrestlerSlot opponent = AddSlot(3);
        opponent.Populate(State.OpponentWrestlers[0], true);
        opponent.UpdateRPSFX();
        // A 0.2 s step gives the RPS effect time to appear: the opponent slot gets one, while the
        // player's slot gets none.
        Engine.Step(0.2f);
        Assert.Contains(opponent.transform.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("RPSAdvantagePrefab") && t.gameObject.activeSelf);
        slot.UpdateRPSFX();
        Engine.Step(0.2f);
        Assert.DoesNotContain(slot.transform.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("RPSAdvantagePrefab"));

        SetField(slot, "PopupPrefabName", BattleSuperstarInfoPopupController.PREFAB_NAME);
        slot.OnClickSuperstarInfo();
        Assert.Equal(new[] { "Blaze 217 +3" }, Shown("EntryTemplate(Clone)"));
        slot.OnCloseSuperstarInfo();
        // The popup entries are only gone after a frame is stepped, not right after
        // OnCloseSuperstarInfo.
        Engine.Step();
        Assert.Empty(Shown("EntryTemplate(Clone)"));

        int manageShown = 0;
        slot.ShowManageWidgetTween.OnFinished.Add(new EventDelegate(() => manageShown++));
        slot.OnClickShowManageWidget(1);
        // The count is checked with no step in between, so the tween's OnFinished has already
        // fired inside OnClickShowManageWidget.
        Assert.Equal(1, manageShown);

        slot.OnClickInfoButton(0);
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_roster_ss", Screens()[0]);
        Assert.True(mPrep.InTransition);
    }

    [Fact]
    public void RequirementShowsTheStableOrTheTrainerCount()
    {
        PVEPrepScreenWrestlerSlot slot = AddSlot(2);
        slot.ShowRequiredInfo("Stable_Firestorm");
        Assert.True(slot.WrestlerRequiredGroup.activeSelf);
        Assert.False(slot.WrestlerInfoGroup.activeSelf);
        Assert.Equal("Firestorm required", slot.RequiredInfo.text);
        Assert.Equal("UI/Stables/Firestorm", slot.RequiredLogo.sprite.name);

        // A plain number is read as a trainer count and swaps the stable logo for the trainer
        // skill icon.
        slot.ShowRequiredInfo("2");
        Assert.Equal("2 trainers required", slot.RequiredInfo.text);
        Assert.Equal("UI/Enhance/NewTrainerSkill", slot.RequiredLogo.sprite.name);

        slot.ShowRequiredInfo(null);
        Assert.False(slot.WrestlerRequiredGroup.activeSelf);
        Assert.True(slot.BookButton.activeSelf);
    }
}
