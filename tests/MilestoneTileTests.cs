/*
 * Checks the PVP milestone reward tile and the tournament rules popup. The constructor fetches PVP
 * data from the GameServer before any tile exists. Each test then fills one bare tile through one
 * of two Populate overloads: a PVP milestone with an optional mail, or an event board entry with
 * its segment. Rewards reads back the item tiles spawned under the reward root as icon name plus
 * amount, and Engine.Step advances time for the event tile's reward rotation. Claims go through
 * OnClaimClick and Host.StepUntilIdle, and the onClaimed handler counts the successes.
 */
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using UnityEngine;
using Xunit;

public class MilestoneTileTests : GameTest
{
    private readonly PVPMilestoneRewardTileScript mTile;
    /// <summary>
    /// Three milestones at 100, 500 and 1000 fame, which the tests pick by index.
    /// </summary>
    private readonly PVPMilestoneEntry[] mMilestones = { Milestone(100, "SoftCurrency", "500"), Milestone(500, "HardCurrency", "10", "SoftCurrency", "1000"), Milestone(1000, "HardCurrency", "25") };

    public MilestoneTileTests()
    {
        Multiplayer.Multiplayer.ExecuteBlockingGetPVPData(Singleton<SessionManager>.Instance.theSession, null, null);
        Host.StepUntilIdle();
        mTile = new GameObject("tile").AddComponent<PVPMilestoneRewardTileScript>();
    }

    private static MailData Mail(string id, bool claimed)
    {
        return new MailData { Id = id, IsClaimed = claimed };
    }

    /// <summary>A milestone at fame giving each currency ID and amount that follow.</summary>
    private static PVPMilestoneEntry Milestone(int fame, params string[] rewards)
    {
        PVPMilestoneEntry entry = new PVPMilestoneEntry { FamePointRequired = fame, RewardEntries = new List<RewardEntry>() };
        // rewards is read as ID and amount pairs. With an odd count, rewards[i + 1] on the last
        // pair throws IndexOutOfRangeException.
        for (int i = 0; i < rewards.Length; i += 2)
        {
            entry.RewardEntries.Add(new RewardEntry(rewards[i], rewards[i + 1], null));
        }
        return entry;
    }

    private List<string> Rewards()
    {
        return mTile.RewardSpawnRoot.GetComponentsInChildren<ItemTileScript>().Select(t => t.Icon.sprite.name + " " + t.AmountBelow.text).ToList();
    }

    [Fact]
    public void TileShowsTheMilestoneAndItsClaimState()
    {
        mTile.Populate(mMilestones[1], Mail("m_ms_500", false), Color.white, 1, false, true, true);

        Assert.Equal("500", mTile.FamePoint.text);
        // The 500 milestone was built with hard currency first, yet the tile lists soft currency
        // first.
        Assert.Equal(new[] { "UI/Icons/Icon_SoftCurrency 1000", "UI/Icons/Icon_HardCurrency 10" }, Rewards());
        Assert.True(mTile.ClaimGroup.activeSelf);
        Assert.False(mTile.AwardTitle.gameObject.activeSelf);
        Assert.False(mTile.ClaimedGroup[0].activeSelf);

        // Populated at index 2 with no mail, the title reads Next award. RefreshOverlay(true,
        // false) switches it to Current award with the highlight colour, and RefreshOverlay(false,
        // false) to Award 3, which is the index plus one.
        mTile.Populate(mMilestones[2], null, Color.white, 2, false, true, true);
        Assert.Equal("Next award", mTile.AwardTitle.text);
        Assert.True(mTile.AwardTitle.gameObject.activeSelf);
        mTile.RefreshOverlay(true, false);
        Assert.Equal("Current award", mTile.AwardTitle.text);
        Assert.Equal(mTile.HighlightedColor, mTile.MainBG.color);
        mTile.RefreshOverlay(false, false);
        Assert.Equal("Award 3", mTile.AwardTitle.text);
    }

    [Fact]
    public void ClaimedNeedsTheMailDoneAndTheFameReached()
    {
        // A claimed mail marks the tile claimed. With no mail, the fame reached decides, so the
        // 100 milestone shows as claimed and the 1000 one does not.
        mTile.Populate(mMilestones[0], Mail("m_ms_100", true), Color.white, 0, false, false, true);
        Assert.True(mTile.ClaimedGroup[0].activeSelf);
        mTile.Populate(mMilestones[0], null, Color.white, 0, false, false, true);
        Assert.True(mTile.ClaimedGroup[0].activeSelf);
        mTile.Populate(mMilestones[0], Mail("m_ms_100", false), Color.white, 0, false, false, true);
        Assert.False(mTile.ClaimedGroup[0].activeSelf);
        // 620 fame is below the 1000 milestone.
        mTile.Populate(mMilestones[2], null, Color.white, 2, false, false, true);
        Assert.False(mTile.ClaimedGroup[0].activeSelf);
    }

    [Fact]
    public void ClaimGrantsTheRewardsOnceOnly()
    {
        MailData mail = Mail("m_ms_500", false);
        mTile.Populate(mMilestones[1], mail, Color.white, 1, false, true, true);
        int claims = 0;
        mTile.onClaimed += t => claims++;
        // Cleared first so the test can see whether a claim sets the last active tournament entry.
        ICMultiplayer.lastActiveTournamentEntry = null;

        // A mail the server does not hold is refused and stays to claim.
        MailData gone = Mail("m_gone", false);
        mTile.Populate(mMilestones[1], gone, Color.white, 1, false, true, true);
        mTile.OnClaimClick();
        Host.StepUntilIdle();
        Assert.False(gone.IsClaimed);
        Assert.Equal(0, claims);
        Assert.True(mTile.ClaimGroup.activeSelf);
        Assert.Null(ICMultiplayer.lastActiveTournamentEntry);

        mTile.Populate(mMilestones[1], mail, Color.white, 1, false, true, true);
        mTile.OnClaimClick();
        Host.StepUntilIdle();
        // The base save sets no currencies, so the balances equal the 500 milestone's rewards: 10
        // hard and 1000 soft.
        WPResourceData resources = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData;
        Assert.True(mail.IsClaimed);
        Assert.Equal(1, claims);
        Assert.Equal(10, resources.GetCurrencyAmount("HardCurrency"));
        Assert.Equal(1000, resources.GetCurrencyAmount("SoftCurrency"));
        Assert.True(mTile.ClaimedGroup[0].activeSelf);
        Assert.Equal("T3", ICMultiplayer.lastActiveTournamentEntry.TournamentID);

        // Claiming the same mail again comes back with error code -2904, and the hard currency
        // stays at 10.
        mTile.OnClaimClick();
        Host.StepUntilIdle();
        Assert.Equal(-2904, Singleton<ICMultiplayer>.Instance.GetMessageResponse(ICMPMessageType.CLAIM_MAIL_REWARDS).errorCode);
        Assert.Equal(10, resources.GetCurrencyAmount("HardCurrency"));
    }

    [Fact]
    public void EventMilestoneRotatesItsRewardsAndClaims()
    {
        RBEEventData summer = DataManagerCore<RBEEventDataManager, RBEEventData>.Instance.GetData("RBE_Summer");
        RBESegmentEntry segment = summer.Segments[0];
        // Fills the tile from the second milestone of the summer event's first segment.
        mTile.Populate(summer, new RBERewardTileCell { BoardEntry = segment.MilestoneReward.Milestones[1] }, segment, Color.white, 1, false);
        Assert.Equal("300", mTile.FamePoint.text);
        Assert.True(mTile.ClaimGroup.activeSelf);

        // The first small step lays the rewards out. The shown reward is unchanged 2 seconds later
        // and has changed 1.5 seconds after that, one reward at a time.
        Engine.Step(0.1f);
        string first = string.Join(",", Rewards());
        Engine.Step(2f);
        Assert.Equal(first, string.Join(",", Rewards()));
        Engine.Step(1.5f);
        Assert.NotEqual(first, string.Join(",", Rewards()));
        Assert.Single(Rewards());

        int claims = 0;
        mTile.onClaimed += t => claims++;
        mTile.OnClaimClick();
        Host.StepUntilIdle();
        Assert.Equal(1, claims);
        // After claiming board index 1, the event user's claimed list holds 0 and 1, and that list
        // is written to PlayerPrefs under the progression key.
        Assert.Equal(new[] { 0, 1 }, Singleton<RBEManager>.Instance.GetRBEUser("RBE_Summer").ClaimedIndexes);
        Assert.Equal(5, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount("HardCurrency"));
        Assert.Contains("\"claimed\":[0,1]", PlayerPrefs.GetString(RBEManager.ProgressionPrefKey));
    }

    [Fact]
    public void EventMilestoneRepopulatedRotatesOnlyItsOwnRewards()
    {
        RBEEventData summer = DataManagerCore<RBEEventDataManager, RBEEventData>.Instance.GetData("RBE_Summer");
        RBESegmentEntry segment = summer.Segments[0];
        // A copy of milestone 1 with one extra hard currency reward has three rewards, so the tile
        // first builds three item tiles.
        RBEMilestoneEntry three = new RBEMilestoneEntry(new Dictionary<string, object> { { "Points", 300 } }, 1);
        three.RewardEntries = new List<RewardEntry>(segment.MilestoneReward.Milestones[1].RewardEntries) { new RewardEntry("HardCurrency", "15", null) };
        mTile.Populate(summer, new RBERewardTileCell { BoardEntry = three }, segment, Color.white, 1, false);
        Engine.Step(0.1f);
        Engine.Step(3.5f);

        // Two rewards over a pool of three tiles: the rotation shows only those two.
        mTile.Populate(summer, new RBERewardTileCell { BoardEntry = segment.MilestoneReward.Milestones[1] }, segment, Color.white, 1, false);
        HashSet<string> shown = new HashSet<string>();
        // Four cycles of 0.1 and 3.5 seconds give both rewards a turn on screen.
        for (int i = 0; i < 4; i++)
        {
            Engine.Step(0.1f);
            shown.Add(Assert.Single(Rewards()));
            Engine.Step(3.5f);
        }
        Assert.Equal(new[] { "UI/Icons/Icon_HardCurrency 5", "UI/Icons/Icon_SoftCurrency 300" }, shown.OrderBy(r => r));

        // One reward stays shown.
        mTile.Populate(summer, new RBERewardTileCell { BoardEntry = segment.MilestoneReward.Milestones[0] }, segment, Color.white, 0, false);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "UI/Icons/Icon_SoftCurrency 200" }, Rewards());
        Engine.Step(3.5f);
        Assert.Equal(new[] { "UI/Icons/Icon_SoftCurrency 200" }, Rewards());
    }

    [Fact]
    public void RulesPopupLoadsTheBeltsAndTitle()
    {
        // The popup is queued on the UI manager and is only shown after stepping, when its title
        // and belt images have loaded.
        PVPTournamentRulesScript rules = new GameObject("rules").AddComponent<PVPTournamentRulesScript>();
        Singleton<UIManager>.Instance.QueuePush(rules);
        Host.StepUntilIdle();

        Assert.Equal(new[] { "Tournament rules" }, Shown("TitleText"));
        Assert.Equal(new[] { "[UI/PVPOTA/Belt_League_03]" }, Shown("beltImage1"));
        Assert.Equal(new[] { "[UI/PVPOTA/Belt_League_07]" }, Shown("beltImage3"));
    }
}
