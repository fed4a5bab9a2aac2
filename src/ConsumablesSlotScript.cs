/*
 * Sets up a screen where the player reviews a player side and an opponent side of wrestlers and
 * the consumables equipped in a fixed number of slots. PushRoutine reads optional wrestler counts
 * from the screen info, then builds character blades, fills the equipped slot tiles from the saved
 * selection IDs, shows details for the selected tile and lists owned consumables in a scroller.
 * OnFocus runs the slot, description and list refresh again after the selection manager cleans and
 * auto-equips. Back may show a warning popup about selections that are not useful, and its
 * callbacks write a flag in the saved DisableWarnings array.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections;
using UnityEngine;
using MisaFen;
using System.Collections.Generic;
using TMPro;
using MisaFen.Managers.Gacha;
using System.Linq;
using UnityEngine.UI;

public class ConsumablesSlotScript : UIScreen
{
    public const string PREFAB_NAME = "frontEnd_consumables_slot";

    [Header("Consumable Panel")]
    public UITweenController ShowListTween;
    public UITweenController HideListTween;

    public ConsumablesWrestlerItemScript[] playerWrestlers;
    public ConsumablesWrestlerItemScript[] oppWrestlers;

    public GameObject bladeGridHero;
    public GameObject bladeGridOpp;
    public GameObject bladeTemplate;
    public Color heroFrameBaseColor;

    public LORNETIATextMeshProUGUI consumableNameText;
    public LORNETIATextMeshProUGUI consumableDescText;
    public LORNETIATextMeshProUGUI consumableQtyText;
    public GameObject emptyListPrompt;
    public GameObject warningButton;

    public GameObject[] equippedConsumableParents;
    public GameObject consumableTilePrefab;
    /// <summary>
    /// Sized to MaxSelections; PopulateConsumables creates each slot tile on first use and reuses
    /// it on later calls.
    /// </summary>
    private ConsumableTileScript[] EquippedConsumableTiles = new ConsumableTileScript[ConsumableSelectionManager.MaxSelections];

    private int mOppWrestlerCount = -1;
    /// <summary>
    /// A value of -1 means the screen info had no count; PopulateWrestlers then skips every player
    /// wrestler, since each index i is at least 0 and so at least -1.
    /// </summary>
    private int mPlayerWrestlerCount = -1;

    public ScrollerController scroller;
    private List<ConsumableTileCell> mCellList = new List<ConsumableTileCell>();

    [SerializeField] UIToolTipController.Config movesToolTipConfig;
    public GameObject movesToolTipPrefab;
    [SerializeField] UIToolTipController.Config toolTipConfig;
    [SerializeField] GameObject toolTipRoot = null;

    public LORNETIATextMeshProUGUI Description;
    public LORNETIATextMeshProUGUI Name;
    public LORNETIATextMeshProUGUI Quantity;
    public Image EffectIcon;
    
    /// <summary>
    /// The counts must be read before PopulateWrestlers uses them. PopulateConsumables runs before
    /// UpdateSelectedDescription so the slot tiles exist and slot 0 has been populated with the
    /// select flag before ConsumableTileScript.SelectedTile is read.
    /// </summary>
    public override IEnumerator PushRoutine(UIScreen.ScreenInfo info)
	{
        if (info.KeyExists("PlayerWrestlerCount"))
        {
            mPlayerWrestlerCount = info.Get<int>("PlayerWrestlerCount");
        }
        if (info.KeyExists("OppWrestlerCount"))
        {
            mOppWrestlerCount = info.Get<int>("OppWrestlerCount");
        }

        PopulateWrestlers();
        PopulateConsumables();
        UpdateSelectedDescription();
        ShowInventoryList();
        yield return base.PushRoutine(info);
    }

    public void PopulateWrestlers()
    {
		int heroCount = 0;
        for (int i = 0; i < PlayerInfoScript.Instance.StateData.PlayerWrestlers.Length; i++)
        {
            WrestlerItem wrestlerItem = PlayerInfoScript.Instance.StateData.PlayerWrestlers[i];

            // Only the first mPlayerWrestlerCount entries get blades; for example, a count of 2
            // with three wrestlers gives blades for indices 0 and 1.
            if (i >= mPlayerWrestlerCount)
                continue;

            GameObject bladeGO = UnityExtensions.InstantiateAsChild(bladeGridHero, bladeTemplate);
            CharacterBladeScript blade = bladeGO.GetComponent<CharacterBladeScript>();
            // Player blades receive their array index, while opponent blades below all receive 0.
            blade.Populate(wrestlerItem, false, i, false, null, false);
            blade.RecolorFrame(heroFrameBaseColor);

            heroCount++;

            blade.onClickBlade = blade.OnClickMovesInfo;

            blade.onClickRPS = blade.ShowRPSPopup;
        }

		int oppCount = 0;
		for (int i = 0; i < PlayerInfoScript.Instance.StateData.OpponentWrestlers.Length; i++)
		{
			WrestlerItem wrestlerItem = PlayerInfoScript.Instance.StateData.OpponentWrestlers[i];

			// Null opponent entries are skipped, so the number of opponent blades equals the
			// number of non-null entries; no count limits this loop.
			if (wrestlerItem == null)
				continue;

			GameObject bladeGO = UnityExtensions.InstantiateAsChild(bladeGridOpp, bladeTemplate);
			CharacterBladeScript blade = bladeGO.GetComponent<CharacterBladeScript>();
			blade.Populate(wrestlerItem, false, 0, false, null, false);

			oppCount++;

            blade.onClickBlade = blade.OnClickMovesInfo;

            blade.onClickRPS = blade.ShowRPSPopup;
		}

        // The template is hidden only after both loops have cloned it.
        bladeTemplate.SetActive(false);
    }


    public void PopulateConsumables()
    {
        // Called before the loop indexes SelectedConsumableIDs at every slot up to MaxSelections;
        // a shorter list would make the indexer throw.
        ConsumableSelectionManager.FillSelectionsToMax();
        List<string> equippedConsumableIDs = PlayerInfoScript.Instance.SaveData.PlayerData.SelectedConsumableIDs;


        for (int i = 0; i < ConsumableSelectionManager.MaxSelections; i++)
        {
            if(EquippedConsumableTiles[i] == null)
            {
                if(consumableTilePrefab == null)
                {
                    // If no prefab is assigned, it is loaded by name once and kept in the field
                    // for the remaining slots.
                    consumableTilePrefab = UIPrefabs.GetPrefab("frontEnd_consumable_tile");
                }
                GameObject newConsumableGO = UnityExtensions.InstantiateAsChild(equippedConsumableParents[i], consumableTilePrefab);
                EquippedConsumableTiles[i] = newConsumableGO.GetComponent<ConsumableTileScript>();
            }
            ConsumableData consumableData = MisaFen.DataManagerCore<ConsumableDataManager, ConsumableData>.Instance.GetData(equippedConsumableIDs[i]);
			// Only slot 0 is populated with the select flag set.
			bool selectNow = (i == 0);
			EquippedConsumableTiles[i].Populate(consumableData, ConsumableTileMode.EquipSlot, i, selectNow);
        }
    }

    public void ShowInventoryList()
    {
        mCellList.Clear();
        List<ConsumableData> consumableList = MisaFen.DataManagerCore<ConsumableDataManager, ConsumableData>.Instance.GetDatabase();
        List<KeyValuePair<ConsumableData, int>> consumableOwnedAmounts = new List<KeyValuePair<ConsumableData, int>>();
        foreach (ConsumableData data in consumableList)
        {
            // A consumable with no currency counts as 0 owned, so the check below skips it.
            int amountOwned = data.ConsumableCurrency == null ? 0 : PlayerInfoScript.Instance.SaveData.ResourcesData.GetCurrencyAmount(data.ConsumableCurrency.ID);
            if (amountOwned <= 0)
            {
                continue;
            }
            consumableOwnedAmounts.Add(new KeyValuePair<ConsumableData, int>(data, amountOwned));
        }
        // Sorts in descending order of amount owned. For example, with amounts 5 and 12, b.Value -
        // a.Value is 7 when a holds 5, so 12 comes first. List.Sort is not stable, so consumables
        // with equal amounts may appear in any order.
        consumableOwnedAmounts.Sort((KeyValuePair<ConsumableData, int> a, KeyValuePair<ConsumableData, int> b) =>
        {
            return b.Value - a.Value;
        });


        foreach (KeyValuePair<ConsumableData, int> consumablePair in consumableOwnedAmounts)
        {
            ConsumableTileCell consumableTileCell = new ConsumableTileCell(consumablePair.Key);
            // The scroller calls PopulateListItem for each cell it shows, so this screen fills
            // tiles only when they are displayed.
            consumableTileCell.DataPopulateCallback = PopulateListItem;
            mCellList.Add(consumableTileCell);
        }

        // The scroller gets a fresh array built from mCellList, which was cleared at the start so
        // repeated calls do not add duplicate cells.
        scroller.SetData(mCellList.ToArray());
        scroller.Reset();
        ShowListTween.Play();
        // The empty prompt is shown only when no consumable has a positive owned amount.
        emptyListPrompt.SetActive(consumableOwnedAmounts.Count == 0);
    }

    // Optional Callback for Populating your cells
    public void PopulateListItem(EnhancedScrollerCellView _cellview, ScrollerDataBase _data, GameObject _go)
    {
        ConsumableTileCell cell = _data as ConsumableTileCell;

        // populate the UI elements with the data
        if (_go != null)
        {
            ConsumableTileScript tile = _go.GetComponent<ConsumableTileScript>();
            if (tile != null)
            {
                // Inventory tiles use PrepInventory mode and no slot index, unlike the equipped
                // slot tiles.
                tile.Populate(cell.Data, ConsumableTileMode.PrepInventory);
            }
        }
    }

    public void HideInventoryList()
    {
        HideListTween.Play();
    }

    public override void Setup()
    {

    }

    public void OnClickGetMore()
    {
        // The result comes back asynchronously through RequestPurchaseableBagsCallback.
        MisaFen.Singleton<GrabBagManager>.Instance.RequestPurchasableBags(GrabBagManager.RequestBagsFilter.Currency, RequestPurchaseableBagsCallback);
    }

    private void RequestPurchaseableBagsCallback(bool success)
    {
        string grabBagId = MiscParams.GrabBagUpSell_Consumable;

        // The grab bag is shown only when the request succeeded and the configured bag ID is among
        // the purchasable bags; any other outcome opens the store's offers tab.
        if (success && MisaFen.Singleton<GrabBagManager>.Instance.purchaseableGrabBags.ContainsKey(grabBagId))
        {
            // A grab bag is available to sell for this kind of currency.
            if (MisaFen.Singleton<UIManager>.Instance.isScreenBusy || MisaFen.Singleton<UIManager>.Instance.QueueCount > 0) return;
            // Returns without action if the UI is busy, has queued screens, or already has a grab
            // bag modal open, so a second modal is never stacked.
            if (MisaFen.Singleton<UIManager>.Instance.TryGetScreen<GrabBagModalScript>() != null) return;

            GrabBag grabBag = MisaFen.Singleton<GrabBagManager>.Instance.purchaseableGrabBags[grabBagId];
            GrabBagInfo grabBagInfo = new GrabBagInfo();
            grabBagInfo.SetAvailableGrabBag(grabBag);
            // The pool is generated here so the info object is complete before it is handed to the
            // queued screen.
            grabBagInfo.GeneratePool();

            // Makes OnFocus restore the focus root state when this screen regains focus after the
            // grab bag screen.
            hideOnFocusLost = true;
            UIScreen.ScreenInfo info = new ScreenInfo();
            info.Add("grabbag", grabBagInfo);
            MisaFen.Singleton<UIManager>.Instance.QueuePush("frontEnd_grabBag", info);
        }
        else
        {
            // Failsafe: Go to offers.
            MisaFen.Singleton<TopMenuController>.Instance.ShowStore(StoreMain.TabType.Offers.ToString());
        }
    }

    public void OnClickContinue()
    {
        // Continue uses the title bar's back handler instead of calling Back on this screen
        // directly.
        Singleton<TopMenuTitleBarController>.Instance.OnClickBack();
    }

    public override void Back()
    {
        // The warning appears only when some selection is not useful and the saved flag at
        // UselessConsumableWarningPos is false.
        if(ConsumableSelectionManager.HasAnyUselessSelections() && !PlayerInfoScript.Instance.SaveData.PlayerData.DisableWarnings[MiscParams.UselessConsumableWarningPos])
        {
            // Confirming calls base.Back and so skips this check. Cancelling and the toggle go to
            // the two static callbacks below.
            MisaFen.Singleton<MisaFen.SimplePopupController>.Instance.ShowWarning(MisaFen.LORNETIALocalization.Get("!!CONSUMABLE_USELESS_WARNING_CONFIRM_TITLE"), MisaFen.LORNETIALocalization.Get("!!CONSUMABLE_USELESS_WARNING_CONFIRM_DESC"), base.Back, UselessWarningCancelCallback, UselessWarningCallback);
        }
        else
        {
            base.Back();
        }
    }

    static void UselessWarningCallback(bool isToggledOn)
    {
        // Stores the toggle state from the warning popup in DisableWarnings at
        // MiscParams.UselessConsumableWarningPos, the same flag Back reads.
        PlayerInfoScript.Instance.SaveData.PlayerData.DisableWarnings[MiscParams.UselessConsumableWarningPos] = isToggledOn;
    }

    static void UselessWarningCancelCallback()
    {
        // Clears the "don't warn again" flag for the useless-consumable warning (at
        // MiscParams.UselessConsumableWarningPos) whenever the warning is cancelled, so it shows
        // again next time.
        PlayerInfoScript.Instance.SaveData.PlayerData.DisableWarnings[MiscParams.UselessConsumableWarningPos] = false;
    }

    public void UpdateSelectedDescription()
    {
        // SelectedTile must already be set; a tile with no consumable is treated as an empty slot
        // and shows the reset text.
        ConsumableData data = ConsumableTileScript.SelectedTile.Consumable;
        if(data == null)
        {
            ResetDescription();
			return;
        }

        AbilityItem consumableItem = new AbilityItem(data.ConsumableAbility, false, true);
        Description.text = consumableItem.GetParsedDescription();
        Name.text = data.ConsumableCurrency.CurrencyName.ToUpper();
        // The quantity shown is the selected tile's EquipAmount, not the amount owned that the
        // inventory list sorts by.
        Quantity.text = LORNETIALocalization.Get("!!QTY") + ": " + ConsumableTileScript.SelectedTile.EquipAmount.ToString();

        if (EffectIcon != null)
        {
            var ability = data.ConsumableAbility;
            // With no icon texture name, the icon is hidden and its sprite is cleared so a
            // previous consumable's icon does not remain.
            if (!string.IsNullOrEmpty(ability.MoveCardIconTexture))
            {
                EffectIcon.gameObject.SetActive(true);
                EffectIcon.sprite = LORNETIAResourceManager.Instance.LoadResource(ability.MoveCardIconTexture, typeof(Sprite)) as Sprite;
            }
            else
            {
                EffectIcon.gameObject.SetActive(false);
                EffectIcon.sprite = null;
            }
        }

        // The warning button is shown only for a consumable whose IsUseful returns false.
        warningButton.SetActive(!data.IsUseful());
    }

    public void ResetDescription()
    {
        Description.text = LORNETIALocalization.Get("!!CONSUMABLE_EQUIP_EMPTY_SLOT_DESC");
        Name.text = LORNETIALocalization.Get("!!CONSUMABLE_EQUIP_EMPTY_SLOT_TITLE").ToUpper();
        Quantity.text = string.Empty;
        if (EffectIcon != null)
        {
            EffectIcon.gameObject.SetActive(false);
        }
        // Empty slots never show the warning button.
        warningButton.SetActive(false);
    }

    public void RefreshAllIconStatus()
    {
        // Collects every ConsumableTileScript below this screen, including both the equipped slot
        // tiles and the scroller's inventory tiles.
        ConsumableTileScript[] iconTiles = this.GetComponentsInChildren<ConsumableTileScript>();
        foreach (ConsumableTileScript tile in iconTiles)
        {
            tile.RefreshIconState();
        }
    }

    /// <summary>
    /// Fades every active wrestler item and then unfades one. Indices 0 and 1 pick a player item; 2
    /// and above pick oppWrestlers[index - 2]. For example, index 3 unfades oppWrestlers[1]. The
    /// chosen item is unfaded even if it is inactive.
    /// </summary>
    public void SetSSHighlighted(int index)
    {
        foreach (ConsumablesWrestlerItemScript heroWrestler in playerWrestlers)
        {
            if (heroWrestler.gameObject.activeSelf)
                heroWrestler.SetFaded();
        }

        foreach (ConsumablesWrestlerItemScript oppWrestler in oppWrestlers)
        {
            if (oppWrestler.gameObject.activeSelf)
                oppWrestler.SetFaded();
        }

        if (index < 2)
        {
            playerWrestlers[index].SetUnFaded();
        }
        else
        {
            oppWrestlers[index - 2].SetUnFaded();
        }
    }

    /// <summary>
    /// Unfades every active item on both sides, which undoes SetSSHighlighted.
    /// </summary>
    public void ResetSSHighlights()
    {
        foreach (ConsumablesWrestlerItemScript heroWrestler in playerWrestlers)
        {
            if (heroWrestler.gameObject.activeSelf)
                heroWrestler.SetUnFaded();
        }
        foreach (ConsumablesWrestlerItemScript oppWrestler in oppWrestlers)
        {
            if (oppWrestler.gameObject.activeSelf)
                oppWrestler.SetUnFaded();
        }
    }

    public override void OnFocus()
    {
        base.OnFocus();
        // The flag is reset after it is checked, so the focus root is restored only once for each
        // grab bag visit.
        if (hideOnFocusLost)
		{
			SetFocusRootState(true);
		}
		hideOnFocusLost = false;
        // Selections are cleaned and auto-equipped before the refresh so the slots, description
        // and list show the updated selections.
        ConsumableSelectionManager.CleanSelectedConsumables();
        ConsumableSelectionManager.AutoEquipConsumables();
        PopulateConsumables();
        UpdateSelectedDescription();
        ShowInventoryList();
    }
}
