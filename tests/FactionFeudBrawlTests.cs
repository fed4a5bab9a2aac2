/*
 * Builds feud squad rows directly and drives the PVP team screen in feud mode against the feud
 * state held by the FactionFeudManager singleton. Row adds the list component to a new GameObject,
 * populates it for a member, team index and side, then steps once. OpenOn taps a row's squad and
 * runs ten seconds of game time, so the team screen is settled before it is inspected.
 * Match-making sends a claim, and the tests check the client matchup, the server's claims array
 * and the server's match record together.
 */
using System.Linq;
using System.Text.Json.Nodes;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The feud brawl's squad rows and the PVP team screen in feud mode, on the seeded feud (f01 against f02,
/// Rival already attacking Wrestler003's first squad).
/// </summary>
public class FactionFeudBrawlTests : GameTest
{
    public FactionFeudBrawlTests() : base(HeroSave.Json())
    {
    }

    private static FactionFeudManager Feud
    {
        get { return Singleton<FactionFeudManager>.Instance; }
    }

    private JsonArray ServerClaims
    {
        // This is the live array inside the server state, so Add here changes what the server
        // holds. The refused-claim test relies on that.
        get { return Server.State["faction_feuds"][0]["claims"].AsArray(); }
    }

    private static FactionFeudBrawlJaegerListScript Row(FactionFeudMember member, int team, bool isOpponent)
    {
        FactionFeudBrawlJaegerListScript row = new GameObject("row").AddComponent<FactionFeudBrawlJaegerListScript>();
        // The three colours are distinct so that a row's claim colour can be identified. The claim
        // test expects green on both the attacker's and the target's rows.
        row.playerColors = new[] { Color.red, Color.green, Color.white };
        row.Populate(member, team, isOpponent);
        // The row is stepped once before callers read its tiles.
        Engine.Step();
        return row;
    }

    private static string[] Tiles(FactionFeudBrawlJaegerListScript row)
    {
        // Returns the names of the direct children in order. Instantiated prefabs carry Unity's
        // "(Clone)" suffix, so each name shows which tile prefab was used, such as alive, dead or
        // empty.
        return Enumerable.Range(0, row.JlistTransform.childCount).Select(i => row.JlistTransform.GetChild(i).name).ToArray();
    }

    /// <summary>Opens the team screen as a squad row does, and lets the opening sweep end.</summary>
    private static PVPOffensiveSSController OpenOn(string member, int team)
    {
        Row(Feud.curOpponentMatchup.GetMemberByID(member), team, true).OnClickSquad();
        Host.StepUntilIdle();
        // 200 steps of 0.05 seconds give ten seconds of game time for the opening sweep.
        for (int i = 0; i < 200; i++)
        {
            Engine.Step(0.05f);
        }
        return (PVPOffensiveSSController)Singleton<UIManager>.Instance.TopScreen();
    }

    private static string[] Blades(PVPOffensiveSSController screen)
    {
        return screen.playerBlades.Select(b => b.Wrestler.Form.ID).ToArray();
    }

    [Fact]
    public void SquadRowShowsAliveDeadAndEmptyTilesWithThePower()
    {
        FactionFeudMember rival = Feud.curAllianceMatchup.GetMemberByID("p_rival");
        // The rival's second squad has its first wrestler set to 63 HP and its second tile drawn
        // as dead. The damaged tile shows a health bar filled to 0.25 and no boost.
        rival.wrestlerTeams[1][0].SetCurrentHP(63);
        FactionFeudBrawlJaegerListScript row = Row(rival, 1, false);

        Assert.Equal(new[] { "JTileDefaultObj(Clone)", "JTileDeadObj(Clone)" }, Tiles(row));
        Assert.Equal("294", row.powerText.text);
        FactionFeudBrawlJaegerTileScript tide = row.JlistTransform.GetChild(0).GetComponent<FactionFeudBrawlJaegerTileScript>();
        Assert.True(tide.healthBarObj.activeSelf);
        Assert.Equal(0.25f, tide.healthBarFill.fillAmount);
        Assert.False(tide.boostIndicatorObj.activeSelf);
        Assert.False(row.IsClaimDisplayed);

        // The player's second squad holds one wrestler and one empty slot, with a power of 300.
        FactionFeudBrawlJaegerListScript hero = Row(Feud.curPlayerRoster, 1, false);
        Assert.Equal(new[] { "JTileDefaultObj(Clone)", "JTileEmptyObj(Clone)" }, Tiles(hero));
        Assert.Equal("300", hero.powerText.text);

        // The first wrestler of the player's first squad shows the boost indicator and no health
        // bar.
        FactionFeudBrawlJaegerTileScript blaze = Row(Feud.curPlayerRoster, 0, false).JlistTransform.GetChild(0).GetComponent<FactionFeudBrawlJaegerTileScript>();
        Assert.True(blaze.boostIndicatorObj.activeSelf);
        Assert.False(blaze.healthBarObj.activeSelf);
    }

    [Fact]
    public void AClaimShowsOnBothSquadsInTheAttackersColour()
    {
        // The seeded claim links the rival's first squad to Wrestler003's first squad, so both
        // rows show it. The rival's second squad does not.
        FactionFeudBrawlJaegerListScript target = Row(Feud.curOpponentMatchup.GetMemberByID("p003"), 0, true);
        FactionFeudBrawlJaegerListScript attacker = Row(Feud.curAllianceMatchup.GetMemberByID("p_rival"), 0, false);
        FactionFeudBrawlJaegerListScript idle = Row(Feud.curAllianceMatchup.GetMemberByID("p_rival"), 1, false);

        Assert.True(target.IsClaimDisplayed);
        Assert.Equal("Rival attacking", target.attackLabelText.text);
        Assert.True(attacker.IsClaimDisplayed);
        Assert.Equal("Attacking Wrestler003", attacker.attackLabelText.text);
        Assert.Equal(Color.green, target.colorImages[0].color);
        Assert.Equal(Color.green, attacker.colorImages[0].color);
        Assert.False(idle.IsClaimDisplayed);
    }

    [Fact]
    public void SquadOpensTheTeamScreenOnItCyclesTheTeamsAndClaimsToStartTheFeudMatch()
    {
        // Team index 0 opens the opponent team whose ID ends in _1. Likewise, index 1 of p003
        // gives t_p003_2 in a later test.
        PVPOffensiveSSController screen = OpenOn("p002", 0);

        Assert.Equal(new[] { "Wrestler002", "Wrestler003" }, Shown("PlayerName"));
        Assert.Equal("t_p002_1", screen.selectedOpponent.currentLeagueName);
        Assert.Equal(new[] { "VANGUARD" }, Shown("FeudCurrentTeamText"));
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, Blades(screen));
        // true steps forward to the next team and false steps back. VANGUARD holds Blaze and
        // Thorn, and REARGUARD holds Shade.
        Host.Apply(screen, "OnClickSquadSelect:true");
        Assert.Equal(new[] { "REARGUARD" }, Shown("FeudCurrentTeamText"));
        Assert.Equal(new[] { "WR_Shade" }, Blades(screen));
        Host.Apply(screen, "OnClickSquadSelect:false");
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, Blades(screen));

        // The claim uses the team shown when match-making, here the vanguard t_hero_1. The battle
        // scene loads only after the claim succeeds.
        Host.Apply(screen, "OnClickMatchMake");

        JsonNode claim = ServerClaims.Last();
        Assert.Equal("t_hero_1", (string)claim["team_id"]);
        Assert.Equal("t_p002_1", (string)claim["target_team_id"]);
        Assert.Equal("p_hero", Feud.curOpponentMatchup.GetMemberByID("p002").GetClaim(0).memberId);
        Assert.Contains("LoadScene Battle", Log);
        // The server's match record for the player stores the feud type and the IDs of the blades
        // that were shown.
        JsonNode match = Server.State["players"].AsArray().First(p => (string)p["id"] == "p_hero")["match"];
        Assert.Equal("ff", (string)match["type"]);
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, match["wrestler_ids"].AsArray().Select(id => (string)id));
        Assert.Equal("FF_2v2", Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.ID);
    }

    [Fact]
    public void SquadSelectSkipsDefeatedTeamsAndDefeatedSquadsDoNotOpen()
    {
        // This squad opens no screen, so TopScreen stays null.
        Row(Feud.curOpponentMatchup.GetMemberByID("p002"), 1, true).OnClickSquad();
        Host.StepUntilIdle();
        Assert.Null(Singleton<UIManager>.Instance.TopScreen());

        // With its only wrestler at 0 HP, REARGUARD is skipped, and selecting forward stays on
        // VANGUARD.
        Feud.curPlayerRoster.wrestlerTeams[1][0].SetCurrentHP(0);
        PVPOffensiveSSController screen = OpenOn("p002", 0);
        Host.Apply(screen, "OnClickSquadSelect:true");
        Assert.Equal(new[] { "VANGUARD" }, Shown("FeudCurrentTeamText"));
        Assert.Equal(new[] { "WR_Blaze", "WR_Thorn" }, Blades(screen));
    }

    [Fact]
    public void AMemberAlreadyUnderAttackShowsTheClaimedPopup()
    {
        PVPOffensiveSSController screen = OpenOn("p003", 1);
        Assert.Equal("t_p003_2", screen.selectedOpponent.currentLeagueName);

        // Wrestler003 is already claimed on another squad. Match-making shows the popup, sends no
        // new claim to the server and loads no battle.
        Host.Apply(screen, "OnClickMatchMake");

        Assert.Equal(new[] { "Already claimed" }, Shown("TitleText"));
        Assert.Single(ServerClaims);
        Assert.DoesNotContain("LoadScene Battle", Log);
    }

    [Fact]
    public void TheServerRefusesATeamClaimedMeanwhile()
    {
        PVPOffensiveSSController screen = OpenOn("p002", 0);
        // Another member claims the same target on the server after the screen has opened, so the
        // client does not know about it when it tries to claim.
        ServerClaims.Add(new JsonObject { ["member_id"] = "p_rookie", ["team_id"] = "t_rookie_2", ["target_member_id"] = "p002", ["target_team_id"] = "t_p002_1" });

        Host.Apply(screen, "OnClickMatchMake");

        // The server's refusal comes back as this error code. The client then records no claim for
        // the target, and the server holds two claims: the seeded one and the injected one.
        Assert.Equal(-2900, Singleton<ICMultiplayer>.Instance.GetMessageResponse(ICMPMessageType.FF_CLAIM_OPPONENT).errorCode);
        Assert.Null(Feud.curOpponentMatchup.GetMemberByID("p002").GetClaim(0));
        Assert.Equal(2, ServerClaims.Count);
        Assert.DoesNotContain("LoadScene Battle", Log);
    }
}
