/*
 * Drives the PVP team screen through the same presses the UI makes. Open pushes it and Settle
 * steps frames, and Host.Apply sends each press as a string such as "OnBookButtonPressed:2".
 * Assertions then read visible labels, the blades, the save file on disk and the server's player
 * record. The constructor loads the hero save and runs the PVP fetch whose results the screen
 * shows on opening. Tests that need another state set it before pressing, through Have,
 * SetSaveTeam, SetCurrentHP or the ICMultiplayer statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The PVP team screen as the PVP hub opens it, on the hero save with the server stand-in.
/// </summary>
public class PVPOffensiveTests : GameTest
{
    public PVPOffensiveTests() : base(HeroSave.Json())
    {
        // The rating shown on opening comes from this fetch; the test that clears
        // ICMultiplayer.lastTournamentPlayerData sees 0 instead.
        Host.FetchPvp();
    }

    private static WPMultiplayerData Teams
    {
        // Read through the singleton on every access, so assertions see the save data as it stands
        // after a press.
        get { return Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData; }
    }

    private JsonObject Hero
    {
        // Picks the record whose id is p_hero out of the server's players array; First throws if
        // it is missing. It is evaluated on each access, so it reflects the server state at the
        // moment of the assertion.
        get { return Server.State["players"].AsArray().First(p => (string)p["id"] == "p_hero").AsObject(); }
    }

    /// <summary>Pushes the screen and lets the opening sweep over the opponents end.</summary>
    private static PVPOffensiveSSController Open(string info = null)
    {
        PVPOffensiveSSController screen = (PVPOffensiveSSController)Host.Push(PVPOffensiveSSController.prefabName, info == null ? null : Host.Info(info));
        Settle();
        return screen;
    }

    /// <summary>Steps seconds of frames (the carousel moves and pauses on WaitForSeconds), then until idle.</summary>
    private static void Settle(float seconds = 10f)
    {
        for (float t = 0f; t < seconds; t += 0.05f)
        {
            Engine.Step(0.05f);
        }
        Host.StepUntilIdle();
    }

    /// <summary>One press of a scroll arrow: the opponent label and the selected opponent once it stops.</summary>
    private static string Scroll(PVPOffensiveSSController screen, bool forward)
    {
        Host.Apply(screen, "OnClickOpponentScrollArrow:" + forward);
        Settle(3f);
        return Shown("OpponentNumLabel").Single() + " " + screen.selectedOpponent.ID;
    }

    private static string[] Blades(PVPOffensiveSSController screen)
    {
        return screen.playerBlades.Select(b => b.Wrestler == null ? "-" : b.Wrestler.Form.ID).ToArray();
    }

    private static string Popup()
    {
        // Title then message, joined by " | ", is the form every popup assertion compares against.
        return string.Join(" | ", Shown("TitleText").Concat(Shown("MessageText")));
    }

    private static void Confirm()
    {
        Singleton<SimplePopupController>.Instance.OnClickConfirm();
        // Stepping until idle lets the work the confirm starts, such as server calls and the
        // battle load, finish before anything is asserted.
        Host.StepUntilIdle();
    }

    private static void Have(string currency, int amount)
    {
        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrencies(new Dictionary<string, object> { { currency, amount } });
    }

    private static void SetSaveTeam(List<WrestlerItem> team, params string[] ids)
    {
        // The list is changed in place, so the save data holds the new team without reassignment;
        // passing no ids leaves it empty.
        team.Clear();
        team.AddRange(ids.Select(id => Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler(id)));
    }

    [Fact]
    public void OpenShowsTheOffenseRatingAndOneTilePerOpponent()
    {
        PVPOffensiveSSController screen = Open();

        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn", "WR_Shade", "-", "-" }, Blades(screen));
        Assert.Equal(new[] { "Hero" }, Shown("Username"));
        Assert.Equal(new[] { "1250" }, Shown("PlayerEloLabel"));
        // 758 is Blaze 217 + Thorn 221 + Shade 320, the three booked wrestlers.
        Assert.Equal(new[] { "758" }, Shown("TotalTalentValue"));
        Assert.Equal(new[] { "100" }, Shown("NewMatchesCostLabel"));
        Assert.Equal(new[] { "Wrestler001", "Wrestler002", "Wrestler003" }, Shown("PlayerName"));
        Assert.Equal(new[] { "252", "551", "224" }, Shown("Talent"));
        Assert.Equal(new[] { "Opponent 1/3" }, Shown("OpponentNumLabel"));
        Assert.Equal("p001", screen.selectedOpponent.ID);
        Assert.Equal(new[] { "WR_Volt", "WR_Tide" }, screen.GetPVPOpponentWrestlers().Select(w => w.Form.ID));
        Assert.True(screen.matchButton.interactable);
    }

    [Fact]
    public void WithoutTheHubsFetchTheRatingShowsZero()
    {
        ICMultiplayer.lastTournamentPlayerData = null;
        Open();

        Assert.Equal(new[] { "0" }, Shown("PlayerEloLabel"));
    }

    [Fact]
    public void BookingASlotPutsThePickInTheOffenseAndSavesIt()
    {
        PVPOffensiveSSController screen = Open();
        // The argument is the 1-based slot: 2 is the second blade, which held Thorn. The roster
        // lists only Tide and Volt, leaving out the three already on the team, and picking index 0
        // puts Tide in Thorn's place.
        Host.Apply(screen, "OnBookButtonPressed:2");
        RosterHubController roster = Assert.IsType<RosterHubController>(Singleton<UIManager>.Instance.TopScreen());
        Assert.Equal(new[] { "Tide", "Volt" }, Shown("entryTemplate(Clone)"));

        roster.OnClickWrestler(0);
        Host.StepUntilIdle();

        Assert.Same(screen, Singleton<UIManager>.Instance.TopScreen());
        Assert.Equal(new[] { "WR_Blaze", "WR_Tide", "WR_Shade", "-", "-" }, Blades(screen));
        // Reads the save file from disk, so this checks what was written and not just memory;
        // empty slots are null in OffensiveSS and are filtered out.
        JsonNode saved = JsonNode.Parse(File.ReadAllText(Path.Combine(SaveFolder, PlayerInfoScript.SaveFileName)));
        Assert.Equal(new[] { "WR_Blaze", "WR_Tide", "WR_Shade" }, saved["MultiplayerData"]["OffensiveSS"].AsArray().Where(id => id != null).Select(id => (string)id));
    }

    [Fact]
    public void AnUnownedMemberLeavesNoGapAndAPickPastTheEndJoinsOnce()
    {
        // With Thorn no longer owned, its saved slot drops out and the rest close up rather than
        // leaving a "-" at position 2.
        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers.Remove(HeroSave.Owned("WR_Thorn"));
        PVPOffensiveSSController screen = Open();
        Assert.Equal(new[] { "WR_Blaze", "WR_Shade", "-", "-", "-" }, Blades(screen));

        // Slot 5 lies past the two members, yet Tide lands in the third blade, right after them.
        Host.Apply(screen, "OnBookButtonPressed:5");
        ((RosterHubController)Singleton<UIManager>.Instance.TopScreen()).OnClickWrestler(0);
        Host.StepUntilIdle();

        Assert.Equal(new[] { "WR_Blaze", "WR_Shade", "WR_Tide", "-", "-" }, Blades(screen));
        // Blaze 217, Shade 320 and Tide 144, each once.
        Assert.Equal(new[] { "681" }, Shown("TotalTalentValue"));
        Host.Apply(screen, "OnClickMatchMake");
        Confirm();
        Assert.Equal(new[] { "WR_Blaze", "WR_Shade", "WR_Tide" }, Hero["match"]["wrestler_ids"].AsArray().Select(id => (string)id));
    }

    [Fact]
    public void DefenseIsEditedThenSavedAndSentToTheServer()
    {
        PVPOffensiveSSController screen = Open("isDefensive=true");
        Assert.Equal(new[] { "WR_Tide", "WR_Blaze", "-", "-", "-" }, Blades(screen));
        Assert.Empty(Shown("PlayerName"));

        Host.Apply(screen, "OnBookButtonPressed:3");
        RosterHubController roster = (RosterHubController)Singleton<UIManager>.Instance.TopScreen();
        // In defense mode the roster offers the three wrestlers not on the defense, and index 2
        // picks Shade for the third blade.
        Assert.Equal(new[] { "Thorn", "Volt", "Shade" }, Shown("entryTemplate(Clone)"));
        roster.OnClickWrestler(2);
        Host.StepUntilIdle();
        Assert.Equal(new[] { "WR_Tide", "WR_Blaze", "WR_Shade", "-", "-" }, Blades(screen));

        Host.Apply(screen, "OnClickSetDefense");

        // Setting the defense closes the screen, stores the team in the save data and sends both
        // the PVP name and the defense ids to the server.
        Assert.Null(Singleton<UIManager>.Instance.GetScreen<PVPOffensiveSSController>());
        Assert.Equal(new[] { "WR_Tide", "WR_Blaze", "WR_Shade" }, Teams.DefensiveSS.Select(w => w.Form.ID));
        Assert.Equal("HeroOfTheRing", (string)Hero["pvp_name"]);
        Assert.Equal(new[] { "WR_Tide", "WR_Blaze", "WR_Shade" }, Hero["pvp_defense"].AsArray().Select(w => (string)w["id"]));
    }

    [Fact]
    public void ADuplicateDefensePickEmptiesItsOldSlot()
    {
        PVPOffensiveSSController screen = Open("isDefensive=true");
        // SelectedSlot is 1-based like the book buttons. Tide was already in slot 1, so picking it
        // for slot 2 moves it and leaves slot 1 empty.
        screen.SelectedSlot = 2;
        screen.SetSelectedDefensiveSS(Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler("WR_Tide"));
        Assert.Equal(new[] { "-", "WR_Tide", "-", "-", "-" }, Blades(screen));

        Host.Apply(screen, "OnClickSetDefense");

        // The save keeps the null in front of Tide, while the server's defense list leaves it out.
        Assert.Equal(new[] { null, "WR_Tide" }, Teams.DefensiveSS.Select(w => w == null ? null : w.Form.ID));
        Assert.Equal(new[] { "WR_Tide" }, Hero["pvp_defense"].AsArray().Select(w => (string)w["id"]));
    }

    [Fact]
    public void ArrowsAndDragMoveTheCarouselTileByTile()
    {
        PVPOffensiveSSController screen = Open();
        Assert.Equal("Opponent 2/3 p002", Scroll(screen, true));

        // A drag that ends past the middle of the next tile snaps onto it.
        screen.OnScrollBeginDrag(null);
        // The drag is simulated by moving the grid 400 units left between the begin and end calls,
        // with one step in between.
        Transform grid = screen.OpponentMatchParent.transform;
        grid.localPosition = new Vector3(grid.localPosition.x - 400f, 0f, 0f);
        Engine.Step();
        screen.OnScrollEndDrag(null);
        Settle(3f);
        Assert.Equal(-1156f, grid.localPosition.x);
        Assert.Equal("p003", screen.selectedOpponent.ID);
    }

    [Fact]
    public void TheCarouselWrapsAroundBothEnds()
    {
        PVPOffensiveSSController screen = Open();

        // Going back from the first tile wraps to the last, and going forward from the last wraps
        // to the first.
        Assert.Equal("Opponent 3/3 p003", Scroll(screen, false));
        Assert.Equal("Opponent 1/3 p001", Scroll(screen, true));
        Assert.Equal("Opponent 2/3 p002", Scroll(screen, true));
    }

    [Fact]
    public void NewMatchesAreConfirmedThenPaidOnTheServer()
    {
        PVPOffensiveSSController screen = Open();
        Host.Apply(screen, "OnClickNewMatches");
        // The cost is shown before anything is paid; the coins only go after Confirm, and the new
        // opponent list includes one named Rival.
        Assert.Equal("Find new matches | Look for new opponents for\n100 Coins", Popup());

        Confirm();
        Settle();

        Assert.Equal(new[] { "Wrestler004", "Wrestler005", "Rival" }, Shown("PlayerName"));
        Assert.Equal(2400, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SoftCurrency);
    }

    [Fact]
    public void NewMatchesWithoutTheCoinsShowTheError()
    {
        PVPOffensiveSSController screen = Open();
        // 99 coins is one short of the 100 cost, so the shortage popup appears and the opponents
        // stay as they were.
        Have("SoftCurrency", 99);
        Host.Apply(screen, "OnClickNewMatches");

        Assert.Equal("Not enough coins | You need\n100 Coins", Popup());
        Assert.Equal(new[] { "Wrestler001", "Wrestler002", "Wrestler003" }, Shown("PlayerName"));
        Singleton<SimplePopupController>.Instance.OnClickConfirm();

        // The server, where the coins are spent, refuses the refresh; dragging the carousel then still works.
        Have("SoftCurrency", 500);
        // The local purse now covers the cost but the server's record holds none, so the local
        // check passes and the server refuses; no opponent is selected afterwards.
        Hero["currencies"]["SoftCurrency"] = 0;
        Host.Apply(screen, "OnClickNewMatches");
        Confirm();
        Settle();
        Assert.Null(screen.selectedOpponent);
        screen.OnScrollBeginDrag(null);
        Engine.Step();
        screen.OnScrollEndDrag(null);
        // The test passes by reaching this point: a drag with no opponent selected must not throw.
        Settle(3f);
    }

    [Fact]
    public void MatchMakeStartsTheMatchAndLoadsTheBattle()
    {
        PVPOffensiveSSController screen = Open();
        Host.Apply(screen, "OnClickMatchMake");

        Assert.Contains("LoadScene Battle", Log);
        // The hub keeps the chosen opponent, and the server records a pvp match with the offense
        // in blade order.
        Assert.Equal("p001", Singleton<PVPHubController>.Instance.SelectedOpponent.ID);
        Assert.Equal("pvp", (string)Hero["match"]["type"]);
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn", "WR_Shade" }, Hero["match"]["wrestler_ids"].AsArray().Select(id => (string)id));
        Assert.Equal(new[] { "WR_Volt", "WR_Tide" }, Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Where(w => w != null).Select(w => w.Form.ID));
        // The short defense was filled from the offense before the match.
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn", "WR_Shade" }, Teams.DefensiveSS.Where(w => w != null).Select(w => w.Form.ID));
        Assert.True(ICMultiplayer.lastTournamentPlayerData.pvpCooldownTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }

    [Fact]
    public void MatchMakeStopsOnAnInvalidTeamAnInjuryOrAnEndedTournament()
    {
        PVPOffensiveSSController screen = Open();
        SetSaveTeam(Teams.OffensiveSS);
        Host.Apply(screen, "OnClickMatchMake");
        Assert.Empty(Shown("TitleText"));

        SetSaveTeam(Teams.OffensiveSS, "WR_Blaze", "WR_Volt");
        // Volt at zero HP makes the team injured, which is refused with a popup.
        Teams.OffensiveSS[1].SetCurrentHP(0);
        Host.Apply(screen, "OnClickMatchMake");
        Assert.Equal("Injured wrestler | An offense wrestler is injured.", Popup());
        Singleton<SimplePopupController>.Instance.OnClickClose();

        // With no active tournament entry, even a valid one-member team is refused.
        ICMultiplayer.lastActiveTournamentEntry = null;
        SetSaveTeam(Teams.OffensiveSS, "WR_Blaze");
        Host.Apply(screen, "OnClickMatchMake");
        Assert.Equal("Tournament over | This tournament has ended.", Popup());

        Assert.DoesNotContain("LoadScene Battle", Log);
        Assert.Null(Hero["match"]);
    }

    [Fact]
    public void AWarningHoldsTheMatchUntilConfirmed()
    {
        PVPOffensiveSSController screen = Open();
        SetSaveTeam(Teams.OffensiveSS, "WR_Tide");
        // Tide at 100 HP raises no injury popup but triggers the low health warning, which holds
        // the match until Confirm.
        Teams.OffensiveSS[0].SetCurrentHP(100);
        Host.Apply(screen, "OnClickMatchMake");
        Assert.StartsWith("Low health | Your team is hurt.", Popup());
        Assert.Null(Hero["match"]);

        Confirm();

        Assert.Contains("LoadScene Battle", Log);
        Assert.Equal(new[] { "WR_Tide" }, Hero["match"]["wrestler_ids"].AsArray().Select(id => (string)id));
    }

    [Fact]
    public void CooldownShowsTheTimeLeftAndClearingItConvertsPaysAndMatches()
    {
        PVPOffensiveSSController screen = Open();
        Host.Apply(screen, "OnClickMatchMake");
        Settle(1.5f);
        Assert.False(screen.matchButton.gameObject.activeSelf);
        Assert.True(screen.cooldownButton.gameObject.activeSelf);
        // The pattern accepts both 29m and 30m 0s because a second may or may not have passed
        // since the match started.
        Assert.Matches(@"^(29m|30m 0s)", Shown("cooldownTimeRemain").Single());

        Host.Apply(screen, "OnClickClearCooldown");
        // Clearing offers to convert 5 Cash into one replay token. Once confirmed, the token count
        // is back at 0 and the battle load appears twice in the log.
        Assert.Equal("Convert | Spend 5 Cash for 1 Replay tokens?", Popup());
        Confirm();
        Settle(1.5f);

        Assert.Equal(35, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount("HardCurrency"));
        Assert.Equal(0, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount("PVPReplayToken"));
        Assert.Equal(2, Log.Split("LoadScene Battle").Length - 1);
        Assert.True(screen.cooldownButton.gameObject.activeSelf);
    }

    [Fact]
    public void ClearingTheCooldownWithoutCashOffersAPurchaseThatIsNotPaid()
    {
        PVPOffensiveSSController screen = Open();
        // 4 Cash is below the 5 needed, so the popup becomes an offer to buy instead of a
        // conversion.
        Have("HardCurrency", 4);
        Host.Apply(screen, "OnClickClearCooldown");
        Assert.Equal("Replay now | Spend 5 Cash for 1 Replay tokens?", Popup());

        // Confirming goes to a purchase the store does not complete, so no token is granted.
        Confirm();

        Assert.Equal("Purchase not completed | The store did not complete the payment.", Popup());
        Assert.Equal(0, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount("PVPReplayToken"));
    }

    [Fact]
    public void BoostListsTalentButtonAndRpsPopup()
    {
        PVPOffensiveSSController screen = Open();
        // The counter sums the team's boosts: Blaze's trainer, the Firestorm boost and the shared era and
        // stable links.
        Assert.Equal(new[] { "7" }, Shown("Val_BoostCounter"));

        // Against Wrestler001's Tide (blue), Blaze (red) is weak and Thorn (green) strong.
        Assert.True(Field<GameObject>(screen.playerBlades[0], "RPSNerfIcon").activeSelf);
        Assert.False(Field<GameObject>(screen.playerBlades[0], "RPSBuffIcon").activeSelf);
        Assert.True(Field<GameObject>(screen.playerBlades[1], "RPSBuffIcon").activeSelf);

        Host.Apply(screen, "OnClickBoost_Player");
        // The boosts +4, +2 and +1 add up to the 7 on the counter.
        Assert.Equal(new[] { "Blaze 217 +4", "Thorn 221 +2", "Shade 320 +1" }, Shown("EntryTemplate(Clone)"));

        Host.Apply(screen, "OnClickOpponentTalentButton");
        // The opponent entries follow the three player entries still listed, hence Skip(3).
        Assert.Equal(new[] { "Volt 108", "Tide 144" }, Shown("EntryTemplate(Clone)").Skip(3));

        Host.Apply(screen, "OnRPSInfoPressed");
        Assert.Equal("all_rps_popup", Screens()[0]);
    }
}
