/*
 * Drives the fight-mode hub screen through the test host and checks what it shows and where its
 * buttons lead. FightModeTests pushes the hub once per test on the hero save. It reads shown texts
 * through Shown and private objects through Field, and it calls Host.StepUntilIdle after clicks so
 * queued screen pushes finish before the stack is read. FightModeLockedTests starts from a rank-3
 * save, so it pushes its own hub inside the test. Tournament finds a schedule entry by ID so a
 * test can make that tournament active.
 */
using System.Collections.Generic;
using MisaFen;
using Xunit;

public class FightModeTests : GameTest
{
    private readonly FightModeSelectController_R3 mHub;

    public FightModeTests() : base(HeroSave.Json())
    {
        // The base constructor has already started the host on the hero save, so the hub is pushed
        // onto a running UI stack.
        mHub = (FightModeSelectController_R3)Host.Push(FightModeSelectController_R3.PREFAB_NAME);
    }

    private static PVPTournamentEntry Tournament(string id)
    {
        // Picks the first schedule whose tournament list holds the ID, then the entry in that
        // list. An unknown ID makes the first Find return null, so the second Find throws
        // NullReferenceException.
        return DataManagerCore<PVPScheduleDataManager, PVPScheduleData>.Instance.GetDatabase().ConvertAll(s => s.Tournaments).Find(t => t.Exists(e => e.TournamentID == id)).Find(e => e.TournamentID == id);
    }

    [Fact]
    public void HubShowsTournamentRoadAndDailyTiles()
    {
        Assert.Equal(new[] { "SEASON TWO" }, Shown("PvPTournamentName"));
        Assert.Equal(new[] { "[UI/PVPOTA/Banner_Gauntlet]" }, Shown("PvPTournamentArt"));
        Assert.Equal(new[] { "1250" }, Shown("NotorietyAmountText"));
        Assert.Matches(@"^\d+d \d+h$", Shown("PvPTournamentTimer")[0]);
        Assert.Equal(new[] { "5 / 12" }, Shown("CompRateRoadStarsText"));
        Assert.Equal(new[] { "[UI/Books/Book_1]" }, Shown("PVETileImage"));
        Assert.Equal(new[] { "RISING STARS - \nPROVING GROUNDS (NORMAL)" }, Shown("QuestName"));
        Assert.Equal("Quest_1_3", mHub.QuickNavQuest.ID);
        Assert.Equal(new[] { "Daily Card" }, Shown("LeagueName"));
        Assert.False(Field<UnityEngine.GameObject>(mHub, "LockedOverlayObj").activeSelf);
    }

    [Fact]
    public void PvpOpensTheRivalriesOnlyWhileATournamentRuns()
    {
        // The click opens the PVP hub, and Back pops it so the next click starts from the
        // fight-mode hub again.
        mHub.OnClickPVP();
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_pvp_hub", Screens()[0]);
        Singleton<UIManager>.Instance.TopScreen().Back();
        Host.StepUntilIdle();

        // Once tournament T1 is active the timer reads Ended, and the PVP button then raises a No
        // tournament popup instead of opening the hub.
        Singleton<PVPHubController>.Instance.ActiveTournament = Tournament("T1");
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Ended" }, Shown("PvPTournamentTimer"));
        mHub.OnClickPVP();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "No tournament" }, Shown("TitleText"));
    }

    [Fact]
    public void PveQuickNavAndDailyTileOpenTheirScreens()
    {
        // Three clicks leave two PVE screens above the hub, with DeactivateSelect between the
        // first pair and the third click.
        mHub.OnClickPVE();
        mHub.OnClickPVE();
        Host.StepUntilIdle();
        mHub.DeactivateSelect();
        mHub.OnClickPVE();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "frontEnd_battle_pve", "frontEnd_battle_pve", "frontEnd_battle" }, Screens());

        // Quick nav opens the map; a tile not the daily card's opens nothing.
        mHub.OnClickQuickNav();
        mHub.OpenTile("League_1_1");
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_map", Screens()[0]);
        Assert.Equal("Quest_1_3", Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest);

        mHub.OpenTile("League_Daily");
        Host.StepUntilIdle();
        Assert.IsType<FightClubController>(Singleton<UIManager>.Instance.TopScreen());
    }
}

public class FightModeLockedTests : GameTest
{
    public FightModeLockedTests() : base("{ \"PlayerData\": { \"ID\": \"p_hero\", \"Rank\": 3 } }")
    {
    }

    [Fact]
    public void LowRankLocksPvpAndANewPlayerStartsTheRoad()
    {
        // Pushed here rather than in a constructor, because this class runs on its own rank-3
        // save.
        FightModeSelectController_R3 hub = (FightModeSelectController_R3)Host.Push(FightModeSelectController_R3.PREFAB_NAME);

        Assert.True(Field<UnityEngine.GameObject>(hub, "LockedOverlayObj").activeSelf);
        Assert.Equal(new[] { "Reach rank 5 to unlock" }, Shown("LockedText"));
        Assert.Equal(new[] { "0 / 12" }, Shown("CompRateRoadStarsText"));
        // Before the first-time tutorial is done, the notoriety banner stays hidden.
        Assert.False(Field<UnityEngine.GameObject>(hub, "NotorietyDisplayObject").activeSelf);
    }
}
