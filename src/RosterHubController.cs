using System.Collections;
using System.Collections.Generic;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// The roster picker: lists the player's wrestlers (less those already assigned) and hands the one
/// picked to the "wrestlerSelector" callback it was opened with.
/// </summary>
public class RosterHubController : UIScreen
{
    public const string PREFAB_NAME = "frontEnd_roster_hub";

    public GameObject listRoot;

    public KFFTextMeshProUGUI entryTemplate;

    private readonly List<WrestlerItem> mChoices = new List<WrestlerItem>();
    private RosterInventoryController.OnWrestlerSelect mSelector;
    private bool mBooking;

    public static void PushRosterHub(ScreenInfo info)
    {
        Singleton<UIManager>.Instance.QueuePush(PREFAB_NAME, info);
    }

    public override IEnumerator PushRoutine(ScreenInfo info)
    {
        mSelector = info.TryGet<RosterInventoryController.OnWrestlerSelect>("wrestlerSelector");
        mBooking = info.TryGet<string>("Mode") == RosterInventoryController.MenuMode.Booking.ToString();
        List<WrestlerItem> assigned = info.TryGet<List<WrestlerItem>>("AssignedSS") ?? new List<WrestlerItem>();
        string required = info.TryGet<string>("RequiredSS");
        foreach (WrestlerItem wrestler in Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers)
        {
            if (!assigned.Contains(wrestler) && (required == null || wrestler.CanHeFightThisMatch(required)))
            {
                mChoices.Add(wrestler);
                listRoot.InstantiateAsChild(entryTemplate.gameObject).GetComponent<KFFTextMeshProUGUI>().text = LORNETIALocalization.Get(wrestler.Form.Name);
            }
        }
        entryTemplate.gameObject.SetActive(false);
        return base.PushRoutine(info);
    }

    /// <summary>
    /// Picks the wrestler at index in the list and closes the picker; when booking for the prep screen,
    /// the wrestler goes into the prep's selected slot.
    /// </summary>
    public void OnClickWrestler(int index)
    {
        if (mSelector != null)
        {
            mSelector(mChoices[index]);
        }
        else if (mBooking)
        {
            Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler(mChoices[index], Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>().SelectedSlot - 1);
        }
        CloseScreen();
    }
}
