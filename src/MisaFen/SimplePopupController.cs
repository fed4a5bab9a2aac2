using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen
{
    /// <summary>
    /// The game's one popup over the screens until it is closed: a message, a warning to confirm or
    /// cancel (with a "don't warn me again" toggle), or a context menu of buttons.
    /// </summary>
    public class SimplePopupController : Singleton<SimplePopupController>
    {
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
        private GameObject CloseButton;

        [SerializeField]
        private Toggle DontWarnToggle;

        [SerializeField]
        private KFFTextMeshProUGUI[] ContextButtonTexts;

        private Action mOnConfirm;
        private Action mOnCancel;
        private Action<bool> mOnToggle;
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
            TitleText.text = title;
            MessageText.text = message;
            CloseButton.SetActive(showCloseButton);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Asks the player to confirm; onToggle then gets the "don't warn me again" state.
        /// </summary>
        public void ShowWarning(string title, string message, Action onConfirm, Action onCancel, Action<bool> onToggle)
        {
            ShowMessage(title, message, false);
            DontWarnToggle.gameObject.SetActive(true);
            DontWarnToggle.isOn = false;
            mOnConfirm = onConfirm;
            mOnCancel = onCancel;
            mOnToggle = onToggle;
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

        public void OnClickConfirm()
        {
            Action onConfirm = mOnConfirm;
            Action<bool> onToggle = mOnToggle;
            bool dontWarn = DontWarnToggle.isOn;
            Hide();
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
        /// Closes the popup; a warning counts as cancelled.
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

        private void Hide()
        {
            mOnConfirm = null;
            mOnCancel = null;
            mOnToggle = null;
            mContextButtons = new NewButtonContext[0];
            DontWarnToggle.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
