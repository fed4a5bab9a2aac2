/*
 * Drives one wrestler slot on a battle prep screen. Populate either fills the slot from a
 * WrestlerItem or, for an empty slot, shows a mystery portrait and passes a quest requirement (or
 * null) to ShowRequiredInfo. That method resolves one ID against stable, wrestler and
 * superstar-group data, then falls back to a trainer count. UpdateRPSFX spawns an advantage
 * indicator next to the first focus gem through the RPSPopulateSequence coroutine. It branches on
 * whichever parent controller was found: the PVE prep screen or the PVP offensive screen. Player
 * slots subscribe to save-data wrestler updates and repopulate when the updated wrestler has the
 * same UniqueId.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using MisaFen;

public class PVEPrepScreenWrestlerSlot : MonoBehaviour
{
	/// <summary>
	/// Only Scramble slots look up a quest requirement when empty; DefensiveSS and OffensiveSS
	/// clear it, and other modes leave the required group as it was.
	/// </summary>
	public WrestlerSlotMode SlotMode;
    public int Slot;        //注意Slot的index是從1開始的
	public WrestlerItem Wrestler;
	/// <summary>
	/// Populate overwrites this, but Awake reads it first, so the serialized value decides whether
	/// the update event is subscribed.
	/// </summary>
	public bool IsOpponent;		

    public GameObject WrestlerInfoGroup;
    public TMPro.LORNETIATextMeshProUGUI WrestlerLevel;
    public Image LogoSprite;
    public Image PortraitBig;
    /// <summary>
    /// Tint for PortraitBig while a superstar-group portrait stands in for a requirement; every
    /// Populate path resets it to white.
    /// </summary>
    public Color RequiredPortraitBigColor;
    public TMPro.LORNETIATextMeshProUGUI ClickToSelect;
    public TMPro.LORNETIATextMeshProUGUI WrestlerName;
    public TMPro.LORNETIATextMeshProUGUI WrestlerTitle;
    public Image ColoredNameBG;

    public GameObject WrestlerRequiredGroup;
    public TMPro.LORNETIATextMeshProUGUI RequiredInfo;
    public Image RequiredLogo;

    [SerializeField] private Button      mSlotButton = null;
    [SerializeField] private Image[]     mFocusGems = null;
	[SerializeField] private Image[]     mFocusGems_Partner = null;
	[SerializeField] private GameObject  mRarityStarRoot = null;
	[SerializeField] private GameObject[] RarityStars = null;

    public GameObject TalentParent;

	public GameObject FadeBlackGroup;

	public GameObject Moves_Button;
    public GameObject BookButton;
	public TMPro.LORNETIATextMeshProUGUI BookButtonText;

	bool hasRPSBonus = false;

	/// <summary>
	/// Passed to UIPrefabs.GetPrefab each time the superstar info popup is opened.
	/// </summary>
	[SerializeField] private string PopupPrefabName;
	/// <summary>
	/// Holds at most one popup: a new one is created only when it has no children, and closing acts
	/// on child 0.
	/// </summary>
	public Transform PopupParent;

    public UITweenController ShowManageWidgetTween;

    [SerializeField] private GameObject BoostVFX;
    [SerializeField] private GameObject BuffVFX;
    [SerializeField] private TMPro.LORNETIATextMeshProUGUI BuffCountText;

    [SerializeField] private HealthInfoGroup healthInfoGroup;

    /// <summary>
    /// Exactly one of these two is normally found; the first non-null one selects the branch used
    /// by UpdateRPSFX, and both may stay null.
    /// </summary>
    private PVEPrepScreenController pvePrepScreenController;
    private PVPOffensiveSSController pvpOffensiveSSController;
    /// <summary>
    /// Spawned advantage effect, placed as a sibling of the first focus gem; it is destroyed and
    /// rebuilt on each UpdateRPSFX call.
    /// </summary>
    private GameObject RPSAdvantageIndicator;

    /// <summary>
    /// Last texture requested for PortraitBig, so repopulating with the same wrestler skips a
    /// reload. Storing the placeholder path here forces a reload when a real wrestler returns.
    /// </summary>
    private string loadedPortraitTextureName;
    /// <summary>
    /// Set only by the PVP branch, so StopRPSCoroutine cannot stop a sequence started from the PVE
    /// branch.
    /// </summary>
    private Coroutine mRPSSequence;

    private void Awake()
    {
        //記錄是哪一場的battle
        pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(gameObject);
        pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(gameObject);

        // Opponent slots never subscribe, since their wrestlers are not in the player's resources.
        if (Singleton<PlayerInfoScript>.HasInstance && !IsOpponent)
        {
            //訂閱換人事件
            Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated += OnWrestlerUpdated;
        }
    }

    /// <summary>
    /// Uses the same condition as Awake so the handler added there is removed.
    /// </summary>
    void OnDestroy()
    {
        //退訂閱換人事件
        if (Singleton<PlayerInfoScript>.HasInstance && !IsOpponent)
        {
            Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated -= OnWrestlerUpdated;
        }
    }

    /// <summary>
    /// A null wrestler leads to the placeholder path, which returns early; otherwise every info
    /// widget is filled from the wrestler.
    /// </summary>
    public void Populate(WrestlerItem wrestler, bool isOpponent)
    {
        Wrestler = wrestler;
        IsOpponent = isOpponent;

        // Resolves Moves_Button before either path toggles it.
        GetMovesButton();

        if (Wrestler != null)
        {
            if (TalentParent != null)
            {
                TalentParent.SetActive(true);
            }
        }
        else
        {
            if (TalentParent != null)
            {
                TalentParent.SetActive(false);
            }

            if (!isOpponent && SlotMode == WrestlerSlotMode.Scramble)
            {
                //check if current quest requires specific wrestler in this slot
                if (PlayerInfoScript.Instance.StateData.CurrentActiveQuest == null)
                {
                    ShowRequiredInfo(null);
                }
                else
                {
                    // Slot is 1-based: Slot 3 needs Length > 2 and reads element 2. Slots past the
                    // array end get null, which hides the requirement.
                    if (PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements != null && 
                        PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements.Length > (Slot - 1))
                    {
                        ShowRequiredInfo(PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements[Slot - 1]);
                    }
                    else
                    {
                        ShowRequiredInfo(null);
                    }
                }
            }
            else if((!isOpponent && SlotMode == WrestlerSlotMode.DefensiveSS) ||
				    (!isOpponent && SlotMode == WrestlerSlotMode.OffensiveSS))
	        {
				// A null ID hides both the required and info groups and shows the book button with
				// its text.
				ShowRequiredInfo(null);
			}

            if (mRarityStarRoot != null)
            {
                mRarityStarRoot.SetActive(false);
            }

            for (int i = 0; i < mFocusGems.Length; i++)
            {
                mFocusGems[i].gameObject.SetActive(false);
            }

            if (ClickToSelect != null)
            {
                ClickToSelect.gameObject.SetActive(true);
            }
            PortraitBig.color = Color.white;

			// Placeholder portrait path from ODL misc data. Remembering it means a later
			// wrestler's different texture name triggers a reload.
			loadedPortraitTextureName = DataManagerCore<ODLMiscDataManager, ODLMiscData>.Instance.GetODLPath("Mystery");
            LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(loadedPortraitTextureName, PortraitBig, null, null, false, true);
            return;
        }

        if (mRarityStarRoot != null)
        {
            mRarityStarRoot.SetActive(true);
        }

        // Re-enables the button, which Refresh may have disabled while the health bar animates.
        if (mSlotButton)
        {
            mSlotButton.interactable = true;
        }

        WrestlerInfoGroup.SetActive(true);

        if (WrestlerRequiredGroup != null)
        {
            WrestlerRequiredGroup.SetActive(false);
        }
        
        if (Moves_Button != null)
        {
            Moves_Button.SetActive(true);
        }

		if (BookButton != null)
		{
			BookButton.SetActive(true);
		}

		if (BookButtonText != null)
		{
			BookButtonText.gameObject.SetActive(false);
        }

        if (ClickToSelect != null)
        {
            ClickToSelect.gameObject.SetActive(false);
        }

        PortraitBig.color = Color.white;
        
        // Loads only when the name changed; same-wrestler refreshes keep the current sprite.
        if(loadedPortraitTextureName != Wrestler.PortraitTextureBig)
        {
            loadedPortraitTextureName = Wrestler.PortraitTextureBig;
			LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(Wrestler.PortraitTextureBig, PortraitBig, null, null, false, true);
        }

        WrestlerTileScript.SetRarityStars(wrestler, RarityStars);

        if (WrestlerLevel != null)
        {
            WrestlerLevel.text = wrestler.Level.ToString();
        }

        if (WrestlerName != null)
        {
            WrestlerName.text = wrestler.Form.Name.Get();
        }

        if (WrestlerTitle != null)
        {
            WrestlerTitle.text = wrestler.Form.Title.Get();
            // The title colour changes only for a non-white class colour, so a white class keeps
            // the text's previous colour, while ColoredNameBG always takes the class colour.
            Color classColor = wrestler.GetClassColor();
            if(classColor != Color.white)
            {
                WrestlerTitle.color = classColor;
            }
        }

        if (ColoredNameBG != null)
        {
            ColoredNameBG.color = wrestler.GetClassColor();
        }

        // Every focus gem gets the same main-gem sprite, varied only by the superstar style.
        int mainGemIndex = SharedSpritesHolder.Instance.GetGemTypeIndex(wrestler.GetMainGemType());

        string style = wrestler.Form.SSGroup.SuperstarStyle;
        if (mFocusGems != null)
        {
            for (int i = 0; i < mFocusGems.Length; i++)
            {
                if (mFocusGems[i] != null) { 
                    mFocusGems[i].gameObject.SetActive(true);
                    SharedSpritesHolder.Instance.SetClassGemSpriteODL(mFocusGems[i], mainGemIndex, style);
                }
            }
        }
    }

    /// <summary>
    /// The param must be the target Image; the cast throws for any other type. Only Texture2D
    /// results are turned into a sprite covering the whole texture.
    /// </summary>
    private void LoadStreamedTextureCallback(string textureName, Texture loadedTexture, object param)
    {
        Image currentImage = (Image)param;

        if (loadedTexture is Texture2D texture2D)
        {
            if (texture2D != null && currentImage != null)
            {
                Sprite texSprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(texture2D.width * 0.5f, texture2D.height * 0.5f));

                currentImage.sprite = texSprite;
                currentImage.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Searches direct children only, takes the first object named "Button_Moves", and does nothing
    /// if the field is already set.
    /// </summary>
    public void GetMovesButton()
	{
		if (Moves_Button == null)
		{
            foreach (Transform child in this.gameObject.transform)
			{
				if (child.gameObject.name == "Button_Moves")
				{
					Moves_Button = child.gameObject;
					break;
				}
			}
		}
	}

    /// <summary>
    /// Empty input hides the requirement. Otherwise the ID is tried as a stable first, then as a
    /// wrestler, then as a trainer-count requirement, and the first match sets the text.
    /// </summary>
    public void ShowRequiredInfo(string stableOrWrestlerID)
    {
        GetMovesButton();
        if (string.IsNullOrEmpty(stableOrWrestlerID))
        {
            if (WrestlerRequiredGroup != null)
            {
                WrestlerRequiredGroup.SetActive(false);
            }

            WrestlerInfoGroup.SetActive (false);

			if (BookButton != null)
			{
				BookButton.SetActive(true);
			}

			if (BookButtonText != null)
			{
				BookButtonText.gameObject.SetActive(true);
			}

			// The moves button is hidden only when the slot has no wrestler; a filled slot keeps
			// it.
			if (Wrestler == null)
            {
                if (Moves_Button != null)
                {
                    Moves_Button.SetActive(false);
                }
            }

            return;
        }

        BookButton.SetActive(true);

		if (BookButtonText != null)
		{
			BookButtonText.gameObject.SetActive(true);
		}

        WrestlerRequiredGroup.SetActive(true);

        if (Moves_Button != null)
        {
            Moves_Button.SetActive(false);
        }

        WrestlerInfoGroup.SetActive(false);

        // The same ID is queried in all three tables, because the requirement string does not say
        // which kind it is.
        EraAndStableData stableData = DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.GetData(stableOrWrestlerID, true);
        WrestlerData wrestlerData = DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(stableOrWrestlerID, true);
        SSGroupData groupData = DataManagerCore<SSGroupDataManager, SSGroupData>.Instance.GetData(stableOrWrestlerID, true);

		int vsTrainersRequired = -1;
		// Used only when neither a stable nor a wrestler matches, and only if it is above zero.
		vsTrainersRequired = TrainerDataManager.GetRequiredTrainerCountForMatch(stableOrWrestlerID);

		if (stableData != null)
        {
            RequiredInfo.text = stableData.Name.Get() + " " + "!!WRESTLER_REQUIRED".Get();

            Sprite logoSprite = null;

            // Logo paths containing "Wrestlers" are portraits. A matching superstar group shows
            // its tinted big portrait in place of the logo; otherwise the "UI/Wrestlers/" prefix
            // is stripped to look up a portrait sprite.
            if (stableData.LogoTexture.Contains("Wrestlers"))
            {
                RequiredLogo.gameObject.SetActive(false);
                
                if(groupData != null)
                {
                    PortraitBig.color = RequiredPortraitBigColor;
                    LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(groupData.PortraitTextureBig, PortraitBig, null, null, false, true);
                }
                else
                { 
                    string logoName = stableData.LogoTexture.Replace("UI/Wrestlers/", string.Empty);
                    logoSprite = SharedSpritesHolder.Instance.GetWrestlerPortrait(logoName);
                    RequiredLogo.sprite = logoSprite;
                    RequiredLogo.gameObject.SetActive(true);
                }                
            }
            else
            {
                // Other logos load as a Sprite resource; when that returns null, the era icon is
                // loaded from ODL into the same Image.
                logoSprite = (Sprite)LORNETIAResourceManager.Instance.LoadResource(stableData.LogoTexture, typeof(Sprite));
                RequiredLogo.sprite = logoSprite;
                
                if (RequiredLogo.sprite == null)
                {
                    DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.LoadEraIconFromODL(stableData, RequiredLogo);
                }

                RequiredLogo.gameObject.SetActive(true);
            }
        }
        else if (wrestlerData != null)
        {
            RequiredInfo.text = wrestlerData.Name.Get() + " " + "!!WRESTLER_REQUIRED".Get();
            // Clears the sprite but leaves RequiredLogo's active state unchanged.
            RequiredLogo.sprite = null;
        }
		else if (vsTrainersRequired > 0)
		{
			string tranierRequiredMessage = "!!TRAINER_REQUIRED".Get();
            // The localized text carries a "<count>" token; with 2 trainers required it becomes
            // "2".
            tranierRequiredMessage = tranierRequiredMessage.Replace("<count>", vsTrainersRequired.ToString());
			RequiredInfo.text = tranierRequiredMessage;
            RequiredLogo.sprite = SharedSpritesHolder.Instance.GetSSEnhanceTypeIcon( EnhanceInfo.InfoType.NewTrainerSkill );
        }
	}

    /// <summary>
    /// InTransition blocks a second press while the screen push is pending. The current wrestler is
    /// then stored in save data, and the roster screen is queued with this wrestler marked as
    /// coming from PVE.
    /// </summary>
    public void OnClickInfoButton(int slot)
    {
        PVEPrepScreenController pvePrepScreen = UIManager.Instance.GetScreen<PVEPrepScreenController>();
        if (pvePrepScreen != null)
        {
            if (pvePrepScreen.InTransition)
                return;
            else
                pvePrepScreen.InTransition = true;
        }

        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler(this.Wrestler, slot);

        UIScreen.ScreenInfo screenInfo = new UIScreen.ScreenInfo();
        screenInfo.Add("wrestler", this.Wrestler);
        screenInfo.Add("panelFrom", PanelFromEnum.PVE);
        Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("frontEnd_roster_ss"), screenInfo);

        Singleton<GlobalBGScreenFadeController>.Instance.DarkenPanel(null, 0.20f);
    }

    /// <summary>
    /// Keeps the slot button disabled while the health group animates; callers must refresh again
    /// afterwards to re-enable it.
    /// </summary>
    public void Refresh()
    {
        if (healthInfoGroup != null)
        {
            healthInfoGroup.Refresh(false);

            if (mSlotButton != null)
            {
                mSlotButton.interactable = !healthInfoGroup.IsAnimating();
            }
        }
    }

    /// <summary>
    /// Waits the optional delay, then polls each frame until the object is active in the hierarchy
    /// before rebuilding the indicator.
    /// </summary>
    public IEnumerator UpdateRPSFXSequence(float _wait = 0)
    {
        if (_wait != 0)
        {
            yield return new WaitForSeconds(_wait);
        }

        while (gameObject.activeInHierarchy == false)
        {
            yield return null;
        }

        UpdateRPSFX();
    }

    /// <summary>
    /// Clears any existing indicator first, so each call rebuilds from the current matchup and
    /// returns with nothing shown for an empty slot.
    /// </summary>
    public void UpdateRPSFX()
    {
        if (RPSAdvantageIndicator != null)
        {
            Destroy(RPSAdvantageIndicator);
            RPSAdvantageIndicator = null;
        }

        if (Wrestler == null) return;

        // Lazily repeats the Awake lookups; the PVP controller is searched only when no PVE
        // controller exists.
        if (pvePrepScreenController == null)
        {
            pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(gameObject);
        }

        if (pvePrepScreenController == null && pvpOffensiveSSController == null)
        {
            pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(gameObject);
        }

        if (pvePrepScreenController != null)
        {
            // In PVE, slots after the player's wrestlers are opponents: with 3 player wrestlers,
            // Slot 4 gives index 3 >= 3, so it compares against PlayerWrestlers.
            bool isOpponent = (Slot - 1) >= pvePrepScreenController.GetPlayerWrestlerCount();

            // Runs once with j = 0, so only the first focus gem anchors the indicator.
            for (int j = 0; j < 1; j++)
            {
                Image[] gems = mFocusGems;
                WrestlerItem[] oppWrestlers = isOpponent ? PlayerInfoScript.Instance.StateData.PlayerWrestlers : PlayerInfoScript.Instance.StateData.OpponentWrestlers;

                if (gems != null && gems.Length > j && gems[j] != null && oppWrestlers != null && oppWrestlers.Length > 0)
                {
                    bool hasAdvantage = Wrestler.HasRPSAdvantage(oppWrestlers);

                    if (hasAdvantage == true)
                    {
                        if (RPSAdvantageIndicator == null)
                        {
                            // Low-end devices use the low-resolution prefab.
                            GameObject rpsAdvPrefab = (pvePrepScreenController == null) ? null : (KFFLODManager.IsLowEndDevice() ? pvePrepScreenController.RPSAdvantagePrefab_lowres : pvePrepScreenController.RPSAdvantagePrefab);
                            if (rpsAdvPrefab != null)
                            {
                                StartCoroutine(RPSPopulateSequence(rpsAdvPrefab, gems[j].transform));
                            }
                        }
                    }
                    else
                    {
                        StopCoroutine("RPSPopulateSequence");

                        if (RPSAdvantageIndicator != null)
                        {
                            Destroy(RPSAdvantageIndicator);
                            RPSAdvantageIndicator = null;
                        }
                    }
                }
            }
        }
        else if (pvpOffensiveSSController != null)
        {
            bool isOpponent = this.IsOpponent;

            for (int j = 0; j < 1; j++)
            {
                Image[] gems = mFocusGems;
                
                bool hasAdvantage = false;
                if (this.IsOpponent)
                {
                    WrestlerItem[] pvpOppWrestlers = pvpOffensiveSSController.GetPVPOpponentWrestlers();
                    WrestlerItem[] oppWrestlers = isOpponent ? PlayerInfoScript.Instance.StateData.PlayerWrestlers : pvpOppWrestlers;

                    if (gems != null && gems.Length > j && gems[j] != null && oppWrestlers != null && oppWrestlers.Length > 0)
                    {
                        hasAdvantage = Wrestler.HasRPSAdvantage(oppWrestlers);
                    }
                } else
                {
                    // For the player side, CompareAdvantage results against each opponent entry
                    // are summed, with null entries counting 0. For example, +1, -1, +1 totals 1,
                    // which counts as an advantage; +1, -1 totals 0, which does not.
                    WPOpponentData selectedOpponent = pvpOffensiveSSController.selectedOpponent;
                    if (gems != null && gems.Length > j && gems[j] != null 
                        && selectedOpponent != null && selectedOpponent.numWrestlers > 0 
                        && selectedOpponent.wrestlerData != null && selectedOpponent.wrestlerData.Length > 0)
                    {
                        //find if any of selectedOpponent.wrestlerData has RPS advantage with selected Wrestlers
                        hasAdvantage = selectedOpponent.wrestlerData.Sum(p => p == null ? 0 : DataManagerCore<RPSDataManager, RPSData>.Instance.CompareAdvantage(Wrestler.Form, p)) > 0;
                    }
                }
                // Acts only when the indicator's presence differs from the advantage result. Since
                // the indicator was cleared at the top, this is true exactly when an advantage
                // exists.
                if ((RPSAdvantageIndicator != null ? 1 : 0) != (hasAdvantage ? 1 : 0)) {
                    if (hasAdvantage == true) {
                        if (RPSAdvantageIndicator == null) {
                            GameObject rpsAdvPrefab = (pvpOffensiveSSController == null) ? null : (KFFLODManager.IsLowEndDevice() ? pvpOffensiveSSController.RPSAdvantagePrefab_lowres : pvpOffensiveSSController.RPSAdvantagePrefab);
                            if (rpsAdvPrefab != null) {
                                mRPSSequence = StartCoroutine(RPSPopulateSequence(rpsAdvPrefab, gems[j].transform));
                            }
                        }
                    } else {
                        StopCoroutine("RPSPopulateSequence");
                        if (RPSAdvantageIndicator != null) {
                            Destroy(RPSAdvantageIndicator);
                            RPSAdvantageIndicator = null;
                        }
                    }
                }
            }

        }
    }

    public void StopRPSCoroutine()
    {
        if (mRPSSequence != null) { StopCoroutine(mRPSSequence); }
        mRPSSequence = null;
    }

    /// <summary>
    /// The indicator is created under the gem, then moved to the gem's parent as the first sibling
    /// so it draws behind the other children. It stays hidden for 0.1 seconds, and the null check
    /// covers an UpdateRPSFX that destroyed it in between.
    /// </summary>
    IEnumerator RPSPopulateSequence(GameObject prefab, Transform _tr)
    {
        RPSAdvantageIndicator = _tr.InstantiateAsChild(prefab);
        RPSAdvantageIndicator.transform.parent = _tr.parent;
        RPSAdvantageIndicator.transform.SetAsFirstSibling();

        RPSAdvantageIndicator.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        if (RPSAdvantageIndicator != null) {
            RPSAdvantageIndicator.SetActive(true);
        }
    }

    /// <summary>
    /// `this != null` uses Unity's destroyed-object check, so a destroyed slot ignores events. Only
    /// an update to the same UniqueId repopulates the slot.
    /// </summary>
    void OnWrestlerUpdated(WrestlerItem aWrestler)
    {
        if (this != null && IsOpponent == false && aWrestler != null && Wrestler != null)
        {
            if (aWrestler.UniqueId == this.Wrestler.UniqueId)
                Populate(aWrestler, IsOpponent);
        }
    }

    /// <summary>
    /// A count above zero shows the buff effect and the count; the text is updated even while
    /// hidden.
    /// </summary>
    public void UpdateTrainerBuffCount(int _trainer_count)
    {
        bool active = _trainer_count > 0 ? true : false;

        if (BuffVFX != null) {
			BuffVFX.SetActive(active);
        }

        if (BuffCountText != null) {
            BuffCountText.text = _trainer_count.ToString();
            BuffCountText.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Same as UpdateTrainerBuffCount, plus the boost effect toggled directly by the link flag.
    /// </summary>
    public void UpdateBoostsFX(int _trainer_count, bool _boost_link)
    {
        if (BoostVFX != null) {
			BoostVFX.SetActive(_boost_link);
        }

        bool active = _trainer_count > 0 ? true : false;

        if (BuffVFX != null) {
			BuffVFX.SetActive(active);
        }

        if (BuffCountText != null) {
            BuffCountText.text = _trainer_count.ToString();
            BuffCountText.gameObject.SetActive(active);
        }
    }

    public void UpdateRPSMatchup()
    {
    }

    /// <summary>
    /// Only the PVE screen can mark the slot as an opponent, using the same slot-position rule as
    /// UpdateRPSFX; elsewhere it defaults to false.
    /// </summary>
    public void OnClickSuperstarInfo()
    {
        bool is_opponent = false;
        if (pvePrepScreenController != null) {
            is_opponent = (Slot - 1) >= pvePrepScreenController.GetPlayerWrestlerCount();
        }
        OnClickSuperstarInfoByOpponent(is_opponent);
    }

    public void OnClickSuperstarInfoByOpponent(bool is_opponent)
    {
        if (Wrestler == null && PlayerInfoScript.Instance.StateData.PlayerWrestlers[1] == null)
            return;

        UpdateRPSMatchup();

        bool requiredInfoVisible = false;
        if(WrestlerRequiredGroup != null)
        {
            requiredInfoVisible = WrestlerRequiredGroup.activeInHierarchy;
        }

        // Opens a popup only when none is open and no requirement is showing.
        if (PopupParent.childCount == 0 && requiredInfoVisible == false)
        {
		    GameObject popupPrefab = UIPrefabs.GetPrefab(PopupPrefabName);

            if (popupPrefab == null)
                return;

            var popupInstance = PopupParent.InstantiateAsChild(popupPrefab);

            var popupController = popupInstance.GetComponent<BattleSuperstarInfoPopupController>();
            popupController.Show(Wrestler, is_opponent);
        }
    }

    /// <summary>
    /// Closes whichever popup is at child 0 through its own hide-and-destroy.
    /// </summary>
    public void OnCloseSuperstarInfo()
    {
        if (PopupParent.childCount > 0)
        {
            var popupController = PopupParent.GetChild(0).GetComponent<BattleSuperstarInfoPopupController>();
            popupController.HideAndDestroy();
        }
    }

    /// <summary>
    /// A filled slot plays the manage-widget tween. An empty slot on the PVP offensive screen
    /// forwards the book press with this slot, and an empty PVE slot does nothing.
    /// </summary>
    public void OnClickShowManageWidget(int slot)
    {
        if (pvePrepScreenController == null)
        {
            pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(gameObject);
        }

        if (pvpOffensiveSSController == null)
        {
            pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(gameObject);
        }

        if (Wrestler != null && ShowManageWidgetTween != null)
        {
            ShowManageWidgetTween.Play();
        } else if (pvpOffensiveSSController != null) {
            pvpOffensiveSSController.OnBookButtonPressed(slot);
        }
    }
}
