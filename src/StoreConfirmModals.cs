using System;
using MisaFen;

/// <summary>
/// The store's confirmation popups.
/// </summary>
public static class StoreConfirmModals
{
    /// <summary>
    /// Asks to confirm a conversion; callback gets whether the player agreed, and the offer.
    /// </summary>
    public static void ShowConversionItemConfirmModal(Action<bool, object> callback, StoreData item, object param, Action onShown)
    {
        string body = LORNETIALocalization.Get("!!STORE_CONVERT_CONFIRM")
            .Replace("<cost>", item.CurrencyCountFrom.ToString()).Replace("<currency>", LORNETIALocalization.Get(item.CurrencyConvertFrom))
            .Replace("<cost2>", item.CurrencyCountTo.ToString()).Replace("<currency2>", LORNETIALocalization.Get(item.CurrencyConvertTo));
        Singleton<SimplePopupController>.Instance.ShowPrompt(LORNETIALocalization.Get("!!STORE_CONVERT_TITLE"), body, () => callback(true, param), () => callback(false, param), SimplePopupController.PopupPriority.Normal);
        if (onShown != null)
        {
            onShown();
        }
    }
}
