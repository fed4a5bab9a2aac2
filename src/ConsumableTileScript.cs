using MisaFen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A consumable's tile: in an equip slot (the one selected is SelectedTile) or in the owned list.
/// </summary>
public class ConsumableTileScript : MonoBehaviour
{
    public const string PREFAB_NAME = "frontEnd_consumable_tile";

    public Image Icon;

    public LORNETIATextMeshProUGUI NameText;

    public LORNETIATextMeshProUGUI AmountText;

    public GameObject SelectedMarker;

    public GameObject UselessMarker;

    public static ConsumableTileScript SelectedTile { get; private set; }

    public ConsumableData Consumable { get; private set; }

    public ConsumableTileMode Mode { get; private set; }

    private int Owned
    {
        get { return ConsumableSelectionManager.Owned(Consumable); }
    }

    /// <summary>
    /// How many go into the match from this slot: one while the player holds any.
    /// </summary>
    public int EquipAmount
    {
        get { return Owned > 0 ? 1 : 0; }
    }

    public void Populate(ConsumableData data, ConsumableTileMode mode, int slot = -1, bool select = false)
    {
        Consumable = data;
        Mode = mode;
        if (select)
        {
            SelectedTile = this;
        }
        NameText.text = data == null ? string.Empty : data.ConsumableCurrency.CurrencyName;
        if (data != null && !string.IsNullOrEmpty(data.ConsumableAbility.MoveCardIconTexture))
        {
            Icon.sprite = Singleton<LORNETIAResourceManager>.Instance.LoadResource(data.ConsumableAbility.MoveCardIconTexture, typeof(Sprite)) as Sprite;
        }
        else
        {
            Icon.sprite = null;
        }
        RefreshIconState();
    }

    /// <summary>
    /// Marks the selected slot and a useless consumable, and shows the amount (equipped in a slot, owned
    /// in the list).
    /// </summary>
    public void RefreshIconState()
    {
        SelectedMarker.SetActive(SelectedTile == this);
        UselessMarker.SetActive(Consumable != null && !Consumable.IsUseful());
        if (Consumable == null)
        {
            AmountText.text = string.Empty;
        }
        else if (Mode == ConsumableTileMode.EquipSlot)
        {
            AmountText.text = EquipAmount.ToString();
        }
        else
        {
            AmountText.text = Owned.ToString();
        }
    }
}
