using System;
using MisaFen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward's tile: its icon and amount. Tapping it runs onClick.
/// </summary>
public class ItemTileScript : MonoBehaviour
{
    public const string PREFAB_NAME = "all_item_tile";

    public Image Icon;

    public KFFTextMeshProUGUI AmountBelow;

    public KFFTextMeshProUGUI AmountAbove;

    public KFFTextMeshProUGUI ItemName;

    private Action<ItemTileScript> mOnClick;

    public RewardEntry Reward { get; private set; }

    public void Populate(RewardEntry reward)
    {
        Populate(reward, ItemNumberOrientation.Below, -1, null, null, false, false, -1);
    }

    /// <summary>
    /// Shows the reward; amountOverride, when not negative, is shown in place of its amount.
    /// </summary>
    public void Populate(RewardEntry reward, ItemNumberOrientation orientation, int amountOverride, Action<ItemTileScript> onClick,
        string nameOverride, bool showName, bool greyedOut, int sortingOrder)
    {
        Reward = reward;
        mOnClick = onClick;
        Singleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(reward.IconTexture, Icon);
        Icon.color = greyedOut ? Color.gray : Color.white;
        string amount = (amountOverride >= 0 ? amountOverride : reward.Amount).ToString();
        AmountBelow.text = orientation == ItemNumberOrientation.Below ? amount : string.Empty;
        AmountAbove.text = orientation == ItemNumberOrientation.Above ? amount : string.Empty;
        ItemName.text = showName ? (nameOverride ?? KFFLocalization.Get("!!ITEM_" + reward.ID)) : string.Empty;
    }

    public void OnClick()
    {
        if (mOnClick != null)
        {
            mOnClick(this);
        }
    }
}
