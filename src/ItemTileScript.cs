using System;
using MisaFen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward's tile: its icon and amount.
/// </summary>
public class ItemTileScript : MonoBehaviour
{
    public const string PREFAB_NAME = "all_item_tile";

    public Image Icon;

    public KFFTextMeshProUGUI AmountBelow;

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
        Singleton<KFFResourceManager>.Instance.LoadOnDemandLooseTextureToImage(reward.IconTexture, Icon);
        AmountBelow.text = (amountOverride >= 0 ? amountOverride : reward.Amount).ToString();
    }
}
