/*
 * Shows a daily fight card's localized league name and joined marker. Tapping queues the card hub
 * screen with the card under "fightCard". Once the card's time runs out, the tile passes itself to
 * endCallback.
 */
using System;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// The tile of a daily fight card. Tapping it opens the card; endCallback runs once the card ends.
/// </summary>
public class FightCardSelectTile : MonoBehaviour
{
    /// <summary>
    /// Same name as FightClubController.PREFAB_NAME, whose PushRoutine reads the "fightCard" key.
    /// </summary>
    public const string FightCardScreenName = "frontEnd_fight_card_hub";

    public KFFTextMeshProUGUI LeagueName;

    public GameObject JoinedMarker;

    public FightCard currentFightCard { get; private set; }

    public event Action<FightCardSelectTile> endCallback;

    public void Populate(FightCard card)
    {
        currentFightCard = card;
        LeagueName.text = KFFLocalization.Get(card.League.Name);
        JoinedMarker.SetActive(card.Joined);
    }

    public void OnClick()
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("fightCard", currentFightCard);
        Singleton<UIManager>.Instance.QueuePush(FightCardScreenName, info);
    }

    /// <summary>
    /// Before Populate the card is null and nothing fires. Once the card has ended, endCallback is
    /// raised again on every frame while it has subscribers.
    /// </summary>
    private void Update()
    {
        if (currentFightCard != null && currentFightCard.HasEnded && endCallback != null)
        {
            endCallback(this);
        }
    }
}
