using System.Collections.Generic;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// The superstar info popup: each wrestler's name, talent and boosts, by its blade.
/// </summary>
public class BattleSuperstarInfoPopupController : MonoBehaviour
{
    public const string PREFAB_NAME = "frontEnd_ssinfopopup";

    public GameObject EntryRoot;

    public KFFTextMeshProUGUI EntryTemplate;

    public void Show(WrestlerItem wrestler, bool isOpponent)
    {
        ShowList(new List<WrestlerItem> { wrestler }, new List<Vector3> { transform.position }, isOpponent, 0);
    }

    /// <summary>
    /// One entry per wrestler, placed at its position, from startIndex on.
    /// </summary>
    public void ShowList(List<WrestlerItem> wrestlers, List<Vector3> positions, bool isOpponent, int startIndex, bool animate = false)
    {
        for (int i = startIndex; i < wrestlers.Count; i++)
        {
            KFFTextMeshProUGUI entry = EntryRoot.InstantiateAsChild(EntryTemplate.gameObject).GetComponent<KFFTextMeshProUGUI>();
            int boosts = Singleton<BoostController>.Instance.GetBoostCountOfWreslter(wrestlers[i], isOpponent);
            entry.text = LORNETIALocalization.Get(wrestlers[i].Form.Name) + " " + wrestlers[i].Talent + (boosts > 0 ? " +" + boosts : string.Empty);
            entry.transform.position = positions[i];
        }
        EntryTemplate.gameObject.SetActive(false);
    }

    public void HideAndDestroy()
    {
        Destroy(gameObject);
    }
}
