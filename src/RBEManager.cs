/*
 * Keeps each rules-based event's progress in memory, one record per event ID. SetProgress merges a
 * server progress row into that record, creating it the first time an ID is seen, and GetRBEUser
 * returns the record or null. SaveRBEProgressionToPlayerPref writes every record out as a JSON
 * list in the same {event_id, score, claimed} shape that SetProgress reads.
 */
using System.Collections.Generic;
using MisaFen;
using UnityEngine;

/// <summary>
/// The player's progress in the rules-based events, as the server sends it.
/// </summary>
public class RBEManager : Singleton<RBEManager>
{
    public const string ProgressionPrefKey = "RBEProgression";

    private readonly Dictionary<string, RBEUser> mUsers = new Dictionary<string, RBEUser>();

    public RBEUser GetRBEUser(string eventId)
    {
        RBEUser user;
        return mUsers.TryGetValue(eventId, out user) ? user : null;
    }

    /// <summary>
    /// Takes one event's progress ({event_id, score, claimed}).
    /// </summary>
    public void SetProgress(Dictionary<string, object> progress)
    {
        string eventId = TFUtils.LoadString(progress, "event_id", string.Empty);
        RBEUser user = GetRBEUser(eventId);
        if (user == null)
        {
            user = new RBEUser { EventID = eventId };
        }
        // A row without a score keeps the old score, which is 0 for a new record.
        user.Score = TFUtils.LoadInt(progress, "score", user.Score);
        object claimed;
        progress.TryGetValue("claimed", out claimed);
        List<object> list = claimed as List<object>;
        // When the claimed list is missing, the old claimed indexes stay; when it is present, it
        // replaces them whole rather than adding to them.
        if (list != null)
        {
            user.ClaimedIndexes = new List<int>();
            foreach (object o in list)
            {
                user.ClaimedIndexes.Add(System.Convert.ToInt32(o));
            }
        }
        mUsers[eventId] = user;
    }

    /// <summary>
    /// Keeps the progress on the device under ProgressionPrefKey + suffix.
    /// </summary>
    public void SaveRBEProgressionToPlayerPref(string suffix)
    {
        List<object> users = new List<object>();
        foreach (RBEUser user in mUsers.Values)
        {
            users.Add(new Dictionary<string, object> { { "event_id", user.EventID }, { "score", user.Score }, { "claimed", user.ClaimedIndexes } });
        }
        PlayerPrefs.SetString(ProgressionPrefKey + suffix, TFUtils.ToJson(users));
        PlayerPrefs.Save();
    }
}
