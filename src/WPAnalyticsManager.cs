using System.Collections.Generic;
using MisaFen;

/// <summary>
/// Stand-in for the analytics and marketing service behind the game's events: it records each event
/// and sends nothing.
/// </summary>
public class WPAnalyticsManager : Singleton<WPAnalyticsManager>
{
    public enum ProposalLocationType
    {
        roster
    }

    /// <summary>
    /// Where an offer to buy was made, for the analytics of offers.
    /// </summary>
    public class ProposalContext
    {
        public ProposalContext(ProposalLocationType location, string reason)
        {
        }
    }

    public readonly List<string> RecordedEvents = new List<string>();

    public void TrackBattleStart()
    {
        RecordedEvents.Add("battle_start");
    }

    public void TriggerInterstitialForLeanPlum(string trigger, string param1, string param2)
    {
        RecordedEvents.Add(trigger);
    }
}
