using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen
{
    /// <summary>
    /// The game's one popup over the screens until it is closed: a message, a prompt or warning to
    /// confirm or cancel (a warning with a "don't warn me again" toggle), an offer to buy, or a context
    /// menu of buttons.
    /// </summary>
    public class SimplePopupController : Singleton<SimplePopupController>
    {
        public enum PopupPriority
        {
            Normal
        }

        public delegate void PopupButtonCallback();

        /// <summary>
        /// One button of a context menu.
        /// </summary>
        public class NewButtonContext
        {
            public enum ButtonColor
            {
                Orange,
                Green
            }

            public string Title;
            public Action OnClickCallback;
            public ButtonColor BtnColor;
        }

        [SerializeField]
        private KFFTextMeshProUGUI TitleText;

        [SerializeField]
        private KFFTextMeshProUGUI MessageText;

        [SerializeField]
        private KFFTextMeshProUGUI ConfirmButtonText;

        [SerializeField]
        private GameObject CloseButton;

        [SerializeField]
        private Toggle DontWarnToggle;

        [SerializeField]
        private KFFTextMeshProUGUI[] ContextButtonTexts;

        private Action mOnConfirm;
        private Action mOnCancel;
        private Action<bool> mOnToggle;
        private Action mOnPurchased;
        private int mPurchaseCost;
        private NewButtonContext[] mContextButtons = new NewButtonContext[0];

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }

        protected override void Awake()
        {
            base.Awake();
            Hide();
        }

        public void ShowMessage(string title, string message, bool showCloseButton = true)
        {
            Hide();
            TitleText.text = title;
            MessageText.text = message;
            ConfirmButtonText.text = LORNETIALocalization.Get("!!BUTTON_OK");
            CloseButton.SetActive(showCloseButton);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// A message whose button runs onClose.
        /// </summary>
        public void ShowMessage(string title, string message, Action onClose, PopupPriority priority, bool showCloseButton)
        {
            ShowMessage(title, message, showCloseButton);
            mOnConfirm = onClose;
            mOnCancel = onClose;
        }

        public void ShowMessage(string title, string message, Action onClose, string buttonText, PopupPriority priority, bool showCloseButton, bool queued, Action onShown)
        {
            ShowMessage(title, message, onClose, priority, showCloseButton);
            ConfirmButtonText.text = buttonText;
            if (onShown != null)
            {
                onShown();
            }
        }

        /// <summary>
        /// An error from the server, with its code; the button runs onClose.
        /// </summary>
        public void ShowServerErrorMessage(string title, string message, string errorCode, Action onClose, Action onShown)
        {
            ShowMessage(title, message + " (" + errorCode + ")", onClose, PopupPriority.Normal, false);
            if (onShown != null)
            {
                onShown();
            }
        }

        /// <summary>
        /// Asks yes or no: confirming runs onYes, closing runs onNo.
        /// </summary>
        public void ShowPrompt(string title, string message, Action onYes, Action onNo, PopupPriority priority)
        {
            ShowMessage(title, message, true);
            ConfirmButtonText.text = LORNETIALocalization.Get("!!BUTTON_YES");
            mOnConfirm = onYes;
            mOnCancel = onNo;
        }

        /// <summary>
        /// Asks to confirm; onToggle then gets the "don't warn me again" state.
        /// </summary>
        public void ShowWarning(string title, string message, PopupButtonCallback onConfirm, Action onCancel, Action<bool> onToggle)
        {
            ShowPrompt(title, message, onConfirm == null ? null : new Action(onConfirm), onCancel, PopupPriority.Normal);
            DontWarnToggle.gameObject.SetActive(true);
            DontWarnToggle.isOn = false;
            mOnToggle = onToggle;
        }

        /// <summary>
        /// Offers to buy hard currency in the store; onPurchased runs once the purchase is paid.
        /// </summary>
        public void ShowHardCurrencyPurchasePrompt(string message, string buttonText, int cost, Action onPurchased, bool showCloseButton, string title,
            WPAnalyticsManager.ProposalContext context, string productId, string param1, string param2)
        {
            ShowMessage(title, message, showCloseButton);
            ConfirmButtonText.text = buttonText;
            mOnPurchased = onPurchased;
            mPurchaseCost = cost;
        }

        /// <summary>
        /// A menu of buttons at a position on the screen.
        /// </summary>
        public void ShowNewContext(Vector3 position, NewButtonContext[] buttons)
        {
            ShowMessage(string.Empty, string.Empty, true);
            mContextButtons = buttons;
            for (int i = 0; i < ContextButtonTexts.Length; i++)
            {
                ContextButtonTexts[i].gameObject.SetActive(i < buttons.Length);
                ContextButtonTexts[i].text = i < buttons.Length ? buttons[i].Title : string.Empty;
            }
        }

        public void OnClickContextButton(int index)
        {
            NewButtonContext button = mContextButtons[index];
            Hide();
            button.OnClickCallback();
        }

        /// <summary>
        /// The popup's main button. For an offer to buy, the purchase goes to the store, which answers
        /// whether it was paid.
        /// </summary>
        public void OnClickConfirm()
        {
            Action onConfirm = mOnConfirm;
            Action<bool> onToggle = mOnToggle;
            Action onPurchased = mOnPurchased;
            int cost = mPurchaseCost;
            bool dontWarn = DontWarnToggle.isOn;
            Hide();
            if (onPurchased != null)
            {
                Purchase(cost, onPurchased);
                return;
            }
            if (onToggle != null)
            {
                onToggle(dontWarn);
            }
            if (onConfirm != null)
            {
                onConfirm();
            }
        }

        /// <summary>
        /// Closes the popup; a prompt or warning counts as cancelled.
        /// </summary>
        public void OnClickClose()
        {
            Action onCancel = mOnCancel;
            Hide();
            if (onCancel != null)
            {
                onCancel();
            }
        }

        private void Purchase(int cost, Action onPurchased)
        {
            TFServerOp op = new TFServerOp(Multiplayer.ICUrls.VERIFY_AND_AWARD_PURCHASE_URL, Singleton<SessionManager>.Instance.theSession,
                new Dictionary<string, object> { { "currency", "HardCurrency" }, { "amount", cost } }, (success, dict) =>
                {
                    if (success)
                    {
                        onPurchased();
                    }
                    else
                    {
                        ShowMessage(LORNETIALocalization.Get("!!PURCHASE_FAILED_TITLE"), LORNETIALocalization.Get("!!PURCHASE_FAILED_BODY"));
                    }
                });
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.VERIFY_AND_AWARD_PURCHASE, null, op);
            op.Execute();
        }

        private void Hide()
        {
            mOnConfirm = null;
            mOnCancel = null;
            mOnToggle = null;
            mOnPurchased = null;
            mContextButtons = new NewButtonContext[0];
            DontWarnToggle.gameObject.SetActive(false);
            foreach (KFFTextMeshProUGUI text in ContextButtonTexts)
            {
                text.gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }
    }
}
