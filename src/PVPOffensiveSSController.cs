/*
 * Runs a pre-match screen with three modes: offensive matchmaking against server-supplied
 * opponents, editing the saved defensive lineup, and faction feud battles where both teams come
 * from the feud manager. PushRoutine reads the screen info to choose a mode, then DoPopulate or
 * PopulateFactionFeud fills the player blades and the opponent tiles; OnFocus repeats the fill
 * without a new fetch when the screen regains focus. Opponent tiles sit in a horizontal grid that
 * auto-sweeps on arrival, snaps to the nearest tile after a drag, and wraps round as a carousel.
 * mCurOpponentIndex is the shared selection that the dots, the boost preview, RPS effects and
 * match start all read. Match start goes through server ops wrapped in BlockTillMessage, and the
 * battle scene loads from their callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A UIScreen driven by push, focus and pop. Every populate path ends by refreshing the boost
/// preview through UpdateLinkData, so any new path that changes either team should do the same.
/// </summary>
public class PVPOffensiveSSController : UIScreen
{
    public const string prefabName = "frontEnd_pvp_offensive";
    /// <summary>
    /// ScreenInfo keys read in PushRoutine. When an opponent is supplied under infoOpponent,
    /// infoIsDefensive is ignored and the screen opens in offensive mode.
    /// </summary>
    public const string infoIsDefensive = "isDefensive";
    public const string infoOpponent = "opponent";
    public const string infoRevenge = "revenge";
    public const string infoIsFactionFeud = "isFactionFeud";
    public const string infoFactionFeudOpponentTeamId = "feudOppTeamId";

    [Header("Offensive SS Controller")]
    public int SelectedSlot;
    public LORNETIATextMeshProUGUI TotalTalentValue;
    public LORNETIATextMeshProUGUI Username;
    [SerializeField]
    private GameObject PlayerCharacterBladeGrid;
    /// <summary>
    /// In offensive and defensive mode the list index equals the team slot, created by
    /// CreateBlades. In feud mode UpdateFactionFeudBlades rebuilds it with only the non-null team
    /// members, packed from index 0.
    /// </summary>
    public List<CharacterBladeScript> playerBlades;
    public GameObject BoostVFX;
    public LORNETIATextMeshProUGUI Val_BoostCounter;
    [SerializeField]
    private GameObject PlayerSideBoostRoot;
    [SerializeField]
    private GameObject PlayerSideInfoButton;
    /// <summary>
    /// Objects hidden in defensive mode and shown otherwise; HiddenInOffensive does the opposite.
    /// DoPopulate and PopulateFactionFeud both set the two arrays.
    /// </summary>
    public GameObject[] HiddenInDefense;
    public GameObject[] HiddenInOffensive;

    [Header("Opponent Matchmaking Group")]
    public GameObject RevengeHeaderObject;
    public GameObject NewMatchesButton;
    public GameObject OpponentMatchPrefab;
    public ScrollRect OpponentMatchScroller;
    public GameObject OpponentMatchParent;
    public AnimationCurve ScrollSnapCurve;
    public RectTransform DotRoot;
    public GameObject DotGameObject;
    public LORNETIATextMeshProUGUI PlayerEloLabel;
    public LORNETIATextMeshProUGUI NewMatchesCostLabel;
    public LORNETIATextMeshProUGUI OpponentNumLabel;
    public Button matchButton;
    public Button cooldownButton;
    public Image cooldownClearCostIcon;
    public LORNETIATextMeshProUGUI cooldownClearCost;
    public LORNETIATextMeshProUGUI cooldownTimeRemain;

    [Header("Set Defense Group")]
    public Button SetDefButton;
    public GameObject RPSAdvantagePrefab;
    public GameObject RPSAdvantagePrefab_lowres;
    /// <summary>
    /// Shown only while more than one opponent tile is in use.
    /// </summary>
    public GameObject[] MultipleOppDisplays;

    [Header("SS Info")]
    [SerializeField]
    private GameObject SSInfo_Attach;
    [SerializeField]
    private GameObject SSInfoRoot;
    [SerializeField]
    private BattleSuperstarInfoPopupController SSInfoScript;

    [Header("Feud Team Select")]
    [SerializeField]
    private GameObject FeudTeamSelectObj;
    [SerializeField]
    private LORNETIATextMeshProUGUI FeudCurrentTeamText;

    /// <summary>
    /// Tile array that grows when needed but is never shrunk by the refresh paths. Entries past
    /// mOpponentCount are hidden tiles kept for reuse.
    /// </summary>
    private PVPOpponentMatchTileScript[] mOpponents;
    /// <summary>
    /// Visible tiles ordered left to right as laid out in the grid. UpdateCurrentOpponentTile moves
    /// one end to the other end as the grid scrolls.
    /// </summary>
    private LinkedList<PVPOpponentMatchTileScript> mOpponentsCarousel;
    private int mOpponentCount;
    /// <summary>
    /// Index into mOpponents of the selected tile, kept between 0 and mOpponentCount - 1 by
    /// UpdateCurrentOpponentTile.
    /// </summary>
    private int mCurOpponentIndex;
    /// <summary>
    /// Unbounded cell position of the grid, which can be negative or past the tile count. Comparing
    /// it with the new position tells UpdateCurrentOpponentTile which way the grid moved.
    /// </summary>
    private int mCurOpponentIndexCarousel;
    private List<Button> mDotList;
    /// <summary>
    /// Holds whichever snap, auto-sweep or reset coroutine is running, so each of them can stop the
    /// previous one before it starts.
    /// </summary>
    private Coroutine mScrollRout;
    private Coroutine mScrollCarouselRout;
    /// <summary>
    /// True from PopulateMatches until OnReceivedOpponents runs. OpponentsReceiveSequence polls it.
    /// </summary>
    private bool mIsRequestMatches;
    /// <summary>
    /// Set by the intro tween's finish event. DoScrollAuto waits for it before sweeping.
    /// </summary>
    private bool mIsIntroFinish;
    /// <summary>
    /// True while DoScrollAuto runs. ScrollGridCenterStart and ScrollGridCenterStop do nothing
    /// during the sweep, so a drag cannot take over.
    /// </summary>
    private bool mIsAutoEnabled;
    private bool mIsDefensive;
    /// <summary>
    /// Working copy of the defensive lineup, written to save data only by OnClickSetDefense.
    /// OnBookButtonPressed and OnClickManage also treat a non-null value as meaning defensive mode.
    /// </summary>
    private List<WrestlerItem> mDefensiveWrestlers;
    private bool isFactionFeud;
    /// <summary>
    /// Feud opponent team id from the screen info. PopulateFactionFeudOpponents ends its auto-sweep
    /// on the matching tile.
    /// </summary>
    private string factionFeudOpponentTeamId;
    /// <summary>
    /// Set in Setup. Only x is used: it is both the tile spacing and the divisor that maps a grid
    /// position back to a tile.
    /// </summary>
    private Vector2 mScrollCellSize;
    private WPOpponentData opp;
    private WPBattleLogEntry revengeEntry;
    private Coroutine mOpponentRequest;
    /// <summary>
    /// Upsell offer kept across the hard-currency purchase prompt so StartConvertAfterHCPurchase
    /// can still reach it. StartConvert clears it.
    /// </summary>
    private StoreData storeData;
    private FactionFeudData currentFactionFeud;
    /// <summary>
    /// Index into the feud roster's wrestlerTeams. PopulateFactionFeud sets it to -1 before the
    /// first search so that a forward step starts at team 0.
    /// </summary>
    private int currentPlayerTeamIndex;
    /// <summary>
    /// Set inside the claim callback and consumed by the next Update, so the feud battle starts
    /// from the frame loop rather than from inside the message handler.
    /// </summary>
    private bool startFFBattle;

    /// <summary>
    /// Snapping after a drag waits until the scroller's speed drops to this many units per second.
    /// </summary>
    public float ScrollGridVelocityThreshold = 10f;
    /// <summary>
    /// Snap and sweep speeds are in grid units per second. At 300, a 578 unit move lasts about 1.9
    /// seconds.
    /// </summary>
    public float ScrollSnapSpeed = 300f;
    public float ScrollAutoSpeed = 1000f;
    public float ScrollAutoStartDelay = 0.5f;
    public float ScrollAutoPauseDelay = 1.5f;
    /// <summary>
    /// Starts at 1 so that the first offensive Update refreshes the cooldown button at once instead
    /// of a second later.
    /// </summary>
    private float elapsedTime = 1f;

    public WPOpponentData CurrentOpponentData
    {
        get
        {
            // This tests the array length; selectedOpponent tests mOpponentCount, which
            // OnReceivedOpponents sets to 0 when a request fails.
            if (mOpponents != null && mOpponents.Length > 0)
            {
                return mOpponents[mCurOpponentIndex].data;
            }

            return null;
        }
    }

    public bool IsDefensive
    {
        get
        {
            return mIsDefensive;
        }
    }

    public bool IsRevenge
    {
        get
        {
            return revengeEntry != null;
        }
    }

    public WPOpponentData selectedOpponent
    {
        get
        {
            return (mOpponents == null || mOpponentCount <= 0) ? null : mOpponents[mCurOpponentIndex].data;
        }
    }

    public WrestlerItem[] GetWrestlers()
    {
        // In feud mode this returns the roster's own team array, not a copy. The other modes
        // return new arrays built from the lists. Null entries may appear in every mode.
        if (isFactionFeud)
        {
            return Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams[currentPlayerTeamIndex];
        }

        return mIsDefensive
            ? mDefensiveWrestlers.ToArray()
            : Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS.ToArray();
    }

    /// <summary>
    /// Lists the current tile's opponentItems in a new array. Returns null only when no tiles
    /// exist.
    /// </summary>
    public WrestlerItem[] GetPVPOpponentWrestlers()
    {
        if (mOpponents == null)
        {
            return null;
        }

        List<WrestlerItem> opponentList = new List<WrestlerItem>();
        for (int i = 0; i < mOpponents[mCurOpponentIndex].opponentItems.Count; i++)
        {
            opponentList.Add(mOpponents[mCurOpponentIndex].opponentItems[i]);
        }

        return opponentList.ToArray();
    }

    private void Awake()
    {
        // Both RPS prefab references are replaced with whatever the prefab manager returns, before
        // any other method can use them.
        RPSAdvantagePrefab = LORNETIASingleton<LORNETIAPrefabManager>.Instance.FixPrefab(RPSAdvantagePrefab, false) as GameObject;
        RPSAdvantagePrefab_lowres = LORNETIASingleton<LORNETIAPrefabManager>.Instance.FixPrefab(RPSAdvantagePrefab_lowres, false) as GameObject;
    }

    public override void Setup()
    {
        // 578 is the horizontal spacing: tile i sits at i * 578, and showing tile i moves the grid
        // to -i * 578.
        mScrollCellSize = new Vector2(578f, 246f);
        if (DotGameObject)
        {
            DotGameObject.SetActive(false);
        }

        if (IntroTween)
        {
            // DoScrollAuto holds its sweep until this callback has fired.
            IntroTween.OnFinished.Add(new EventDelegate(_IntroFinish));
        }

        if (MiscParams.PVP_ReplayCost != null)
        {
            CurrencyData currency = DataManagerCore<CurrencyDataManager, CurrencyData>.Instance.GetData(MiscParams.PVP_ReplayCost.CurrencyID, true);
            // Fallback icon used when the replay currency has no icon texture of its own.
            string iconPath = "UI/Currency/UI_Currency_Fame";
            if (!string.IsNullOrEmpty(currency.IconTexture))
            {
                iconPath = currency.IconTexture;
            }

            LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(iconPath, cooldownClearCostIcon, null, null, false, true, null, 0.5f);
            cooldownClearCost.text = MiscParams.PVP_ReplayCost.CurrencyAmount.ToString();
        }
    }

    private void _IntroFinish()
    {
        mIsIntroFinish = true;
    }

    public override IEnumerator PushRoutine(UIScreen.ScreenInfo info)
    {
        // Runs before any opponents are loaded, so it uses the count left from the previous visit.
        // On a first push that count is 0 and the displays are hidden.
        UpdateMultipleOpponentDisplays();
        // Reset on every push, so feud mode is on only when the info explicitly carries a true
        // value.
        isFactionFeud = false;
        if (info != null)
        {
            MenuType deepLinkJump = info.TryGet<MenuType>("DeepLinkJump");
            if (deepLinkJump == MenuType.PVPVSScreen)
            {
                Singleton<ICWaitIndicator>.Instance.HideDarkPanelWithoutInputlock();
            }

            opp = info.TryGet<WPOpponentData>(infoOpponent);
            // A locked opponent, such as one passed in from elsewhere, always forces offensive
            // mode.
            if (opp == null)
            {
                mIsDefensive = info.TryGet<bool>(infoIsDefensive);
            }
            else
            {
                mIsDefensive = false;
            }

            revengeEntry = info.TryGet<WPBattleLogEntry>(infoRevenge);
            if (info.KeyExists(infoIsFactionFeud))
            {
                isFactionFeud = info.TryGet<bool>(infoIsFactionFeud);
            }

            if (info.KeyExists(infoFactionFeudOpponentTeamId))
            {
                factionFeudOpponentTeamId = info.TryGet<string>(infoFactionFeudOpponentTeamId);
            }
        }

        // IsPVP and IsFactionFeud are set as opposites here. PVPPrep later sets IsPVP again just
        // before a normal match.
        Singleton<PlayerInfoScript>.Instance.StateData.IsFightCard = false;
        Singleton<PlayerInfoScript>.Instance.StateData.IsPVP = !isFactionFeud;
        Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud = isFactionFeud;
        if (isFactionFeud)
        {
            PopulateFactionFeud();
        }
        else
        {
            // Passing true lets DoPopulate fetch a fresh opponent list. OnFocus passes false and
            // keeps the tiles already built.
            DoPopulate(true);
        }

        yield return base.PushRoutine(info);
    }

    public void DoPopulate(bool fetchOpponents)
    {
        // The defensive branch fills only the player side; opponents and the cooldown timer play
        // no part in it.
        if (mIsDefensive)
        {
            foreach (GameObject go in HiddenInDefense)
            {
                go.SetActive(false);
            }

            foreach (GameObject go in HiddenInOffensive)
            {
                go.SetActive(true);
            }

            if (Username != null)
            {
                Username.text = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.Name;
            }

            Populate(WrestlerSlotMode.DefensiveSS);
        }
        else
        {
            foreach (GameObject go in HiddenInDefense)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in HiddenInOffensive)
            {
                go.SetActive(false);
            }

            if (Username != null)
            {
                Username.text = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.Name;
            }

            Populate(WrestlerSlotMode.OffensiveSS);
            // A locked opponent takes priority. No fetch happens while one is set, even when
            // fetchOpponents is true.
            if (opp != null)
            {
                PopulateLockedOpponent(opp);
            }
            else if (fetchOpponents)
            {
                GetOpponents();
            }

            UpdateCoolDownButton();
        }

        // Runs in both modes after the blades are filled, because GetWrestlers reads the
        // mode-specific lists.
        UpdateTotalTalent();
    }

    public void GetOpponents()
    {
        // Ignores the call while a previous request is still waiting. ForceRefreshOpponents and
        // the new-matches prompt call PopulateMatches directly and are not held back by this
        // check.
        if (mOpponentRequest == null)
        {
            // The request is sent without the blocking busy overlay.
            PopulateMatches(false, true);
            mOpponentRequest = StartCoroutine(OpponentsReceiveSequence());
        }
    }

    private IEnumerator OpponentsReceiveSequence()
    {
        // Polls once per frame until OnReceivedOpponents clears the flag, then frees GetOpponents
        // to send another request.
        while (mIsRequestMatches)
        {
            yield return null;
        }

        mOpponentRequest = null;
    }

    public override void OnFocus()
    {
        base.OnFocus();
        // The boost preview is refreshed from the current lists first. DoPopulate or
        // PopulateFactionFeud then rebuilds the blades, for example after a return from the roster
        // screen.
        UpdateLinkData();
        if (isFactionFeud)
        {
            PopulateFactionFeud();
        }
        else
        {
            DoPopulate(false);
        }

        UpdateBoostCount();
    }

    public void PopulateMatches(bool forceRefresh, bool showBusy)
    {
        // The flag is raised before the op is created, so OpponentsReceiveSequence never sees a
        // gap.
        mIsRequestMatches = true;
        // The callback reads the results from PVPHubController.RequestedOpponents rather than from
        // the response dictionary.
        TFServerOp op = Multiplayer.Multiplayer.RequestOpponents(Singleton<SessionManager>.Instance.theSession, forceRefresh, OnReceivedOpponents);
        if (showBusy)
        {
            // Blocks input until the REQUEST_OPPONENTS message arrives for this op.
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.REQUEST_OPPONENTS, null, op);
        }

        op.Execute();
    }

    public void PopulateLockedOpponent(WPOpponentData opp)
    {
        // The array is replaced by a single tile, and mOpponentCount becomes 1.
        mOpponents = new PVPOpponentMatchTileScript[1];
        mOpponentCount = 1;
        if (OpponentMatchPrefab == null)
        {
            OpponentMatchPrefab = UIPrefabs.GetPrefab("frontEnd_pvp_offensive_match_tile");
        }

        GameObject tile = UnityExtensions.InstantiateAsChild(OpponentMatchParent, OpponentMatchPrefab);
        tile.SetActive(true);
        mOpponents[0] = tile.GetComponent<PVPOpponentMatchTileScript>();
        mOpponents[0].Populate(opp, false);
        mOpponents[0].transform.localPosition = Vector3.zero;
        mOpponents[0].gameObject.SetActive(true);
        mOpponents[0].onClickTalent = OnClickOpponentTalentButton;
        mCurOpponentIndexCarousel = 0;
        // The dots are destroyed and the list nulled, so a later GenerateDots starts from an empty
        // list.
        if (mDotList != null)
        {
            for (int i = 0; i < mDotList.Count; i++)
            {
                if (mDotList[i])
                {
                    Destroy(mDotList[i].gameObject);
                }
            }

            mDotList = null;
        }

        // Stops any snap or sweep so nothing moves the single tile away from position 0.
        if (mScrollRout != null)
        {
            StopCoroutine(mScrollRout);
            mScrollRout = null;
        }

        ScrollGridSetCarouselActive(false);
        if (OpponentMatchScroller)
        {
            // The scroller is disabled and its velocity cleared, which pins the grid in place.
            OpponentMatchScroller.enabled = false;
            OpponentMatchScroller.velocity = Vector2.zero;
        }

        UpdateActionButton();
        UpdateLinkData();
        UpdateMultipleOpponentDisplays();
    }

    private void CreateBlades()
    {
        if (playerBlades == null)
        {
            playerBlades = new List<CharacterBladeScript>();
        }

        // Clears the references and destroys the old children before creating MaxTeamSize fresh
        // blades, so that list index matches slot.
        playerBlades.Clear();
        UnityExtensions.DestroyAllChildren(PlayerCharacterBladeGrid.transform);
        for (int i = 0; i < WPMultiplayerData.MaxTeamSize; i++)
        {
            GameObject blade = UnityExtensions.InstantiateAsChild(PlayerCharacterBladeGrid, UIPrefabs.GetPrefab("frontEnd_characterBlade_hero"));
            playerBlades.Add(blade.GetComponent<CharacterBladeScript>());
        }
    }

    public void PopulateBlades(WrestlerItem wrestler, int slot, bool isOpponent = false, bool isHealActive = true)
    {
        // The blades are created on first use.
        if (playerBlades == null || playerBlades.Count < 1)
        {
            CreateBlades();
        }

        List<CharacterBladeScript> blades = playerBlades;
        // Player blades always show details. Opponent blades show them only when the wrestler's
        // form ID contains "Kaiju". The isOpponent test comes first, so a null player wrestler is
        // never dereferenced here.
        bool showDetails = !isOpponent || wrestler.Form.ID.Contains("Kaiju");
        // A blade is repopulated only when its wrestler changes or the slot is empty, so an empty
        // slot is refreshed on every call.
        if (blades[slot].Wrestler != wrestler || blades[slot].Wrestler == null)
        {
            blades[slot].Populate(wrestler, isOpponent, slot, false, null, showDetails);
            blades[slot].onClickRPS = blades[slot].ShowRPSPopup;
            // Default click handling is turned on only for player blades outside feud mode.
            if (!isOpponent && !isFactionFeud)
            {
                blades[slot].isDefaultClickEnabled = true;
            }
        }
    }

    public void RefreshBlades()
    {
        if (playerBlades == null)
        {
            CreateBlades();
        }
    }

    private void OnReceivedOpponents(bool success, Dictionary<string, object> dict)
    {
        // The count is zeroed before the success check, so a failed request leaves
        // selectedOpponent returning null and the scroll helpers doing nothing.
        mIsRequestMatches = false;
        mOpponentCount = 0;
        List<WPOpponentData> opponents = Singleton<PVPHubController>.Instance.RequestedOpponents;
        if (!success || opponents == null)
        {
            return;
        }

        mOpponentCount = opponents.Count;
        // The array grows to fit the result but is never shrunk. With 5 old tiles and 3 new
        // opponents, indices 3 and 4 are hidden by the loop below.
        if (mOpponents == null)
        {
            mOpponents = new PVPOpponentMatchTileScript[mOpponentCount];
        }
        else if (mOpponents.Length < mOpponentCount)
        {
            System.Array.Resize(ref mOpponents, mOpponentCount);
        }

        for (int i = 0; i < mOpponentCount; i++)
        {
            // An existing tile is repopulated with false as the second argument; a newly created
            // one is populated with true and gets the talent click handler.
            if (mOpponents[i])
            {
                mOpponents[i].Populate(opponents[i], false);
            }
            else
            {
                if (OpponentMatchPrefab == null)
                {
                    OpponentMatchPrefab = UIPrefabs.GetPrefab("frontEnd_pvp_offensive_match_tile");
                }

                GameObject tile = UnityExtensions.InstantiateAsChild(OpponentMatchParent, OpponentMatchPrefab);
                tile.SetActive(true);
                mOpponents[i] = tile.GetComponent<PVPOpponentMatchTileScript>();
                mOpponents[i].Populate(opponents[i], true);
                mOpponents[i].onClickTalent = OnClickOpponentTalentButton;
            }

            // Tiles are laid out one cell apart. With 578 wide cells, tile 2 sits at x 1156.
            mOpponents[i].transform.localPosition = new Vector3(i * mScrollCellSize.x, 0f, 0f);
        }

        for (int i = mOpponentCount; i < mOpponents.Length; i++)
        {
            if (mOpponents[i])
            {
                mOpponents[i].gameObject.SetActive(false);
            }
        }

        // The carousel holds the shown tiles only, not the hidden ones beyond mOpponentCount.
        mOpponentsCarousel = new LinkedList<PVPOpponentMatchTileScript>(mOpponents.Take(mOpponentCount));
        // The carousel position restarts at the selected index because every tile has just been
        // put back at i * 578.
        mCurOpponentIndexCarousel = mCurOpponentIndex;
        GenerateDots();
        // Plays the intro sweep from past the last tile down to tile 0.
        ScrollAuto(0);
        UpdateLinkData();
        UpdateMultipleOpponentDisplays();
    }

    public void ForceRefreshOpponents()
    {
        PopulateMatches(true, true);
    }

    private void ResetOpponentTiles()
    {
        for (int i = 0; i < mOpponents.Length; i++)
        {
            Destroy(mOpponents[i].gameObject);
            mOpponents[i] = null;
        }

        mOpponents = null;
    }

    private WrestlerItem GetActualWrestler(WrestlerItem wrestler)
    {
        // Returns the owned inventory entry with the same form ID, taking the first match, so
        // later checks see the saved injury and event flags. If none is found, the input is
        // returned unchanged.
        List<WrestlerItem> owned = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers;
        for (int i = 0; i < owned.Count; i++)
        {
            if (owned[i].Form.ID == wrestler.Form.ID)
            {
                return owned[i];
            }
        }

        return wrestler;
    }

    private List<WrestlerItem> ReplaceInvalidWrestlers(List<WrestlerItem> wrestlers, bool ignoreInjured)
    {
        List<WrestlerItem> result = new List<WrestlerItem>();
        for (int i = 0; i < wrestlers.Count; i++)
        {
            // Null input slots are dropped, not kept, so later wrestlers move left. Input [A,
            // null, B] gives [A, B].
            if (wrestlers[i] == null)
            {
                continue;
            }

            WrestlerItem actual = GetActualWrestler(wrestlers[i]);
            if (actual == null)
            {
                result.Add(null);
                continue;
            }

            bool injured = !ignoreInjured && actual.IsInjured();
            bool duplicate = false;
            // Checks the wrestler against the entries already accepted. With input [A, A] and an
            // owned list [A, B], the second A is a duplicate and B replaces it.
            if (i > 0)
            {
                for (int j = 0; j < result.Count; j++)
                {
                    if (result[j].Form.ID == actual.Form.ID)
                    {
                        duplicate = true;
                        break;
                    }
                }
            }

            // An invalid entry is replaced by the first owned wrestler that passes the injury and
            // fight-card checks and is not already in the result. If no owned wrestler qualifies,
            // the slot is dropped.
            if (duplicate || injured || actual.InFightCard || actual.InFactionFeud)
            {
                List<WrestlerItem> owned = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers;
                for (int k = 0; k < owned.Count; k++)
                {
                    // When ignoreInjured is true, injury never disqualifies a replacement.
                    bool ownedInjured = !ignoreInjured && owned[k].IsInjured();
                    if (!ownedInjured && !owned[k].InFightCard)
                    {
                        duplicate = false;
                        for (int j = 0; j < result.Count; j++)
                        {
                            if (result[j].Form.ID == owned[k].Form.ID)
                            {
                                duplicate = true;
                                break;
                            }
                        }

                        if (!duplicate)
                        {
                            result.Add(owned[k]);
                            break;
                        }
                    }
                }
            }
            else
            {
                result.Add(actual);
            }
        }

        return result;
    }

    private List<WrestlerItem> GetWrestlers(WrestlerSlotMode slotMode)
    {
        // Refreshes the multiplayer save data before reading either lineup.
        Singleton<PlayerInfoScript>.Instance.UpdateMultiplayerData();
        switch (slotMode)
        {
            case WrestlerSlotMode.OffensiveSS:
                // Injury is ignored here, so injured wrestlers still show in the offensive slots.
                // OnClickMatchMake checks for them when a match starts.
                return ReplaceInvalidWrestlers(Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS, true);
            case WrestlerSlotMode.DefensiveSS:
                if (mDefensiveWrestlers != null)
                {
                    // A null slot means an edit is under way, as made by SetSelectedDefensiveSS,
                    // so the working list is returned unchanged. This also keeps null entries away
                    // from the Exists test below.
                    foreach (WrestlerItem wrestler in mDefensiveWrestlers)
                    {
                        if (wrestler == null)
                        {
                            return mDefensiveWrestlers;
                        }
                    }
                }

                // The working list is rebuilt from saved DefensiveSS when there is none yet, or
                // when it holds any wrestler whose form ID is no longer owned.
                if (mDefensiveWrestlers == null || mDefensiveWrestlers.Exists(d =>
                        !Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers.Exists(w => w.Form.ID == d.Form.ID)))
                {
                    mDefensiveWrestlers = new List<WrestlerItem>(Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.DefensiveSS);
                }

                return mDefensiveWrestlers;
            default:
                return new List<WrestlerItem>();
        }
    }

    public void Populate(WrestlerSlotMode slotMode)
    {
        List<WrestlerItem> wrestlers = GetWrestlers(slotMode);
        // Every slot up to MaxTeamSize gets a blade. Slots past the end of the list are filled
        // with null and shown empty.
        for (int i = 0; i < WPMultiplayerData.MaxTeamSize; i++)
        {
            if (i < wrestlers.Count)
            {
                WrestlerItem wrestler = wrestlers[i];
                if (slotMode == WrestlerSlotMode.OffensiveSS)
                {
                    // A wrestler busy in a faction feud is shown as empty, and the saved slot is
                    // left as it was.
                    if (wrestler.InFactionFeud)
                    {
                        wrestler = null;
                    }
                    else
                    {
                        // Writes the cleaned offensive wrestler back into the saved list at the
                        // same slot, so a replacement chosen by ReplaceInvalidWrestlers becomes
                        // the saved choice.
                        UpdateOffensiveSSWithoutSwapping(wrestler, i);
                    }
                }

                PopulateBlades(wrestler, i, false, true);
            }
            else
            {
                PopulateBlades(null, i, false, true);
            }
        }

        UpdateActionButton();
        UpdateLinkData();
        UpdateTotalTalent();
        if (PlayerEloLabel)
        {
            // Shows 0 when no tournament player data has arrived yet.
            PlayerEloLabel.text = ICMultiplayer.lastTournamentPlayerData == null
                ? "0"
                : ICMultiplayer.lastTournamentPlayerData.rankpoint.ToString();
        }

        if (NewMatchesCostLabel)
        {
            NewMatchesCostLabel.text = MiscParams.PVPCostToFindNewMatch.ToString();
        }
    }

    private void UpdateOffensiveSSWithoutSwapping(WrestlerItem wrestler, int slot)
    {
        // Pads the saved list with nulls up to MaxTeamSize so the slot index is always in range
        // before it is written.
        while (Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS.Count < WPMultiplayerData.MaxTeamSize)
        {
            Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS.Add(null);
        }

        Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS[slot] = wrestler;
    }

    private void UpdateActionButton()
    {
        // Counts filled blades. The count decides interactability of the match, cooldown and
        // set-defense buttons together.
        int count = 0;
        if (playerBlades != null)
        {
            foreach (CharacterBladeScript blade in playerBlades)
            {
                if (blade.Wrestler != null)
                {
                    count++;
                }
            }
        }

        bool valid = WPMultiplayerData.isPVPTeamSizeValid(count);
        cooldownButton.interactable = valid;
        matchButton.interactable = valid;
        SetDefButton.interactable = valid;
    }

    private void UpdateLinkData()
    {
        List<WrestlerItem> wrestlers;
        // In feud mode, defeated and empty members are left out of the preview team.
        if (isFactionFeud)
        {
            wrestlers = new List<WrestlerItem>();
            WrestlerItem[] team = Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams[currentPlayerTeamIndex];
            foreach (WrestlerItem wrestler in team)
            {
                if (wrestler != null && !wrestler.isDefeatedFF())
                {
                    wrestlers.Add(wrestler);
                }
            }
        }
        else
        {
            wrestlers = GetWrestlers(mIsDefensive ? WrestlerSlotMode.DefensiveSS : WrestlerSlotMode.OffensiveSS);
        }

        if (mOpponents != null)
        {
            // The opponent side of the preview comes from the selected tile's blades. When no
            // tiles exist, null is passed instead.
            List<CharacterBladeScript> opponentBlades = mOpponents[mCurOpponentIndex].opponentBlades;
            WrestlerItem[] opponentWrestlers = new WrestlerItem[opponentBlades.Count];
            for (int i = 0; i < opponentBlades.Count; i++)
            {
                opponentWrestlers[i] = opponentBlades[i].Wrestler;
            }

            Singleton<BoostController>.Instance.UpdatePreviewBoosts(wrestlers.ToArray(), opponentWrestlers, false);
        }
        else
        {
            Singleton<BoostController>.Instance.UpdatePreviewBoosts(wrestlers.ToArray(), null, false);
        }
    }

    private void UpdateTotalTalent()
    {
        // Sums Talent over the current mode's team, skipping empty slots.
        WrestlerItem[] wrestlers = GetWrestlers();
        int total = 0;
        for (int i = 0; i < wrestlers.Length; i++)
        {
            if (wrestlers[i] != null)
            {
                total += wrestlers[i].Talent;
            }
        }

        TotalTalentValue.text = total.ToString();
    }

    public void OnBookButtonPressed(int slot)
    {
        WrestlerItem[] wrestlers = GetWrestlers();
        SelectedSlot = slot;
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        // The roster menu opens in defensive mode when a working defensive list exists, otherwise
        // in offensive mode.
        RosterInventoryController.MenuMode mode = mDefensiveWrestlers == null
            ? RosterInventoryController.MenuMode.PVPOffensive
            : RosterInventoryController.MenuMode.PVPDefensive;
        info.Add("Mode", mode.ToString());
        info.Add("AssignedSS", new List<WrestlerItem>(wrestlers));
        // Both counts are passed as a fixed 5.
        info.Add("PlayerWrestlerCount", 5);
        info.Add("OppWrestlerCount", 5);
        // The slot is one-based. Slot 1 checks index 0, and "Current" is added only when that slot
        // is filled.
        int index = slot - 1;
        if (wrestlers.Length > index && wrestlers[index] != null)
        {
            info.Add("Current", wrestlers[index].Form.ID);
        }

        RosterHubController.PushRosterHub(info);
    }

    public List<WrestlerItem> GetCurrentExcludedSS()
    {
        // Passes the other filled slots so the roster picker can exclude them.
        return GetWrestlerGroupToExclude(GetWrestlers(), SelectedSlot);
    }

    public string[] GetCurrentRequirement()
    {
        return null;
    }

    public string GetCurrentSSID()
    {
        WrestlerItem[] wrestlers = GetWrestlers();
        int index = SelectedSlot - 1;
        if (wrestlers.Length > index && wrestlers[index] != null)
        {
            return wrestlers[index].Form.ID;
        }

        return null;
    }

    public List<WrestlerItem> GetWrestlerGroupToExclude(WrestlerItem[] wrestlers, int _slot)
    {
        // Collects every filled slot except the one-based _slot. With [A, B, null] and _slot 2,
        // the result is [A].
        List<WrestlerItem> excluded = new List<WrestlerItem>();
        for (int i = 0; i < wrestlers.Length; i++)
        {
            if (i == _slot - 1)
            {
                continue;
            }

            if (wrestlers[i] != null)
            {
                excluded.Add(wrestlers[i]);
            }
        }

        return excluded;
    }

    private void Update()
    {
        if (!mIsDefensive)
        {
            // In offensive mode the cooldown display is refreshed about once per second.
            // UpdateCoolDownButton removes the whole seconds from elapsedTime.
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= 1f)
            {
                UpdateCoolDownButton();
            }
        }

        // Starts the feud battle on the frame after the claim callback sets the flag.
        if (startFFBattle)
        {
            startFFBattle = false;
            OnClickStartBattle();
        }
    }

    private void UpdateCoolDownButton()
    {
        // Keeps only the fraction, so 1.02 becomes 0.02 and the next refresh comes about a second
        // later.
        elapsedTime %= 1f;
        uint now = UnityExtensions.UnixTimestamp(TFUtils.ServerTimeUtc);
        int cooldownTime = ICMultiplayer.lastTournamentPlayerData == null ? 0 : ICMultiplayer.lastTournamentPlayerData.pvpCooldownTime;
        // pvpCooldownTime is compared with the current Unix timestamp. With a value of 5000 and a
        // current time of 4400, 600 seconds remain, so the cooldown button replaces the match
        // button.
        int remaining = cooldownTime - (int)now;
        // A cooldown time of 0, or one already passed, shows the match button.
        if (cooldownTime > 0 && remaining > 0)
        {
            matchButton.gameObject.SetActive(false);
            cooldownButton.gameObject.SetActive(true);
            cooldownTimeRemain.text = PlayerInfoScript.BuildSeasonDaysString(remaining);
        }
        else
        {
            matchButton.gameObject.SetActive(true);
            cooldownButton.gameObject.SetActive(false);
        }
    }

    public void OnClickManage(int slot)
    {
        WrestlerItem[] wrestlers = GetWrestlers();
        // Here the slot is zero-based and indexes wrestlers directly, and an empty slot does
        // nothing.
        if (wrestlers[slot] == null)
        {
            return;
        }

        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("wrestler", wrestlers[slot]);
        // The "panelFrom" value depends on whether a working defensive list exists.
        if (mDefensiveWrestlers != null)
        {
            info.Add("panelFrom", PanelFromEnum.PVP_DefensiveSS);
        }
        else
        {
            info.Add("panelFrom", PanelFromEnum.PVP_OffensiveSS);
        }

        Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("frontEnd_roster_ss"), info);
    }

    private void TournamentEndCallback()
    {
        // Sends the player back to the fight menu through the deep-link jump.
        LORNETIASingleton<SceneFlowManager>.Instance.SetDeepLinkJumpLocation(SceneFlowManager.ReturnLocation.FightMenu);
        Singleton<DeepLinkManager>.Instance.StartDeepLinkJump(false);
    }

    public void OnClickClearCooldown()
    {
        if (!CheckTournamentAvailability())
        {
            return;
        }

        // With enough replay currency the cooldown is cleared at once. Otherwise the replay token
        // upsell is looked up and either converted from hard currency or offered for purchase
        // first.
        int owned = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount(MiscParams.PVP_ReplayCost.CurrencyID);
        if (owned < MiscParams.PVP_ReplayCost.CurrencyAmount)
        {
            storeData = DataManagerCore<MiscParams, DummyData>.Instance.GetUpsellForCurrency("PVPReplayToken");
            if (storeData != null)
            {
                int cost = storeData.CurrencyCountFrom;
                // The player can afford the conversion now, so only a confirmation is shown; the
                // store data is passed both as the item and as the callback parameter.
                if (Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.HardCurrency >= cost)
                {
                    StoreConfirmModals.ShowConversionItemConfirmModal(PVPReplayTokenConvertConfirmModalCallback, storeData, storeData, null);
                }
                else
                {
                    string title = LORNETIALocalization.Get("!!PVP_REPLAY_PURCHASE_TITLE");
                    string desc = LORNETIALocalization.Get("!!SIM_GET_TICKETS_PURCHASE_DESC");
                    // Fills the placeholders in the localized text with the conversion's amounts
                    // and the names of its two currencies.
                    desc = desc.Replace("<cost>", storeData.CurrencyCountFrom.ToString());
                    desc = desc.Replace("<currency>", LORNETIALocalization.Get(storeData.CurrencyConvertFrom));
                    desc = desc.Replace("<cost2>", storeData.CurrencyCountTo.ToString());
                    desc = desc.Replace("<currency2>", LORNETIALocalization.Get(storeData.CurrencyConvertTo));
                    // After a successful hard-currency purchase, StartConvertAfterHCPurchase
                    // converts the saved storeData.
                    Singleton<SimplePopupController>.Instance.ShowHardCurrencyPurchasePrompt(desc,
                        LORNETIALocalization.Get("!!CURRENCY_CASH_SIM_TICKET_PURCHASE"), cost, StartConvertAfterHCPurchase, true, title,
                        new WPAnalyticsManager.ProposalContext(WPAnalyticsManager.ProposalLocationType.roster, "revive"),
                        string.Empty, string.Empty, string.Empty);
                }
            }
        }
        else
        {
            ClearCooldown();
        }
    }

    private void PVPReplayTokenConvertConfirmModalCallback(bool confirmed, object param)
    {
        if (confirmed)
        {
            // The parameter is the store data handed to the confirmation modal. If it is not
            // StoreData, a no-products message is shown instead.
            StoreData item = param as StoreData;
            if (item == null)
            {
                Singleton<SimplePopupController>.Instance.ShowMessage(LORNETIALocalization.Get("!!PURCHASE_NO_PRODUCTS_TITLE"), LORNETIALocalization.Get("!!PURCHASE_NO_PRODUCTS_BODY"));
                return;
            }

            StartConvert(item.ID);
        }
    }

    private void StartConvertAfterHCPurchase()
    {
        if (storeData != null)
        {
            StartConvert(storeData.ID);
        }
    }

    private void StartConvert(string _id)
    {
        Singleton<CurrencyManager>.Instance.ConvertCurrency(_id, ConvertCompleteCallback, 0);
        // Cleared right after the conversion starts, so a later purchase callback finds nothing to
        // convert.
        storeData = null;
    }

    private void ConvertCompleteCallback(bool success, Dictionary<string, object> dict)
    {
        // Runs the whole clear-cooldown check again, whether or not the conversion succeeded, so
        // the new balance decides the next step.
        OnClickClearCooldown();
    }

    private void ClearCooldown()
    {
        TFServerOp op = Multiplayer.Multiplayer.ClearPVPCooldown(Singleton<SessionManager>.Instance.theSession, OnClearCooldownCallback);
        // Blocks input until the CLEAR_PVP_COOLDOWN message arrives for this op.
        Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.CLEAR_PVP_COOLDOWN, null, op);
        op.Execute();
    }

    private void OnClearCooldownCallback(bool success, Dictionary<string, object> dict)
    {
        if (success)
        {
            // A cleared cooldown goes straight into matchmaking with the selected opponent.
            OnClickMatchMake();
        }
    }

    private bool CheckTournamentAvailability()
    {
        PVPTournamentEntry entry = ICMultiplayer.lastActiveTournamentEntry;
        // A missing tournament entry leaves secondsLeft at 0, which is handled the same as an
        // ended tournament.
        double secondsLeft = 0d;
        if (entry != null)
        {
            secondsLeft = entry.GetSecondsUntilTournamentEnd();
        }

        if (secondsLeft <= 0d)
        {
            string title = LORNETIALocalization.Get("!!TOURNAMENT_END");
            string body = LORNETIALocalization.Get("!!TOURNAMENT_END_BODY");
            // Closing the popup runs TournamentEndCallback, which leaves the screen for the fight
            // menu.
            Singleton<SimplePopupController>.Instance.ShowMessage(title, body, TournamentEndCallback, SimplePopupController.PopupPriority.Normal, false);
            return false;
        }

        return true;
    }

    public void OnClickMatchMake()
    {
        if (isFactionFeud)
        {
            string opponentId = selectedOpponent.ID;
            // In feud mode, PopulateFactionFeudOpponents stores the opponent's team id in
            // currentLeagueName.
            string opponentTeamId = selectedOpponent.currentLeagueName;
            // The player's team id is looked up in the alliance matchup by the roster ID, at the
            // index of the chosen squad.
            string playerTeamId = Singleton<FactionFeudManager>.Instance.curAllianceMatchup
                .GetMemberByID(Singleton<FactionFeudManager>.Instance.curPlayerRoster.ID).teamIds[currentPlayerTeamIndex];
            FactionFeudMember curOppMember = Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(selectedOpponent.ID);
            if (!curOppMember.CanBeClaimed())
            {
                // The claimed-opponent message is shown only when no other simple popup is open.
                if (!Singleton<SimplePopupController>.Instance.IsActive)
                {
                    Singleton<SimplePopupController>.Instance.ShowMessage(LORNETIALocalization.Get("!!FF_ERROR_OPP_CLAIMED"), LORNETIALocalization.Get("!!FF_ERROR_OPP_CLAIMED_DESC"));
                }
            }
            else
            {
                TFServerOp op = Multiplayer.Multiplayer.ClaimOpponent(Singleton<SessionManager>.Instance.theSession, opponentId, playerTeamId, opponentTeamId, null);
                Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.FF_CLAIM_OPPONENT, messageType =>
                {
                    ICMessageResponse response = Singleton<ICMultiplayer>.Instance.GetMessageResponse(messageType);
                    // A negative error code ends the handler without starting a battle. Both paths
                    // return true.
                    if (response.errorCode < 0)
                    {
                        return true;
                    }

                    if (curOppMember != null)
                    {
                        // Marks the claim locally with the player ID, so CanBeClaimed reflects it
                        // without another fetch.
                        curOppMember.Claim(opponentTeamId, Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID, playerTeamId);
                    }

                    startFFBattle = true;
                    return true;
                }, op);
                op.Execute();
            }
        }
        else
        {
            if (!CheckTournamentAvailability())
            {
                return;
            }

            List<WrestlerItem> offensive = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS;
            // Stops silently when the saved offensive team size fails the validity check.
            if (!Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.isPVPTeamSizeValid(true))
            {
                return;
            }

            bool hasInjured = false;
            foreach (WrestlerItem wrestler in offensive)
            {
                if (wrestler == null)
                {
                    continue;
                }

                // A wrestler counts as unfit when injured or at 0 HP. The first one found stops
                // the loop and blocks the match.
                if (wrestler.IsInjured() || wrestler.GetCurrentHP() == 0)
                {
                    hasInjured = true;
                    break;
                }
            }

            if (hasInjured)
            {
                Singleton<SimplePopupController>.Instance.ShowMessage(LORNETIALocalization.Get("!!PVP_INJURED_WRESTLER"), LORNETIALocalization.Get("!!PVP_INJURED_WRESTLER_DESC"));
                return;
            }

            Singleton<PVPHubController>.Instance.SelectedOpponent = selectedOpponent;
            // Opponent wrestlers are built at level 0 here and used only for the warning check;
            // PVPPrep builds the battle copies at PVPAILevel.
            List<WrestlerItem> opponentWrestlers = new List<WrestlerItem>();
            foreach (WPOpponentWrestlerData data in selectedOpponent.wrestlerData)
            {
                if (data != null)
                {
                    opponentWrestlers.Add(new WrestlerItem(data, 0, false));
                }
            }

            PVPPrep();
            // When a warning is shown, MatchStartWithFinalUpdates is passed as the continuation
            // and this path stops; otherwise the match starts at once.
            if (PVEPrepScreenController.CheckForWarningMessage(offensive, opponentWrestlers, MatchStartWithFinalUpdates))
            {
                return;
            }

            MatchStartWithFinalUpdates();
        }
    }

    private void MatchStartWithFinalUpdates()
    {
        // If the defense had to be filled from the offense, the save finishes first and MatchStart
        // runs from its callback.
        if (ReplaceInvalidDefense())
        {
            Singleton<PlayerInfoScript>.Instance.SaveWP(MatchStart);
        }
        else
        {
            MatchStart();
        }
    }

    private bool ReplaceInvalidDefense()
    {
        List<WrestlerItem> offensive = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS;
        QuestData quest = ICMultiplayer.lastActiveTournamentEntry.Quest;
        // The team size is the quest's opponent count, or 1 when the tournament has no quest.
        int teamSize = quest == null ? 1 : quest.GetOpponentWrestlerCount(0);
        List<WrestlerItem> defensive = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.DefensiveSS;
        // Defense is copied from offense only when it is null, or shorter than both the team size
        // and the offense. With a team size of 3, a defense of 1 and an offense of 3, slots 0 to 2
        // are copied and true is returned.
        if (defensive == null || (defensive.Count < teamSize && defensive.Count < offensive.Count))
        {
            for (int i = 0; i < teamSize && i < offensive.Count; i++)
            {
                Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.SetDefensiveSS(offensive[i], i);
            }

            return true;
        }

        return false;
    }

    private void MatchStart()
    {
        TFServerOp op = Multiplayer.Multiplayer.MatchStart(Singleton<SessionManager>.Instance.theSession, selectedOpponent.ID, OnMatchStart);
        // Blocks input until the MATCH_START message; OnMatchStart then loads the battle on
        // success.
        Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.MATCH_START, null, op);
        op.Execute();
    }

    public void OnClickNewMatches()
    {
        int cost = MiscParams.PVPCostToFindNewMatch;
        // The soft-currency balance is only checked here; the request is sent with forceRefresh
        // true after the player confirms.
        if (Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SoftCurrency < cost)
        {
            string title = LORNETIALocalization.Get("!!WARNING_NOTENOUGH_SOFTCURRENCY");
            string body = LORNETIALocalization.Get("!!PVP_WARNING_YOUNEED") + "\n" + cost + " " + LORNETIALocalization.Get("!!CURRENCY_SOFT");
            Singleton<SimplePopupController>.Instance.ShowMessage(title, body);
            Singleton<LORNETIASoundPlayer>.Instance.PlayErrorSound();
        }
        else
        {
            string title = LORNETIALocalization.Get("!!PVP_FINDNEWMATCHES");
            string body = LORNETIALocalization.Get("!!PVP_FINDNEWMATCHES_DESC") + "\n" + cost + " " + LORNETIALocalization.Get("!!CURRENCY_SOFT");
            Singleton<SimplePopupController>.Instance.ShowPrompt(title, body, () => PopulateMatches(true, true), null, SimplePopupController.PopupPriority.Normal);
        }
    }

    public void OnClickBack()
    {
        CloseScreen();
    }

    public override IEnumerator PopRoutine()
    {
        // The hub panel, if open, is repopulated before this screen closes.
        PVPHubPanel hubPanel = Singleton<UIManager>.Instance.TryGetScreen<PVPHubPanel>();
        if (hubPanel != null)
        {
            hubPanel.PopulateHubPanel();
        }

        // Stops the per-frame tile tracker that a drag may have started.
        ScrollGridSetCarouselActive(false);
        return base.PopRoutine();
    }

    public void OnClickOpponentScrollArrow(bool forward)
    {
        // The arrow scroll is not stored in mScrollRout, so snap and sweep calls do not stop it.
        StartCoroutine(ScrollNow(forward));
    }

    public void ScrollGridCenterStart()
    {
        if (mIsAutoEnabled)
        {
            return;
        }

        if (mScrollRout != null)
        {
            StopCoroutine(mScrollRout);
        }

        // Snapping needs a grid and at least one opponent.
        if (OpponentMatchParent && mOpponents != null && mOpponentCount > 0)
        {
            mScrollRout = StartCoroutine(DoScrollGridCenter());
        }
    }

    public void ScrollGridCenterStop()
    {
        if (mIsAutoEnabled)
        {
            return;
        }

        if (mScrollRout != null)
        {
            StopCoroutine(mScrollRout);
            mScrollRout = null;
        }
    }

    private void ScrollGridSetCarouselActive(bool bActive)
    {
        // Starting is skipped when the tracker is already running, and stopping when it is not.
        if (bActive)
        {
            if (mScrollCarouselRout == null)
            {
                mScrollCarouselRout = StartCoroutine(DoScrollCarousel());
            }
        }
        else if (mScrollCarouselRout != null)
        {
            StopCoroutine(mScrollCarouselRout);
            mScrollCarouselRout = null;
        }
    }

    public void ScrollAuto(int stopAtIndex = 0)
    {
        // The previous snap or sweep is stopped and the drag tracker turned off before the new
        // sweep starts.
        if (mScrollRout != null)
        {
            StopCoroutine(mScrollRout);
        }

        ScrollGridSetCarouselActive(false);
        if (OpponentMatchParent && mOpponents != null && mOpponentCount > 0)
        {
            mScrollRout = StartCoroutine(DoScrollAuto(stopAtIndex));
        }
    }

    public void ScrollReset()
    {
        if (mScrollRout != null)
        {
            StopCoroutine(mScrollRout);
        }

        // Starts a reset even when no tiles exist; the coroutine then only moves the grid to
        // position 0.
        mScrollRout = StartCoroutine(DoScrollReset());
    }

    public void OnScrollBeginDrag(BaseEventData e)
    {
        // During a drag, the tracker updates the selected tile on every frame and any snap in
        // progress is stopped.
        ScrollGridSetCarouselActive(true);
        ScrollGridCenterStop();
    }

    public void OnScrollEndDrag(BaseEventData e)
    {
        // On release, snapping begins; DoScrollGridCenter turns the tracker off itself.
        ScrollGridCenterStart();
    }

    private IEnumerator DoScrollCarousel()
    {
        while (true)
        {
            UpdateCurrentOpponentTile();
            yield return null;
        }
    }

    private IEnumerator DoScrollReset()
    {
        // Waits one frame before the scroller's velocity is zeroed and the grid moved.
        yield return null;
        OpponentMatchScroller.velocity = Vector2.zero;
        Vector3 lpos = OpponentMatchParent.transform.localPosition;
        lpos.x = GetGridPositionByIndex(0);
        OpponentMatchParent.transform.localPosition = lpos;
        // OnOpponentChanged fires only when the selection actually moves to tile 0.
        if (mCurOpponentIndex != 0)
        {
            mCurOpponentIndex = 0;
            OnOpponentChanged();
        }

        GenerateDots();
        UpdateDots();
        UpdateOpponentText();
        UpdateLinkData();
        mScrollRout = null;
    }

    private IEnumerator DoScrollGridCenter()
    {
        ScrollGridSetCarouselActive(false);
        int lastOpponentInd = mCurOpponentIndex;
        // Waits for the fling to slow below the threshold, or leaves early as soon as the
        // selection crosses to another tile.
        while (OpponentMatchScroller.velocity.magnitude > ScrollGridVelocityThreshold)
        {
            yield return null;
            UpdateCurrentOpponentTile();
            if (lastOpponentInd != mCurOpponentIndex)
            {
                break;
            }
        }

        Transform gridTrans = OpponentMatchParent.transform;
        float start = gridTrans.localPosition.x;
        // Targets the carousel position, not the wrapped index. With the grid at -700 and carousel
        // index 1, the end is -578, 122 units away, which takes about 0.41 seconds at a speed of
        // 300.
        float end = -mCurOpponentIndexCarousel * mScrollCellSize.x;
        OpponentMatchScroller.velocity = Vector2.zero;
        float dist = Mathf.Abs(end - start);
        float delay = dist > 0f ? dist / ScrollSnapSpeed : 0f;
        float t = 0f;
        while (t < delay)
        {
            t += Time.deltaTime;
            // The curve shapes the easing. The exact end is set again after the loop in case the
            // last frame stopped short.
            float x = Mathf.Lerp(start, end, ScrollSnapCurve.Evaluate(t / delay));
            Vector3 p = gridTrans.localPosition;
            p.x = x;
            gridTrans.localPosition = p;
            yield return null;
        }

        Vector3 pos = gridTrans.localPosition;
        pos.x = end;
        gridTrans.localPosition = pos;
        OpponentMatchScroller.velocity = Vector2.zero;
        UpdateCurrentOpponentTile();
        OnOpponentChanged();
        mScrollRout = null;
    }

    private IEnumerator DoScrollAuto(int stopAtIndex)
    {
        mIsAutoEnabled = true;
        // Match and cooldown buttons stay disabled during the sweep; UpdateActionButton turns them
        // back on by team size afterwards.
        cooldownButton.interactable = false;
        matchButton.interactable = false;
        OpponentMatchScroller.enabled = false;
        OpponentMatchScroller.velocity = Vector2.zero;
        // Waits one frame before the grid is moved.
        yield return null;
        Vector3 lpos = OpponentMatchParent.transform.localPosition;
        // Starts one cell past the last tile. With 3 opponents the grid starts at -1734, then
        // stops at -1156, -578 and 0, each step taking about 0.58 seconds at a speed of 1000.
        lpos.x = GetGridPositionByIndex(mOpponentCount);
        OpponentMatchParent.transform.localPosition = lpos;
        // The sweep is held until the intro tween finishes and then for the start delay.
        while (!mIsIntroFinish)
        {
            yield return null;
        }

        yield return new WaitForSeconds(ScrollAutoStartDelay);
        WaitForSeconds wait = new WaitForSeconds(ScrollAutoPauseDelay);
        Transform gridTrans = OpponentMatchParent.transform;
        for (int i = mOpponentCount - 1; i >= stopAtIndex; i--)
        {
            float start = gridTrans.localPosition.x;
            float end = GetGridPositionByIndex(i);
            float dist = Mathf.Abs(end - start);
            float delay = dist > 0f ? dist / ScrollAutoSpeed : 0f;
            float t = 0f;
            while (t < delay)
            {
                t += Time.deltaTime;
                float x = Mathf.Lerp(start, end, ScrollSnapCurve.Evaluate(t / delay));
                Vector3 p = gridTrans.localPosition;
                p.x = x;
                gridTrans.localPosition = p;
                yield return null;
            }

            Vector3 pos = gridTrans.localPosition;
            pos.x = end;
            gridTrans.localPosition = pos;
            // Each stop updates the selection, then waits for the pause delay before the next
            // step.
            UpdateCurrentOpponentTile();
            yield return wait;
        }

        // The scroller is re-enabled only after the sweep reaches stopAtIndex.
        OpponentMatchScroller.enabled = true;
        UpdateActionButton();
        mIsAutoEnabled = false;
        mScrollRout = null;
        OnOpponentChanged();
    }

    private IEnumerator ScrollNow(bool isForward)
    {
        // Input stays locked for the whole move, so a second arrow press cannot overlap it.
        InputLock.Lock();
        // Forward moves the grid one cell left, showing the tile to the right.
        int direction = isForward ? -1 : 1;
        Transform gridTrans = OpponentMatchParent.transform;
        float start = gridTrans.localPosition.x;
        float end = start + mScrollCellSize.x * direction;
        float dist = Mathf.Abs(end - start);
        float delay = dist > 0f ? dist / ScrollAutoSpeed : 0f;
        float t = 0f;
        while (t < delay)
        {
            t += Time.deltaTime;
            float x = Mathf.Lerp(start, end, ScrollSnapCurve.Evaluate(t / delay));
            Vector3 p = gridTrans.localPosition;
            p.x = x;
            gridTrans.localPosition = p;
            // Tracking each frame lets the carousel wrap tiles mid-move.
            UpdateCurrentOpponentTile();
            yield return null;
        }

        Vector3 pos = gridTrans.localPosition;
        pos.x = end;
        gridTrans.localPosition = pos;
        InputLock.Unlock();
        OnOpponentChanged();
        // Snaps to the exact cell once the move ends.
        ScrollGridCenterStart();
    }

    private void UpdateCurrentOpponentTile()
    {
        Transform gridTrans = OpponentMatchParent.transform;
        float offset = -gridTrans.localPosition.x;
        // Tiles are laid out one cell apart, so the grid offset divided by the cell width gives an
        // unbounded carousel position. With 578 wide cells, a grid position of -1734 gives carousel
        // index 3.
        int carouselIndex = Mathf.RoundToInt(offset / mScrollCellSize.x);
        // After a failed refresh there are no opponents to fold the position into.
        if (mOpponentCount <= 0)
        {
            return;
        }
        // Folds the carousel position into a tile index. Carousel -1 with 3 opponents gives -1 % 3
        // = -1, then 2.
        int index = carouselIndex % mOpponentCount;
        if (index < 0)
        {
            index += mOpponentCount;
        }

        if (mCurOpponentIndex != index)
        {
            // Moving right takes the leftmost tile and places it one cell past the rightmost;
            // moving left does the reverse. Only one tile moves for each change of selection. With
            // tiles at 0, 578 and 1156 and carousel 0 to 1, the tile at 0 moves to 1734.
            if (carouselIndex > mCurOpponentIndexCarousel)
            {
                PVPOpponentMatchTileScript first = mOpponentsCarousel.First.Value;
                Vector3 firstPos = first.transform.localPosition;
                Vector3 lastPos = mOpponentsCarousel.Last.Value.transform.localPosition;
                firstPos.x = lastPos.x + mScrollCellSize.x;
                first.transform.localPosition = firstPos;
                mOpponentsCarousel.RemoveFirst();
                mOpponentsCarousel.AddLast(first);
            }
            else
            {
                PVPOpponentMatchTileScript last = mOpponentsCarousel.Last.Value;
                Vector3 lastPos = last.transform.localPosition;
                lastPos.x = mOpponentsCarousel.First.Value.transform.localPosition.x - mScrollCellSize.x;
                last.transform.localPosition = lastPos;
                mOpponentsCarousel.RemoveLast();
                mOpponentsCarousel.AddFirst(last);
            }

            // Both indices are stored together, so the next call compares against the new carousel
            // position.
            mCurOpponentIndex = index;
            mCurOpponentIndexCarousel = carouselIndex;
            UpdateDots();
            UpdateOpponentText();
            UpdateLinkData();
        }
    }

    private void GenerateDots()
    {
        if (mDotList == null)
        {
            mDotList = new List<Button>();
        }

        // Dots are only ever added. Dots past mOpponentCount are hidden, not destroyed.
        if (mOpponentCount > mDotList.Count)
        {
            for (int i = mDotList.Count; i < mOpponentCount; i++)
            {
                GameObject dot = Instantiate(DotGameObject);
                dot.SetActive(true);
                dot.transform.SetParent(DotRoot, false);
                mDotList.Add(dot.GetComponent<Button>());
            }
        }

        for (int i = 0; i < mDotList.Count; i++)
        {
            mDotList[i].gameObject.SetActive(i < mOpponentCount);
        }
    }

    private void UpdateDots()
    {
        for (int i = 0; i < mDotList.Count; i++)
        {
            // The dot of the current opponent is made non-interactable, which marks it.
            mDotList[i].interactable = i != mCurOpponentIndex;
        }
    }

    private void UpdateOpponentText()
    {
        if (OpponentNumLabel != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(LORNETIALocalization.Get("!!OPPOSITION"));
            sb.Append(" ");
            // The index is shown one-based, so index 1 of 5 shows 2/5 after the localized label.
            sb.Append((mCurOpponentIndex + 1).ToString());
            sb.Append("/");
            sb.Append(mOpponentCount.ToString());
            OpponentNumLabel.text = sb.ToString();
        }
    }

    private void UpdateMultipleOpponentDisplays()
    {
        // A single locked or fetched opponent hides these displays.
        bool multiple = mOpponentCount > 1;
        foreach (GameObject display in MultipleOppDisplays)
        {
            display.SetActive(multiple);
        }
    }

    private float GetGridPositionByIndex(int _index)
    {
        if (!OpponentMatchParent)
        {
            return 0f;
        }

        // Grid x that centres tile _index, as -_index * 578; index 2 gives -1156. Without a grid
        // parent the result is 0.
        return -(_index * mScrollCellSize.x);
    }

    private void PVPPrep()
    {
        PVPTournamentEntry entry = ICMultiplayer.lastActiveTournamentEntry;
        // The active quest comes from the tournament entry and its league.
        Singleton<PlayerInfoScript>.Instance.StateData.SetActiveQuest(entry.Quest, entry.Quest.League);
        Singleton<PlayerInfoScript>.Instance.StateData.IsPVP = true;
        Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud = false;
        Singleton<PlayerInfoScript>.Instance.StateData.IsFightCard = false;
        List<WrestlerItem> offensive = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS;
        // Copies the saved offense slot by slot into the battle roster.
        for (int i = 0; i < offensive.Count; i++)
        {
            Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = offensive[i];
        }

        Singleton<FrontEndWrestlerController>.Instance.UnloadWrestlerModel();
        Singleton<PlayerInfoScript>.Instance.StateData.PVPOpponent = selectedOpponent;
        Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Initialize();
        QuestData quest = ICMultiplayer.lastActiveTournamentEntry.Quest;
        if (quest != null)
        {
            int opponentCount = quest.GetOpponentWrestlerCount(0);
            // Fills battle opponents at PVPAILevel up to the quest's opponent count and nulls the
            // rest. With a count of 3 and 5 opponent wrestlers, slots 0 to 2 are filled and slots
            // 3 and up are null.
            for (int i = 0; i < GameStateData.MaxTeamSize; i++)
            {
                if (i < opponentCount && selectedOpponent.wrestlerData.Length > i)
                {
                    Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[i] = new WrestlerItem(selectedOpponent.wrestlerData[i], MiscParams.PVPAILevel, false);
                }
                else
                {
                    Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[i] = null;
                }
            }
        }
    }

    private void OnMatchStart(bool success, Dictionary<string, object> dict)
    {
        // Loads the battle only on success; a failed start does nothing here.
        if (success)
        {
            WPAnalyticsManager.Instance.TrackBattleStart();
            PVEPrepScreenController.sLoadBattleScene(ICMultiplayer.lastActiveTournamentEntry.Quest);
        }
    }

    public void SetSelectedDefensiveSS(WrestlerItem wrestler)
    {
        // The working list is first copied from the saved defense.
        if (mDefensiveWrestlers == null)
        {
            mDefensiveWrestlers = new List<WrestlerItem>(Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.DefensiveSS);
        }

        // Clears the chosen wrestler from any other slot, matched by reference, so it cannot
        // appear twice. With [A, B, C], SelectedSlot 3 and A chosen, the list becomes [null, B,
        // A].
        for (int i = 0; i < mDefensiveWrestlers.Count; i++)
        {
            if (mDefensiveWrestlers[i] == wrestler)
            {
                mDefensiveWrestlers[i] = null;
            }
        }

        int index = SelectedSlot - 1;
        // A slot past the end of the list is filled by appending, not by writing at the index.
        if (index < mDefensiveWrestlers.Count)
        {
            mDefensiveWrestlers[index] = wrestler;
        }
        else
        {
            mDefensiveWrestlers.Add(wrestler);
        }

        // Because the list now holds a null, GetWrestlers returns it unchanged and the blades show
        // the edit in progress.
        Populate(WrestlerSlotMode.DefensiveSS);
    }

    public void OnClickSetDefense()
    {
        if (mDefensiveWrestlers != null)
        {
            for (int i = 0; i < mDefensiveWrestlers.Count; i++)
            {
                // Each working slot is saved through GetActualWrestler so the owned instance is
                // stored; empty slots are saved as null.
                Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.SetDefensiveSS(mDefensiveWrestlers[i] == null ? null : GetActualWrestler(mDefensiveWrestlers[i]), i);
            }

            Singleton<PlayerInfoScript>.Instance.SaveWP(null);
            string multiplayerName = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.MultiplayerPlayerName;
            // The screen closes only when a multiplayer name exists and SetPVPData returns true.
            if (!string.IsNullOrEmpty(multiplayerName) &&
                Singleton<PVPHubController>.Instance.SetPVPData(multiplayerName, true, false, false, null))
            {
                OnClickBack();
            }
        }
    }

    public void OnClickUnsetDefense()
    {
    }

    public void OnClickBoost_Opponent()
    {
        ShowSSInfo(0, true);
    }

    public void OnClickBoost_Player()
    {
        ShowSSInfo(0, false);
    }

    public void ShowSSInfo(int startSlot, bool isOpponent)
    {
        List<WrestlerItem> wrestlers = new List<WrestlerItem>();
        List<Vector3> positions = new List<Vector3>();
        // Only blades that hold a wrestler are passed to the popup, together with their world
        // positions.
        if (isOpponent)
        {
            List<CharacterBladeScript> opponentBlades = mOpponents[mCurOpponentIndex].opponentBlades;
            for (int i = 0; i < opponentBlades.Count; i++)
            {
                if (opponentBlades[i].Wrestler != null)
                {
                    wrestlers.Add(opponentBlades[i].Wrestler);
                    positions.Add(opponentBlades[i].transform.position);
                }
            }
        }
        else
        {
            for (int i = 0; i < playerBlades.Count; i++)
            {
                if (playerBlades[i].Wrestler != null)
                {
                    wrestlers.Add(playerBlades[i].Wrestler);
                    positions.Add(playerBlades[i].transform.position);
                }
            }
        }

        // With no wrestlers, no popup is created.
        if (wrestlers.Count < 1)
        {
            return;
        }

        // A new popup is created under SSInfo_Attach on each call, and the fields point at the
        // latest one.
        SSInfoRoot = UnityExtensions.InstantiateAsChild(SSInfo_Attach, UIPrefabs.GetPrefab("frontEnd_ssinfopopup"));
        SSInfoScript = SSInfoRoot.GetComponent<BattleSuperstarInfoPopupController>();
        SSInfoScript.ShowList(wrestlers, positions, isOpponent, 0, false);
    }

    public void UpdateRPSFX(float _wait = 0f)
    {
        if (selectedOpponent == null)
        {
            return;
        }

        // Builds level 0 items from the selected opponent's data, leaving empty slots null, and
        // each player blade shows its RPS buff or nerf against them.
        int count = selectedOpponent.wrestlerData.Length;
        WrestlerItem[] opponentWrestlers = new WrestlerItem[count];
        for (int i = 0; i < count; i++)
        {
            if (selectedOpponent.wrestlerData[i] != null)
            {
                opponentWrestlers[i] = new WrestlerItem(selectedOpponent.wrestlerData[i], 0, false);
            }
        }

        foreach (CharacterBladeScript blade in playerBlades)
        {
            blade.ShowRPSBuffAndNerf(opponentWrestlers);
        }
    }

    public void UpdateBoostCount()
    {
        int boostCount = 0;
        // Sums the boosts of every filled slot in the current mode's team.
        WrestlerItem[] wrestlers = GetWrestlers();
        for (int i = 0; i < wrestlers.Length; i++)
        {
            if (wrestlers[i] != null)
            {
                boostCount += Singleton<BoostController>.Instance.GetBoostCountOfWreslter(wrestlers[i], false);
            }
        }

        SetBoostCount(wrestlers, boostCount);
    }

    public void SetBoostCount(WrestlerItem[] wrestlers, int boostCount = 0)
    {
        Val_BoostCounter.text = boostCount.ToString();
        // With no boosts, the info button takes the place of the boost counter.
        if (boostCount < 1)
        {
            PlayerSideBoostRoot.SetActive(false);
            PlayerSideInfoButton.SetActive(true);
        }
        else
        {
            PlayerSideBoostRoot.SetActive(true);
            PlayerSideInfoButton.SetActive(false);
        }
    }

    private void OnOpponentChanged()
    {
        // Run after each settled change of opponent and after feud squad changes.
        UpdateRPSFX(0f);
        UpdateBoostCount();
    }

    public void OnRPSInfoPressed()
    {
        Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("all_rps_popup"), null);
    }

    public void OnClickOpponentTalentButton()
    {
        OnClickBoost_Opponent();
    }

    public void CloseOpenHealthPopup()
    {
    }

    public void ReOrderPlayerBlades(int slotToTop, bool isDeactivating)
    {
        // The layout group is turned off while a blade is raised, so that moving it in the
        // hierarchy does not re-lay out the row.
        PlayerCharacterBladeGrid.GetComponent<HorizontalLayoutGroup>().enabled = !isDeactivating;
        if (isDeactivating)
        {
            for (int i = 0; i < playerBlades.Count; i++)
            {
                if (playerBlades[i].Slot == slotToTop)
                {
                    // The blade for slotToTop becomes the last sibling, which Unity UI draws above
                    // the others.
                    playerBlades[i].transform.SetSiblingIndex(playerBlades.Count - 1);
                }
            }
        }
        else
        {
            for (int i = 0; i < playerBlades.Count; i++)
            {
                // On release, sibling order is restored to list order.
                playerBlades[i].transform.SetSiblingIndex(i);
            }
        }
    }

    private void PopulateFactionFeud()
    {
        currentFactionFeud = Singleton<FactionFeudManager>.Instance.curFactionFeud;
        FeudTeamSelectObj.SetActive(true);
        // Feud mode uses the offensive visibility settings and also shows the squad selector.
        foreach (GameObject go in HiddenInDefense)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in HiddenInOffensive)
        {
            go.SetActive(false);
        }

        if (Username != null)
        {
            Username.text = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.Name;
        }

        CreateFactionFeudBlades();
        // Resets to -1 so the forward search checks team 0 first. If team 0 is defeated and team 1
        // is not, team 1 is chosen.
        currentPlayerTeamIndex = -1;
        currentPlayerTeamIndex = GetNextPlayerTeamIndex(true);
        UpdateFactionFeudBlades();
        PopulateFactionFeudOpponents();
    }

    private void CreateFactionFeudBlades()
    {
        // Blades already in the grid, for example from an earlier offensive visit, are reused as
        // they are. This method does not fill playerBlades; UpdateFactionFeudBlades does.
        if (PlayerCharacterBladeGrid.transform.childCount > 0)
        {
            return;
        }

        if (playerBlades == null)
        {
            playerBlades = new List<CharacterBladeScript>();
        }

        UnityExtensions.DestroyAllChildren(PlayerCharacterBladeGrid.transform);
        for (int i = 0; i < 5; i++)
        {
            UnityExtensions.InstantiateAsChild(PlayerCharacterBladeGrid, UIPrefabs.GetPrefab("frontEnd_characterBlade_hero"));
        }
    }

    private void UpdateFactionFeudBlades()
    {
        // Rebuilds playerBlades from the grid children, packed. Team [A, null, B] fills blades 0
        // and 1 and hides 2 to 4.
        playerBlades.Clear();
        WrestlerItem[] team = Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams[currentPlayerTeamIndex];
        int slot = 0;
        foreach (WrestlerItem wrestler in team)
        {
            if (wrestler == null)
            {
                continue;
            }

            playerBlades.Add(PlayerCharacterBladeGrid.transform.GetChild(slot).GetComponent<CharacterBladeScript>());
            playerBlades[slot].gameObject.SetActive(true);
            PopulateBlades(wrestler, slot, false, true);
            slot++;
        }

        // Hides the unused children up to the fixed 5 created by CreateFactionFeudBlades.
        for (; slot < 5; slot++)
        {
            PlayerCharacterBladeGrid.transform.GetChild(slot).gameObject.SetActive(false);
        }

        if (FeudCurrentTeamText != null)
        {
            // Shows the localized title of the feud slot at the current team index in upper case,
            // or an empty text when no feud is loaded.
            FeudCurrentTeamText.text = currentFactionFeud == null
                ? string.Empty
                : LORNETIALocalization.Get(currentFactionFeud.slots[currentPlayerTeamIndex].Title).ToUpper();
        }

        // Defeated members still get blades here; UpdateLinkData leaves them out of the boost
        // preview.
        UpdateLinkData();
        UpdateTotalTalent();
        OnOpponentChanged();
    }

    public void PopulateFactionFeudOpponents()
    {
        List<WPOpponentData> opponents = new List<WPOpponentData>();
        List<FactionFeudMember> members = new List<FactionFeudMember>(Singleton<FactionFeudManager>.Instance.curOpponentMatchup.members);
        // Members are sorted with the same comparison the feud brawl tiles use, so tiles follow
        // that order.
        members.Sort(FactionFeudBrawlTileScript.MemberComparison);
        foreach (FactionFeudMember member in members)
        {
            for (int team = 0; team < member.wrestlerTeams.Length; team++)
            {
                // Each unclaimed team with at least one uninjured wrestler becomes its own
                // opponent entry. A member with 3 teams, one of them claimed, gives up to 2
                // entries with the same ID.
                if (member.IsClaimed(team))
                {
                    continue;
                }

                if (member.GetUninjuredWrestlerCount(team) == 0)
                {
                    continue;
                }

                WPOpponentData data = new WPOpponentData();
                data.ID = member.ID;
                // The team id is stored in currentLeagueName; OnClickMatchMake and
                // LoadBattleSceneFF read it back from there.
                data.currentLeagueName = member.teamIds[team];
                data.playerName = member.name;
                // Rank point changes are fixed at 100 for feud entries.
                data.rankpointLoseDelta = 100;
                data.rankpointWinDelta = 100;
                List<WPOpponentWrestlerData> wrestlerDataList = new List<WPOpponentWrestlerData>();
                for (int i = 0; i < member.wrestlerTeams[team].Length; i++)
                {
                    WrestlerItem wrestler = member.wrestlerTeams[team][i];
                    if (wrestler == null)
                    {
                        continue;
                    }

                    data.talent += wrestler.Talent;
                    WPOpponentWrestlerData wrestlerData = new WPOpponentWrestlerData();
                    wrestlerData.ID = wrestler.Form.ID;
                    wrestlerData.level = wrestler.Level;
                    wrestlerData.cards = new WPOpponentItemInfo[wrestler.AbilitySet.Length];
                    // Card slots follow the ability set. Empty abilities leave null cards.
                    for (int k = 0; k < wrestlerData.cards.Length; k++)
                    {
                        if (wrestler.AbilitySet[k] != null)
                        {
                            wrestlerData.cards[k] = new WPOpponentItemInfo();
                            wrestlerData.cards[k].ID = wrestler.AbilitySet[k].Form.ID;
                            wrestlerData.cards[k].level = wrestler.AbilitySet[k].AbilityLevel;
                        }
                    }

                    wrestlerDataList.Add(wrestlerData);
                }

                data.numWrestlers = wrestlerDataList.Count;
                data.wrestlerData = wrestlerDataList.ToArray();
                opponents.Add(data);
            }
        }

        mOpponentCount = opponents.Count;
        // Tiles are reused, grown and hidden exactly as in OnReceivedOpponents.
        if (mOpponents == null)
        {
            mOpponents = new PVPOpponentMatchTileScript[mOpponentCount];
        }
        else if (mOpponents.Length < mOpponentCount)
        {
            System.Array.Resize(ref mOpponents, mOpponentCount);
        }

        for (int i = 0; i < mOpponentCount; i++)
        {
            if (mOpponents[i])
            {
                mOpponents[i].Populate(opponents[i], false);
            }
            else
            {
                if (OpponentMatchPrefab == null)
                {
                    OpponentMatchPrefab = UIPrefabs.GetPrefab("frontEnd_pvp_offensive_match_tile");
                }

                GameObject tile = UnityExtensions.InstantiateAsChild(OpponentMatchParent, OpponentMatchPrefab);
                tile.SetActive(true);
                mOpponents[i] = tile.GetComponent<PVPOpponentMatchTileScript>();
                mOpponents[i].Populate(opponents[i], true);
                mOpponents[i].onClickTalent = OnClickOpponentTalentButton;
            }

            mOpponents[i].transform.localPosition = new Vector3(i * mScrollCellSize.x, 0f, 0f);
        }

        for (int i = mOpponentCount; i < mOpponents.Length; i++)
        {
            if (mOpponents[i])
            {
                mOpponents[i].gameObject.SetActive(false);
            }
        }

        mOpponentsCarousel = new LinkedList<PVPOpponentMatchTileScript>(mOpponents.Take(mOpponentCount));
        mCurOpponentIndexCarousel = mCurOpponentIndex;
        GenerateDots();
        // When a target team id was passed in, the sweep ends on that team's tile; otherwise it
        // ends on tile 0.
        if (!string.IsNullOrEmpty(factionFeudOpponentTeamId))
        {
            WPOpponentData target = opponents.Find(m => m.currentLeagueName == factionFeudOpponentTeamId);
            ScrollAuto(opponents.IndexOf(target));
        }
        else
        {
            ScrollAuto(0);
        }

        UpdateLinkData();
        UpdateMultipleOpponentDisplays();
    }

    public void OnClickSquadSelect(bool next)
    {
        // Moves to the next or previous undefeated team and rebuilds the blades for it.
        currentPlayerTeamIndex = GetNextPlayerTeamIndex(next);
        UpdateFactionFeudBlades();
    }

    private int GetNextPlayerTeamIndex(bool forward)
    {
        int teamCount = Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams.Length;
        int index = currentPlayerTeamIndex;
        // Steps at most once per team, skipping defeated teams. Backward from 0 with 3 teams gives
        // 2. If every team is defeated, the current index is returned unchanged.
        for (int i = 0; i < teamCount; i++)
        {
            if (forward)
            {
                index = (index + 1) % Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams.Length;
            }
            else
            {
                index--;
                if (index < 0)
                {
                    index += Singleton<FactionFeudManager>.Instance.curPlayerRoster.wrestlerTeams.Length;
                }
            }

            if (!Singleton<FactionFeudManager>.Instance.curPlayerRoster.IsDefeated(index))
            {
                return index;
            }
        }

        return currentPlayerTeamIndex;
    }

    public void OnClickStartBattle()
    {
        GameStateData stateData = Singleton<PlayerInfoScript>.Instance.StateData;
        int count = GetWrestlers().Length;
        // Writes the battle roster back into the inventory slots, one for each entry that
        // GetWrestlers returns.
        for (int i = 0; i < count; i++)
        {
            WrestlerItem wrestler = Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
            if (wrestler != null)
            {
                Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler(wrestler, i);
            }
        }

        // When a warning appears, WarningContinueCallback finishes the start after the player
        // confirms.
        if (PVEPrepScreenController.CheckForWarningMessage(stateData.PlayerWrestlers, stateData.OpponentWrestlers, WarningContinueCallback))
        {
            return;
        }

        WPAnalyticsManager.Instance.TrackBattleStart();
        LoadBattleSceneFF();
    }

    private void WarningContinueCallback()
    {
        WPAnalyticsManager.Instance.TrackBattleStart();
        LoadBattleSceneFF();
    }

    private void LoadBattleSceneFF()
    {
        int playerCount = 0;
        Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers = new WrestlerItem[GameStateData.MaxTeamSize];
        WrestlerItem[] wrestlers = GetWrestlers();
        // Packs undefeated players to the front. [defeated A, B, null, C] becomes [B, C, null,
        // ...] with playerCount 2.
        for (int i = 0; i < Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; i++)
        {
            Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = null;
            if (i < wrestlers.Length)
            {
                WrestlerItem wrestler = wrestlers[i];
                if (wrestler != null && !wrestler.isDefeatedFF())
                {
                    Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[playerCount++] = wrestler;
                }
            }
        }

        Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers = new WrestlerItem[GameStateData.MaxTeamSize];
        string opponentId = selectedOpponent.ID;
        string opponentTeamId = selectedOpponent.currentLeagueName;
        FactionFeudMember opponentMember = Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(opponentId);
        // The opponent team is looked up by the id stored in currentLeagueName and packed the same
        // way.
        WrestlerItem[] opponentTeam = opponentMember.GetWrestlerTeamById(opponentTeamId);
        int opponentCount = 0;
        for (int i = 0; i < Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Length; i++)
        {
            Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[i] = null;
            if (i < opponentTeam.Length)
            {
                WrestlerItem wrestler = opponentTeam[i];
                if (wrestler != null && !wrestler.isDefeatedFF())
                {
                    Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[opponentCount++] = wrestler;
                }
            }
        }

        int[] currentHP = new int[playerCount];
        List<string> wrestlerIds = new List<string>();
        // Records the owned copies' current HP and IDs before the match request. The IDs are sent
        // to the server, and the HP values are written back onto the roster at the end.
        for (int i = 0; i < playerCount; i++)
        {
            WrestlerItem owned = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler(Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].Form.ID);
            if (owned != null)
            {
                currentHP[i] = owned.GetCurrentHP();
                wrestlerIds.Add(owned.Form.ID);
            }
        }

        // The quest is chosen by match size, for example 2 against 3. If no quest name is found,
        // the active quest is left as it was.
        XvYMatchType matchType = new XvYMatchType(playerCount, new int[] { opponentCount });
        string questName = DataManagerCore<QuestDataManager, QuestData>.Instance.FindQuestNameForSpecialMatchType(matchType, true);
        if (questName != null)
        {
            QuestData quest = DataManagerCore<QuestDataManager, QuestData>.Instance.GetDataWithDifficulty(questName, 0);
            Singleton<PlayerInfoScript>.Instance.StateData.SetActiveQuest(quest, quest.League);
        }

        // The server match request is sent only once the first-time tutorial is complete.
        if (Singleton<TutorialController>.Instance.IsFTUEComplete())
        {
            List<string> consumables = new List<string>();
            // The selected consumables are cleaned first, then sent with the request.
            ConsumableSelectionManager.CleanSelectedConsumables();
            consumables.AddRange(Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs);
            TFServerOp op = Multiplayer.Multiplayer.StartMatch(Singleton<SessionManager>.Instance.theSession, wrestlerIds.ToArray(),
                "ff", "Default", 0, "Default", "Unknown", consumables.ToArray(), null);
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.START_MATCH, messageType =>
            {
                ICMessageResponse response = Singleton<ICMultiplayer>.Instance.GetMessageResponse(messageType);
                // A missing response is reported with error code 0.
                if (response == null || response.errorCode < 0)
                {
                    int errorCode = response == null ? 0 : response.errorCode;
                    Singleton<SimplePopupController>.Instance.ShowServerErrorMessage(
                        LORNETIALocalization.Get("!!ERROR_MATCH_START"),
                        PVEPrepScreenController.MatchStartError(errorCode, string.Empty, -1, string.Empty, string.Empty),
                        errorCode.ToString(),
                        PVEPrepScreenController.MatchStartErrorHandle, null);
                    return true;
                }

                // On success, input is force-unlocked behind a black fade and the battle scene
                // loads.
                Singleton<ScreenFadeController>.Instance.ShowBlackFade(() =>
                {
                    InputLock.ForceUnlock();
                    LORNETIASingleton<SceneFlowManager>.Instance.LoadBattleScene(false);
                }, false);
                return true;
            }, op);
            op.Execute();
            // The save runs right after the request is sent, without waiting for the response.
            Singleton<PlayerInfoScript>.Instance.SaveWP(null);
        }

        // Writes the recorded HP values onto the packed battle roster.
        for (int i = 0; i < playerCount; i++)
        {
            if (Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null)
            {
                Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].SetCurrentHP(currentHP[i]);
            }
        }
    }
}
