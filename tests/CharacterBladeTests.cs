/*
 * Drives CharacterBladeScript through the screens that hold it: each test loads HeroSave's data,
 * pushes the fight card hub for the daily league's card, and reads the hub's blades by slot.
 * Assertions check the blade's sprite names, colours, active objects and texts, as well as the
 * fight card, the roster screen and the popup that a tap opens. A tap opens screens through the
 * host, so the tests call Host.StepUntilIdle before reading the screen stack, whose first entry is
 * the top screen. Tint tests hook the three tint tweens' finish events and advance the engine one
 * step at a time.
 */
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The blade as the daily fight card (frontEnd_fight_card_hub) and the prep screen show it: Blaze
/// booked in slot 0 (Blaze required), slot 1 empty (a Golden Era wrestler required).
/// </summary>
public class CharacterBladeTests : GameTest
{
    private readonly FightClubController mHub;
    private readonly List<string> mTweens = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so every Fact starts with a fresh hub pushed over
    /// HeroSave's data, showing the League_Daily fight card.
    /// </summary>
    public CharacterBladeTests() : base(HeroSave.Json())
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("fightCard", Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID("League_Daily"));
        mHub = (FightClubController)Host.Push(FightClubController.PREFAB_NAME, info);
    }

    /// <summary>
    /// Reads the hub's mBlades list, so slot 0 is Blaze's and slot 1 is the empty Golden Era slot.
    /// </summary>
    private CharacterBladeScript Blade(int slot)
    {
        return Field<List<CharacterBladeScript>>(mHub, "mBlades")[slot];
    }

    /// <summary>
    /// Gives null when the image has no sprite, so assertions can compare sprite names such as
    /// UI/WrestlersPortraitBig/Blaze directly.
    /// </summary>
    private static string Sprite(Image image)
    {
        return image.sprite == null ? null : image.sprite.name;
    }

    /// <summary>
    /// Each tween adds its tag when it finishes, so the list keeps the order in which tints ran;
    /// turning on isAutoUpdateTintState lets the blade change its own tint on later engine steps.
    /// </summary>
    private void RecordTweens(CharacterBladeScript blade)
    {
        blade.damageTintTween.OnFinished.Add(new EventDelegate(() => mTweens.Add("damage")));
        blade.injuredTintTween.OnFinished.Add(new EventDelegate(() => mTweens.Add("injured")));
        blade.healingTintTween.OnFinished.Add(new EventDelegate(() => mTweens.Add("healing")));
        blade.isAutoUpdateTintState = true;
    }

    private static SimplePopupController Popup
    {
        get { return Singleton<SimplePopupController>.Instance; }
    }

    [Fact]
    public void FilledBladeShowsTheWrestler()
    {
        CharacterBladeScript blade = Blade(0);
        Assert.Same(HeroSave.Owned("WR_Blaze"), blade.Wrestler);
        Assert.Equal("UI/WrestlersPortraitBig/Blaze", Sprite(blade.CharacterPortraitImage));
        // The frame colour is compared as an (r, g, b) tuple; alpha is not checked.
        Color frame = Field<Image>(blade, "BackgroundImage").color;
        Assert.Equal((0.61f, 0.2f, 0.2f), (frame.r, frame.g, frame.b));
        Assert.Equal(3, Field<Image[]>(blade, "RarityStars").Count(s => s.gameObject.activeSelf));
        Assert.Equal("UI/ClassIcons/ClassRed", Sprite(Field<Image>(blade, "ClassIcon")));
        Image[] pips = Field<Image[]>(blade, "MovePips");
        Assert.True(Field<GameObject>(blade, "MovePipsGroup").activeSelf);
        // Only the first three pips are checked: the first two are shown and the third is hidden.
        Assert.Equal(new[] { true, true, false }, pips.Take(3).Select(p => p.gameObject.activeSelf));
        Assert.True(pips[0].color == Singleton<SharedSpritesHolder>.Instance.GetGemColor(GemType.Red));
        Assert.Equal("1", Field<Text>(blade, "val_GearLevel").text);
        Assert.True(Field<GameObject>(blade, "BoostedIcon").activeSelf);
        // Blaze is the player's own wrestler, so the hero-only images show and the opponent-only
        // ones stay hidden.
        Assert.True(blade.HeroOnlyImages[0].activeSelf);
        Assert.False(blade.OppOnlyImages[0].activeSelf);
        Assert.True(Field<GameObject>(blade, "SetGroup").activeSelf);
    }

    [Fact]
    public void EmptySlotsShowTheFightCardAndQuestRequirements()
    {
        CharacterBladeScript golden = Blade(1);
        Assert.Null(golden.Wrestler);
        Assert.False(Field<GameObject>(golden, "SetGroup").activeSelf);
        Assert.Equal("UI/Eras/Era_Golden", Sprite(Field<Image[]>(golden, "RequirmentIcons")[0]));
        // An empty slot still carries fight-card requirement info, and its requirement icon shows
        // the Golden Era.
        Assert.True(golden.hasRequiredInfoFightCard());

        // Emptied, the Blaze slot shows the required superstar's portrait, greyed.
        Blade(0).FightCardSetWrestler(null, false, true);
        Assert.Equal("UI/WrestlersPortraitBig/Blaze", Sprite(Blade(0).CharacterPortraitImage));
        Assert.True(Blade(0).CharacterPortraitImage.color == Color.gray);

        // A prep screen for Quest_1_3 is pushed over the hub; its player blade shows the quest's
        // stable requirement, and its opponent blade shows Thorn with the opponent-only images.
        PVEPrepScreenController prep = (PVEPrepScreenController)Host.Push(PVEPrepScreenController.prefabName, Host.Info("Quest=Quest_1_3"));
        Assert.Equal("UI/Stables/Firestorm", Sprite(Field<Image[]>(prep.playerBlades[0], "RequirmentIcons")[0]));
        CharacterBladeScript opponent = Field<List<CharacterBladeScript>>(prep, "opponentBlades")[0];
        Assert.Equal("UI/WrestlersPortraitBig/Thorn", Sprite(opponent.CharacterPortraitImage));
        Assert.True(opponent.OppOnlyImages[0].activeSelf);
        Assert.False(opponent.HeroOnlyImages[0].activeSelf);
    }

    [Fact]
    public void BladeRefilledShowsItsMovePipsAndOwnBacking()
    {
        // Booking Thorn into the empty slot swaps the unset group for the move pips.
        Blade(1).FightCardSetWrestler(HeroSave.Owned("WR_Thorn"), false, true);
        Assert.Equal("UI/WrestlersPortraitBig/Thorn", Sprite(Blade(1).CharacterPortraitImage));
        Assert.True(Field<GameObject>(Blade(1), "MovePipsGroup").activeSelf);
        Assert.False(Field<GameObject>(Blade(1), "UnsetGroup").activeSelf);

        // A blade that showed a kaiju drops the kaiju backing for the next wrestler.
        Blade(1).Populate(HeroSave.Form("WR_Kaiju_Rex"), false, 1, false, null, true);
        Assert.Equal("UI/WrestlersPortraitBig/bg_kaiju", Sprite(Field<Image>(Blade(1), "ODLBackgroundImage")));
        // Thorn's green backing replaces bg_kaiju, so the kaiju backing does not carry over from
        // the previous Populate call.
        Blade(1).Populate(HeroSave.Owned("WR_Thorn"), false, 1, false, null, true);
        Assert.Equal("UI/WrestlersPortraitBig/bg_green", Sprite(Field<Image>(Blade(1), "ODLBackgroundImage")));
    }

    [Fact]
    public void TintFollowsTheWrestlersHealth()
    {
        CharacterBladeScript blade = Blade(0);
        RecordTweens(blade);
        WrestlerItem blaze = blade.Wrestler;
        // Once the screen settles, no tween has finished yet, so the blade as first shown starts
        // no tint.
        Host.StepUntilIdle();
        Assert.Empty(mTweens);

        // One engine step follows each HP change: lowered HP gives damage, zero gives injured, and
        // restoring blaze.HP gives healing.
        blaze.CurrentHP = 100;
        Engine.Step();
        blaze.CurrentHP = 0;
        Engine.Step();
        blaze.CurrentHP = blaze.HP;
        Engine.Step();
        // After the extra step the list must still hold exactly three entries, so full health
        // fires no further tween.
        Engine.Step();
        Assert.Equal(new[] { "damage", "injured", "healing" }, mTweens);
    }

    [Fact]
    public void TintCountsTheHpRegainedSinceTheLastUpdate()
    {
        // Unix seconds, the unit of the HPUpdatedTime values built below.
        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        CharacterBladeScript blade = Blade(1);
        RecordTweens(blade);
        // Volt (165 HP) was knocked out long ago: healed by time, its blade stays at full tint.
        WrestlerItem healed = new WrestlerItem(new Dictionary<string, object> { { "FormID", "WR_Volt" }, { "Level", 2L }, { "CurrentHP", 0L }, { "HPUpdatedTime", now - 600 * 60 } });
        blade.Populate(healed, false, 1);
        Engine.Step();
        Assert.Empty(mTweens);

        // Knocked out ten minutes ago: 10 HP back, hurt but no longer injured.
        WrestlerItem recovering = new WrestlerItem(new Dictionary<string, object> { { "FormID", "WR_Volt" }, { "Level", 2L }, { "CurrentHP", 0L }, { "HPUpdatedTime", now - 600 } });
        // The same blade is refilled, and its tween list is still empty from the first case, so
        // the single damage entry comes from this wrestler alone.
        blade.Populate(recovering, false, 1);
        Engine.Step();
        Assert.Equal(new[] { "damage" }, mTweens);
    }

    [Fact]
    public void AdvantageCountsWinsAndLossesAndRunsTheRpsCallback()
    {
        CharacterBladeScript blade = Blade(0);
        // Onyx is even against Blaze and the null slot is skipped, so the two Thorn entries give a
        // buff count of 2 and Tide gives the loss; that loss shows the nerf icon with an empty
        // count text.
        blade.ShowRPSBuffAndNerf(new[] { HeroSave.Form("WR_Thorn"), HeroSave.Form("WR_Thorn", 5), HeroSave.Form("WR_Tide"), HeroSave.Form("WR_Onyx"), null });
        Assert.True(Field<GameObject>(blade, "RPSBuffIcon").activeSelf);
        Assert.Equal("2", Field<Text>(blade, "RPSBuffNumText").text);
        Assert.True(Field<GameObject>(blade, "RPSNerfIcon").activeSelf);
        Assert.Equal(string.Empty, Field<Text>(blade, "RPSNerfNumText").text);

        // Wiring the callback to ShowRPSPopup makes the tap open all_rps_popup on top of the
        // stack.
        blade.onClickRPS = blade.ShowRPSPopup;
        blade.OnClickRPS();
        Host.StepUntilIdle();
        Assert.Equal("all_rps_popup", Screens()[0]);
    }

    [Fact]
    public void EvenMatchupsAndEmptySlotsCountNothing()
    {
        // Onyx, Blaze and Shade are all even against Blaze, so neither icon shows.
        Blade(0).ShowRPSBuffAndNerf(new[] { HeroSave.Form("WR_Onyx"), HeroSave.Form("WR_Blaze"), HeroSave.Form("WR_Shade") });
        Assert.False(Field<GameObject>(Blade(0), "RPSBuffIcon").activeSelf);
        Assert.False(Field<GameObject>(Blade(0), "RPSNerfIcon").activeSelf);

        // Blade 1 holds no wrestler, so the Thorn and Tide matchups that counted for Blaze count
        // nothing here.
        Blade(1).ShowRPSBuffAndNerf(new[] { HeroSave.Form("WR_Thorn"), HeroSave.Form("WR_Tide") });
        Assert.False(Field<GameObject>(Blade(1), "RPSBuffIcon").activeSelf);
        Assert.False(Field<GameObject>(Blade(1), "RPSNerfIcon").activeSelf);
    }

    [Fact]
    public void InfoButtonsShowTheWeaponAndBoostTooltips()
    {
        CharacterBladeScript blade = Blade(0);
        // The weapon tap activates the shared tooltip controller's object.
        blade.OnClickWeapon();
        Assert.True(Singleton<UIToolTipController>.Instance.gameObject.activeSelf);

        blade.OnClickBoostInfo();
        Assert.Equal(new[] { "Firestorm members hit harder." }, Shown("ToolTipText"));
    }

    [Fact]
    public void TapOnAFilledSlotOffersReplaceAndModify()
    {
        Blade(0).OnClickButton();
        Assert.True(Popup.IsActive);
        Assert.Equal(new[] { "Replace" }, Shown("ContextButtonTexts[0]"));
        Assert.Equal(new[] { "Modify" }, Shown("ContextButtonTexts[1]"));

        // Context button 1 is Modify, which opens frontEnd_roster_ss.
        Popup.OnClickContextButton(1);
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_roster_ss", Screens()[0]);

        Blade(0).OnClickButton();
        // Context button 0 is Replace, which opens the roster hub offering the wrestlers who may
        // take this slot.
        Popup.OnClickContextButton(0);
        Host.StepUntilIdle();
        RosterHubController roster = Assert.IsType<RosterHubController>(Singleton<UIManager>.Instance.TopScreen());
        // The slot asks for Blaze, who is booked already, so no one else is offered.
        Assert.Empty(Field<List<WrestlerItem>>(roster, "mChoices"));
    }

    [Fact]
    public void TapOnAnEmptySlotBooksTheWrestlerPicked()
    {
        Blade(1).OnClickButton();
        Host.StepUntilIdle();
        // An empty slot skips the context popup and goes straight to the roster.
        Assert.False(Popup.IsActive);
        RosterHubController roster = Assert.IsType<RosterHubController>(Singleton<UIManager>.Instance.TopScreen());
        // Only the Golden Era wrestlers the slot asks for are offered.
        Assert.Equal(new[] { "Thorn", "Volt" }, Shown("entryTemplate(Clone)"));
        // Picking the first entry, Thorn, returns to the hub, writes Thorn into slot 1 of the
        // card, and redraws that blade.
        roster.OnClickWrestler(0);
        Host.StepUntilIdle();
        Assert.Same(mHub, Singleton<UIManager>.Instance.TopScreen());
        Assert.Same(HeroSave.Owned("WR_Thorn"), mHub.currentFightCard.Wrestlers[1]);
        Assert.Equal("UI/WrestlersPortraitBig/Thorn", Sprite(Blade(1).CharacterPortraitImage));
    }

    [Fact]
    public void CanSetWrestlerChecksTheSlotRequirement()
    {
        WrestlerItem blaze = HeroSave.Owned("WR_Blaze");
        WrestlerItem thorn = HeroSave.Owned("WR_Thorn");
        // Slot 0 requires Blaze, so Thorn is refused there, while Thorn meets slot 1's Golden Era
        // requirement.
        Assert.False(Blade(0).CanSetWrestler(thorn));
        Assert.True(Blade(1).CanSetWrestler(thorn));

        // A filled slot keeps its requirement: Thorn cannot take Blaze's place, so the slot clears.
        Assert.True(Blade(0).FightCardSetWrestler(thorn, false));
        Assert.Null(mHub.currentFightCard.Wrestlers[0]);

        // Volt is injured: refused, the slot unchanged.
        Assert.True(Blade(1).FightCardSetWrestler(HeroSave.Owned("WR_Volt"), false));
        Assert.Null(mHub.currentFightCard.Wrestlers[1]);

        Assert.True(Blade(1).FightCardSetWrestler(thorn, false));
        // Blaze returns to slot 0 with forceSet, the third argument, set, and the card now reads
        // Blaze then Thorn.
        Assert.True(Blade(0).FightCardSetWrestler(blaze, true, true));
        Assert.Equal(new[] { blaze, thorn }, mHub.currentFightCard.Wrestlers);
        // Nothing differs now, and without forceSet nothing is taken.
        Assert.False(Blade(0).FightCardSetWrestler(blaze, false));
        Assert.Same(blaze, Blade(0).Wrestler);
    }

    [Fact]
    public void NoOneMeetingTheRequirementOffersTheLootInstead()
    {
        // With every owned Golden Era wrestler removed, no one can take slot 1, so the tap opens
        // frontEnd_fight_card_modals over the hub instead of the roster.
        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers.RemoveAll(w => w.Form.EraIDs.Contains("Era_Golden"));
        Blade(1).OnClickButton();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "frontEnd_fight_card_modals", FightClubController.PREFAB_NAME }, Screens().Take(2));
        // Backing out of the modal returns to the hub before the second case.
        Singleton<UIManager>.Instance.TopScreen().Back();
        Host.StepUntilIdle();

        // A requirement with an empty superstar ID and no eras, and no wrestler at all.
        Blade(1).Populate(null, false, 1, false, new FightCardSlotRequirement(new Dictionary<string, object> { { "SuperStarID", "" } }));
        // With the roster emptied as well, the bare requirement leads to the same modal.
        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers.Clear();
        Blade(1).OnClickButton();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "frontEnd_fight_card_modals", FightClubController.PREFAB_NAME }, Screens().Take(2));
    }

    [Fact]
    public void ReplaceOnAPrepScreenOverTheFightCardBooksForThePrepScreen()
    {
        // The stack is walked from the top: the prep screen's own booking opens, not the card's.
        PVEPrepScreenController prep = (PVEPrepScreenController)Host.Push(PVEPrepScreenController.prefabName, Host.Info("Quest=Quest_1_2"));
        // The prep screen's first player blade, then Replace, opens the roster for the prep screen
        // even though the hub beneath it also has blades.
        prep.playerBlades[0].OnClickButton();
        Popup.OnClickContextButton(0);
        Host.StepUntilIdle();
        RosterHubController roster = Assert.IsType<RosterHubController>(Singleton<UIManager>.Instance.TopScreen());
        // A copy of the card's wrestlers taken before the pick, to show afterwards that the card
        // did not change.
        WrestlerItem[] card = mHub.currentFightCard.Wrestlers.ToArray();
        WrestlerItem picked = Field<List<WrestlerItem>>(roster, "mChoices")[0];
        roster.OnClickWrestler(0);
        // The pick lands in the prep screen's slot; the fight card is left as it was.
        Assert.Same(picked, Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0]);
        Assert.Equal(card, mHub.currentFightCard.Wrestlers);
    }
}
