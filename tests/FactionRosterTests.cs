/*
 * Tests the faction roster list and its time-ago text. The constructor creates the controller on a
 * new GameObject and steps, fills it from AllianceManager's PlayerAlliance and steps again, so
 * every test starts with a drawn list. Rows reads one named Text child from each member tile in
 * hierarchy order. Server changes are made with PostAs as another member or with Call as the
 * player. The tests check that the list changes only when the player's client takes a reply, and
 * even then only in the ways asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FactionRosterTests : GameTest
{
    private readonly FactionRosterController mRoster;

    public FactionRosterTests()
    {
        mRoster = new GameObject("roster").AddComponent<FactionRosterController>();
        Engine.Step();
        mRoster.refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
        Engine.Step();
    }

    private List<string> Rows(string field)
    {
        // transform.Find returns null for a missing child, so field has to be the exact name of
        // each tile's child, or GetComponent throws.
        return mRoster.GetComponentsInChildren<FactionMemberTileController>().Select(t => t.transform.Find(field).GetComponent<Text>().text).ToList();
    }

    /// <summary>The player's client calls route about the user and takes the reply.</summary>
    private static void Call(string route, string userId)
    {
        // userId is null for routes that are not about a single user. StepUntilIdle lets the reply
        // be processed before the caller asserts.
        new TFServerOp(route, Singleton<SessionManager>.Instance.theSession, new Dictionary<string, object> { { "user_id", userId } }, null).Execute();
        Host.StepUntilIdle();
    }

    [Fact]
    public void RosterListsMembersByPowerAndTapOpensTheProfile()
    {
        // Rows follow power in descending order, from 52.3K down to 2.1K, and rank counts from 1
        // in that order.
        Assert.Equal(new[] { "Rival", "Hero", "Wrestler001", "Rookie" }, Rows("memberName"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Rows("rank"));
        Assert.Equal(new[] { "52.3K", "15.4K", "9.1K", "2.1K" }, Rows("power"));

        mRoster.GetComponentsInChildren<FactionMemberTileController>()[0].OnClickTile();
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_playerProfile", Screens()[0]);
    }

    [Fact]
    public void ApprovalAndKickByAnOfficerRedrawTheListOnTheNextCall()
    {
        // An officer's approval and kick change only the server, so the list keeps four rows until
        // the player's own next call. That call adds the new member and drops Rookie.
        PostAs("p_rival", ICUrls.APPROVE_APPLY_ALLIANCE_URL, "p_new");
        PostAs("p_rival", ICUrls.KICK_MEMBER_URL, "p_rookie");
        Assert.Equal(4, Rows("memberName").Count);

        Call(ICUrls.GET_OPEN_ALLIANCES_URL, null);
        Assert.Equal(new[] { "Rival", "Hero", "Wrestler001", "Player" }, Rows("memberName"));
    }

    [Fact]
    public void LeavingOrARemovalFromAnotherFactionLeavesTheList()
    {
        Call(ICUrls.LEAVE_ALLIANCE_URL, null);
        // The server sends no other faction's removals; handed over as one would come.
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.REMOVE_ALLIANCE_MEMBER, new Dictionary<string, object> { { "alliance_id", "f02" }, { "user_id", "p002" } });
        Engine.Step();

        // Leaving removes the player from MemberIds but does not redraw the list. The other
        // faction's removal also leaves it unchanged.
        Assert.DoesNotContain("p_hero", Singleton<AllianceManager>.Instance.PlayerAlliance.MemberIds);
        Assert.Equal(4, Rows("memberName").Count);
    }

    [Fact]
    public void FailedAllianceUpdateLeavesTheList()
    {
        // A reply carrying an error code keeps the previous alliance data and rows.
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.GET_PLAYER_ALLIANCE, new Dictionary<string, object> { { "error_code", -18 } });
        Engine.Step();

        Assert.Equal("Iron Fists", Singleton<AllianceManager>.Instance.PlayerAlliance.Name);
        Assert.Equal(4, Rows("memberName").Count);
    }

    [Fact]
    public void PromotionRepaintsOnlyThatMember()
    {
        Server.State["players"].AsArray().First(p => (string)p["id"] == "p001")["name"] = "Champ";
        // The rename on the server is picked up by the promotion reply. Role becomes 1 and only
        // the third row's name changes.
        Call(ICUrls.PROMOTE_ALLIANCE_MEMBER_URL, "p001");

        // Repainted in place: the order and ranks stay until the list is rebuilt.
        Assert.Equal(1, Singleton<AllianceManager>.Instance.GetAllianceUserData("p001").Role);
        Assert.Equal(new[] { "Rival", "Hero", "Champ", "Rookie" }, Rows("memberName"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Rows("rank"));
    }

    [Fact]
    public void TimeAgoWordsTheLargestWholeUnit()
    {
        // Each case keeps only whole units of the largest unit that fits. Two days and five hours
        // give "2 days ago", and 110 minutes give "1 hr ago", because the remainder is dropped
        // rather than rounded.
        DateTime now = TFUtils.ServerTimeUtc;
        Assert.Equal("2 days ago", FactionRosterController.GetTimeAgo(now.AddDays(-2).AddHours(-5)));
        Assert.Equal("1 day ago", FactionRosterController.GetTimeAgo(now.AddDays(-1)));
        Assert.Equal("3 hrs ago", FactionRosterController.GetTimeAgo(now.AddHours(-3)));
        Assert.Equal("1 hr ago", FactionRosterController.GetTimeAgo(now.AddMinutes(-110)));
        Assert.Equal("5 min ago", FactionRosterController.GetTimeAgo(now.AddMinutes(-5).AddSeconds(-2)));
        // For 4.5 seconds, only the leading "4" and the "sec ago" ending are fixed. The text
        // between them is not checked.
        Assert.StartsWith("4", FactionRosterController.GetTimeAgo(now.AddSeconds(-4.5)));
        Assert.EndsWith("sec ago", FactionRosterController.GetTimeAgo(now.AddSeconds(-4.5)));
        // DateTime.MinValue and a time five and a half minutes in the future both fall back to the
        // same fixed text.
        Assert.Equal("X Seconds Ago", FactionRosterController.GetTimeAgo(DateTime.MinValue));
        Assert.Equal("X Seconds Ago", FactionRosterController.GetTimeAgo(now.AddMinutes(5).AddSeconds(30)));
    }
}
