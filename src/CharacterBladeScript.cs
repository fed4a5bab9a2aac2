/*
 * Drives one fighter card in the front-end UI. Populate either fills it from a WrestlerItem or,
 * for an empty slot, shows requirement icons. While filling it loads the portrait and background
 * textures on demand and shows class, rarity, move pips, boosts and faction-feud state. Load
 * callbacks size the filled images and fade in the background. UpdateTintState, polled from
 * Update, plays damage, injury or heal tweens once the portrait is in. Clicks go to assigned
 * delegates first, then to a default popup or booking screen. Fight-card slots open the roster
 * with a callback that ends in FightCardSetWrestler, which writes the choice into the fight club's
 * team arrays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MisaFen;
using TMPro;
using UnityEngine.UI;

public class CharacterBladeScript : MonoBehaviour
{
  public const string prefabNameHero = "frontEnd_characterBlade_hero";
  public const string prefabNameOpponent = "frontEnd_characterBlade_opponent";
  public const string prefabNameMini = "frontEnd_characterBlade_mini";
  public const string prefabNamePostMatch = "frontEnd_characterBlade_postMatch";
  public const string prefabNamePostMatchDefeat = "frontEnd_characterBlade_postMatchDefeat";

  [SerializeField]
  private GameObject UnsetGroup;
  [SerializeField]
  private GameObject SetGroup;

  [SerializeField]
  private Image frame;
  [SerializeField]
  private Image frameGrad;
  [SerializeField]
  private Image leftSlice;
  [SerializeField]
  private Image rightSlice;
  public Color heroColor;
  public Color opoColor;

  [SerializeField]
  private Image[] RequirmentIcons;
  [SerializeField]
  private Image BackgroundImage;
  [SerializeField]
  private Image BackgroundGradient;
  [SerializeField]
  private Image ODLBackgroundImage;
  [SerializeField]
  public Image CharacterPortraitImage;
  [SerializeField]
  public GameObject CrossOffRoot;

  [SerializeField]
  private Image ClassIcon;
  [SerializeField]
  private Image ClassIconBoost;
  [SerializeField]
  private GameObject RPSBuffIcon;
  [SerializeField]
  private GameObject RPSNerfIcon;
  [SerializeField]
  private TMPro.LORNETIATextMeshProUGUI RPSBuffNumText;
  [SerializeField]
  private TMPro.LORNETIATextMeshProUGUI RPSNerfNumText;
  [SerializeField]
  private GameObject BoostedIcon;

  [SerializeField]
  private GameObject GearLevelRoot;
  [SerializeField]
  private TMPro.LORNETIATextMeshProUGUI val_GearLevel;

  [SerializeField]
  private GameObject RarityStarGroup;
  [SerializeField]
  private Image[] RarityStars;

  [SerializeField]
  public GameObject HealthRoot;
  [SerializeField]
  public HealthInfoGroup healthInfoGroup;

  [SerializeField]
  private GameObject MovePipsGroup;
  [SerializeField]
  private Image[] MovePips;

  [SerializeField]
  private GameObject FeudsDeadGroup;

  [SerializeField]
  private UIToolTipController.Config movesToolTipConfig;

  [SerializeField]
  private UIToolTipController.Config boostedToolTipConfig;
  public GameObject movesToolTipPrefab;

  [SerializeField]
  private UIToolTipController.Config weaponToolTipConfig;
  [SerializeField]
  public GameObject weaponToolTipRoot;
  [SerializeField]
  public GameObject weaponToolTipPrefab;

  public GameObject[] HeroOnlyImages;
  public GameObject[] OppOnlyImages;

  [SerializeField]
  public UITweenController damageTintTween;
  [SerializeField]
  public UITweenController injuredTintTween;
  [SerializeField]
  public UITweenController healingTintTween;
  [SerializeField]
  public UITweenController revealTween;

  [HideInInspector]
  public WrestlerSlotMode SlotMode;
  /// <summary>
  /// Zero-based slot index; it indexes quest requirements, fight-card team arrays and the flattened
  /// faction-feud teams, and is passed on as Slot + 1 to booking screens.
  /// </summary>
  [HideInInspector]
  public int Slot;
  [HideInInspector]
  public WrestlerItem Wrestler;
  [HideInInspector]
  public bool IsOpponent;

  /// <summary>
  /// When true, Update calls UpdateTintState every frame; when false the tint only changes if a
  /// caller invokes it.
  /// </summary>
  public bool isAutoUpdateTintState;

  PVEPrepScreenController pvePrepScreenController;
  PVPOffensiveSSController pvpOffensiveSSController;

  /// <summary>
  /// Last portrait texture name requested in either size; Populate reloads only when the new name
  /// differs, and ShowRequiredInfo nulls it so the next fighter always reloads.
  /// </summary>
  string loadedPortraitTextureName;
  /// <summary>
  /// Cleared whenever a new portrait load starts and set by PortraitLoaded; UpdateTintState does
  /// nothing while it is false.
  /// </summary>
  bool isPortraitLoaded = false;
  Coroutine fadeInCo;

  /// <summary>
  /// Next free index in RequirmentIcons for era icons; reset to 0 by ShowRequiredInfo with reset
  /// true, so several era IDs fill consecutive icons.
  /// </summary>
  int requirementIconsSet = 0;

  /// <summary>
  /// Kept across Populate calls: only a non-null fcReq replaces it, so a blade keeps its earlier
  /// requirement when later filled without one.
  /// </summary>
  public FightCardSlotRequirement fightCardReqData;
  public bool fightCardCanSelect;
  public FightCard currentFightCard;
  public FactionFeudData currentFactionFeud;

  private enum TintState {
    Normal,
    Dim,
    Red
  }
  /// <summary>
  /// Last tint a tween was played for; it is compared each update so a tween plays only on a
  /// change, and a new portrait resets it to Normal.
  /// </summary>
  TintState tintState = TintState.Normal;

  public bool isDefaultClickEnabled;
  /// <summary>
  /// Click handlers checked in OnClickButton in the order onClickBlade, onClickWrestler, then the
  /// default click; only the first non-null one runs.
  /// </summary>
  public System.Action<GameObject, WrestlerItem> onClickWrestler;
  public System.Action onClickBlade;
  public System.Action onClickRPS;
  /// <summary>
  /// When set, it takes a roster selection instead of FightCardSetWrestler, receiving this blade
  /// and the chosen fighter.
  /// </summary>
  public System.Action<CharacterBladeScript, WrestlerItem> onFightCardWrestlerSelect;

  public AudioClip clickSound;

  /// <summary>
  /// Ids returned by the on-demand loader; OnDestroy hands both back to StopLoadResourceCoroutine.
  /// </summary>
  int characterPortraitImageLoadId;
  int backgroundImageLoadId;
  bool IsMiniMode;
  bool isKaiju;
  /// <summary>
  /// Written only when an individual boost is active, so it keeps the previous text otherwise;
  /// OnClickBoostInfo shows whatever it holds.
  /// </summary>
  string boostDescription;

  void Awake()
  {
    this.pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(gameObject);
    this.pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(gameObject);
    // Awake runs before any Populate call, so this check sees the IsOpponent value the blade was
    // created with; OnWrestlerUpdated checks IsOpponent again on each event.
    if (PlayerInfoScript.HasInstance && !IsOpponent)
      PlayerInfoScript.Instance.SaveData.ResourcesData.onWrestlerUpdated += OnWrestlerUpdated;
  }

  void OnDestroy()
  {
    // Loads started by this blade are stopped by their stored ids, and the update event is
    // unsubscribed, so that no callback reaches the destroyed blade.
    LORNETIAResourceManager.Instance.StopLoadResourceCoroutine(backgroundImageLoadId);
    LORNETIAResourceManager.Instance.StopLoadResourceCoroutine(characterPortraitImageLoadId);
    LORNETIAResourceManager.Instance.RemoveOdlLoadingIcon(CharacterPortraitImage);
    if (PlayerInfoScript.HasInstance)
      PlayerInfoScript.Instance.SaveData.ResourcesData.onWrestlerUpdated -= OnWrestlerUpdated;
  }

  void Start()
  {
  }

  void OnEnable()
  {
    // Recomputes the masked fills two frames after every enable, apart from the load callbacks;
    // the portrait load in ShowRequiredInfo passes no callback, so only this path sets its fill.
    StartCoroutine(FallbackSetMaskedFills());
  }

  void Update()
  {
    if (this.isAutoUpdateTintState)
    {
      this.UpdateTintState();
    }
  }

  public void Populate(WrestlerItem wrestler, bool isOpponent, int slotNum = 0, bool isMiniMode = false, FightCardSlotRequirement fcReq = null, bool useODLbackground = false)
  {
    // Activated first, so a blade that was hidden becomes visible whichever branch follows.
    this.gameObject.SetActive(true);

    Wrestler = wrestler;
    IsOpponent = isOpponent;
    Slot = slotNum;
    IsMiniMode = isMiniMode;

    if (Wrestler == null)
    {
      SetGroup.SetActive(false);
      if (UnsetGroup != null)
      {
        UnsetGroup.SetActive(true);
      }

      // A joined fight card hides the empty-slot art too, leaving only the requirement icons drawn
      // below.
      if (currentFightCard != null && currentFightCard.Joined)
      {
        if (UnsetGroup != null)
        {
          UnsetGroup.SetActive(false);
        }
      }

      // Quest requirements are indexed by Slot. A missing quest, a null array, or an array no
      // longer than Slot all clear the icons. Example: with three requirements, Slot 3 clears,
      // while Slot 2 shows the third one.
      if (!isOpponent && SlotMode == WrestlerSlotMode.PVE) // player side from a pve modal
      {
        if (PlayerInfoScript.Instance.StateData.CurrentActiveQuest == null)
        {
          ShowRequiredInfo(null, true);
        }
        else if (PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements != null
                 && PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements.Length > Slot)
        {
          ShowRequiredInfo(PlayerInfoScript.Instance.StateData.CurrentActiveQuest.QuestRequirements[Slot], true);
        }
        else
        {
          ShowRequiredInfo(null, true);
        }
      }
      else if (!isOpponent && SlotMode == WrestlerSlotMode.DefensiveSS ||
               !isOpponent && SlotMode == WrestlerSlotMode.OffensiveSS) // from ss screen
      {
        ShowRequiredInfo(null, true);
      }

      // fight card requirment
      if (fcReq != null)
      {
        fightCardReqData = fcReq;

        ShowRequiredInfoFightCard();
      }
      else if (UIManager.Instance.TopScreen() as FightClubController)
      {
        ShowRequiredInfo(null, true);
      }

      // An empty slot has no moves, health or boosts, so these groups are hidden; the filled path
      // below turns pips and health back on.
      if (MovePipsGroup != null)
      {
        MovePipsGroup.SetActive(false);
      }
      if (HealthRoot != null)
      {
        HealthRoot.SetActive(false);
      }
      if (BoostedIcon != null)
      {
        BoostedIcon.SetActive(false);
      }
    }
    else
    {
      SetGroup.SetActive(true);
      if (UnsetGroup != null)
      {
        UnsetGroup.SetActive(false);
      }

      // Set on each fill, so a reused blade drops the kaiju look when another fighter takes it.
      isKaiju = Wrestler.Form.ID.Contains("Kaiju");

      // Mini mode uses the small portrait and prefers a sprite already held by
      // SharedSpritesHolder. In that case PortraitLoaded is called at once with empty arguments,
      // so the fill and loaded flag are set in the same frame.
      if (isMiniMode)
      {
        CharacterPortraitImage.color = Color.white;
        if (loadedPortraitTextureName != Wrestler.PortraitTexture)
        {
          loadedPortraitTextureName = Wrestler.PortraitTexture;
          // A new portrait restarts the tint state machine: tints wait for the load, and Normal is
          // the baseline for the next change.
          isPortraitLoaded = false;
          tintState = TintState.Normal;
          Sprite sprite = SharedSpritesHolder.Instance.GetWrestlerPortrait(Wrestler);
          if (sprite != null)
          {
            CharacterPortraitImage.sprite = sprite;
            PortraitLoaded(string.Empty, null, null);
          }
          else
          {
            this.characterPortraitImageLoadId = LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(Wrestler.PortraitTextureODL, CharacterPortraitImage, null, new Action<string,Texture, object>(this.PortraitLoaded), false);
          }
        }
      }
      else              ////////////these images should NOT be set for mini mode
      {
        // The cross-off is only switched off here, for a healthy fighter; nothing in this method
        // switches it on.
        if (CrossOffRoot != null && !wrestler.IsInjured())
        {
          CrossOffRoot.SetActive(false);
        }

        if (BackgroundImage != null)
        {
          // GetColorFromGem also recolors BackgroundGradient as a side effect.
          BackgroundImage.color = GetColorFromGem(wrestler.GetMainGemType());
        }

        if (ODLBackgroundImage != null)
        {
            // Kaiju fighters share one background tinted with their gem color, while the others
            // get a per-gem texture. A gem outside the six cases leaves the path ending at the
            // folder.
            if (useODLbackground)
            {
                string odlBackgroundPath = "UI/WrestlersPortraitBig/";
                if (isKaiju)
                {
                    odlBackgroundPath += "bg_kaiju";
                    ODLBackgroundImage.color = SharedSpritesHolder.Instance.GetGemColor(wrestler.GetMainGemType());
                }
                else
                {
                    switch (wrestler.GetMainGemType())
                    {
                        case GemType.Black:
                            odlBackgroundPath += "bg_black";
                            break;
                        case GemType.Blue:
                            odlBackgroundPath += "bg_blue";
                            break;
                        case GemType.Green:
                            odlBackgroundPath += "bg_green";
                            break;
                        case GemType.Purple:
                            odlBackgroundPath += "bg_purple";
                            break;
                        case GemType.Red:
                            odlBackgroundPath += "bg_red";
                            break;
                        case GemType.Yellow:
                            odlBackgroundPath += "bg_yellow";
                            break;
                    }
                }

                // BackgroundLoaded runs when this finishes and starts the fade that finally hides
                // the plain BackgroundImage.
                backgroundImageLoadId = LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(odlBackgroundPath,
                    ODLBackgroundImage, null, BackgroundLoaded);
            }
        }


        CharacterPortraitImage.color = Color.white;

        // The large-portrait path uses the same cache name as mini mode, so switching one blade
        // between modes reloads whenever the two texture names differ.
        if (loadedPortraitTextureName != Wrestler.PortraitTextureBig)
        {
          loadedPortraitTextureName = Wrestler.PortraitTextureBig;
          isPortraitLoaded = false;
          tintState = TintState.Normal;
          characterPortraitImageLoadId = LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(Wrestler.PortraitTextureBig, CharacterPortraitImage, null, PortraitLoaded);
        }
      }

      if (RarityStarGroup != null)
      {
        RarityStarGroup.SetActive(true);
      }
      // The stars are shown again here because ShowRequiredInfo hides the group when a slot is
      // empty.
      WrestlerTileScript.SetRarityStars(wrestler, RarityStars);

      if (HealthRoot != null)
      {
        HealthRoot.SetActive(true);
      }

      var ssType = wrestler.Form.SSGroup.SuperstarStyle;

      if (ClassIcon != null)
      {
        ClassIcon.gameObject.SetActive(true);

        ClassIcon.sprite = SharedSpritesHolder.Instance.GetClassIcon(wrestler.GetMainGemType());
      }
      
      if (MovePipsGroup != null)
      {
        // An empty slot hid the group, so a blade filled after being empty shows it again.
        MovePipsGroup.SetActive(true);
        // One pip for each ability, colored by that ability's gem type. Extra pips are hidden, and
        // abilities beyond the pip count are not shown. Example: four pips and three abilities
        // leave pip 3 hidden.
        for (int i = 0; i < MovePips.Length; i++)
        {
          if (i < wrestler.AbilitySet.Length)
          {
            MovePips[i].color = SharedSpritesHolder.Instance.GetGemColor(wrestler.AbilitySet[i].Form.CType);
            MovePips[i].gameObject.SetActive(true);
          }
          else
          {
            MovePips[i].gameObject.SetActive(false);
          }
        }
      }

      // Only the number is written; the root's visibility is left as it is.
      if (GearLevelRoot != null)
      {
        val_GearLevel.text = wrestler.GearLevel.ToString();
      }

      foreach (var go in HeroOnlyImages)
      {
        go.SetActive(!IsOpponent);
      }

      foreach (var go in OppOnlyImages)
      {
        go.SetActive(IsOpponent);
      }

      // The icon shows only when the active boosts for this fighter, in the current pre-match
      // mode, count as an individual boost. The description is saved for the tooltip.
      if (BoostedIcon != null)
      {
        List<BoostData> boosts = BoostDataManager.Instance.GetActiveBoosts(Wrestler.Form, RosterInventoryController.GetPreMatchMode());
        if (BoostDataManager.Instance.IsIndividualBoostActive(boosts))
        {
          BoostedIcon.SetActive(true);
          boostDescription = BoostDataManager.GetBoostsDescription(boosts);
        }
        else
        {
          BoostedIcon.SetActive(false);
        }
      }

      // The defeated marker is updated only on faction-feud blades that have the group; on other
      // blades it keeps its state.
      if (this. currentFactionFeud != null && FeudsDeadGroup != null)
      {
        FeudsDeadGroup.SetActive(wrestler.isDefeatedFF());
      }

    }
  }

  public void ShowRPSBoost(bool isOn)
  {
    if (ClassIconBoost != null)
    {
      ClassIconBoost.gameObject.SetActive(isOn);
    }
  }

  /// <summary>
  /// Counts opponents this fighter beats and loses to. A count of 1 shows only the icon, and only
  /// counts above 1 show a number. An empty blade or an empty opponent slot counts nothing.
  /// </summary>
  public void ShowRPSBuffAndNerf(WrestlerItem[] opponents)
  {
    int buffCount = 0;
    int nerfCount = 0;
    // The sign of CompareAdvantage decides: positive counts a win, negative a loss, and zero
    // counts as neither. Example: results 1, -2, 0 give one buff and one nerf, so both icons show
    // with no numbers.
    for (int i = 0; i < opponents.Length; i++)
    {
      WrestlerItem opp = opponents[i];
      if (this.Wrestler == null || opp == null)
      {
        continue;
      }
      int result = RPSDataManager.Instance.CompareAdvantage(this.Wrestler.Form, opp.Form);
      if (result > 0)
      {
        buffCount++;
      }
      else if (result < 0)
      {
        nerfCount++;
      }

    }

    if (RPSBuffIcon != null)
    {
      RPSBuffIcon.SetActive(buffCount > 0);
    }
    if (RPSNerfIcon != null)
    {
      RPSNerfIcon.SetActive(nerfCount > 0);
    }
    if (RPSBuffNumText != null)
    {
      RPSBuffNumText.text = buffCount <= 1? string.Empty: buffCount.ToString();
    }
    if (RPSNerfNumText != null)
    {
      RPSNerfNumText.text = nerfCount <= 1? string.Empty: nerfCount.ToString();
    }
  }

  /// <summary>
  /// Sets the fill of a Filled image from the blade and image widths: (imgWidth/2 + bladeWidth/2) /
  /// imgWidth, capped at 1. Example: image 400 and blade 200 give 300/400 = 0.75, while image 200
  /// and blade 300 give 1.25, capped to 1. Other image types are left untouched.
  /// </summary>
  private void SetMaskedImageFill(Image img)
  {
    if (img.type != Image.Type.Filled)
    {
      return;
    }

    RectTransform bladeTx = GetComponent<RectTransform>();

    RectTransform imgTx = img.gameObject.GetComponent<RectTransform>();

    float newFill = (0.5f * imgTx.GetWidth() + 0.5f * bladeTx.GetWidth()) / imgTx.GetWidth();
    img.fillAmount = newFill > 1f? 1f: newFill;
  }

  private IEnumerator FallbackSetMaskedFills()
  {
    // Two frames pass before the widths are read, so the fill uses the sizes the blade has after
    // enabling rather than those at the moment of the call.
    yield return null;
    yield return null;

    if (CharacterPortraitImage != null)
    {
      SetMaskedImageFill(CharacterPortraitImage);
    }

    if (ODLBackgroundImage != null)
    {
      SetMaskedImageFill(ODLBackgroundImage);
    }
  }

  /// <summary>
  /// Only the first call resets the icons and stars; later calls add icons after it. The superstar
  /// requirement is drawn before each era group ID, in list order.
  /// </summary>
  public void ShowRequiredInfoFightCard()
  {
    bool firstIteration = true;

    if (fightCardReqData != null)
    {
      if (fightCardReqData.SuperStarID != null)
      {
        ShowRequiredInfo(fightCardReqData.SuperStarID, firstIteration);
        firstIteration = false;
      }
      if (fightCardReqData.EraGroupIDs != null)
      {
        for (int i = 0; i < fightCardReqData.EraGroupIDs.Count; i++)
        {
          ShowRequiredInfo(fightCardReqData.EraGroupIDs[i], firstIteration);
          firstIteration = false;
        }
      }
    }
  }

  /// <summary>
  /// True when a superstar ID is set (even an empty string) or at least one era group ID exists.
  /// </summary>
  public bool hasRequiredInfoFightCard()
  {
    bool returnVal = false;

    if (fightCardReqData != null)
    {
      if (fightCardReqData.SuperStarID != null)
      {
        returnVal = true;
      }
      if (fightCardReqData.EraGroupIDs != null && fightCardReqData.EraGroupIDs.Count > 0)
      {
        returnVal = true;
      }
    }

    return returnVal;
  }

  /// <summary>
  /// Clears the icons, rarity stars and heal display when reset is true, then draws one requirement
  /// for the given ID. A null or empty ID stops after the reset, which is how empty slots just
  /// clear. The ID is looked up in the era, wrestler and superstar-group tables; only an era entry
  /// leads to anything being drawn.
  /// </summary>
  public void ShowRequiredInfo(string stableOrWrestlerID, bool reset = true)
  {
    //reset things
    if (reset)
    {
      for (int i = 0; i < RequirmentIcons.Length; i++)
      {
        RequirmentIcons[i].gameObject.SetActive(false);
      }

      requirementIconsSet = 0;

      if (RarityStarGroup != null)
      {
        RarityStarGroup.SetActive(false);
      }
      if (this.healthInfoGroup != null)
      {
        this.healthInfoGroup.SetHealActive(false);
      }
    }

    //grab data
    if (string.IsNullOrEmpty(stableOrWrestlerID))
    {
      return;
    }
    EraAndStableData eraData = EraAndStableDataManager.Instance.GetData(stableOrWrestlerID);
    WrestlerData wrestlerData = WrestlerDataManager.Instance.GetData(stableOrWrestlerID);
    SSGroupData ssData = SSGroupDataManager.Instance.GetData(stableOrWrestlerID);

    if (eraData != null)
    {
      Sprite iconSprite = null;

      //get wrestler portrait instead if required
      if (eraData.LogoTexture.Contains("Wrestlers"))
      {
        if (ssData != null)
        {
          CharacterPortraitImage.color = Color.gray;
          // The next fighter's portrait must load again over this one.
          loadedPortraitTextureName = null;
          LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(ssData.PortraitTextureBig, CharacterPortraitImage, null, null);
          return;
        }
        else
        {
          //wrestlers/ via shared holder
          string sharedHolderWrestlerPortraitID = eraData.LogoTexture.Replace("UI/Wrestlers/", string.Empty);
          iconSprite = SharedSpritesHolder.Instance.GetWrestlerPortrait(sharedHolderWrestlerPortraitID);
          RequirmentIcons[0].gameObject.SetActive(true);
          RequirmentIcons[0].sprite = iconSprite;
          return;
        }
      }
      else if (eraData.LogoTexture.Contains("Class"))
      {
        // Class logos map by name to ClassIcons indexes 0 to 5: Black, Blue, Green, Purple, Red,
        // Yellow. Any other class name leaves iconSprite null and draws nothing.
        if (eraData.LogoTexture.Contains("ClassBlack"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[0];
        }
        else if (eraData.LogoTexture.Contains("ClassBlue"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[1];
        }
        else if (eraData.LogoTexture.Contains("ClassGreen"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[2];
        }
        else if (eraData.LogoTexture.Contains("ClassPurple"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[3];
        }
        else if (eraData.LogoTexture.Contains("ClassRed"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[4];
        }
        else if (eraData.LogoTexture.Contains("ClassYellow"))
        {
          iconSprite = SharedSpritesHolder.Instance.ClassIcons[5];
        }

        if (iconSprite != null)
        {
          RequirmentIcons[0].gameObject.SetActive(true);
          RequirmentIcons[0].sprite = iconSprite;
          return;
        }
      }
      else if (eraData.ID.Contains("Rarity"))
      {
        // The rarity is the number after the last underscore of the era ID. Example: "Rarity_4"
        // gives 4 stars. A tail that fails to parse leaves rarity 0, so the stars are not changed,
        // but the group is still shown.
        string[] idSplit = eraData.ID.Split('_');
        string lastSplit = idSplit[idSplit.Length-1];
        int rarity = 0;
        int.TryParse(lastSplit, out rarity);
        if (rarity > 0)
        {
          WrestlerTileScript.SetRarityStars(rarity, RarityStars);
        }

        if (RarityStarGroup != null)
        {
          RarityStarGroup.SetActive(true);
        }
        return;
      }
      else if (RequirmentIcons.Length > requirementIconsSet)
      {
        RequirmentIcons[requirementIconsSet].gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(eraData.LogoTexture))
        {
          iconSprite = LORNETIAResourceManager.Instance.LoadResource(eraData.LogoTexture, typeof(Sprite)) as Sprite;
          RequirmentIcons[requirementIconsSet].sprite = iconSprite;

          if (iconSprite == null)
          {
            EraAndStableDataManager.Instance.LoadEraIconFromODL(eraData, RequirmentIcons[requirementIconsSet]);
          }
        }
        ++requirementIconsSet;
      } // for ERA icon
    }
  }

  /// <summary>
  /// Only the player's own blade listens to this, until it is destroyed.
  /// </summary>
  void OnWrestlerUpdated(WrestlerItem aWrestler)
  {
    // The `this != null` test uses Unity's destroyed-object check. A matching UniqueId repopulates
    // with the stored slot, mode and requirement; the ODL background flag is not passed, so it
    // takes its default false.
    if (this != null && !IsOpponent && aWrestler != null && Wrestler != null && aWrestler.UniqueId == Wrestler.UniqueId)
    {
      Populate(aWrestler, IsOpponent, Slot, IsMiniMode, fightCardReqData);
    }
  }

  /// <summary>
  /// With no requirement any fighter is accepted. A null wrestler also passes, so a slot can always
  /// be cleared; otherwise the requirement's own check decides.
  /// </summary>
  public bool CanSetWrestler(WrestlerItem wrestler)
  {
    // no fight card requirement
    if (fightCardReqData == null)
    {
      return true;
    }
    // verify fight card rules but allow clearing of a slot using the currentWrestler
    if (fightCardReqData != null && wrestler != null && fightCardReqData.DoesWrestlerMeetRequirements(wrestler) == false)
    {
      return false;
    }

    return true;

  }


  /// <summary>
  /// Returns the solid background color for a gem, with 0.2 grey for Black and any unlisted gem. It
  /// also sets BackgroundGradient to opaque black, or to 0.675 alpha black for Yellow only.
  /// </summary>
  private Color GetColorFromGem(GemType gem)
  {
    if (BackgroundGradient != null)
      BackgroundGradient.color = Color.black;

    Color c = new Color(.2f, .2f, .2f);  //black
    switch (gem)
    {
      case GemType.Red:
        c = new Color(.61f, .2f, .2f);
        break;
      case GemType.Blue:
        c = new Color(.12f, .24f, .54f);
        break;
      case GemType.Green:
        c = new Color(.26f, .54f, .19f);
        break;
      case GemType.Yellow:
        c = new Color(.85f, .7f, .22f);
        if (BackgroundGradient != null)
          BackgroundGradient.color = new Color(0f, 0f, 0f, .675f);
        break;
      case GemType.Purple:
        c = new Color(.36f, .27f, .57f);
        break;
    }
    return c;
  }

  public void RecolorFrame(Color newFrameColor)
  {
    if (frame != null)
    {
      frame.color = newFrameColor;
    }
    if (frameGrad != null)
    {
      // The gradient is set to half-transparent black whatever frame color is passed.
      frameGrad.color = new Color(0, 0, 0, .5f);
    }
  }

  public void RecolorSlices(bool showLeft = true, bool showRight = true)
  {
    if (leftSlice != null)
    {
      leftSlice.gameObject.SetActive(showLeft);
      // Both slices take the hero or opponent color from IsOpponent, so a call made before
      // Populate uses the earlier side.
      leftSlice.color = (!IsOpponent) ? heroColor : opoColor;
    }
    if (rightSlice != null)
    {
      rightSlice.gameObject.SetActive(showRight);
      rightSlice.color = (!IsOpponent) ? heroColor : opoColor;
    }
  }

  public void OnClickWeapon()
  {
    WeaponItem equippedWeapon = this.Wrestler == null? null: this.Wrestler.GetEquippedWeapon(true);

    if (equippedWeapon != null)
    {
      UIScreen.ScreenInfo screenInfo = new UIScreen.ScreenInfo();
      screenInfo.Add("weapon", equippedWeapon);

      Singleton<UIToolTipController>.Instance.Show(this.weaponToolTipRoot, this.weaponToolTipConfig, this.weaponToolTipPrefab, screenInfo);
    }
  }

  /// <summary>
  /// Whichever handler runs, an open health popup is closed afterwards, on the PVE prep screen if
  /// present, otherwise on the PVP offensive screen.
  /// </summary>
  public void OnClickButton()
  {
    if (onClickBlade != null)
    {
      onClickBlade();
    }
    else if (onClickWrestler != null)
    {
      onClickWrestler(gameObject, Wrestler);
    }
    else if (isDefaultClickEnabled)
    {
      DefaultClick();
    }


    if (UIManager.Instance.GetScreen<PVEPrepScreenController>() != null)
    {
      UIManager.Instance.GetScreen<PVEPrepScreenController>().CloseOpenHealthPopup();
    }
    else if (UIManager.Instance.GetScreen<PVPOffensiveSSController>() != null)
    {
      UIManager.Instance.GetScreen<PVPOffensiveSSController>().CloseOpenHealthPopup();
    }
  }

  /// <summary>
  /// Opponent blades ignore the default click. A filled blade opens a two-button popup, Replace and
  /// Modify, at the blade's position; an empty blade goes straight to replacement.
  /// </summary>
  public void DefaultClick()
  {
    if (IsOpponent)
      return;


    if (Wrestler != null)
    {
      List<SimplePopupController.NewButtonContext> btns = new List<SimplePopupController.NewButtonContext>();
      SimplePopupController.NewButtonContext btn = new SimplePopupController.NewButtonContext();
      btn.Title = LORNETIALocalization.Get("!!BUTTON_REPLACE");
      btn.OnClickCallback = OnClickReplace;
      btn.BtnColor = SimplePopupController.NewButtonContext.ButtonColor.Orange;
      btns.Add(btn);
      btn = new SimplePopupController.NewButtonContext();
      btn.Title = LORNETIALocalization.Get("!!BUTTON_MODIFY");
      btn.OnClickCallback = OnClickManage;
      btn.BtnColor = SimplePopupController.NewButtonContext.ButtonColor.Green;
      btns.Add(btn);
      Singleton<SimplePopupController>.Instance.ShowNewContext(this.transform.position, btns.ToArray());
    }
    else
    {
      OnClickReplace();
    }
  }

  public void OnClickManage()
  {
    // InTransition guards against a second push while one is queued; it is only set here, never
    // cleared.
    PVEPrepScreenController pveController = UIManager.Instance.GetScreen<PVEPrepScreenController>();
    if (pveController != null)
    {
      if (pveController.InTransition)
      {
        return;
      }
      pveController.InTransition = true;
    }

    UIScreen.ScreenInfo forwardInfo = new UIScreen.ScreenInfo();
    forwardInfo.Add("wrestler", Wrestler);
    forwardInfo.Add("panelFrom", PanelFromEnum.PVE);

    UIManager.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("frontEnd_roster_ss"), forwardInfo);
    Singleton<GlobalBGScreenFadeController>.Instance.DarkenPanel();
  }

  /// <summary>
  /// Walks a copy of the front-end screen stack and acts on the first entry whose short name
  /// matches. Event and PVP offensive screens book Slot + 1, and fight-card or feud screens open
  /// selection. If no entry matches, nothing happens.
  /// </summary>
  public void OnClickReplace()
  {
    foreach (var prevScreen in UIManager.Instance.frontEndScreenStack.ToArray())
    {
      if (prevScreen != null)
      {
        switch (prevScreen.screenShortName)
        {
          case "frontEnd_event":
            UIManager.Instance.GetScreen<PVEPrepScreenController>().OnBookButtonPressed(Slot + 1);
            return;
          case "frontEnd_fight_card_hub":
          case "frontEnd_factionfeud_fightcard":
            this.FightCardSelectWrestler(UIManager.Instance.GetScreen<FightClubController>().GetSelectedWrestlerIdList());
            return;
          case "frontEnd_pvp_offensive":
            UIManager.Instance.GetScreen<PVPOffensiveSSController>().OnBookButtonPressed(Slot + 1);
            return;
        }
      }
    }
  }

  public void OnClickRPS()
  {
    if (onClickRPS != null)
    {
      onClickRPS();
    }
    // The click sound plays even when no RPS handler is set.
    LORNETIASoundPlayer.Instance.PlayOneShot(this.clickSound);
  }

  /// <summary>
  /// Signature matches the loader's completion callback; the arguments are ignored. It marks the
  /// portrait loaded, which lets UpdateTintState start, and sizes its fill.
  /// </summary>
  public void PortraitLoaded(string str, Texture tex, object obj)
  {
    isPortraitLoaded = true;
    SetMaskedImageFill(CharacterPortraitImage);
  }

  public void BackgroundLoaded(string str, Texture tex, object obj)
  {
    SetMaskedImageFill(ODLBackgroundImage);

    // Coroutines cannot start on an inactive object, so an inactive blade hides the plain
    // background at once without fading.
    if (gameObject.activeInHierarchy)
    {
      StartCoroutine(BackgroundFadeInSequence());
    }
    else
    {
      //cant play coroutines on inactive obj, fallback to simple swap
      BackgroundFadeInComplete();
    }
  }

  public IEnumerator BackgroundFadeInSequence()
  {
    //store colors
    Color startingBackgroundColor = BackgroundImage.color;
    float startingGradientAlpha = BackgroundGradient.color.a;

    if (ODLBackgroundImage != null)
    {
      yield return null;
      // The loop only watches the loaded image's alpha and never changes it, so it ends when
      // another component brings it to 1. Each frame, kaiju blades whiten in step with it.
      while (ODLBackgroundImage.color.a < 1)
      {
        if (isKaiju)
        {
          WhitenGradientBackgorund(startingBackgroundColor, startingGradientAlpha, ODLBackgroundImage.color.a);
        }
        yield return null;
      }
    }

    BackgroundFadeInComplete();
  }

  public void BackgroundFadeInComplete()
  {
    if (BackgroundImage != null)
    {
      BackgroundImage.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// whiteness runs from 0 to 1 and moves the background toward white and the gradient toward
  /// clear. Example: at 0.5 with a starting gradient alpha of 0.675, the gradient alpha becomes
  /// 0.3375.
  /// </summary>
  public void WhitenGradientBackgorund(Color startColor, float startGradientAlpha, float whiteness)
  {
    BackgroundImage.color = Color.Lerp(startColor, Color.white, whiteness);
    BackgroundGradient.color = Color.Lerp(new Color(0, 0, 0, startGradientAlpha),Color.clear, whiteness);
  }

  public void UpdateTintState()
  {
    if (Wrestler == null)
    {
      //noop
      return;
    }

    if (!this.isPortraitLoaded)
    {
      // not loaded yet
      return;
    }
    if (CharacterPortraitImage.color.a < 1)
    {
      // still fading in
      return;
    }

    // Injury wins over damage: an injured fighter is Red whatever its HP. Example: not injured
    // with CurrentHP 60 of HP 100 gives Dim, and the damage tween plays once on the change.
    TintState newState = TintState.Normal;

    if (Wrestler.IsInjured())
    {
      newState = TintState.Red;
    }
    else if (Wrestler.CurrentHP < Wrestler.HP)
    {
      newState = TintState.Dim;
    }
    else
    {
      newState = TintState.Normal;
    }

    if (tintState != newState)
    {
      tintState = newState;
      if (tintState == TintState.Normal && healingTintTween != null)
      {
        healingTintTween.Play();
      }
      else if (tintState == TintState.Dim && damageTintTween != null)
      {
        damageTintTween.Play();

      }
      else if (tintState == TintState.Red && injuredTintTween != null)
      {
        injuredTintTween.Play();
      }
    }
  }

  public void ShowRPSPopup()
  {
    MisaFen.Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("all_rps_popup"), null);
  }

  public void OnClickMovesInfo()
  {
    OnClickMovesInfo(gameObject, Wrestler);
  }

  /// <summary>
  /// A null fighter shows nothing; otherwise the moves tooltip opens at the target with the
  /// consumables flag set.
  /// </summary>
  public void OnClickMovesInfo(GameObject target, WrestlerItem wrestler)
  {
    if (wrestler == null)
    {
      return;
    }

    UIScreen.ScreenInfo screenInfo = new UIScreen.ScreenInfo();
    screenInfo.Add("wrestler", wrestler);
    screenInfo.Add("onConsumables", true);

    Singleton<UIToolTipController>.Instance.Show(target, movesToolTipConfig, movesToolTipPrefab, screenInfo);
  }

  public void OnClickBoostInfo()
  {
    Singleton<UIToolTipController>.Instance.Show(this.BoostedIcon, this.boostedToolTipConfig, this.boostDescription);
  }

  public void FightCardSelectWrestler(List<string> selectedWrestlers)
  {
    // With a requirement, the fighters offered for entry are counted against CanSetWrestler. If
    // none qualify, a loot-confirm modal lists what is needed instead of opening the roster.
    if (hasRequiredInfoFightCard())
    {
      // see if anything is attainable
      int validCount = 0;
      List<WrestlerItem> wrestlerList = UIManager.Instance.GetScreen<FightClubController>().GetWrestlerListForEntry();
      for (int i = 0; i < wrestlerList.Count; i++)
      {
        if (CanSetWrestler(wrestlerList[i]))
        {
          ++validCount;
        }
      }

      if (validCount == 0)
      {
        //show loot popup
        List<string> entries = new List<string>();
        // A superstar ID is tried as a fighter name first, then as an era name, and era group IDs
        // are used only when it is empty. Names are joined with ", ", so entries A and B give "A,
        // B".
        if (!string.IsNullOrEmpty(fightCardReqData.SuperStarID))
        {
          WrestlerData data = WrestlerDataManager.Instance.GetData(fightCardReqData.SuperStarID);
          if (data != null)
          {
            entries.Add(LORNETIALocalization.Get(data.Name));
          }
          else
          {
            EraAndStableData era = EraAndStableDataManager.Instance.GetData(fightCardReqData.SuperStarID);
            if (era != null)
            {
              entries.Add(LORNETIALocalization.Get(era.Name));
            }
          }

        }
        else if (fightCardReqData.EraGroupIDs != null)
        {
          for (int i = 0; i < fightCardReqData.EraGroupIDs.Count; i++)
          {
            EraAndStableData era = EraAndStableDataManager.Instance.GetData(fightCardReqData.EraGroupIDs[i]);
            if (era != null)
            {
              entries.Add(LORNETIALocalization.Get(era.Name));
            }
          }
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < entries.Count; i++)
        {
          if (i > 0)
          {
            sb.Append(", ");
          }
          sb.Append(entries[i]);
        }

        // The modal matches the active mode, fight card or faction feud; with neither set, the
        // flow falls through to the roster.
        if (MisaFen.Singleton<UIManager>.Instance.GetScreen<FightClubController>().currentFightCard != null)
        {
          UIScreen.ScreenInfo modalInfo = new UIScreen.ScreenInfo();
          modalInfo.Add("modalMode", FightClubModalsScript.modalModes.lootConfirm);
          modalInfo.Add("reqString", sb.ToString());
          MisaFen.Singleton<UIManager>.Instance.QueuePush("frontEnd_fight_card_modals", modalInfo);
          return;
        }
        else if (Singleton<UIManager>.Instance.GetScreen<FightClubController>().currentFactionFeud != null)
        {
          UIScreen.ScreenInfo modalInfo = new UIScreen.ScreenInfo();
          modalInfo.Add("modalMode", FactionFeudModalsScript.modalModes.lootConfirm);
          modalInfo.Add("reqString", sb.ToString());
          MisaFen.Singleton<UIManager>.Instance.QueuePush("frontEnd_factionfeud_modals", modalInfo);
          return;
        }
      }
    }

    //screen info
    UIScreen.ScreenInfo rosterInfo = new UIScreen.ScreenInfo();
    rosterInfo.Add("Mode", RosterInventoryController.MenuMode.WrestlerSelect.ToString());

    FightClubController fightClubController = MisaFen.Singleton<UIManager>.Instance.TryGetScreen<FightClubController>();
    var alreadyAssignedWrestlerList = new List<WrestlerItem>();

    IEnumerable<WrestlerItem> wrestlersIterator = null;

    // Already assigned fighters come from the fight card, or else from all feud teams flattened in
    // order; null slots are dropped, and the list is passed only when non-empty.
    if (fightClubController.currentFightCard != null)
    {
      wrestlersIterator = fightClubController.currentFightCard.Wrestlers;
    }
    else if (fightClubController.ffWrestlerTeams != null)
    {
      var wrestlerList = new List<WrestlerItem>();
      for (int i = 0; i < fightClubController.ffWrestlerTeams.Length; i++)
      {
        for (int j = 0; j < fightClubController.ffWrestlerTeams[i].Length; j++)
        {
          wrestlerList.Add(fightClubController.ffWrestlerTeams[i][j]);
        }
      }
      wrestlersIterator = wrestlerList;
    }

    if (wrestlersIterator != null)
    {
      foreach (var wrestler in wrestlersIterator)
      {
        if (wrestler != null)
          alreadyAssignedWrestlerList.Add(wrestler);
      }
    }

    if (alreadyAssignedWrestlerList != null && alreadyAssignedWrestlerList.Count > 0)
    {
      rosterInfo.Add("AssignedSS", alreadyAssignedWrestlerList);
    }

    // A superstar requirement is passed alone; era group IDs are passed only when it is empty.
    if (fightCardReqData != null)
    {
      if (!string.IsNullOrEmpty(fightCardReqData.SuperStarID))
      {
        rosterInfo.Add("RequiredSS", fightCardReqData.SuperStarID);
      }
      else if (fightCardReqData.EraGroupIDs != null)
      {
        rosterInfo.Add("RequiredSSMulti", fightCardReqData.EraGroupIDs.ToArray());
      }
    }

    if (Wrestler != null)
    {
      rosterInfo.Add("Current", Wrestler.Form.ID);
    }

    // The roster calls back into OnRosterWrestlerSelect, which either forwards to
    // onFightCardWrestlerSelect or assigns through FightCardSetWrestler.
    rosterInfo.Add("wrestlerSelector", new RosterInventoryController.OnWrestlerSelect(OnRosterWrestlerSelect));
    rosterInfo.Add("currentList", selectedWrestlers);
    rosterInfo.Add("fightCard", fightClubController.currentFightCard);

    RosterHubController.PushRosterHub(rosterInfo);
  }

  private void OnRosterWrestlerSelect(WrestlerItem wrestler)
  {
    if (onFightCardWrestlerSelect != null)
    {
      onFightCardWrestlerSelect(this, wrestler);
    }
    else
    {
      this.FightCardSetWrestler(wrestler, false);
    }
  }

  /// <summary>
  /// Returns false when the fight club screen is absent or the choice matches the current fighter
  /// without forceSet. It returns true when it takes the change path, including the early exit for
  /// a fighter still healing, which changes nothing. Blades are repopulated only when forceRefresh
  /// is set.
  /// </summary>
  public bool FightCardSetWrestler(WrestlerItem wrestler, bool forceSet, bool forceRefresh = false)
  {
    FightClubController fightClubController = MisaFen.Singleton<UIManager>.Instance.TryGetScreen<FightClubController>();
    if (fightClubController != null)
    {
      // cleanse selection
      if (!this.CanSetWrestler(wrestler))
      {
        // An ineligible choice becomes null, so picking such a fighter empties this slot.
        wrestler = null;
      }

      if (this.Wrestler != wrestler || forceSet)
      {
        int minutesUntilHp = wrestler != null ? wrestler.GetTimeUntilFullHealth() : 0;
        if (minutesUntilHp > 0)
        {
          return true;
        }

        WrestlerItem[] currentTeam;
        if (fightClubController.currentFightCard != null)
        {
          currentTeam = fightClubController.currentFightCard.Wrestlers;
          // The chosen fighter is removed from every other slot and placed in Slot, so it appears
          // once. Example: team [A, B, C], Slot 2, choosing A gives [null, B, A].
          for (int i = 0; i < currentTeam.Length; i++)
          {
            if (currentTeam[i] == wrestler && i != Slot)
            {
              // if the wrestler is already in slot and we're not doing the swap for the current slot
              currentTeam[i] = null;
            }
            else if (i == Slot)
            {
              currentTeam[i] = wrestler;
            }
          }
        }
        else if (fightClubController.ffWrestlerTeams != null)
        {
          // Feud teams are treated as one flat list, counted row by row. Example: teams [[A, B],
          // [C, D]] with Slot 3 writes into teams[1][1], and the same fighter is cleared from any
          // other position.
          int count = 0;
          for (int i = 0; i < fightClubController.ffWrestlerTeams.Length; i++)
          {
            for (int j = 0; j < fightClubController.ffWrestlerTeams[i].Length; j++)
            {
              if (fightClubController.ffWrestlerTeams[i][j] == wrestler && count != Slot)
              {
                // if the wrestler is already in slot and we're not doing the swap for the current slot
                fightClubController.ffWrestlerTeams[i][j] = null;
              }
              else if (count == Slot)
              {
                fightClubController.ffWrestlerTeams[i][j] = wrestler;
              }
              ++count;
            }
          }
        }

        if (forceRefresh)
          fightClubController.PopulateBlades();

        return true;

      }
    }

    return false;
  }

  /// <summary>
  /// Each sibling's reveal waits initalDelay plus (siblingIndex + 1) times totalTime / numSiblings.
  /// Example: defaults with five siblings give 0.05 per step, so index 2 starts at 0.15.
  /// </summary>
  public void StaggerReveal(float initalDelay = 0, float totalTime = 0.25f, int siblingIndex = 0, int numSiblings = 1)
  {
    float timePer = totalTime / (float)numSiblings;
    float blockDelay = timePer * (siblingIndex + 1);

    if (revealTween != null)
    {
      foreach (var tweener in revealTween.Tweens)
      {
        tweener.delay = initalDelay + blockDelay;
      }
      revealTween.Play();
    }
  }
}
