using System.Collections;
using System.Collections.Generic;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// The roster picker: lists the player's wrestlers, or only the "wrestlers" it was handed (less those
/// already assigned), and hands the one picked to the "wrestlerSelector" callback it was opened with.
/// </summary>
public class RosterHubController : UIScreen
{
    public const string PREFAB_NAME = "frontEnd_roster_hub";

    public GameObject listRoot;

    public KFFTextMeshProUGUI entryTemplate;

    private readonly List<WrestlerItem> mChoices = new List<WrestlerItem>();
    private RosterInventoryController.OnWrestlerSelect mSelector;

    public static void PushRosterHub(ScreenInfo info)
    {
        Singleton<UIManager>.Instance.QueuePush(PREFAB_NAME, info);
    }

    public override IEnumerator PushRoutine(ScreenInfo info)
    {
        mSelector = info.TryGet<RosterInventoryController.OnWrestlerSelect>("wrestlerSelector");
        if (mSelector == null)
        {
            mSelector = ModeSelector(info.TryGet<string>("Mode"));
        }
        List<WrestlerItem> assigned = info.TryGet<List<WrestlerItem>>("AssignedSS");
        if (assigned == null)
        {
            assigned = new List<WrestlerItem>();
        }
        string required = info.TryGet<string>("RequiredSS");
        string[] requiredAny = info.TryGet<string[]>("RequiredSSMulti");
        List<WrestlerItem> wrestlers = info.TryGet<List<WrestlerItem>>("wrestlers");
        if (wrestlers == null)
        {
            wrestlers = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers;
        }
        foreach (WrestlerItem wrestler in wrestlers)
        {
            if (wrestler != null && !assigned.Contains(wrestler) && (required == null || wrestler.CanHeFightThisMatch(required)) && (requiredAny == null || System.Array.Exists(requiredAny, wrestler.CanHeFightThisMatch)))
            {
                mChoices.Add(wrestler);
                listRoot.InstantiateAsChild(entryTemplate.gameObject).GetComponent<KFFTextMeshProUGUI>().text = LORNETIALocalization.Get(wrestler.Form.Name);
            }
        }
        entryTemplate.gameObject.SetActive(false);
        return base.PushRoutine(info);
    }

    /// <summary>
    /// Where a pick goes when the opener passes no callback: booking for the prep screen (a quest, a fight
    /// card or a feud) puts it in the prep's selected slot; for the PVP team screen, a defense pick goes to
    /// the screen's team being edited and an offense pick into the saved offense. Null in the other modes.
    /// </summary>
    private static RosterInventoryController.OnWrestlerSelect ModeSelector(string mode)
    {
        if (mode == RosterInventoryController.MenuMode.Booking.ToString() || mode == RosterInventoryController.MenuMode.FightCard.ToString() || mode == RosterInventoryController.MenuMode.FactionFeud.ToString())
        {
            return wrestler => Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler(wrestler, Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>().SelectedSlot - 1);
        }
        PVPOffensiveSSController pvp = Singleton<UIManager>.Instance.GetScreen<PVPOffensiveSSController>();
        if (mode == RosterInventoryController.MenuMode.PVPDefensive.ToString())
        {
            return pvp.SetSelectedDefensiveSS;
        }
        if (mode == RosterInventoryController.MenuMode.PVPOffensive.ToString())
        {
            return wrestler =>
            {
                Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.SetOffensiveSS(wrestler, pvp.SelectedSlot - 1);
                Singleton<PlayerInfoScript>.Instance.SaveWP(null);
            };
        }
        return null;
    }

    /// <summary>
    /// Picks the wrestler at index in the list and closes the picker.
    /// </summary>
    public void OnClickWrestler(int index)
    {
        if (mSelector != null)
        {
            mSelector(mChoices[index]);
        }
        CloseScreen();
    }
}
