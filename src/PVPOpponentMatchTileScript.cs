/*
 * Fills an opponent tile from WPOpponentData: name and talent text, then one character blade per
 * wrestler slot, building a WrestlerItem for each filled slot and reusing blades made on earlier
 * calls. Populate may run again on the same tile, and blades beyond the current team are hidden
 * rather than destroyed. A talent click goes to whatever handler onClickTalent holds.
 */
using System;
using System.Collections.Generic;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// A PVP opponent's tile in the carousel: name, talent and a blade per wrestler.
/// </summary>
public class PVPOpponentMatchTileScript : MonoBehaviour
{
    public const string PREFAB_NAME = "frontEnd_pvp_offensive_match_tile";

    public LORNETIATextMeshProUGUI PlayerName;

    public LORNETIATextMeshProUGUI Talent;

    public GameObject BladeGrid;

    public WPOpponentData data { get; private set; }

    public List<WrestlerItem> opponentItems { get; private set; } = new List<WrestlerItem>();

    public List<CharacterBladeScript> opponentBlades { get; private set; } = new List<CharacterBladeScript>();

    public Action onClickTalent;

    /// <summary>
    /// Shows the opponent; animate plays the blades' reveal.
    /// </summary>
    public void Populate(WPOpponentData opponent, bool animate)
    {
        data = opponent;
        PlayerName.text = opponent.playerName;
        Talent.text = opponent.talent.ToString();
        opponentItems.Clear();
        for (int i = 0; i < opponent.wrestlerData.Length; i++)
        {
            // Empty slots stay null in opponentItems, so list indices match blade positions.
            WrestlerItem wrestler = opponent.wrestlerData[i] == null ? null : new WrestlerItem(opponent.wrestlerData[i], 0, false);
            opponentItems.Add(wrestler);
            // Blades are only added when the team is larger than any shown before.
            if (opponentBlades.Count <= i)
            {
                opponentBlades.Add(BladeGrid.InstantiateAsChild(UIPrefabs.GetPrefab(CharacterBladeScript.prefabNameOpponent)).GetComponent<CharacterBladeScript>());
            }
            opponentBlades[i].gameObject.SetActive(true);
            opponentBlades[i].Populate(wrestler, true, i);
            if (animate)
            {
                opponentBlades[i].StaggerReveal(0f, 0.25f, i, opponent.wrestlerData.Length);
            }
        }
        // Hides blades left over from a larger earlier opponent; a 3-wrestler team after a
        // 5-wrestler one hides blades 3 and 4.
        for (int i = opponent.wrestlerData.Length; i < opponentBlades.Count; i++)
        {
            opponentBlades[i].gameObject.SetActive(false);
        }
    }

    public void OnClickTalent()
    {
        if (onClickTalent != null)
        {
            onClickTalent();
        }
    }
}
