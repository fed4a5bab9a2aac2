// Stand-in for the TextMesh Pro package (TMPro): not the package itself. A text holds its string.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Text
    {
    }
}
