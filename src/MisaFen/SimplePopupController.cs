using TMPro;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// The game's one message popup: a title and a message over the screens until it is closed.
    /// </summary>
    public class SimplePopupController : Singleton<SimplePopupController>
    {
        [SerializeField]
        private KFFTextMeshProUGUI TitleText;

        [SerializeField]
        private KFFTextMeshProUGUI MessageText;

        [SerializeField]
        private GameObject CloseButton;

        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(false);
        }

        public void ShowMessage(string title, string message, bool showCloseButton = true)
        {
            TitleText.text = title;
            MessageText.text = message;
            CloseButton.SetActive(showCloseButton);
            gameObject.SetActive(true);
        }

        public void OnClickClose()
        {
            gameObject.SetActive(false);
        }
    }
}
