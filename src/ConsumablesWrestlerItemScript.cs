using UnityEngine;

/// <summary>
/// A wrestler's picture on the consumables screen, faded while another is highlighted.
/// </summary>
public class ConsumablesWrestlerItemScript : MonoBehaviour
{
    public const float FadedAlpha = 0.4f;

    public CanvasGroup FadeGroup;

    public void SetFaded()
    {
        FadeGroup.alpha = FadedAlpha;
    }

    public void SetUnFaded()
    {
        FadeGroup.alpha = 1f;
    }
}
