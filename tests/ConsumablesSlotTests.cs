/*
 * Exercises the consumables screen the way the prep screen opens it, and reads its state back
 * through private fields and the UI manager's top screen. Every test starts from the HeroSave data
 * given to the base class, so the equipped and owned consumables come from that save. PushOver
 * writes the player's team into StateData, fixes two opponents, and pushes the screen with
 * matching counts. After any click that opens a screen or popup, Host.StepUntilIdle runs before
 * the assertions. PlayerSaveTests checks a full round trip: edit SaveData, write with SaveWP,
 * rebuild with Engine.Reset, then compare the reloaded object.
 */
using System.Linq;
using MisaFen;
using MisaFen.Managers.Gacha;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The consumables screen (frontEnd_consumables_slot) as the prep screen pushes it, with the player's
/// save; Red Rage equipped, Red Rage and Bandage owned.
/// </summary>
public class ConsumablesSlotTests : GameTest
{
    public ConsumablesSlotTests() : base(HeroSave.Json())
    {
    }

    private static PlayerInfoScript Player
    {
        get { return Singleton<PlayerInfoScript>.Instance; }
    }

    private static SimplePopupController Popup
    {
        get { return Singleton<SimplePopupController>.Instance; }
    }

    /// <summary>The screen pushed with the counts the prep screen passes, over a team set up by hand.</summary>
    private static ConsumablesSlotScript PushOver(params string[] team)
    {
        // Only the first team.Length slots are overwritten, and the other slots keep what the save
        // holds. The team must not be longer than PlayerWrestlers.
        for (int i = 0; i < team.Length; i++)
        {
            Player.StateData.PlayerWrestlers[i] = HeroSave.Owned(team[i]);
        }
        // The opponents are always WR_Tide at index 0 and WR_Onyx at index 1, which matches the
        // OppWrestlerCount of 2 passed below.
        Player.StateData.OpponentWrestlers[0] = HeroSave.Form("WR_Tide");
        Player.StateData.OpponentWrestlers[1] = HeroSave.Form("WR_Onyx");
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("PlayerWrestlerCount", team.Length);
        info.Add("OppWrestlerCount", 2);
        // The cast throws if the prefab's screen is not a ConsumablesSlotScript, so a test fails
        // there and not at a later null.
        return (ConsumablesSlotScript)Host.Push(ConsumablesSlotScript.PREFAB_NAME, info);
    }

    private static CharacterBladeScript[] Blades(ConsumablesSlotScript screen, string grid)
    {
        // The field named by grid is read by reflection. GetComponentsInChildren without
        // includeInactive skips inactive blades, so only visible blades are returned, in hierarchy
        // order.
        return Field<GameObject>(screen, grid).GetComponentsInChildren<CharacterBladeScript>();
    }

    private static string Text(ConsumablesSlotScript screen, string name)
    {
        return Field<LORNETIATextMeshProUGUI>(screen, name).text;
    }

    private static bool Warned
    {
        // True once the player has ticked the don't-warn toggle on the useless-item popup.
        get { return Player.SaveData.PlayerData.DisableWarnings[MiscParams.UselessConsumableWarningPos]; }
    }

    [Fact]
    public void PrepScreenOpensTheConsumablesOfItsTeam()
    {
        // Host.Apply calls a screen method by name. Auto-fill has to run before the consumables
        // button so that the team the screen reads is already filled.
        UIScreen prep = Host.Push(PVEPrepScreenController.prefabName, Host.Info("Quest=Quest_1_2"));
        Host.Apply(prep, "OnClickAutoFill");
        Host.Apply(prep, "OnClickConsumables");
        ConsumablesSlotScript screen = Assert.IsType<ConsumablesSlotScript>(Singleton<UIManager>.Instance.TopScreen());

        // Both of the first two slots must be filled by auto-fill, and the hero blades must show
        // exactly these wrestlers in slot order.
        WrestlerItem[] team = Player.StateData.PlayerWrestlers.Take(2).ToArray();
        Assert.All(team, Assert.NotNull);
        Assert.Equal(team, Blades(screen, "bladeGridHero").Select(b => b.Wrestler));
        CharacterBladeScript[] opponents = Blades(screen, "bladeGridOpp");
        Assert.Equal(new[] { "WR_Tide", "WR_Onyx" }, opponents.Select(b => b.Wrestler.Form.ID));

        // Only the first three equipped slots are checked. The third holds no consumable, so its
        // ID maps to null.
        ConsumableTileScript[] slots = Field<GameObject[]>(screen, "equippedConsumableParents").Take(3).Select(p => p.GetComponentInChildren<ConsumableTileScript>()).ToArray();
        Assert.Equal(new[] { "CN_RedRage", "CN_Bandage", null }, slots.Select(t => t.Consumable == null ? null : t.Consumable.ID));
        // The static SelectedTile starts on the first equipped slot, so the detail panel describes
        // Red Rage. The panel shows Qty: 1, while the owned list below shows 2 for the same item.
        Assert.Same(slots[0], ConsumableTileScript.SelectedTile);
        Assert.Equal("RED RAGE", Text(screen, "Name"));
        Assert.Equal("Red moves deal 20% more damage.", Text(screen, "Description"));
        Assert.Equal("Qty: 1", Text(screen, "Quantity"));
        Assert.Equal("UI/MoveCards/RedRage", Field<Image>(screen, "EffectIcon").sprite.name);
        // The warning button is expected exactly when no team member's main gem is red. For
        // example, a team with no red gem against equipped Red Rage shows the button.
        bool redOnTeam = team.Any(w => w.GetMainGemType() == GemType.Red);
        Assert.Equal(!redOnTeam, Field<GameObject>(screen, "warningButton").activeSelf);

        // The owned list is read from the scroller's container. The expected order is Bandage then
        // Red Rage, with amounts 5 and 2.
        ConsumableTileScript[] owned = screen.scroller.myScroller.Container.GetComponentsInChildren<ConsumableTileScript>();
        Assert.Equal(new[] { "Bandage", "Red Rage" }, owned.Select(t => t.NameText.text));
        Assert.Equal(new[] { "5", "2" }, owned.Select(t => t.AmountText.text));
        Assert.False(Field<GameObject>(screen, "emptyListPrompt").activeSelf);
    }

    [Fact]
    public void HighlightFadesTheRestOfTheTeam()
    {
        ConsumablesSlotScript screen = PushOver("WR_Thorn", "WR_Shade");
        // Going by the assertions, index 3 leaves only the second opponent at full alpha and fades
        // every other card. Index 0 leaves only the first player card at full alpha.
        screen.SetSSHighlighted(3);
        Assert.All(screen.playerWrestlers, w => Assert.Equal(ConsumablesWrestlerItemScript.FadedAlpha, w.FadeGroup.alpha));
        Assert.Equal(1f, screen.oppWrestlers[1].FadeGroup.alpha);
        Assert.Equal(ConsumablesWrestlerItemScript.FadedAlpha, screen.oppWrestlers[0].FadeGroup.alpha);

        screen.SetSSHighlighted(0);
        Assert.Equal(1f, screen.playerWrestlers[0].FadeGroup.alpha);
        Assert.Equal(ConsumablesWrestlerItemScript.FadedAlpha, screen.oppWrestlers[1].FadeGroup.alpha);

        // Resetting puts every player and opponent card back to alpha 1.
        screen.ResetSSHighlights();
        Assert.All(screen.playerWrestlers.Concat(screen.oppWrestlers), w => Assert.Equal(1f, w.FadeGroup.alpha));
    }

    [Fact]
    public void GetMoreOpensTheConsumableGrabBag()
    {
        ConsumablesSlotScript screen = PushOver("WR_Blaze");
        screen.OnClickGetMore();
        Host.StepUntilIdle();
        GrabBagModalScript bag = Assert.IsType<GrabBagModalScript>(Singleton<UIManager>.Instance.TopScreen());
        Assert.Equal("Consumable Crate", bag.BagName.text);
        Assert.Equal("20", bag.Price.text);
        // Opening the bag registers the consumable upsell bag among the purchasable bags.
        Assert.True(Singleton<GrabBagManager>.Instance.purchaseableGrabBags.ContainsKey(MiscParams.GrabBagUpSell_Consumable));
        // The consumables screen hides its FocusRoot while the modal is on top, and shows it again
        // once the modal closes.
        Assert.False(screen.FocusRoot.activeSelf);

        bag.CloseScreen();
        Host.StepUntilIdle();
        Assert.Same(screen, Singleton<UIManager>.Instance.TopScreen());
        Assert.True(screen.FocusRoot.activeSelf);
    }

    [Fact]
    public void GetMoreWithTheBagSoldOutOpensTheStoreOffers()
    {
        // Setting the server's first grab bag to zero stock before the push leaves no purchasable
        // bag. Get More then opens the store instead of the crate.
        Server.State["grab_bags"][0]["stock"] = 0;
        ConsumablesSlotScript screen = PushOver("WR_Blaze");
        screen.OnClickGetMore();
        Host.StepUntilIdle();
        Assert.Empty(Singleton<GrabBagManager>.Instance.purchaseableGrabBags);
        // Screens() lists the top screen first, so the store sits directly over the consumables
        // screen.
        Assert.Equal(new[] { "frontEnd_store", ConsumablesSlotScript.PREFAB_NAME }, Screens().Take(2));
    }

    [Fact]
    public void LeavingWithAUselessItemWarnsUntilToldNotTo()
    {
        // This team draws the useless-item warning, so the warning button rule predicts that
        // neither wrestler has a red main gem.
        ConsumablesSlotScript screen = PushOver("WR_Thorn", "WR_Shade");
        screen.OnClickContinue();
        Host.StepUntilIdle();
        Assert.True(Popup.IsActive);
        Assert.Equal("Useless item", Field<KFFTextMeshProUGUI>(Popup, "TitleText").text);

        // Cancelled: the screen stays and the warning stays on.
        Popup.OnClickClose();
        Host.StepUntilIdle();
        Assert.Same(screen, Singleton<UIManager>.Instance.TopScreen());
        Assert.False(Warned);

        screen.OnClickContinue();
        // The toggle has to be set before confirming. Confirming both stores the flag and leaves
        // the screen, so the top screen becomes null.
        Field<Toggle>(Popup, "DontWarnToggle").isOn = true;
        Popup.OnClickConfirm();
        Host.StepUntilIdle();
        Assert.True(Warned);
        Assert.Null(Singleton<UIManager>.Instance.TopScreen());

        // A fresh screen with the same useless loadout now continues straight through, because the
        // stored flag suppresses the popup.
        screen = PushOver("WR_Thorn", "WR_Shade");
        screen.OnClickContinue();
        Host.StepUntilIdle();
        Assert.False(Popup.IsActive);
        Assert.Null(Singleton<UIManager>.Instance.TopScreen());
    }

    [Fact]
    public void UsefulItemsLeaveWithoutAWarning()
    {
        // WR_Blaze keeps the warning button hidden, so by the red-gem rule this team counts as
        // useful.
        ConsumablesSlotScript screen = PushOver("WR_Blaze", "WR_Shade");
        Assert.False(Field<GameObject>(screen, "warningButton").activeSelf);
        screen.OnClickContinue();
        Host.StepUntilIdle();
        Assert.False(Popup.IsActive);
        Assert.Null(Singleton<UIManager>.Instance.TopScreen());
    }
}

/// <summary>
/// The player's save: loaded from the persistent data folder, written back with SaveWP.
/// </summary>
public class PlayerSaveTests : GameTest
{
    public PlayerSaveTests() : base(HeroSave.Json())
    {
    }

    [Fact]
    public void AChangeSavedIsThereOnTheNextLoad()
    {
        // Changes are made in four areas of the save: wrestler HP, the current wrestler, the
        // selected consumables and quest progress. This checks that all of them are written.
        WPSaveData save = Singleton<PlayerInfoScript>.Instance.SaveData;
        save.ResourcesData.GetWrestler("WR_Tide").CurrentHP = 50;
        save.ResourcesData.SetCurrentWrestler(save.ResourcesData.GetWrestler("WR_Shade"), 0);
        // The save already selects CN_RedRage, so Add appends and the reloaded list must keep both
        // entries in this order.
        save.PlayerData.SelectedConsumableIDs.Add("CN_Bandage");
        save.PVEProgressionData.LastActiveQuest = "Quest_1_3";
        Singleton<PlayerInfoScript>.Instance.SaveWP(null);

        // After the reset, SaveData has to be a new object. NotSame proves the values came from a
        // reload and not from the edited instance.
        Engine.Reset();
        WPSaveData loaded = Singleton<PlayerInfoScript>.Instance.SaveData;
        Assert.NotSame(save, loaded);
        Assert.Equal(50, loaded.ResourcesData.GetWrestler("WR_Tide").CurrentHP);
        Assert.Equal("WR_Shade", loaded.ResourcesData.GetCurrentWrestler().Form.ID);
        Assert.Equal(new[] { "CN_RedRage", "CN_Bandage" }, loaded.PlayerData.SelectedConsumableIDs);
        Assert.Equal("Quest_1_3", loaded.PVEProgressionData.LastActiveQuest);
    }
}
