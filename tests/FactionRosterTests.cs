using System;
using System.Collections.Generic;
using System.Linq;
using MisaFen;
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
        return mRoster.GetComponentsInChildren<FactionMemberTileController>().Select(t => t.transform.Find(field).GetComponent<Text>().text).ToList();
    }

    private static Dictionary<string, object> User(string id, string name, int power)
    {
        return new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "id", id }, { "name", name }, { "power", power }, { "alliance_id", "f01" } } } };
    }

    [Fact]
    public void RosterListsMembersByPowerAndTapOpensTheProfile()
    {
        Assert.Equal(new[] { "Rival", "Hero", "Wrestler001", "Rookie" }, Rows("memberName"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Rows("rank"));
        Assert.Equal(new[] { "52.3K", "15.4K", "9.1K", "2.1K" }, Rows("power"));

        mRoster.GetComponentsInChildren<FactionMemberTileController>()[0].OnClickTile();
        Host.StepUntilIdle();
        Assert.Equal("frontEnd_playerProfile", Screens()[0]);
    }

    [Fact]
    public void MembershipEventsRedrawTheList()
    {
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.ADD_ALLIANCE_MEMBER, User("p_new", "Newbie", 30000));
        Engine.Step();
        Assert.Equal(new[] { "Rival", "Newbie", "Hero", "Wrestler001", "Rookie" }, Rows("memberName"));

        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.KICK_ALLIANCE_MEMBER, new Dictionary<string, object> { { "alliance_id", "f01" }, { "user_id", "p_rookie" } });
        Engine.Step();
        Assert.Equal(new[] { "Rival", "Newbie", "Hero", "Wrestler001" }, Rows("memberName"));
    }

    [Fact]
    public void RemovalOfThePlayerOrFromAnotherFactionLeavesTheList()
    {
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.REMOVE_ALLIANCE_MEMBER, new Dictionary<string, object> { { "alliance_id", "f01" }, { "user_id", "p_hero" } });
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.REMOVE_ALLIANCE_MEMBER, new Dictionary<string, object> { { "alliance_id", "f02" }, { "user_id", "p002" } });
        Engine.Step();

        Assert.Equal(4, Rows("memberName").Count);
    }

    [Fact]
    public void FailedAllianceUpdateLeavesTheList()
    {
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.GET_PLAYER_ALLIANCE, new Dictionary<string, object> { { "error_code", -18 } });
        Engine.Step();

        Assert.Equal("Iron Fists", Singleton<AllianceManager>.Instance.PlayerAlliance.Name);
        Assert.Equal(4, Rows("memberName").Count);
    }

    [Fact]
    public void RankChangeRepaintsOnlyThatMember()
    {
        Dictionary<string, object> renamed = User("p001", "Champ", 99000);
        renamed["prev_role"] = "member";
        Singleton<ICMultiplayer>.Instance.ProcessMessage(ICMPMessageType.SET_MEMBER_RANK, renamed);

        // Repainted in place: the order and ranks stay until the list is rebuilt.
        Assert.Equal(new[] { "Rival", "Hero", "Champ", "Rookie" }, Rows("memberName"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Rows("rank"));
    }

    [Fact]
    public void TimeAgoWordsTheLargestWholeUnit()
    {
        DateTime now = TFUtils.ServerTimeUtc;
        Assert.Equal("2 days ago", FactionRosterController.GetTimeAgo(now.AddDays(-2).AddHours(-5)));
        Assert.Equal("1 day ago", FactionRosterController.GetTimeAgo(now.AddDays(-1)));
        Assert.Equal("3 hrs ago", FactionRosterController.GetTimeAgo(now.AddHours(-3)));
        Assert.Equal("1 hr ago", FactionRosterController.GetTimeAgo(now.AddMinutes(-110)));
        Assert.Equal("5 min ago", FactionRosterController.GetTimeAgo(now.AddMinutes(-5).AddSeconds(-2)));
        Assert.StartsWith("4", FactionRosterController.GetTimeAgo(now.AddSeconds(-4.5)));
        Assert.EndsWith("sec ago", FactionRosterController.GetTimeAgo(now.AddSeconds(-4.5)));
        Assert.Equal("X Seconds Ago", FactionRosterController.GetTimeAgo(DateTime.MinValue));
        Assert.Equal("X Seconds Ago", FactionRosterController.GetTimeAgo(now.AddMinutes(5).AddSeconds(30)));
    }
}
