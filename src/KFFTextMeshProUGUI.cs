/*
 * The game's text components, in TextMeshPro's namespace, adding nothing to TextMeshProUGUI.
 */
namespace TMPro
{
    public class KFFTextMeshProUGUI : TextMeshProUGUI
    {
    }

    public class LORNETIATextMeshProUGUI : KFFTextMeshProUGUI
    {
    }
}
