/*
 * Screen for browsing alliances, either as a random slice of AllianceManager's cached open
 * alliances or as name-search results. PushRoutine sets up the background, splash image, titles
 * and Create button, and subscribes to join acceptance; PostPush fetches open alliances when the
 * cache is empty; PopRoutine unsubscribes. Each server request is registered with BlockTillMessage
 * and then executed. The callbacks read AllianceManager caches rather than their own arguments. A
 * tile click first checks that the alliance still exists and then pushes the detail screen.
 * factionTileList keeps the current tile data, whose handlers are detached on every rebuild and on
 * destroy.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FactionSearchController : UIScreen
{
	public const string PREFAB_NAME = "frontEnd_allianceSearch";

	[Header("Faction Search")]
	[SerializeField]
	private Image splashScreen;

	[SerializeField]
	private InputField searchField;

	[SerializeField]
	private GameObject currentSearchParent;

	[SerializeField]
	private GameObject searchInfoParent;

	[SerializeField]
	private KFFTextMeshProUGUI titleArtText1;

	[SerializeField]
	private KFFTextMeshProUGUI titleArtText2;

	[SerializeField]
	private KFFTextMeshProUGUI currentSearchText;

	[Space]
	[SerializeField]
	private ScrollerController factionScrollerController;

	[Space]
	[SerializeField]
	private GameObject createParent;

	bool mIsCommHooked = false;
	/// <summary>
	/// Kept because the existence callback receives only a bool and needs to know which alliance
	/// was clicked.
	/// </summary>
	FactionTileData lastClickedFactionTile;

	/// <summary>
	/// Number of open alliances shown at once unless a search is active.
	/// </summary>
	[SerializeField]
	private int defaultFactionsShown = 20;

	List<FactionTileData> factionTileList = new List<FactionTileData>();
	public override void Setup() { }
	void Activate()
	{
		Singleton<ICMultiplayer>.Instance.onProcessAllianceJoinRequestAccepted += onProcessAllianceJoinRequestAccepted;
	}

	void Deacticate()
	{
		if (Singleton<ICMultiplayer>.HasInstance)
		{
			Singleton<ICMultiplayer>.Instance.onProcessAllianceJoinRequestAccepted -= onProcessAllianceJoinRequestAccepted;
		}
	}

	void OnDestroy()
	{
		ClearFactionTileList();
	}

	/// <summary>
	/// Handlers are detached so that discarded tile data no longer holds delegates to this screen.
	/// </summary>
	void ClearFactionTileList()
	{
		foreach (FactionTileData tileData in factionTileList)
		{
			tileData.DataPopulateCallback -= FactionTileDataPopulateCallback;
			tileData.onClick -= OnClickFactionTile;
		}
		factionTileList.Clear();
	}


	public override IEnumerator PushRoutine(ScreenInfo info)
	{
		Singleton<GlobalBGScreenFadeController>.Instance.SetODLBackground("UI/Backgrounds/BG_Factions");

		Activate();
		// The Create button is shown only when the player's alliance has no real name.
		createParent.SetActive(!Singleton<AllianceManager>.Instance.PlayerAlliance.hasRealAllianceName());
		currentSearchParent.SetActive(false);
		searchInfoParent.SetActive(true);

		const string textureSplashPath = "UI/Misc/FactionSplash";

		KFFSingleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(
			textureSplashPath,
			splashScreen);

		if (Singleton<AllianceManager>.Instance.PlayerAlliance.hasRealAllianceName())
		{
			titleArtText1.text = KFFLocalization.Get("!!BUTTON_SEARCH");
			titleArtText2.text = KFFLocalization.Get("!!BUTTON_ALLIANCES");
		}
		else
		{
			titleArtText1.text = KFFLocalization.Get("!!FACTION_SEARCH_TEXTURE_TITLE");
			titleArtText2.text = KFFLocalization.Get("!!BUTTON_ALLIANCE");
		}
			
		// This method does not yield, so the setup above runs as soon as it is called and only the
		// base routine is enumerated.
		return base.PushRoutine(info);
	}

	public override void PostPush()
	{
		base.PostPush();
		// The server is asked only when the cache is null or empty; otherwise the cache is reused.
		if (Singleton<AllianceManager>.Instance.OpenAlliances == null ||
			Singleton<AllianceManager>.Instance.OpenAlliances.Count == 0)
		{
			GetOpenAlliances();
		}
		else
		{
			ShowRandomPublicFactions(defaultFactionsShown);
		}
	}

	public override IEnumerator PopRoutine()
	{
		Deacticate();
		return base.PopRoutine();
	}

	void GetOpenAlliances()
	{
		TFServerOp op = Multiplayer.Multiplayer.GetOpenAlliances(
			Singleton<SessionManager>.Instance.theSession,
			GetOpenAlliancesCallback);

		Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMultiplayer.MessageType.kOpenAlliances, null, op);
		op.Execute();
	}

	/// <summary>
	/// Ignores success and dict. If the fetch left the cache empty, ShowRandomPublicFactions shows
	/// an empty list.
	/// </summary>
	void GetOpenAlliancesCallback(bool success, Dictionary<string, object> dict)
	{
		ShowRandomPublicFactions(defaultFactionsShown);
	}

	void GetAllAlliancesByName(string name)
	{
		TFServerOp op = Multiplayer.Multiplayer.GetAllAlliancesByName(
			Singleton<SessionManager>.Instance.theSession,
			name,
			GetAllAlliancesByNameCallback);

		Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMultiplayer.MessageType.kSearchAlliancesByName, null, op);
		op.Execute();
	}

	void GetAllAlliancesByNameCallback(bool success, Dictionary<string, object> dict)
	{
		ShowFromCache(Singleton<AllianceManager>.Instance.LastSearchResult);
		// An empty search result shows the list cleared and also opens a not-found popup.
		if (Singleton<AllianceManager>.Instance.LastSearchResult.Count == 0)
		{
			string title = KFFLocalization.Get("!!ALLIANCE_NOT_EXIST_TITLE");
			string message = KFFLocalization.Get("!!ALLIANCE_NOT_EXIST_DESC");

			Singleton<SimplePopupController>.Instance.ShowMessage(title, message);
		}
	}

	/// <summary>
	/// A negative itemsToShow, or one larger than the cache, shows the whole cache, and a negative
	/// offset becomes 0. For example, a cache of 50 with 20 items and offset 10 shows entries 10 to
	/// 29. The player's own named alliance is skipped, so the list can hold one fewer entry.
	/// </summary>
	void ShowFromCache(List<AllianceData> cache, int itemsToShow = -1, int offset = 0)
	{
		if (itemsToShow < 0 || cache.Count < itemsToShow)
		{
			itemsToShow = cache.Count;
		}

		if (offset < 0)
		{
			offset = 0;
		}

		ClearFactionTileList();
		for (int i = 0; i < itemsToShow; i++)
		{
			// Callers keep offset plus itemsToShow within the cache.
			AllianceData allianceData = cache[i + offset];
			if (Singleton<AllianceManager>.Instance.PlayerAlliance.hasRealAllianceName() && 
				Singleton<AllianceManager>.Instance.PlayerAlliance.ID == allianceData.ID)
			{
				continue;
			}

			FactionTileData data = new FactionTileData(allianceData);
			data.DataPopulateCallback += FactionTileDataPopulateCallback;
			data.onClick += OnClickFactionTile;
			factionTileList.Add(data);
		}

		factionScrollerController.SetData(factionTileList.ToArray());
		factionScrollerController.Reset();
	}

	void ShowRandomPublicFactions(int num)
	{
		List<AllianceData> cache = Singleton<AllianceManager>.Instance.OpenAlliances;
		// Before any fetch has succeeded there is nothing cached to show.
		if (cache == null)
		{
			cache = new List<AllianceData>();
		}
		int offset = 0;
		if (cache.Count >= num)
		{
			// The integer Random.Range excludes its maximum: with 50 cached and 20 requested, the
			// offset is 0 to 29. With exactly 20 cached, Range(0, 0) returns 0.
			offset = UnityEngine.Random.Range(0, cache.Count - num);
		}
		else
		{
			num = cache.Count;
		}
		ShowFromCache(cache, num, offset);
	}

	void OnClickFactionTile(FactionTileData tileData)
	{
		lastClickedFactionTile = tileData;
		// Subscribed on each click; DoesAllianceExistCallback removes the subscription when it
		// fires.
		Singleton<ICMultiplayer>.Instance.onProcessDoesAllianceExist += DoesAllianceExistCallback;
		TFServerOp op = Multiplayer.Multiplayer.DoesAllianceExist(
			Singleton<SessionManager>.Instance.theSession,
			tileData.allianceData.ID, null);
		Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMultiplayer.MessageType.kDoesAllianceExist, null, op);
		op.Execute();
	}

	void DoesAllianceExistCallback(bool exist)
	{
		// Removed first so that each click is answered once.
		Singleton<ICMultiplayer>.Instance.onProcessDoesAllianceExist -= DoesAllianceExistCallback;
		if (exist)
		{
			ScreenInfo screenInfo = new ScreenInfo();
			screenInfo.Add("faction", lastClickedFactionTile.allianceData);
			// The detail screen reads the alliance under the "faction" key.
			Singleton<UIManager>.Instance.QueuePush("frontEnd_allianceDetail", screenInfo);
		}
		else
		{
			string title = KFFLocalization.Get("!!ALLIANCE_NOT_EXIST_TITLE");
			string message = KFFLocalization.Get("!!ALLIANCE_NOT_EXIST_DESC");
			Singleton<SimplePopupController>.Instance.ShowMessage(title, message);
		}
	}

	public void OnClickSearch()
	{
		// The field is cleared whether or not a term was entered. An empty term reloads the open
		// alliances and restores the info panel.
		string searchTerm = searchField.text.Trim();
		searchField.text = string.Empty;
		if (string.IsNullOrEmpty(searchTerm))
		{
			GetOpenAlliances();
			searchInfoParent.SetActive(true);
			currentSearchParent.SetActive(false);
		}
		else
		{
			currentSearchParent.SetActive(true);
			searchInfoParent.SetActive(false);
			currentSearchText.text = string.Format(KFFLocalization.Get("!!FACTION_SEARCH_RESULTS"), searchTerm);
			GetAllAlliancesByName(searchTerm);
		}
	}

	public void OnClickCreate()
	{
		Singleton<UIManager>.Instance.QueuePush("frontEnd_allianceCreate", null);
	}

	public void OnClickClearSearchResults()
	{
		currentSearchParent.SetActive(false);
		searchInfoParent.SetActive(true);
		ShowRandomPublicFactions(defaultFactionsShown);
	}

	private void FactionTileDataPopulateCallback(EnhancedScrollerCellView cellview, ScrollerDataBase data, GameObject go)
	{
		FactionTileController tile = go.GetComponent<FactionTileController>();
		if (tile != null)
		{
			tile.Populate(data as FactionTileData);
		}
	}

	/// <summary>
	/// An accepted join request switches straight to the alliance menu.
	/// </summary>
	void onProcessAllianceJoinRequestAccepted(string _faction_id, string _faction_name)
	{
		Singleton<BottomMenuController>.Instance.OnClickAllianceMenu();
	}
}
