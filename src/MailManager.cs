using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The player's mail. RewardsDict holds the rewards of the last claim (currency ID to amount) until
/// AddRewards gives them to the player.
/// </summary>
public class MailManager : Singleton<MailManager>
{
    public Dictionary<string, object> RewardsDict { get; set; }

    public void ReadMail(MailData mail)
    {
    }

    public void AddRewards()
    {
        if (RewardsDict == null)
        {
            return;
        }
        WPResourceData resources = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData;
        foreach (KeyValuePair<string, object> reward in RewardsDict)
        {
            resources.AddCurrency(reward.Key, Convert.ToInt32(reward.Value));
        }
        Singleton<PlayerInfoScript>.Instance.SaveWP(null);
    }
}
