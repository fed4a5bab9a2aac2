using TMPro;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// A screen shown as a popup, with a title.
    /// </summary>
    public class PopupContentScreen : UIScreen
    {
        [SerializeField]
        private KFFTextMeshProUGUI TitleText;

        /// <summary>
        /// Shows the title for a localization key, or the text itself when it is already localized.
        /// </summary>
        public void SetTitle(string title, bool alreadyLocalized = false, float fontSize = -1f)
        {
            TitleText.text = alreadyLocalized ? title : KFFLocalization.Get(title);
        }
    }
}
