/*
 * Tests the faction search screen: browsing open factions, searching, tapping tiles and the create
 * button, all read back through Shown by element name and Screens() with the top screen first.
 * FactionSearchTests starts from the default save, in which the player has a faction.
 * FactionSearchNewPlayerTests passes null to the base class for a player who has none.
 * FactionListWindowTests fills AllianceManager's open-alliance cache before pushing, to check how
 * many rows the screen draws from a larger cache.
 */
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using Multiplayer;
using UnityEngine;
using Xunit;

public class FactionSearchTests : GameTest
{
    [Fact]
    public void BrowseShowsOpenFactionsWithoutThePlayersOwn()
    {
        Host.Push(FactionSearchController.PREFAB_NAME);

        Assert.Equal(new[] { "Search" }, Shown("titleArtText1"));
        Assert.Equal(new[] { "Factions" }, Shown("titleArtText2"));
        List<string> names = Shown("factionName");
        // The list shows at most 20 factions, and the player's own faction is dropped from what
        // was fetched, so 19 rows are also accepted.
        Assert.InRange(names.Count, 19, 20);
        Assert.DoesNotContain("Iron Fists", names);
        Assert.DoesNotContain("Turnbuckle Titans", names);
        int row = names.IndexOf("Ring Kings");
        Assert.Equal("LV 3", Shown("level")[row]);
        Assert.Equal("35.9K", Shown("power")[row]);
        Assert.Equal("Members 3/30", Shown("memberCount")[row]);
        Assert.Equal("Open", Shown("status")[row]);
        Assert.Equal("[UI/FactionLogos/FactionLogo_03]", Shown("logo")[row]);
    }

    [Fact]
    public void AFailedFetchShowsNoFactions()
    {
        // Disposing the server makes the fetch fail. The screen still opens, but with no rows.
        Server.Dispose();
        Host.Push(FactionSearchController.PREFAB_NAME);

        Assert.Equal(FactionSearchController.PREFAB_NAME, Screens()[0]);
        Assert.Empty(Shown("factionName"));
    }

    [Fact]
    public void SearchShowsTheServersMatchesAndClearingGoesBack()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        // Host.Apply with name=value sets the screen's field before the search button is clicked.
        Host.Apply(screen, "searchField=kings");
        Host.Apply(screen, "OnClickSearch");

        Assert.Equal(new[] { "Results for \"kings\"" }, Shown("currentSearchText"));
        Assert.Equal(new[] { "Ring Kings", "Kings Of The Ring" }, Shown("factionName"));

        Host.Apply(screen, "OnClickClearSearchResults");
        Assert.True(Shown("factionName").Count > 2);
    }

    [Fact]
    public void SearchWithoutMatchShowsThePopup()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        Host.Apply(screen, "searchField=nobody");
        Host.Apply(screen, "OnClickSearch");

        Assert.Empty(Shown("factionName"));
        Assert.Equal(new[] { "Faction not found" }, Shown("TitleText"));
    }

    [Fact]
    public void EmptyTermReloadsTheOpenList()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        Host.Apply(screen, "searchField=kings");
        Host.Apply(screen, "OnClickSearch");
        // A term of only spaces is handled like an empty one: the results header hides, the search
        // info shows again, and the open list is reloaded.
        Host.Apply(screen, "searchField=   ");
        Host.Apply(screen, "OnClickSearch");

        Assert.False(Field<GameObject>(screen, "currentSearchParent").activeSelf);
        Assert.True(Field<GameObject>(screen, "searchInfoParent").activeSelf);
        Assert.True(Shown("factionName").Count > 2);
    }

    [Fact]
    public void TappingAFactionOpensItsDetailOrTellsItIsGone()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        FactionTileController[] tiles = screen.GetComponentsInChildren<FactionTileController>();
        tiles[0].OnClickTile();
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_allianceDetail", Screens()[0]);
        Singleton<UIManager>.Instance.TopScreen().Back();
        Host.StepUntilIdle();
        Assert.Empty(Shown("TitleText"));

        // Factions removed on the server since the list was fetched.
        foreach (AllianceData alliance in Singleton<AllianceManager>.Instance.OpenAlliances)
        {
            alliance.ID = "removed_" + alliance.ID;
        }
        tiles[0].OnClickTile();
        Host.StepUntilIdle();
        Assert.Equal(new[] { "Faction not found" }, Shown("TitleText"));
    }

    [Fact]
    public void CreatePushesTheCreateScreen()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        Host.Apply(screen, "OnClickCreate");

        Assert.Equal("frontEnd_allianceCreate", Screens()[0]);
    }

    [Fact]
    public void TotalTalentTooltipShowsTheFullPower()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        FactionTileController tile = screen.GetComponentsInChildren<FactionTileController>()[0];
        // The tile abbreviates 1234567 to "1.2M", while the tooltip gives the full number with
        // thousands separators.
        tile.UpdateFactionPower(1234567);
        tile.OnTapTotalTalent();

        Assert.Equal(new[] { "Total power: 1,234,567" }, Shown("ToolTipText"));
        Assert.Equal("1.2M", Shown("power")[0]);
    }
}

public class FactionSearchNewPlayerTests : GameTest
{
    /// <summary>
    /// A null save gives a player without a faction, and the title changes to invite joining one.
    /// </summary>
    public FactionSearchNewPlayerTests() : base(null)
    {
    }

    [Fact]
    public void PlayerWithoutFactionIsAskedToJoinOne()
    {
        Host.Push(FactionSearchController.PREFAB_NAME);

        Assert.Equal(new[] { "Join a" }, Shown("titleArtText1"));
        Assert.Equal(new[] { "Faction" }, Shown("titleArtText2"));
    }

    [Fact]
    public void ApprovedJoinOpensTheFactionMenuOnTheNextCall()
    {
        UIScreen screen = Host.Push(FactionSearchController.PREFAB_NAME);
        // The approval changes only the server, so the search screen stays on top until the
        // player's next call. The search click then brings in the faction and opens its detail
        // screen.
        PostAs("p_hero", ICUrls.APPROVE_APPLY_ALLIANCE_URL, Singleton<SessionManager>.Instance.PlayerID);
        Host.StepUntilIdle();
        Assert.Equal(FactionSearchController.PREFAB_NAME, Screens()[0]);

        Host.Apply(screen, "OnClickSearch");
        Assert.Equal("Iron Fists", Singleton<AllianceManager>.Instance.PlayerAlliance.Name);
        Assert.Equal("frontEnd_allianceDetail", Screens()[0]);
    }
}

public class FactionListWindowTests : GameTest
{
    /// <summary>
    /// Builds count entries named F00, F01 and so on. F00 reuses ID f01, which the window test
    /// expects never to be shown. The others get IDs c1, c2 and so on.
    /// </summary>
    private static List<AllianceData> Cache(int count)
    {
        return Enumerable.Range(0, count).Select(i => new AllianceData { ID = i == 0 ? "f01" : "c" + i, Name = "F" + i.ToString("00") }).ToList();
    }

    [Fact]
    public void ACacheLargerThanTheWindowShowsTwentyInARow()
    {
        Singleton<AllianceManager>.Instance.OpenAlliances = Cache(26);
        Host.Push(FactionSearchController.PREFAB_NAME);

        List<string> names = Shown("factionName");
        // Of the 26 cached entries, exactly 20 consecutive names are shown. For example, a start
        // of 3 shows F03 through F22, and F00 is never part of them.
        Assert.Equal(20, names.Count);
        int first = int.Parse(names[0].Substring(1));
        Assert.InRange(first, 1, 5);
        Assert.Equal(Enumerable.Range(first, 20).Select(i => "F" + i.ToString("00")), names);
    }
}
