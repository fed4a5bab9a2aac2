using TMPro;
using UnityEngine;

/// <summary>
/// A notification bubble: hidden at 0, a bare marker at -1, else the count.
/// </summary>
public class StackBubbleSpawner : MonoBehaviour
{
    public GameObject Bubble;

    public KFFTextMeshProUGUI CountText;

    public void SetCount(int count, bool animate)
    {
        Bubble.SetActive(count != 0);
        CountText.text = count > 0 ? count.ToString() : string.Empty;
    }
}
