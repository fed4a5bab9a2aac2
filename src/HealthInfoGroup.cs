using MisaFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A wrestler's health bar, with the heal button shown while HP is not full.
/// </summary>
public class HealthInfoGroup : MonoBehaviour
{
    public Image HealthBar;

    public GameObject HealButton;

    private bool mHealActive = true;

    /// <summary>
    /// The wrestler of the blade or prep slot this bar sits on.
    /// </summary>
    private WrestlerItem Wrestler
    {
        get
        {
            CharacterBladeScript blade = GetComponentInParent<CharacterBladeScript>();
            PVEPrepScreenWrestlerSlot slot = GetComponentInParent<PVEPrepScreenWrestlerSlot>();
            if (blade != null)
            {
                return blade.Wrestler;
            }
            return slot != null ? slot.Wrestler : null;
        }
    }

    public void SetHealActive(bool active)
    {
        mHealActive = active;
        HealButton.SetActive(active && Wrestler != null && Wrestler.GetCurrentHP() < Wrestler.HP);
    }

    public void Refresh(bool animate)
    {
        HealthBar.fillAmount = Wrestler == null ? 0f : (float)Wrestler.GetCurrentHP() / Wrestler.HP;
        SetHealActive(mHealActive);
    }

    public bool IsAnimating()
    {
        return false;
    }
}
