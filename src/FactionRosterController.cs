/*
 * Shows the player's alliance members as a scrolling list and rebuilds it whenever ICMultiplayer
 * reports an alliance change. Start subscribes the handlers and OnDestroy removes them. Most
 * handlers ignore their arguments and call refreshRosterList with AllianceManager's
 * PlayerAlliance. refreshRosterList looks up each member id, sorts the members by PlayerPower,
 * assigns 1-based ranks, then adds one FactionMemberTileData per member to mRosterList and passes
 * the array to MScrollers. Each tile data carries callbacks, so the scroller fills rows through
 * PopulateFactionMemberTile and a click opens a player profile. Rank changes skip the rebuild and
 * repopulate only the row objects already showing that user.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MisaFen;
public class FactionRosterController : MonoBehaviour
{
	[Header("Faction Roster Prefabs")]
	[SerializeField]
	private GameObject memberPrefab;
	[SerializeField]
	private GameObject memberHeaderPrefab;
	[SerializeField]
	private GameObject adminPromoteDemotePrefab;

	[Header("Faction Roster References")]
	[SerializeField]
	public RectTransform memberListRootObject;

	/// <summary>
	/// Receives the roster array on each refresh and owns the row objects that the rank-update
	/// methods search.
	/// </summary>
	[SerializeField]
	private MultiViewScrollerController MScrollers;

	/// <summary>
	/// The alliance from the last refresh, passed on to the profile screen when a member tile is
	/// clicked.
	/// </summary>
	AllianceData alliance;

	/// <summary>
	/// Stays null until the first refresh creates it; PrepareMemberCell appends to it, so it is
	/// filled only from inside refreshRosterList.
	/// </summary>
	List<MultiViewScrollerData> mRosterList = null;

	/// <summary>
	/// Each handler is removed in OnDestroy with a new delegate of the same method and target,
	/// which C# delegate removal matches by equality.
	/// </summary>
	void Start()
	{
		Singleton<ICMultiplayer>.Instance.onProcessAllianceApplicationReceived += 
			new System.Action<string>(OnProcessAllianceApplicationReceived);
		Singleton<ICMultiplayer>.Instance.onProcessApproveAllianceInviteSent += 
			new System.Action<string, string>(OnProcessApproveAllianceInviteSent);
		Singleton<ICMultiplayer>.Instance.onProcessRejectAllianceInviteSent += 
			new System.Action<string>(OnProcessRejectAllianceInviteSent);
		Singleton<ICMultiplayer>.Instance.onProcessAddAllianceMember += 
			new System.Action<AllianceUserData>(OnProcessAddAllianceMember);
		Singleton<ICMultiplayer>.Instance.onProcessRemoveAllianceMember += 
			new System.Action<string, string, bool>(OnProcessRemoveAllianceMember);
		Singleton<ICMultiplayer>.Instance.onProcessPlayerAlliance += 
			new System.Action<ICMultiplayer.AllianceProcessResult>(OnProcessPlayerAlliance);
		Singleton<ICMultiplayer>.Instance.onProcessSetMemberRankV2 += 
			new System.Action<AllianceUserData, string>(onProcessSetMemberRankV2);
	}

	void OnDestroy()
	{
		// Unsubscribing is skipped when no ICMultiplayer instance exists.
		if (Singleton<ICMultiplayer>.HasInstance)
		{
			Singleton<ICMultiplayer>.Instance.onProcessAllianceApplicationReceived -= 
				new System.Action<string>(OnProcessAllianceApplicationReceived);
			Singleton<ICMultiplayer>.Instance.onProcessApproveAllianceInviteSent -= 
				new System.Action<string, string>(OnProcessApproveAllianceInviteSent);
			Singleton<ICMultiplayer>.Instance.onProcessRejectAllianceInviteSent -= 
				new System.Action<string>(OnProcessRejectAllianceInviteSent);
			Singleton<ICMultiplayer>.Instance.onProcessAddAllianceMember -= 
				new System.Action<AllianceUserData>(OnProcessAddAllianceMember);
			Singleton<ICMultiplayer>.Instance.onProcessRemoveAllianceMember -= 
				new System.Action<string, string, bool>(OnProcessRemoveAllianceMember);
			Singleton<ICMultiplayer>.Instance.onProcessPlayerAlliance -= 
				new System.Action<ICMultiplayer.AllianceProcessResult>(OnProcessPlayerAlliance);
			Singleton<ICMultiplayer>.Instance.onProcessSetMemberRankV2 -= 
				new System.Action<AllianceUserData, string>(onProcessSetMemberRankV2);
		}
	}

	/// <summary>
	/// Registered as each tile's DataPopulateCallback; the scroller calls it with the row
	/// GameObject, and rows without a FactionMemberTileController are left untouched.
	/// </summary>
	public void PopulateFactionMemberTile(
		EnhancedUI.EnhancedScroller.EnhancedScrollerCellView _cellview,
		ScrollerDataBase _data,
		GameObject _go)
	{
		// The `as` cast yields null when the data is another ScrollerDataBase type, and that null
		// is passed to Populate.
		FactionMemberTileData data = _data as FactionMemberTileData;
		FactionMemberTileController fController =
			_go.GetComponent<FactionMemberTileController>();

		if (fController != null)
			fController.Populate(data);
	}

	public void PopulateInviteMemberTile(
		EnhancedUI.EnhancedScroller.EnhancedScrollerCellView _cellview,
		ScrollerDataBase _data,
		GameObject _go)
	{
	}

	public void PopulateFactionHeaderTile(
		EnhancedUI.EnhancedScroller.EnhancedScrollerCellView _cellview,
		ScrollerDataBase _data,
		GameObject _go)
	{
	}

	void PrepareMemberCell(
		string name,
		string lasOnline,
		AllianceUserData userData,
		bool _invited = false)
	{
		// A new tile data object is built on every refresh, so handlers are attached fresh each
		// time. myEntry marks the local player's own entry by comparing against the saved player
		// ID.
		FactionMemberTileData memberTile = new FactionMemberTileData();
		memberTile.UserData = userData;
		memberTile.rosterController = this;
		memberTile.myEntry = memberTile.UserData.Id == Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID;

		memberTile.onClick += OnClickMemberTile;
		memberTile.Invited = _invited;

		memberTile.DataPopulateCallback += PopulateFactionMemberTile;

		mRosterList.Add(memberTile);
	}

	void OnClickMemberTile(FactionMemberTileData _cell)
	{
		FactionPlayerProfileController.OpenPlayerProfile(_cell.UserData.Id, alliance, _cell.Invited);
	}

	/// <summary>
	/// Sorts by PlayerPower in descending order: a=500, b=300 returns -1, so a comes first. Equal
	/// powers return 0, and List.Sort is not stable, so members with the same power can change
	/// order between refreshes.
	/// </summary>
	static int CompareRankInFaction(AllianceUserData a, AllianceUserData b)
	{
		int valueA = a.PlayerPower;
		int valueB = b.PlayerPower;

		return (valueA > valueB) ? -1 : (valueA < valueB) ? 1 : 0;
	}

	public void refreshRosterList(AllianceData allianceData)
	{
		alliance = allianceData;

		if (mRosterList == null)
		{
			mRosterList = new List<MultiViewScrollerData>();
		}

		// Cleared on every call so that repeated refreshes do not stack duplicate entries.
		mRosterList.Clear();
		List<string> members = allianceData.MemberIds;
		List<AllianceUserData> memberList = new List<AllianceUserData>();
		foreach (string memberId in members)
		{
			AllianceUserData userData = null;
			// Debug mode builds a placeholder entry that carries only the id and alliance ID.
			// Otherwise the entry comes from AllianceManager's cache, and ids with no data are
			// dropped.
			if (Singleton<AllianceManager>.Instance.debug_mode)
			{
				userData = new AllianceUserData(memberId, string.Empty, 1, 0, 0, 0, 0L);
				userData.AllianceID = allianceData.ID;
			}
			else
			{
				userData = Singleton<AllianceManager>.Instance.GetAllianceUserData(memberId);
			}
			if (userData != null)
			{
				memberList.Add(userData);
			}
		}

		memberList.Sort(CompareRankInFaction);

		// Ranks are written onto the shared AllianceUserData objects after sorting: powers 900,
		// 700, 400 get ranks 1, 2, 3.
		for (int i = 0; i < memberList.Count; i++)
		{
			memberList[i].PlayerRankInFaction = i + 1;
		}

		// currOffset runs 0, -100, -200 and so on, one step per member.
		float currOffset = 0f;
		float offset = 100f;
		foreach (AllianceUserData member in memberList)
		{
			// Looks the member up again by id, so the list follows the sorted order.
			AddMemberListing(member.Id, currOffset, false);
			currOffset -= offset;
		}

		// The list is copied to an array before the scroller is reset.
		MScrollers.SetData(mRosterList.ToArray());
		MScrollers.Reset();
	}

	void AddMemberHeadingListingRecycle(string title, float offset)
	{
	}

	void AddMemberHeadingListing(string title, float offset)
	{
		AddMemberHeadingListingRecycle(title, offset);
	}

	/// <summary>
	/// Chooses the status text for one member. The local player always shows online. An invited
	/// user gets an empty text and the largest possible rank. Any other member with LastOnline 0
	/// shows online, a positive value is read as milliseconds since the Unix epoch, and a negative
	/// value shows offline. An empty name falls back to the first six characters of the Id.
	/// </summary>
	void AddMemberListingRecycle(string memberId, float offset, bool invited, bool ignore_debug = false)
	{
		AllianceUserData userData = Singleton<AllianceManager>.Instance.GetAllianceUserData(memberId);
		if (userData != null)
		{
			string name = userData.Name;

			if (string.IsNullOrEmpty(name))
				name = userData.Id.Substring(0, 6);

			if (userData.Id == Singleton<SessionManager>.Instance.PlayerID)
			{
				PrepareMemberCell(name, KFFLocalization.Get("!!ONLINE"), userData, invited);
			}
			else if (invited)
			{
				userData.PlayerRankInFaction = int.MaxValue;
				PrepareMemberCell(name, string.Empty, userData, invited);
			}
			else
			{
				string lastOnline = KFFLocalization.Get("!!OFFLINE");
				if (userData.LastOnline == 0)
				{
					lastOnline = KFFLocalization.Get("!!ONLINE");
				}
				else if (userData.LastOnline > -1)
				{
					System.DateTime unixStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
					// For example, LastOnline 86,400,000 gives 1970-01-02 00:00 UTC.
					System.DateTime lastOnlineDate = unixStart.AddMilliseconds(userData.LastOnline);
					lastOnline = string.Format("{0}: {1}", KFFLocalization.Get("!!LAST_ONLINE"), GetTimeAgo(lastOnlineDate));
				}

				PrepareMemberCell(name, lastOnline, userData, invited);
			}
		}
	}

	void AddMemberListing(string memberId, float offset, bool invited, bool ignore_debug = false)
	{
		AddMemberListingRecycle(memberId, offset, invited, ignore_debug);
	}

	/// <summary>
	/// The result is positive for times in the past, measured against server time rather than
	/// device time.
	/// </summary>
	public static TimeSpan GetDeltaTime(DateTime dateTime)
	{
		DateTime now = TFUtils.ServerTimeUtc;
		return now - dateTime;
	}

	/// <summary>
	/// Picks the largest unit that is at least one, reading the TimeSpan's components (Hours 0-23,
	/// Minutes 0-59). Traces: 1 day 5 h gives "1 " plus the day text, 3 h 20 min gives "3 " plus
	/// the hours text, and 45 s gives "45 " plus the seconds text. DateTime.MinValue, or a date a
	/// second or more ahead of server time, falls through to the fixed literal.
	/// </summary>
	public static string GetTimeAgo(DateTime dateTime)
	{
		DateTime now = TFUtils.ServerTimeUtc;
		if (dateTime != DateTime.MinValue)
		{
			TimeSpan delta = now - dateTime;

			int deltaDays = delta.Days;
			int deltaHours = delta.Hours;
			int deltaMinutes = delta.Minutes;
			int deltaSecs = delta.Seconds;

			if (deltaDays >= 1)
			{
				return (deltaDays > 1) ?
					deltaDays + " " + KFFLocalization.Get("!!DAYS_AGO") :
					deltaDays + " " + KFFLocalization.Get("!!DAY_AGO");
			}
			else if (deltaHours >= 1)
			{
				return (deltaHours > 1) ?
					deltaHours + " " + KFFLocalization.Get("!!HRS_AGO") :
					deltaHours + " " + KFFLocalization.Get("!!HR_AGO");
			}
			else if (deltaMinutes >= 1)
			{
				return (deltaMinutes != 1) ?
					deltaMinutes + " " + KFFLocalization.Get("!!MIN_AGO") :
					deltaMinutes + " " + KFFLocalization.Get("!!MIN_AGO");
			}
			else if (deltaSecs >= 0)
			{
				return (deltaSecs != 1) ?
					deltaSecs + " " + KFFLocalization.Get("!!SEC_AGO") :
					deltaSecs + " " + KFFLocalization.Get("!!SEC_AGO");
			}
		}
		return "X Seconds Ago";
	}

	void OnProcessAllianceApplicationReceived(string userId)
	{
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	void OnProcessApproveAllianceInviteSent(string synId, string aName)
	{
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	void OnProcessRejectAllianceInviteSent(string userId)
	{
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	void OnProcessAddAllianceMember(AllianceUserData userDat)
	{
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	void OnSetMemberRank(AllianceUserData userDat, int prevRank)
	{
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	/// <summary>
	/// Error results leave the list as it is; every other result rebuilds it.
	/// </summary>
	void OnProcessPlayerAlliance(ICMultiplayer.AllianceProcessResult result)
	{
		if (result == ICMultiplayer.AllianceProcessResult.Error ||
			result == ICMultiplayer.AllianceProcessResult.ErrorCreateAlreadyExists ||
			result == ICMultiplayer.AllianceProcessResult.ErrorRequestJoin)
		{
			return;
		}
		refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
	}

	void OnProcessRemoveAllianceMember(string synId, string userId, bool kicked)
	{
		// Rebuilds only when the removal is in the player's own alliance and the removed user is
		// someone else.
		if (Singleton<AllianceManager>.Instance.PlayerAlliance.ID == synId &&
			Singleton<SessionManager>.Instance.PlayerID != userId)
		{
			refreshRosterList(Singleton<AllianceManager>.Instance.PlayerAlliance);
		}
	}

	/// <summary>
	/// Skips the rebuild and repopulates only the existing row objects whose data belongs to this
	/// user. A missing scroller or container root leaves every row untouched.
	/// </summary>
	void onProcessSetMemberRankV2(AllianceUserData userDat, string prevRole)
	{
		FactionMemberTileController[] factionMemberTiles = null;
		if (MScrollers.myScroller != null)
		{
			GameObject go = MScrollers.myScroller.GetContainerRoot;
			if (go != null)
			{
				factionMemberTiles = go.GetComponentsInChildren<FactionMemberTileController>();
			}
		}

		if (factionMemberTiles != null)
		{
			foreach (FactionMemberTileController tile in factionMemberTiles)
			{
				if (tile.data != null && tile.data.UserData.Id == userDat.Id)
				{
					tile.Populate(tile.data);
				}
			}
		}
	}

	/// <summary>
	/// Same as the rank handler but for a list of ids; requires myScroller and its container root
	/// to exist.
	/// </summary>
	public void UpdateMemberTileInfo(List<string> userlist)
	{
		FactionMemberTileController[] factionMemberTiles = MScrollers.myScroller.GetContainerRoot.GetComponentsInChildren<FactionMemberTileController>();
		foreach (FactionMemberTileController tile in factionMemberTiles)
		{
			if (tile.data != null && userlist.Contains(tile.data.UserData.Id))
			{
				tile.Populate(tile.data);
			}
		}
	}
}
