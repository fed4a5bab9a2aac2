using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers for the wrestler tiles: the rarity stars show the first n stars.
/// </summary>
public static class WrestlerTileScript
{
    public static void SetRarityStars(WrestlerItem wrestler, Image[] stars)
    {
        SetRarityStars(wrestler.Form.Rarity, stars);
    }

    public static void SetRarityStars(WrestlerItem wrestler, GameObject[] stars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < wrestler.Form.Rarity);
        }
    }

    public static void SetRarityStars(int rarity, Image[] stars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < rarity);
        }
    }
}
