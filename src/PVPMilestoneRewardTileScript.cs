/*
 * Shows one milestone reward tile in a reward track, either for a PVP fame milestone that is
 * paired with a reward mail or for an RBE event milestone. Each Populate overload fills the reward
 * item tiles and then calls its matching overlay refresh. That refresh works out whether the tile
 * is claimed, claimable, current or next, and sets the groups, title, background colour and claim
 * tween to match. A claim click sends a request to the server, and its callback plays the claim
 * tween and raises onClaimed. For RBE tiles with several rewards, Update and HideTweenCallback
 * show one reward at a time, switching every three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MisaFen;
using UnityEngine;

public class PVPMilestoneRewardTileScript : MonoBehaviour
{
	public TMPro.LORNETIATextMeshProUGUI FamePoint;

	public TMPro.LORNETIATextMeshProUGUI AwardTitle;

	public Color DefaultColor;

	public Color HighlightedColor;

	public UnityEngine.UI.Image MainBG;

	public GameObject CollectedBG;

	public GameObject FameIcon;

	public GameObject RBEIcon;

	public PVPMilestoneEntry MilestoneEntry;

	public RBEEventData rbeMilestone;

	public RBEMilestoneEntry rbeMilestoneEntry;

	public GameObject CurrentGroup;

	public GameObject ClaimGroup;

	public GameObject MilestoneGroup;

	public GameObject[] ClaimedGroup;

	public GameObject RewardSpawnRoot;

	public GameObject PosterTilePrefab;

	public GameObject TokenTilePrefab;

	public GameObject BadgeTilePrefab;

	public GameObject CurrencyTilePrefab;

	public GameObject AwardTilePrefab;

	public UITweenController ClaimTween;

	/// <summary>
	/// Raised after a claim succeeds on either path, passing this tile to listeners.
	/// </summary>
	public event Action<PVPMilestoneRewardTileScript> onClaimed;

	public int index
	{
		get
		{
			return mIndex;
		}
	}

	public MailData mailData
	{
		get
		{
			return mMailData;
		}
	}

	/// <summary>
	/// When AwardTilePrefab is still non-null after FixPrefab, the PVP Populate reuses pooled tiles
	/// instead of rebuilding its children.
	/// </summary>
	private void Awake()
	{
		if (AwardTilePrefab)
		{
			AwardTilePrefab = LORNETIASingleton<LORNETIAPrefabManager>.Instance.FixPrefab(AwardTilePrefab, false) as GameObject;
		}
	}

	/// <summary>
	/// Stores the entry, mail and claim permission first, because RefreshOverlay reads them at the
	/// end of this method.
	/// </summary>
	public void Populate(PVPMilestoneEntry milestoneEntry, MailData mailData, Color leagueColor, int index, bool isFocus, bool isNext, bool allowClaim)
	{
		MilestoneEntry = milestoneEntry;
		mMailData = mailData;
		mAllowClaim = allowClaim;
		mIndex = index;
		FamePoint.text = MilestoneEntry.FamePointRequired.ToString();
		FameIcon.SetActive(true);
		RBEIcon.SetActive(false);
		if (AwardTilePrefab)
		{
			// The pool grows but never shrinks, so tiles made for a longer reward list are kept
			// and hidden for reuse.
			if (mAwardTokens == null)
			{
				mAwardTokens = new ItemTileScript[MilestoneEntry.RewardEntries.Count];
			}
			else if (mAwardTokens.Length < MilestoneEntry.RewardEntries.Count)
			{
				Array.Resize(ref mAwardTokens, MilestoneEntry.RewardEntries.Count);
			}
			for (int i = 0; i < MilestoneEntry.RewardEntries.Count; i++)
			{
				if (mAwardTokens[i] == null)
				{
					// Each new tile goes to sibling index 0, so tiles created in one pass end up
					// in reverse order. For rewards A then B, B ends up before A.
					GameObject tileObject = RewardSpawnRoot.gameObject.InstantiateAsChild(UIPrefabs.GetPrefab("all_item_tile"));
					tileObject.transform.SetSiblingIndex(0);
					mAwardTokens[i] = tileObject.GetComponent<ItemTileScript>();
				}
				else
				{
					mAwardTokens[i].gameObject.SetActive(true);
				}
				mAwardTokens[i].Populate(milestoneEntry.RewardEntries[i], ItemNumberOrientation.Below, -1, null, null, false, false, -1);
			}
			// Hides pooled tiles left over from an earlier entry that had more rewards. For
			// example, with 4 pooled tiles and 2 rewards, tiles 2 and 3 are hidden.
			for (int j = MilestoneEntry.RewardEntries.Count; j < mAwardTokens.Length; j++)
			{
				if (mAwardTokens[j])
				{
					mAwardTokens[j].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// Without a pool, every call destroys the old tiles and creates a fresh one for each
			// reward.
			RewardSpawnRoot.transform.DestroyAllChildren();
			foreach (RewardEntry rewardEntry in MilestoneEntry.RewardEntries)
			{
				GameObject tileObject = RewardSpawnRoot.gameObject.InstantiateAsChild(UIPrefabs.GetPrefab("all_item_tile"));
				tileObject.transform.SetSiblingIndex(0);
				ItemTileScript itemTile = tileObject.GetComponent<ItemTileScript>();
				if (itemTile)
				{
					itemTile.Populate(rewardEntry, ItemNumberOrientation.Below, -1, null, null, false, false, -1);
				}
			}
		}
		RefreshOverlay(isFocus, isNext);
	}

	/// <summary>
	/// Unlike the PVP overload, this one always uses the pool and clears MilestoneEntry, so
	/// RefreshOverlay and OnClaimClick treat the tile as an RBE tile.
	/// </summary>
	public void Populate(RBEEventData eventData, RBERewardTileCell cell, RBESegmentEntry seg, Color leagueColor, int index, bool isFocus)
	{
		MilestoneEntry = null;
		rbeMilestone = eventData;
		mLeagueColor = leagueColor;
		mIndex = index;
		// The cell's BoardEntry must be an RBEMilestoneEntry, or this cast throws.
		rbeMilestoneEntry= (RBEMilestoneEntry)cell.BoardEntry;
		FamePoint.text = rbeMilestoneEntry.MilestonePoint.ToString();
		FameIcon.SetActive(false);
		RBEIcon.SetActive(true);
		if (mAwardTokens == null)
		{
			mAwardTokens = new ItemTileScript[rbeMilestoneEntry.RewardEntries.Count];
		}
		else if (mAwardTokens.Length < rbeMilestoneEntry.RewardEntries.Count)
		{
			Array.Resize(ref mAwardTokens, rbeMilestoneEntry.RewardEntries.Count);
		}
		for (int i = 0; i < rbeMilestoneEntry.RewardEntries.Count; i++)
		{
			if (mAwardTokens[i] == null)
			{
				GameObject tileObject = RewardSpawnRoot.gameObject.InstantiateAsChild(UIPrefabs.GetPrefab("all_item_tile"));
				tileObject.transform.SetSiblingIndex(0);
				mAwardTokens[i] = tileObject.GetComponent<ItemTileScript>();
			}
			else
			{
				mAwardTokens[i].gameObject.SetActive(true);
			}
			if (mAwardTokens[i])
			{
				mAwardTokens[i].Populate(rbeMilestoneEntry.RewardEntries[i], ItemNumberOrientation.Below, -1, null, null, false, false, -1);
			}
			// With more than one reward, every reward starts hidden and rotation begins from the
			// first. The counter starts at thresh so the first Update shows a reward at once instead
			// of after 3 seconds.
			if (rbeMilestoneEntry.RewardEntries.Count > 1)
			{
				isRBERotation = true;
				counter = thresh;
				rbeRewardIndex = 0;
				prev_rbeRewardIndex = 0;
				mAwardTokens[i].gameObject.SetActive(false);
			}
		}
		for (int j = rbeMilestoneEntry.RewardEntries.Count; j < mAwardTokens.Length; j++)
		{
			if (mAwardTokens[j])
			{
				mAwardTokens[j].gameObject.SetActive(false);
			}
		}
		RefreshOverlayRBE(isFocus, seg);
	}

	/// <summary>
	/// RefreshOverlay uses this value, but RefreshOverlayRBE works out mAllowClaim again and
	/// overwrites it.
	/// </summary>
	public void SetAllowClaim(bool allowClaim)
	{
		mAllowClaim = allowClaim;
	}

	public void RefreshOverlay(bool isFocus, bool isNext)
	{
		mIsFocused = isFocus;
		mIsNext = isNext;
		// Claimed needs the mail to be absent or already claimed, and the player's fame to reach
		// the requirement. Example: 500 required, fame 620 and no mail gives claimed.
		mIsClaimed = (mMailData == null || mMailData.IsClaimed) && MilestoneEntry != null && MilestoneEntry.FamePointRequired <= MisaFen.ICMultiplayer.lastTournamentPlayerData.fame;
		if (CurrentGroup)
		{
			CurrentGroup.SetActive(mIsFocused);
		}
		foreach (GameObject claimedObject in ClaimedGroup)
		{
			if (claimedObject != null)
			{
				claimedObject.SetActive(mIsClaimed);
			}
		}
		if (ClaimGroup != null)
		{
			// The claim button shows only when claiming is allowed and an unclaimed mail exists.
			// It is set before the title, because the title's visibility reads
			// ClaimGroup.activeSelf.
			ClaimGroup.SetActive(mAllowClaim && mMailData != null && !mMailData.IsClaimed);
		}
		if (AwardTitle != null)
		{
			AwardTitle.gameObject.SetActive(!mIsClaimed && !ClaimGroup.activeSelf);
		}
		// Focus takes priority over next. Other tiles are labelled by position, so mIndex 2 shows
		// award 3.
		if (mIsFocused)
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_CURRENT_AWARD");
			}
			if (MainBG != null)
			{
				MainBG.color = HighlightedColor;
			}
		}
		else if (mIsNext)
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_NEXT_AWARD");
			}
			if (MainBG != null)
			{
				MainBG.color = DefaultColor;
			}
		}
		else
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_AWARD") + " " + (mIndex + 1);
			}
			if (MainBG != null)
			{
				MainBG.color = DefaultColor;
			}
		}
		// mClaimAnimating keeps a refresh from ending or rewinding a claim tween that is still
		// playing.
		if (mIsClaimed && !mClaimAnimating)
		{
			if (ClaimTween != null)
			{
				ClaimTween.ForceEnd();
			}
			CollectedBG.SetActive(true);
		}
		else if (!mIsClaimed && !mClaimAnimating && ClaimTween != null && ClaimTween.Tweens != null)
		{
			ClaimTween.ResetToBeginning();
		}
	}

	/// <summary>
	/// Claim state here comes from the event user's score and its next claimable milestone, not
	/// from mail data.
	/// </summary>
	public void RefreshOverlayRBE(bool isFocus, RBESegmentEntry seg)
	{
		mIsFocused = isFocus;
		RBEUser rbeUser = Singleton<RBEManager>.Instance.GetRBEUser(rbeMilestone.ID);
		int score = ((rbeUser == null) ? 0 : rbeUser.Score);
		RBEMilestoneEntry nextClaimable = ((rbeUser == null) ? null : rbeUser.GetNextClaimable());
		// The target is the next claimable milestone, or otherwise the segment's next milestone
		// for the score. With no user, the score counts as 0.
		RBEMilestoneEntry targetEntry = ((nextClaimable != null) ? nextClaimable : seg.MilestoneReward.GetNextMilestoneEntry(score));
		mAllowClaim = false;
		// Only the tile whose milestone point equals the next claimable one can be claimed.
		if (nextClaimable != null && nextClaimable.MilestonePoint == rbeMilestoneEntry.MilestonePoint)
		{
			mAllowClaim = true;
		}
		// A tile counts as claimed when it lies below the target, or when there is no target at
		// all. Example: with target 250, the tile at 100 is claimed and the tile at 250 is not.
		mIsClaimed = (targetEntry == null || rbeMilestoneEntry.MilestonePoint < targetEntry.MilestonePoint) && !mAllowClaim;
		mIsNext = ((targetEntry == null || rbeMilestoneEntry == null) ? false : (rbeMilestoneEntry.MilestoneIndex == targetEntry.MilestoneIndex));
		if (CurrentGroup)
		{
			CurrentGroup.SetActive(mIsFocused);
		}
		foreach (GameObject claimedObject in ClaimedGroup)
		{
			if (claimedObject != null)
			{
				claimedObject.SetActive(mIsClaimed);
			}
		}
		if (ClaimGroup != null)
		{
			ClaimGroup.SetActive(mAllowClaim);
		}
		if (AwardTitle != null)
		{
			AwardTitle.gameObject.SetActive(!mIsClaimed && !ClaimGroup.activeSelf);
		}
		if (mIsFocused)
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_CURRENT_AWARD");
			}
			if (MainBG != null)
			{
				MainBG.color = HighlightedColor;
			}
		}
		else if (mIsNext)
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_NEXT_AWARD");
			}
			if (MainBG != null)
			{
				MainBG.color = DefaultColor;
			}
		}
		else
		{
			if (AwardTitle != null)
			{
				AwardTitle.text = LORNETIALocalization.Get("!!PVP_AWARD") + " " + (mIndex + 1);
			}
			if (MainBG != null)
			{
				MainBG.color = DefaultColor;
			}
		}
		if (mIsClaimed && !mClaimAnimating)
		{
			if (ClaimTween != null)
			{
				ClaimTween.ForceEnd();
			}
			CollectedBG.SetActive(true);
		}
		else if (!mIsClaimed && !mClaimAnimating && ClaimTween != null)
		{
			ClaimTween.ResetToBeginning();
		}
	}

	public void OnClaimClick()
	{
		if (MilestoneEntry != null && mMailData != null)
		{
			// The mail path sends the claim request and blocks input until the CLAIM_MAIL_REWARDS
			// reply. It then marks the mail read, both locally and on the server.
			TFServerOp serverOp = Multiplayer.Multiplayer.ClaimMailRewards(Singleton<SessionManager>.Instance.theSession, new string[1] { mMailData.Id }, RewardClaimCallback);
			Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.CLAIM_MAIL_REWARDS, null, serverOp);
			serverOp.Execute();
			Singleton<MailManager>.Instance.ReadMail(mMailData);
			Multiplayer.Multiplayer.ReadMail(Singleton<SessionManager>.Instance.theSession, mMailData.Id, null).Execute();
		}
		else if (rbeMilestone != null && rbeMilestoneEntry != null)
		{
			RBEUser rbeUser = Singleton<RBEManager>.Instance.GetRBEUser(rbeMilestone.ID);
			// The RBE path hands the claim to the event user. The result arrives in
			// AfterClaimCallbackRBE.
			rbeUser.OnClickClaim(AfterClaimCallbackRBE);
		}
	}

	/// <summary>
	/// On failure nothing changes. Unlike the mail path, this callback does not refresh its own
	/// overlay.
	/// </summary>
	private void AfterClaimCallbackRBE(bool success, Dictionary<string, object> dict)
	{
		if (!success)
		{
			return;
		}
		Singleton<RBEManager>.Instance.SaveRBEProgressionToPlayerPref("");
		if (this.onClaimed != null)
		{
			this.onClaimed(this);
		}
		if (ClaimTween)
		{
			mClaimAnimating = true;
			ClaimTween.PlayWithCallback(DoneClaimAnimation, true);
		}
	}

	private void DoneClaimAnimation()
	{
		mClaimAnimating = false;
	}

	/// <summary>
	/// mAnimating is set before RefreshOverlay so the refresh does not force-end the tween that has
	/// just started.
	/// </summary>
	private void RewardClaimCallback(bool success, Dictionary<string, object> dict)
	{
		if (!success)
		{
			return;
		}
		mMailData.IsClaimed = true;
		if (ClaimTween != null)
		{
			mClaimAnimating = true;
			ClaimTween.PlayWithCallback(DoneClaimAnimation, true);
		}
		RefreshOverlay(mIsFocused, mIsNext);
		if (this.onClaimed != null)
		{
			this.onClaimed(this);
		}
		// The manager's rewards are added and RewardsDict is then cleared, and tournament data is
		// requested again.
		Singleton<MailManager>.Instance.AddRewards();
		Singleton<MailManager>.Instance.RewardsDict = null;
		OnCollectComplete();
	}

	/// <summary>
	/// Requests tournament data with an empty callback and blocks input until the GET_TOURNAMENTS
	/// reply arrives.
	/// </summary>
	public void OnCollectComplete()
	{
		TFServerOp serverOp = Multiplayer.Multiplayer.GetTournaments(Singleton<SessionManager>.Instance.theSession, delegate
		{
		});
		Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.GET_TOURNAMENTS, null, serverOp);
		serverOp.Execute();
	}

	/// <summary>
	/// Waits one frame at a time until the mail manager has a rewards dictionary, then adds the
	/// rewards and queues the reward-earned screen.
	/// </summary>
	private IEnumerator RewardEarnedOpenSequence()
	{
		while (Singleton<MailManager>.Instance.RewardsDict == null)
		{
			yield return null;
		}
		Singleton<MailManager>.Instance.AddRewards();
		Singleton<UIManager>.Instance.QueuePush("frontEnd_mailRewardEarned", null);
	}

    /// <summary>
    /// True while the rotation timer runs. It is cleared while the hide tween plays, so only one
    /// swap is in progress at a time.
    /// </summary>
    private bool isRBERotation = false;
    private int prev_rbeRewardIndex = 0;

    private int rbeRewardIndex = 0;

    private void Update()
    {
        if (isRBERotation)
        {
            int numOfRewards = rbeMilestoneEntry.RewardEntries.Count;

            if (numOfRewards > 1)
            {
                counter += Time.deltaTime;

                // Every thresh seconds this shows the current tile, moves the index on with
                // wraparound, and starts the hide tween. Example with 3 rewards: the first pass
                // shows tile 0 and moves to 1, and the callback then hides 0 and shows 1.
                if (counter >= thresh)
                {
                    isRBERotation = false;
                    mAwardTokens[rbeRewardIndex].gameObject.SetActive(true);
                    rbeRewardIndex++;
                    if (rbeRewardIndex >= numOfRewards)
                    {
                        rbeRewardIndex = 0;
                    }
                    HidePrizeTween.PlayWithCallback(new EventDelegate.Callback(HideTweenCallback), true);
                    counter = 0;
                }
            }
        }
    }
    public UITweenController HidePrizeTween;
    public UITweenController ShowPrizeTween;
    /// <summary>
    /// Finishes a swap by hiding the previously shown tile, showing the new one, recording it as
    /// previous, and restarting the timer.
    /// </summary>
    private void HideTweenCallback()
    {
        mAwardTokens[prev_rbeRewardIndex].gameObject.SetActive(false);
        mAwardTokens[rbeRewardIndex].gameObject.SetActive(true);
        prev_rbeRewardIndex = rbeRewardIndex;
        ShowPrizeTween.Play();
        isRBERotation = true;
    }

    protected bool mIsFocused;

    protected bool mIsNext;

    protected int mIndex;

    protected MailData mMailData;

    /// <summary>
    /// Item tiles reused across Populate calls. Entries past the current reward count are hidden,
    /// not destroyed.
    /// </summary>
    private ItemTileScript[] mAwardTokens;

    private Color mLeagueColor;

    private bool mIsClaimed;

    /// <summary>
    /// Starts as true, so a PVP tile can be claimed until SetAllowClaim or Populate says otherwise.
    /// </summary>
    private bool mAllowClaim = true;

    private bool mClaimAnimating;

    /// <summary>
    /// Seconds counted toward the next reward swap.
    /// </summary>
    private float counter;

    /// <summary>
    /// Seconds between reward swaps on RBE tiles that have more than one reward.
    /// </summary>
    private float thresh = 3f;
}
