/*
 * Builds and maintains a battle hub screen with three tiles: the PVP tournament, PVE road progress
 * with a quick-nav entry, and a daily fight card. Each push and each focus calls MenuShowFunc to
 * fill all three tiles. PopulatePVP(true) starts PVPRefresh, which waits while ICMultiplayer is
 * blocked, fetches tournament and player data only when needed, and then fills the PVP tile again
 * with serverRefresh false. Update runs every frame to rewrite the timer text, toggle the
 * notoriety banner and recheck the lock overlay. IsBlockingCall keeps refreshes from overlapping,
 * and mIsBusyShown keeps the wait indicator paired with its onScreenPostPushed handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MisaFen;
using Multiplayer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FightModeSelectController_R3 : UIScreen
{
	public const string PREFAB_NAME = "frontEnd_battle";

	[Header("Fight Mode Controller")]
	public StackBubbleSpawner[] StackSpawners;
	/// <summary>
	/// Index 0 is replaced with null while certain tutorial blocks are active, so later reads of
	/// that slot must allow for null.
	/// </summary>
	public Button[] Buttons;
	
	[Header("PVE")]
	public KFFTextMeshProUGUI CompRateRoadStarsText;
	public Image PVETileImage;

	[Header("QuickNav")]
	public GameObject QuickNavParent;
	public KFFTextMeshProUGUI QuestName;

	[Header("PVP")]
	public Image PvPTournamentArt;
	public KFFTextMeshProUGUI PvPTournamentName;
	public KFFTextMeshProUGUI PvPTournamentTimer;
	public KFFTextMeshProUGUI LockedText;
	public GameObject TimerBlade;
	public GameObject LockedOverlayObj;
	public KFFTextMeshProUGUI NotorietyAmountText;
	public GameObject NotorietyDisplayObject;

	[Header("Daily Fight Card")]
	public Transform fightCardRoot;
	public GameObject fightCardTemplate;

	/// <summary>
	/// Set by OnClickPVE so a second click can't queue the PVE screen twice; cleared on push, on
	/// focus and by DeactivateSelect.
	/// </summary>
	private bool SelectActivated = false;

	/// <summary>
	/// True while ShowBusy's wait indicator is up; HideBusy and OnScreenPostPushed both clear it
	/// and unsubscribe, so the indicator is hidden once.
	/// </summary>
	private bool mIsBusyShown = false;
	/// <summary>
	/// True from PVPRefreshCore until PVPRefreshCallback runs; while set, PVPRefresh returns at
	/// once, so it stays set if the callback is never reached.
	/// </summary>
	private bool IsBlockingCall = false;

	/// <summary>
	/// Created lazily from the template on the first PopulateDaily and reused afterwards.
	/// </summary>
	private FightCardSelectTile dailyTile;
	
	/// <summary>
	/// Furthest reachable PVE quest, recomputed by RefreshQuickNavInfo; drives the PVE tile art,
	/// quick-nav travel and the focus league passed to the PVE screen.
	/// </summary>
	private QuestData mQuickNavQuest;


	public override void Setup()
	{
	}

	/// <summary>
	/// The body has no yield, so these steps run as soon as it is called, before the base routine
	/// is iterated. The active tournament is set first because MenuShowFunc reads it.
	/// </summary>
	public override IEnumerator PushRoutine(ScreenInfo info)
	{
		// use the last known active tournament
		Singleton<PVPHubController>.Instance.ActiveTournament = ICMultiplayer.lastActiveTournamentEntry;

		SelectActivated = false;

		// reset state
		mIsBusyShown = false;

		MenuShowFunc();

		WPAnalyticsManager.Instance.TriggerInterstitialForLeanPlum("trigger.interstitial_battle_hub", string.Empty, string.Empty);

		return base.PushRoutine(info);
	}

	public override IEnumerator PopRoutine()
	{
		// Hides the indicator and drops the push handler before leaving, so neither outlives the
		// screen.
		HideBusy();

		yield return base.PopRoutine();
	}

	public void MenuShowFunc()
	{
		// Passing true also starts the server refresh and subscribes to PVP stack count changes.
		PopulatePVP(true);
		PopulatePVE();
		PopulateDaily();
	}

	public override void OnFocus()
	{
		// Captured before base.OnFocus runs and used afterwards to decide whether to call the
		// focus callback directly.
		bool tweensPrevented = this.PreventTweens;

		base.OnFocus();

		if (tweensPrevented)
		{
			this.OnFocusCallback();
		}

		SelectActivated = false;

		MenuShowFunc();

		if (Singleton<TopMenuController>.HasInstance)
		{
			Singleton<TopMenuController>.Instance.UpdateTopIconSprite(MenuType.FightModal);
		}
	}

	private void Update()
	{
		// Recomputed every frame; the tile starts shown, is hidden when there is no tournament and
		// TimerBlade exists, and the FTUE check below overrides both cases.
		bool showNotorietyBanner = true;

		// update tournament timer
		if(Singleton<PVPHubController>.Instance.ActiveTournament != null &&
			PvPTournamentTimer != null)
		{
			int tournamentTimeRemaining = Singleton<PVPHubController>.Instance.SecondsUntilTournamentEnd(Singleton<PVPHubController>.Instance.ActiveTournament);
			
			// Any remaining time of zero or less shows the localized ended text; for example, 0
			// seconds gives "!!ENDED" instead of a day count.
			PvPTournamentTimer.text = tournamentTimeRemaining <= 0 ? KFFLocalization.Get("!!ENDED") : PlayerInfoScript.BuildSeasonDaysString(tournamentTimeRemaining);

			showNotorietyBanner = true;
		}
		else if (Singleton<PVPHubController>.Instance.ActiveTournament == null &&
				TimerBlade != null)
		{
			showNotorietyBanner = false;
		}

		// Comes after the tournament check so an unfinished FTUE always hides the banner.
		if (!Singleton<TutorialController>.Instance.IsFTUEComplete())
		{
			showNotorietyBanner = false;
		}

		if(TimerBlade != null)
		{
			TimerBlade.SetActive(showNotorietyBanner);
		}

		if(NotorietyDisplayObject != null)
		{
			NotorietyDisplayObject.SetActive(showNotorietyBanner);
		}

		// this will handle periodically rechecking the lock state
		RefreshPVPLock();
	}

	private void OnDestroy()
	{
		HideBusy();

		// Guarded because the manager may already be gone during teardown.
		if(Singleton<StackCountManager>.HasInstance)
		{
			Singleton<StackCountManager>.Instance.UnsubscribeFromChanged(StackCountType.Stack_PVP, OnPVPStackCountChanged);
		}
	}

	/// <summary>
	/// Only the first call shows the indicator, and it subscribes so that the next screen pushed
	/// hides it.
	/// </summary>
	private void ShowBusy()
	{
		if (!mIsBusyShown)
		{
			mIsBusyShown = true;

			Singleton<ICWaitIndicator>.Instance.Show();

			Singleton<UIManager>.Instance.onScreenPostPushed += OnScreenPostPushed;
		}
	}

	private void HideBusy()
	{
		if (mIsBusyShown)
		{
			mIsBusyShown = false;

			if (Singleton<ICWaitIndicator>.HasInstance)
			{
				Singleton<ICWaitIndicator>.Instance.Hide();
			}

			if (Singleton<UIManager>.HasInstance)
			{
				Singleton<UIManager>.Instance.onScreenPostPushed -= OnScreenPostPushed;
			}
		}
	}

	/// <summary>
	/// Does the same work as HideBusy, but without HasInstance checks, since UIManager is the
	/// caller.
	/// </summary>
	private void OnScreenPostPushed(UIScreen screen)
	{
		mIsBusyShown = false;
		Singleton<ICWaitIndicator>.Instance.Hide();
		Singleton<UIManager>.Instance.onScreenPostPushed -= OnScreenPostPushed;
	}

	/// <summary>
	/// Refreshes the PVP tournament data, waiting for the server if it is blocked.
	/// </summary>
	private void PVPRefresh()
	{
		if (this.IsBlockingCall)
		{
			return;
		}

		// When unblocked, the refresh runs now; otherwise a coroutine polls every frame until the
		// block clears.
		if (!Singleton<ICMultiplayer>.Instance.IsBlocked())
		{
			this.PVPRefreshCore();
		}
		else
		{
			this.StartCoroutine(PVPRefreshCoRoutine());
		}
	}

	/// <summary>
	/// Wait until the server is unblocked, then refresh the PVP data.
	/// </summary>
	private IEnumerator PVPRefreshCoRoutine()
	{
		// There is no timeout, so this waits until the block clears or Unity stops the object's
		// coroutines.
		while (Singleton<ICMultiplayer>.Instance.IsBlocked())
		{
			yield return null;
		}

		this.PVPRefreshCore();
	}

	private void PVPRefreshCore()
	{
		// Set before any request so that a refresh triggered while this one is in flight returns
		// early.
		this.IsBlockingCall = true;

		if(Singleton<PVPHubController>.Instance.ActiveTournament != null)
		{
			int time = Singleton<PVPHubController>.Instance.SecondsUntilTournamentEnd(Singleton<PVPHubController>.Instance.ActiveTournament);

			// An expired tournament or none at all triggers a fetch of the tournament event. While
			// time remains, only the player data path runs; for example, 0 seconds left leads to a
			// refetch.
			if(time <= 0)
			{
				LiveEventAdvertisementTileScript.GetPvPTournamentEvent(GetPVPData);
			}
			else
			{
				// we don't need to refetch, but we do need to update the UI. don't worry, the call will automatically account for
				//  if our data is already fetched
				GetPVPData(true, null);
			}
		}
		else
		{
			LiveEventAdvertisementTileScript.GetPvPTournamentEvent(GetPVPData);
		}
	}

	private void GetPVPData(bool success, Dictionary<string, object> dict)
	{
		// Player data is fetched only when missing; otherwise the callback runs at once with
		// success true.
		if (ICMultiplayer.lastTournamentPlayerData == null)
		{
			Multiplayer.Multiplayer.ExecuteBlockingGetPVPData(Singleton<SessionManager>.Instance.theSession,
															PVPRefreshCallback,
															delegate(int val) { return true; });
		}
		else
		{
			PVPRefreshCallback(true, null);
		}
	}

	private void PVPRefreshCallback(bool success, Dictionary<string, object> dict)
	{
		// Repopulates only when the fetch succeeded and both a tournament and player data exist.
		// Passing false stops PopulatePVP from starting another refresh.
		if (success && Singleton<PVPHubController>.Instance.ActiveTournament != null && ICMultiplayer.lastTournamentPlayerData != null)
		{
			PopulatePVP(false);
		}
		
		// Cleared on failure too, so the next PopulatePVP(true) can refresh again.
		IsBlockingCall = false;
	}

	private void RefreshPVPLock()
	{
		// LockedOverlayObj and LockedText are used without null checks, so they must be assigned
		// on the prefab.
		if (Singleton<BottomMenuController>.Instance.IsMenuUnlocked(MenuType.PVPHub))
		{
			LockedOverlayObj.SetActive(false);
		}
		else
		{
			LockedOverlayObj.SetActive(true);

			string requiredLevel = Singleton<BottomMenuController>.Instance.GetMenuUnlockLevel(MenuType.PVPHub);
			// The "<val1>" placeholder in the localized text is replaced by the unlock level
			// string.
			LockedText.text = KFFLocalization.Get("!!RANK_REQUIRED").Replace("<val1>", requiredLevel);
		}
	}

	private void PopulatePVP(bool serverRefresh)
	{
		RefreshPVPLock();

		if(Singleton<PVPHubController>.Instance.ActiveTournament != null)
		{
			if(PvPTournamentName != null)
			{
				PvPTournamentName.text = KFFLocalization.Get(Singleton<PVPHubController>.Instance.ActiveTournament.SeasonName).ToUpper();
			}

			if(NotorietyAmountText != null)
			{
				// Shows "0" until player data arrives, and the refresh callback fills in the real
				// value later.
				if(ICMultiplayer.lastTournamentPlayerData != null)
				{
					NotorietyAmountText.text = ICMultiplayer.lastTournamentPlayerData.rankpoint.ToString();
				}
				else
				{
					NotorietyAmountText.text = "0";
				}
			}

			if (PvPTournamentArt != null)
			{
				string tournArt = null;
				// The art comes from lastActiveTournamentEntry rather than ActiveTournament, with
				// the no-tournament panel as the fallback.
				PVPTournamentEntry currentEntry = ICMultiplayer.lastActiveTournamentEntry;

				if (currentEntry != null)
				{
					tournArt = currentEntry.BannerArt;

				}
				else
				{
					tournArt = "UI/PVPOTA/FrontEnd_Fight_Panel_NoTournament_PVP";
				}

				// Skips the request when this texture is already loading into the same image, so
				// repeated populates don't stack loads.
				if (!string.IsNullOrEmpty(tournArt) && !KFFSingleton<KFFResourceManager>.Instance.IsODLLoading(tournArt, PvPTournamentArt))
				{
					KFFSingleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(tournArt, PvPTournamentArt, null, null, false, true, null, 0.5f);
				}
			}
		}
		else
		{
			if(PvPTournamentName != null)
			{
				PvPTournamentName.text = KFFLocalization.Get("!!NO_ACTIVE_TOURN_TITLE");
			}

			if(NotorietyDisplayObject != null)
			{
				NotorietyDisplayObject.SetActive(false);
			}

			if (PvPTournamentArt != null)
			{
				KFFSingleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage("UI/PVPOTA/FrontEnd_Fight_Panel_NoTournament_PVP", PvPTournamentArt, null, null, false, true, null, 0.5f);
			}
		}

		// Only the true path refreshes and subscribes; the refresh callback passes false, which
		// ends the chain.
		if (serverRefresh)
		{
			PVPRefresh();

			Singleton<StackCountManager>.Instance.SubscribeToChanged(StackCountType.Stack_PVP, OnPVPStackCountChanged);
		}
	}

	private void OnPVPStackCountChanged(int count)
	{
		// Any positive count sets -1 and zero sets 0; for example, a count of 3 gives SetCount(-1,
		// false).
		StackSpawners[1].SetCount(count > 0 ? -1 : 0, false);
	}

	public void OnClickPVP()
	{
		if (SelectActivated == true)
		{
			return;
		}
		
		// Zero or fewer seconds shows the no-tournament popup. Otherwise navigation happens only
		// when BlockTournamentAccessIfRequested returns true.
		int time = Singleton<PVPHubController>.Instance.SecondsUntilTournamentEnd(Singleton<PVPHubController>.Instance.ActiveTournament);

		if(time <= 0)
		{
			// tournament over
			string title = KFFLocalization.Get("!!NO_ACTIVE_TOURN_TITLE");
			string message = KFFLocalization.Get("!!NO_ACTIVE_TOURN_DESC");
			Singleton<SimplePopupController>.Instance.ShowMessage(title, message, true);
		}
		else if (Singleton<UserSuspensionManager>.Instance.BlockTournamentAccessIfRequested())
		{
		    Singleton<PVPHubController>.Instance.OnClickRivalries(MenuType.None);
		}
	}

	/// <summary>
	/// Lets another PVE click through after SelectActivated was set.
	/// </summary>
	public void DeactivateSelect()
	{
		SelectActivated = false;
	}

	private void PopulatePVE()
	{
		if (Singleton<TutorialController>.HasInstance)
		{
			// When either tutorial block is active, the Button component is removed from the first
			// tile and the slot is nulled.
			if (Buttons[0] != null && (Singleton<TutorialController>.Instance.IsBlockActive("Meta2_v2") 
				|| Singleton<TutorialController>.Instance.IsBlockActive("Meta3_v2")) )
			{
				//important that the boundary's check is first
				Button daybreakButton = Buttons[0].gameObject.GetComponent<UnityEngine.UI.Button>();
				IgnoreButtonInput daybreakIgnore = Buttons[0].gameObject.GetComponent<IgnoreButtonInput>();

				if (daybreakButton != null)
				{
					// DestroyImmediate removes the component within this frame rather than at the
					// end of it.
					GameObject.DestroyImmediate(daybreakButton);
				}

				//This button is what triggers the tutorial boundary
				Buttons[0] = null;
			}
		}

		// With the title bar disabled, quick nav is hidden but the quest is still refreshed,
		// because the tile art and OnClickPVE use it.
		if (Singleton<TopMenuTitleBarController>.Instance.IsTitlebarEnabled())
		{
			QuickNavParent.SetActive(true);
			PopulateQuickNavInfo();
		}
		else
		{
			QuickNavParent.SetActive(false);
			RefreshQuickNavInfo();
		}

		if (PVETileImage != null && mQuickNavQuest != null && !string.IsNullOrEmpty(mQuickNavQuest.League.BookTexture))
		{
			KFFSingleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(mQuickNavQuest.League.BookTexture, PVETileImage, null, null, false, true, null, 0.5f);
		}

		if(CompRateRoadStarsText != null)
		{
			CompRateRoadStarsText.text = GetTotalPVEStarProgression();
		}
	}

	/// <summary>
	/// returns a string that is the amount of current stars earned on road out of total stars earned in the game
	/// </summary>
	private string GetTotalPVEStarProgression()
	{
		string result = string.Empty;

		//1) iterate all road leagues (they're a quest line)
		List<LeagueData> roadLeagues = new List<LeagueData>();

		//Go through leagues to get only road tile leagues
		Dictionary<string, List<LeagueData>> allLeagues = LeagueDataManager.BookDict;
		// Each book's first league stands for the whole book; empty or null lists are skipped and
		// the FTUE league is excluded.
		foreach(KeyValuePair<string, List<LeagueData>> kv in allLeagues)
		{
			if(kv.Value == null || kv.Value.Count < 1)
			{
				continue;
			}

			if(kv.Value[0].QuestLine == LeagueQuestLine.MainRoad && kv.Value[0].ID != "League_FTUE")
			{
				roadLeagues.Add(kv.Value[0]);
			}
		}

		//2) go through RoadLeagues grabbing stars for each and sum up
		List<CircuitTileCell> tileCellsForRoadLeagues = new List<CircuitTileCell>();

		foreach(LeagueData roadLeague in roadLeagues)
		{
			// A fresh cell is made for each league and passed to GetStarProgress, and its Progress
			// is then read in the summing loop.
			CircuitTileCell cell = new CircuitTileCell();
			cell.League = roadLeague;
			cell.DataPopulateCallback = null;
			Singleton<MainMenuController>.Instance.GetStarProgress(cell, false);
			tileCellsForRoadLeagues.Add(cell);
		}

		int currentRoadStars = 0;
		int totalRoadStars = 0;

		foreach(CircuitTileCell cellRoad in tileCellsForRoadLeagues)
		{
			currentRoadStars += cellRoad.Progress.CurrentStars;
			totalRoadStars += cellRoad.Progress.TotalStars;
		}

		// For example, two road leagues at 5 of 9 and 3 of 9 stars give "8 / 18".
		result = string.Format("{0} / {1}", currentRoadStars, totalRoadStars);

		return result;
	}

	public void OnClickPVE()
	{
		if (SelectActivated == true)
		{
			return;
		}
		
		// Set before queueing so clicks made before the PVE screen appears return early.
		SelectActivated = true;

		UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
		// focusLeague is null when no quest was found.
		info.Add("focusLeague",mQuickNavQuest == null ? null : mQuickNavQuest.League);
		Singleton<UIManager>.Instance.QueuePush("frontEnd_battle_pve",info);
	}

	/// <summary>
	/// return the most recent quest the player has access to
	/// </summary>
	public QuestData QuickNavQuest
	{
		get{return mQuickNavQuest;}
	}

	private void PopulateQuickNavInfo()
	{
		RefreshQuickNavInfo();

		// Unity's implicit bool is false for an unassigned or destroyed label.
		if (this.QuestName)
		{
			string bookName = string.Empty;
			string seasonName = string.Empty;
			string levelName = string.Empty;

			if (mQuickNavQuest != null && mQuickNavQuest.League != null)
			{
				bookName = mQuickNavQuest.League.BookName;
				seasonName = mQuickNavQuest.League.Name;
				levelName = mQuickNavQuest.LevelName;
			}

			StringBuilder questText = new StringBuilder();

			// Without a quest, empty keys are localized. The text takes the form "BOOK - ", a
			// newline, then "SEASON (NORMAL)", and the mode part is always the normal key.
			questText.Append(KFFLocalization.Get(bookName).ToUpper());
			questText.Append(" - ");
			questText.Append("\n");
			questText.Append(KFFLocalization.Get(seasonName).ToUpper());
			questText.Append(" (");

			{
				questText.Append(KFFLocalization.Get("!!MODE_NORMAL").ToUpper());
			}

			questText.Append(")");

			QuestName.text = questText.ToString();
		}
	}

	private void RefreshQuickNavInfo()
	{
		mQuickNavQuest = Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.FindFurthestQuest(null);

		//edge case crash avoidance for those who may have progressd past the tutorial before this update and their save files been updated from default save defaults, help them move past this tutorial block
		if (Singleton<TutorialController>.Instance.IsFTUEComplete() && mQuickNavQuest !=null && mQuickNavQuest.League != null && mQuickNavQuest.League.ID == "League_FTUE" )
		{
			Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest = MiscParams.FirstPostFTUEQuest;
			mQuickNavQuest = DataManagerCore<QuestDataManager, QuestData>.Instance.GetData(MiscParams.FirstPostFTUEQuest, true);
		}
	}

	public void OnClickQuickNav()
	{
		//This check is necessary otherwise an edge case is possible where a user has not completed FTUE with real device, or refreshed using app close while in PVE top menu with no network after FTUE complete,
		//loads a bad quest, clicks quicknav (example steel fence, exhibition 4) - ends up stuck
		if (mQuickNavQuest != null && mQuickNavQuest.League != null && LeagueDataManager.IsLeagueActive(mQuickNavQuest.League))
		{
			Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.ClearAllUnlockFeatures();
			StartCoroutine(Singleton<MainMenuController>.Instance.GoToMapDirectlyAfterBattle(mQuickNavQuest, string.Empty, false));
		}
	}

	private void PopulateDaily()
	{
		// The template is instantiated only once, under fightCardRoot.
		if(dailyTile == null)
		{
			GameObject tileObj = UnityExtensions.InstantiateAsChild(fightCardRoot, fightCardTemplate);
			dailyTile = tileObj.GetComponent<FightCardSelectTile>();
		}

		List<FightCard> currentFightCards = Singleton<FightCardManager>.Instance.GetCurrentFightCards(false);
		// The first card whose league is a daily league is initialised, refreshed and shown, and
		// then the method returns. If there is no such card, the tile is hidden.
		for(int i = 0, icount = currentFightCards.Count; i < icount; i++)
		{
			FightCard card = currentFightCards[i];
			if(card.League.DailyLeague)
			{
				card.Init();
				card.RefreshJoinState();
				card.RefreshWrestlerList();
				dailyTile.Populate(card);
				// Removing before adding keeps repeated PopulateDaily calls from attaching the
				// handler more than once.
				dailyTile.endCallback -= OnFightCardEnd;
				dailyTile.endCallback += OnFightCardEnd;
				dailyTile.gameObject.SetActive(true);
				return;
			}
		}

		dailyTile.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the fight card daily tile if it exists and the league ids are a match.
	/// </summary>
	public void OpenTile(string _league_id)
	{
		// Acts only when the tile currently shows a card whose league ID matches.
		if(dailyTile != null && dailyTile.currentFightCard != null && dailyTile.currentFightCard.League != null && dailyTile.currentFightCard.League.ID == _league_id)
		{
			dailyTile.OnClick();
		}
	}

	private void OnFightCardEnd(FightCardSelectTile tile)
	{
		// Hides the finished tile and then repopulates, which shows it again if another daily card
		// is current.
		tile.gameObject.SetActive(false);
		PopulateDaily();
	}
}
