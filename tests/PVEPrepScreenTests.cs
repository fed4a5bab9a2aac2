/*
 * Drives the PVE prep screen the way the quest map opens it and checks the lineup, loot, booking,
 * healing, warnings and battle start. PVEPrepTest runs on a hero save with Blaze and Thorn on the
 * daily card and supplies the helpers. Open clicks a fresh map node for a quest, Book opens the
 * roster for a slot and picks a wrestler by its listed name, and State, Resources and Popup reach
 * the game state, the save's resources and the shared popup. Each test clicks through prep, steps
 * until idle and checks the shown texts, the local save and the GameServer's state.
 */
using System.Linq;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The PVE prep screen as the quest map opens it, on the hero save with Thorn also on the daily card.
/// </summary>
public abstract class PVEPrepTest : GameTest
{
    /// <summary>
    /// Booking both Blaze and Thorn on the daily card lets the daily card test read them as the
    /// player's lineup.
    /// </summary>
    protected PVEPrepTest() : base(HeroSave.Json("\"WR_Blaze\", \"WR_Thorn\""))
    {
    }

    protected static GameStateData State
    {
        get { return Singleton<PlayerInfoScript>.Instance.StateData; }
    }

    protected static WPResourceData Resources
    {
        get { return Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData; }
    }

    /// <summary>Opens the quest's prep as its map node does.</summary>
    protected static PVEPrepScreenController Open(string questId)
    {
        MapCylinderNodeScript node = new GameObject("node").AddComponent<MapCylinderNodeScript>();
        node.QuestID = questId;
        node.OnClickQuestNode(false, true, false);
        Host.StepUntilIdle();
        return Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>();
    }

    protected static string[] Team(WrestlerItem[] wrestlers)
    {
        return wrestlers.Select(w => w == null ? "-" : w.Form.ID).ToArray();
    }

    protected static SimplePopupController Popup
    {
        get { return Singleton<SimplePopupController>.Instance; }
    }

    /// <summary>Books the player's wrestler of this name into the slot (1-based) through the roster.</summary>
    protected static void Book(PVEPrepScreenController prep, int slot, string name)
    {
        prep.OnBookButtonPressed(slot);
        Host.StepUntilIdle();
        // The click index is the name's position in the listed entries. A name that is not listed
        // gives IndexOf's -1.
        Singleton<UIManager>.Instance.GetScreen<RosterHubController>().OnClickWrestler(Shown("entryTemplate(Clone)").IndexOf(name));
        Host.StepUntilIdle();
    }

    /// <summary>Sets a field as the Inspector would.</summary>
    protected static void SetField(object owner, string name, object value)
    {
        Host.Field(owner.GetType(), name).SetValue(owner, value);
    }
}

/// <summary>
/// Jobs 1-5 of the prep screen and the rules they rest on.
/// </summary>
public class PVEPrepScreenTests : PVEPrepTest
{
    [Fact]
    public void QuestPrepShowsOpponentsLineupLootAndConsumables()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");

        // false asks for the player's side and true for the opponent's. Quest_1_2 has two slots a
        // side, and the hero save fills only the first, with Blaze.
        Assert.Equal(new[] { "WR_Blaze", "-" }, Team(prep.GetWrestlerList(false)));
        Assert.Equal(new[] { "WR_Tide", "WR_Onyx" }, Team(prep.GetWrestlerList(true)));
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Blaze]", "[UI/WrestlersPortraitBig/Tide]", "[UI/WrestlersPortraitBig/Onyx]" }, Shown("CharacterPortraitImage"));
        Assert.Equal(new[] { "217" }, Shown("val_TalentPlayer"));
        Assert.Equal(new[] { "312" }, Shown("val_TalentOpp"));
        Assert.Equal(new[] { "First win prize" }, Shown("Label_Reward"));
        // Loot amounts appear in shown order, and the fourth, 10, carries the hard currency icon.
        Assert.Equal(new[] { "300", "2", "1", "10" }, Shown("AmountBelow"));
        Assert.Equal("[UI/Icons/Icon_HardCurrency]", Shown("Icon")[3]);
        Assert.True(Field<GameObject>(prep, "oneTimeEarnedCheck").activeSelf);
        Assert.Equal(new[] { "Red Rage", "Bandage" }, Shown("NameText"));
        CharacterBladeScript blaze = prep.playerBlades[0];
        Assert.True(Field<GameObject>(blaze, "RPSNerfIcon").activeSelf);
        Assert.False(Field<GameObject>(blaze, "RPSBuffIcon").activeSelf);
        // Opening prep turns the map camera off and marks a quest as selected.
        // PopupsConsumablesAndBackRestoreTheLineup checks that both are undone.
        Assert.False(Singleton<MapCylinderController>.Instance.MapCam.enabled);
        Assert.True(Singleton<MapCylinderController>.Instance.QuestSelected);
    }

    [Fact]
    public void DailyCardPrepShowsItsOpponentsBookedWrestlersAndThreeLootColumns()
    {
        PVEPrepScreenController prep = Open("Daily_1");

        // The daily card's booked Blaze and Thorn fill the player side instead of the save's
        // current lineup.
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, Team(prep.GetWrestlerList(false)));
        Assert.Equal(new[] { "WR_Onyx", "WR_Volt" }, Team(prep.GetWrestlerList(true)));
        Assert.Equal(new[] { "[UI/Icons/Icon_SoftCurrency]", "[UI/Icons/Icon_HealthPack]", "[UI/Icons/Icon_Consumable_RedRage]" }, Shown("Icon").Take(3));

        // A card quest with two loot tables leaves the third column empty.
        prep.OnClickBack();
        Host.StepUntilIdle();
        // Removing the third weights table before reopening leaves the third loot column with no
        // children, giving counts of 1, 1 and 0.
        DataManagerCore<QuestDataManager, QuestData>.Instance.GetData("Daily_1").WeightsTables.RemoveAt(2);
        prep = Open("Daily_1");
        Assert.Equal(new[] { 1, 1, 0 }, Field<GameObject[]>(prep, "mLootRoots").Take(3).Select(r => r.transform.childCount));
    }

    [Fact]
    public void BookOpensTheRosterForTheSlotAndTheChoiceIsBooked()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");

        // The roster for slot 2 lists every owned wrestler except Blaze, which holds slot 1. Index
        // 1 is therefore Thorn, and the player talent rises from 217 to 438.
        prep.OnBookButtonPressed(2);
        Host.StepUntilIdle();
        RosterHubController hub = Singleton<UIManager>.Instance.GetScreen<RosterHubController>();
        Assert.NotNull(hub);
        Assert.Equal(new[] { "Tide", "Thorn", "Volt", "Shade" }, Shown("entryTemplate(Clone)"));
        hub.OnClickWrestler(1);
        Host.StepUntilIdle();

        Assert.Same(prep, Singleton<UIManager>.Instance.TopScreen());
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, Team(prep.GetWrestlerList(false)));
        Assert.Equal(new[] { "438" }, Shown("val_TalentPlayer"));
    }

    [Fact]
    public void StartBattleAfterTheWarningLoadsTheBattleAndRecordsTheQuest()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");

        // Quest_1_2 first raises an Outmatched warning and nothing loads. Confirming with the
        // toggle on stores DisableWarnings[1] and loads the battle.
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Outmatched" }, Shown("TitleText"));
        Assert.DoesNotContain("LoadScene", Log);
        Field<UnityEngine.UI.Toggle>(Popup, "DontWarnToggle").isOn = true;
        Popup.OnClickConfirm();
        Host.StepUntilIdle();

        Assert.Contains("LoadScene Battle", Log);
        Assert.True(Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[1]);
        // The quest is recorded as last active both in the save and in the server's match.
        Assert.Equal("Quest_1_2", Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest);
        Assert.Equal("Quest_1_2", (string)Server.State["players"][0]["match"]["quest_id"]);
    }

    [Fact]
    public void AutoHealHealsEachBookedWrestlerOnTheServer()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");
        // Tide is booked at 108 HP. Auto-heal spends all 3 health packs to reach 216 HP, and the
        // server matches with 0 packs and its second wrestler, Tide, at 216.
        Book(prep, 2, "Tide");
        WrestlerItem tide = Resources.GetWrestler("WR_Tide");
        Assert.Equal(108, tide.GetCurrentHP());

        prep.OnClickAutoHeal();
        Host.StepUntilIdle();

        Assert.Equal(216, tide.GetCurrentHP());
        Assert.Equal(0, Resources.HealthPack);
        Assert.Equal(0, (int)Server.State["players"][0]["currencies"]["HealthPack"]);
        Assert.Equal(216, (int)Server.State["players"][0]["wrestlers"][1]["hp"]);
    }

    [Fact]
    public void StartIsRefusedForAQuestNotReached()
    {
        // The server refuses Quest_1_4, and the error popup carries the server's message and code.
        // Nothing loads and LastActiveQuest stays empty.
        PVEPrepScreenController prep = Open("Quest_1_4");

        prep.OnClickStartBattle();
        Host.StepUntilIdle();

        Assert.Equal(new[] { "The match could not start" }, Shown("TitleText"));
        Assert.Equal(new[] { "Quest Book_1 0 League_1_2 Quest_1_4 is locked (-2112)" }, Shown("MessageText"));
        Assert.DoesNotContain("LoadScene", Log);
        Assert.Equal(string.Empty, Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest);
    }

    [Fact]
    public void AnInjuredWrestlerIsRefusedBeforeTheServer()
    {
        PVEPrepScreenController prep = Open("Quest_1_1");
        // Volt was saved at 0 HP just now, so prep refuses it with an Injured wrestler popup and
        // the server never receives a match.
        Book(prep, 1, "Volt");

        prep.OnClickStartBattle();
        Host.StepUntilIdle();

        Assert.Equal(new[] { "Injured wrestler" }, Shown("TitleText"));
        Assert.DoesNotContain("LoadScene", Log);
        Assert.False(Server.State["players"][0].AsObject().ContainsKey("match"));
    }

    [Fact]
    public void PopupsConsumablesAndBackRestoreTheLineup()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");
        // Backing out and reopening first shows that a second open still works.
        prep.OnClickBack();
        Host.StepUntilIdle();
        prep = Open("Quest_1_2");
        Book(prep, 2, "Shade");

        // The opponent boost list shows without stepping. The RPS info and rewards popups stack
        // above prep, top first, and two Backs pop them.
        prep.OnClickBoost_Opponent();
        Assert.Equal(new[] { "Tide 144", "Onyx 168" }, Shown("EntryTemplate(Clone)"));
        prep.OnRPSInfoPressed();
        prep.OnClickShowRewards();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "frontEnd_loot_info", "all_rps_popup", PVEPrepScreenController.prefabName }, Screens().Take(3));
        Singleton<UIManager>.Instance.TopScreen().Back();
        Singleton<UIManager>.Instance.TopScreen().Back();

        prep.OnClickConsumables();
        Host.StepUntilIdle();
        ConsumablesSlotScript consumables = Assert.IsType<ConsumablesSlotScript>(Singleton<UIManager>.Instance.TopScreen());
        Assert.Equal(2, Field<int>(consumables, "mPlayerWrestlerCount"));
        Assert.Equal(2, Field<int>(consumables, "mOppWrestlerCount"));
        Singleton<UIManager>.Instance.TopScreen().CloseScreen();
        Host.StepUntilIdle();

        // Leaving prep removes it, turns the map camera back on, clears QuestSelected and drops
        // Shade. That leaves only Blaze in the five player slots.
        prep.OnClickBack();
        Host.StepUntilIdle();
        Assert.Null(Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>());
        Assert.True(Singleton<MapCylinderController>.Instance.MapCam.enabled);
        Assert.False(Singleton<MapCylinderController>.Instance.QuestSelected);
        Assert.Equal(new[] { "WR_Blaze", "-", "-", "-", "-" }, Team(State.PlayerWrestlers));
    }

    [Fact]
    public void ModifyOpensTheRosterScreenAndClosingItLeavesBookWorking()
    {
        PVEPrepScreenController prep = Open("Quest_1_2");
        // Blaze's blade and then the popup's second context button open the roster screen. After
        // Back, booking Shade into slot 2 still works.
        prep.GetComponentsInChildren<CharacterBladeScript>()[0].OnClickButton();
        Popup.OnClickContextButton(1);
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_roster_ss", Screens()[0]);
        Singleton<UIManager>.Instance.TopScreen().Back();
        Host.StepUntilIdle();

        Book(prep, 2, "Shade");
        Assert.Equal(new[] { "WR_Blaze", "WR_Shade" }, Team(prep.GetWrestlerList(false)));
    }

    [Fact]
    public void AutoFillTakesTheRequirementSlotFirstThenTheMostTalented()
    {
        // Quest_1_3 has one player slot, which is empty on open, so start stays off until
        // auto-fill puts Thorn there, for a talent of 221.
        PVEPrepScreenController prep = Open("Quest_1_3");
        Assert.Equal(new[] { "-" }, Team(prep.GetWrestlerList(false)));
        Assert.False(prep.StartButton.GetComponent<UnityEngine.UI.Button>().interactable);

        prep.OnClickAutoFill();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "WR_Thorn" }, Team(prep.GetWrestlerList(false)));
        Assert.True(prep.StartButton.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(new[] { "221" }, Shown("val_TalentPlayer"));
        prep.OnClickBack();
        Host.StepUntilIdle();

        prep = Open("Quest_1_2");
        prep.OnClickAutoFill();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "WR_Shade", "WR_Thorn" }, Team(prep.GetWrestlerList(false)));
    }

    [Fact]
    public void BookingARequirementSlotShowsItsStableOnlyAndATrainerSlotNeedsTheRank()
    {
        // The roster for the requirement slot lists only Blaze and Thorn.
        PVEPrepScreenController prep = Open("Quest_1_3");
        prep.OnBookButtonPressed(1);
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Blaze", "Thorn" }, Shown("entryTemplate(Clone)"));
        Singleton<UIManager>.Instance.TopScreen().CloseScreen();
        Host.StepUntilIdle();
        prep.OnClickBack();
        Host.StepUntilIdle();

        // Slot 1 of Quest_1_5 needs rank, so no roster opens, a popup explains why and prep is not
        // left in transition.
        prep = Open("Quest_1_5");
        prep.OnBookButtonPressed(1);
        Host.StepUntilIdle();
        Assert.Null(Singleton<UIManager>.Instance.GetScreen<RosterHubController>());
        Assert.Equal(new[] { "Trainers required" }, Shown("TitleText"));
        Assert.Equal(new[] { "This slot needs a higher rank." }, Shown("MessageText"));
        Assert.False(prep.InTransition);
    }

    [Fact]
    public void TooFewHealthPacksOffersAConversionThenHeals()
    {
        // Packs are zeroed locally and on the server, so the heal needs a conversion. 10 hard
        // currency buys 5 packs and 3 go on Tide, leaving 2 packs and 40 - 10 = 30 hard currency.
        Resources.AddCurrency("HealthPack", -3);
        Server.State["players"][0]["currencies"]["HealthPack"] = 0;
        PVEPrepScreenController prep = Open("Quest_1_1");
        Book(prep, 1, "Tide");

        prep.OnClickAutoHeal();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Spend 10 Cash for 5 Health packs?" }, Shown("MessageText"));
        Popup.OnClickConfirm();
        Host.StepUntilIdle();

        Assert.Equal(216, Resources.GetWrestler("WR_Tide").GetCurrentHP());
        Assert.Equal(2, Resources.HealthPack);
        Assert.Equal(30, Resources.HardCurrency);
    }

    [Fact]
    public void WithoutTheGemsTheHealthPackPurchaseIsUnpaid()
    {
        // Hard currency drops from 40 to 5, below the 10 asked, so the purchase fails and Tide
        // stays at 108 HP with no packs.
        Resources.AddCurrency("HealthPack", -3);
        Resources.AddCurrency("HardCurrency", -35);
        PVEPrepScreenController prep = Open("Quest_1_1");
        Book(prep, 1, "Tide");

        prep.OnClickAutoHeal();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Health packs" }, Shown("TitleText"));
        Assert.Equal(new[] { "Buy health packs for 10 Cash?" }, Shown("MessageText"));
        Popup.OnClickConfirm();
        Host.StepUntilIdle();

        Assert.Equal(new[] { "Purchase not completed" }, Shown("TitleText"));
        Assert.Equal(108, Resources.GetWrestler("WR_Tide").GetCurrentHP());
        Assert.Equal(0, Resources.HealthPack);
    }

    [Fact]
    public void TrainerDisadvantageWarnsUntilTurnedOff()
    {
        // Closing the No trainers warning with the toggle on stores nothing and starts nothing.
        // Setting DisableWarnings[7] directly lets the next start go straight to the battle.
        PVEPrepScreenController prep = Open("Quest_1_3");
        prep.OnClickAutoFill();
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "No trainers" }, Shown("TitleText"));
        Field<UnityEngine.UI.Toggle>(Popup, "DontWarnToggle").isOn = true;
        Popup.OnClickClose();
        Assert.False(Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[7]);
        Assert.DoesNotContain("LoadScene", Log);

        Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[7] = true;
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Contains("LoadScene Battle", Log);
    }

    [Fact]
    public void HealthWarningOnlyPastItsShareOfFullHealth()
    {
        // 699 of 1000 warns and 700 of 1000 does not, so the cut sits at 70% of full health. Tide
        // at 108 HP raises Low health, and at 152 HP the start goes through.
        Assert.True(PVEPrepScreenController.IsHealthWarningRequired(699f, 1000f));
        Assert.False(PVEPrepScreenController.IsHealthWarningRequired(700f, 1000f));

        PVEPrepScreenController prep = Open("Quest_1_1");
        Book(prep, 1, "Tide");
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Low health" }, Shown("TitleText"));
        Popup.OnClickClose();

        Resources.GetWrestler("WR_Tide").SetCurrentHP(152);
        prep.OnClickStartBattle();
        Host.StepUntilIdle();
        Assert.Contains("LoadScene Battle", Log);
    }

    [Fact]
    public void WrestlerCountFollowsTheQuestAndPvpIsFiveAside()
    {
        int player;
        int opponent;
        // No quest gives one wrestler a side and Quest_1_2 gives two. With IsPVP set it is five a
        // side, whatever the quest.
        PVEPrepScreenController.GetWrestlerCount(null, out player, out opponent);
        Assert.Equal((1, 1), (player, opponent));
        QuestData quest = DataManagerCore<QuestDataManager, QuestData>.Instance.GetData("Quest_1_2");
        PVEPrepScreenController.GetWrestlerCount(quest, out player, out opponent);
        Assert.Equal((2, 2), (player, opponent));
        State.IsPVP = true;
        PVEPrepScreenController.GetWrestlerCount(quest, out player, out opponent);
        Assert.Equal((5, 5), (player, opponent));

        // Opening prep sets IsPVP back to false, so the screen builds two blades for Quest_1_2.
        PVEPrepScreenController prep = Open("Quest_1_2");
        Assert.False(State.IsPVP);
        Assert.Equal(2, prep.PlayerWrestlerCount);
        Assert.Equal(2, prep.playerBlades.Count);
    }
}
