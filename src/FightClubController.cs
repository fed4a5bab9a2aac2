using System.Collections;
using System.Collections.Generic;
using MisaFen;
using UnityEngine;

/// <summary>
/// A fight card's screen: a blade per slot, each showing the booked wrestler or the slot's requirement.
/// </summary>
public class FightClubController : UIScreen
{
    public const string PREFAB_NAME = "frontEnd_fight_card_hub";

    public GameObject bladeGrid;

    public GameObject bladeTemplate;

    public FightCard currentFightCard;

    public FactionFeudData currentFactionFeud;

    public WrestlerItem[][] ffWrestlerTeams;

    private readonly List<CharacterBladeScript> mBlades = new List<CharacterBladeScript>();

    public override IEnumerator PushRoutine(ScreenInfo info)
    {
        currentFightCard = Singleton<FightCardManager>.Instance.Fill(info.Get<FightCard>("fightCard"));
        PopulateBlades();
        return base.PushRoutine(info);
    }

    public void PopulateBlades()
    {
        for (int i = 0; i < currentFightCard.Wrestlers.Length; i++)
        {
            if (mBlades.Count <= i)
            {
                CharacterBladeScript blade = bladeGrid.InstantiateAsChild(bladeTemplate).GetComponent<CharacterBladeScript>();
                blade.currentFightCard = currentFightCard;
                // A tap offers Replace / Modify, or books an empty slot.
                blade.isDefaultClickEnabled = true;
                mBlades.Add(blade);
            }
            // The blade keeps its slot's requirement even while the slot is filled, so a
            // replacement is checked against it too.
            mBlades[i].fightCardReqData = currentFightCard.League.FightCardSlots[i];
            mBlades[i].Populate(currentFightCard.Wrestlers[i], false, i, false, currentFightCard.League.FightCardSlots[i]);
        }
        bladeTemplate.SetActive(false);
    }

    /// <summary>
    /// Back from the roster picker: the blades show the slots as booked now.
    /// </summary>
    public override void OnFocus()
    {
        base.OnFocus();
        if (currentFightCard != null)
        {
            PopulateBlades();
        }
    }

    /// <summary>
    /// The form IDs of the wrestlers booked on the card.
    /// </summary>
    public List<string> GetSelectedWrestlerIdList()
    {
        List<string> ids = new List<string>();
        foreach (WrestlerItem wrestler in currentFightCard.Wrestlers)
        {
            if (wrestler != null)
            {
                ids.Add(wrestler.Form.ID);
            }
        }
        return ids;
    }

    /// <summary>
    /// The wrestlers the player could enter: all the player owns.
    /// </summary>
    public List<WrestlerItem> GetWrestlerListForEntry()
    {
        return Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers;
    }
}
