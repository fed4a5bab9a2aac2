/*
 * Sets the extras on a living wrestler's tile: a boost marker when any Faction Feud boost is
 * active for the wrestler's form, and a health bar shown only while the wrestler is damaged.
 */
using Jaeger;
using MisaFen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FactionFeudBrawlJaegerTileScript : MonoBehaviour 
{
	public GameObject boostIndicatorObj;
    public GameObject healthBarObj;
    public Image healthBarFill;
	
	public void Populate(WrestlerItem wrestler)
	{
        List<BoostData> allBoosts = DataManagerCore<BoostDataManager, BoostData>.Instance.GetActiveBoosts(wrestler.Form, MatchMode.FF);
        //Check to see if there are any boosts or not
        boostIndicatorObj.SetActive(allBoosts.Count > 0);

        if (wrestler.GetCurrentHP() < wrestler.HP)
        {      
            // The fill is current HP over max HP, e.g. 30 of 120 gives 0.25.
            healthBarFill.fillAmount = Mathf.Clamp01((float)wrestler.GetCurrentHP() / wrestler.HP);
            healthBarObj.SetActive(true);
        }
        else
        {
            healthBarObj.SetActive(false);
        }

    }
}
