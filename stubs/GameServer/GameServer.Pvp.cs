// Stand-in for the game's server: not the real server. The tournament, mail and event routes.
using System;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    /// <summary>The tournament whose start has come and whose end has not, from the seeded schedule.</summary>
    private JsonObject GetTournaments(JsonObject request, JsonObject player)
    {
        DateTime now = DateTime.UtcNow;
        JsonNode active = List("tournaments").FirstOrDefault(t => DateTime.Parse((string)t["start"]).ToUniversalTime() <= now && now < DateTime.Parse((string)t["end"]).ToUniversalTime());
        return Reply(true, null, (GET_TOURNAMENTS, new JsonObject { ["active_tournament_id"] = active == null ? null : (string)active["id"] }));
    }

    private JsonObject GetPvp(JsonObject request, JsonObject player)
    {
        JsonObject pvp = (player["pvp"] ??= new JsonObject { ["rankpoint"] = 0, ["fame"] = 0, ["pvp_cooldown_time"] = 0 }).AsObject();
        return Reply(true, null, (GET_PVP, (JsonObject)pvp.DeepClone()));
    }

    /// <summary>Claims each of the player's mails not claimed yet and grants its rewards; refused when none is.</summary>
    private JsonObject ClaimMailRewards(JsonObject request, JsonObject player)
    {
        JsonObject total = new JsonObject();
        bool found = false;
        foreach (JsonNode id in request["mail_ids"].AsArray())
        {
            JsonNode mail = List("mail").FirstOrDefault(m => (string)m["id"] == (string)id && (string)m["player"] == (string)player["id"]);
            found |= mail != null;
            if (mail != null && !(bool)mail["claimed"])
            {
                mail["claimed"] = true;
                Grant(player, mail["rewards"].AsObject(), total);
            }
        }
        if (total.Count == 0)
        {
            return Refuse(CLAIM_MAIL_REWARDS, found ? ALREADYFINISHED : MAILNOTFOUND);
        }
        return Reply(true, null, (CLAIM_MAIL_REWARDS, new JsonObject { ["rewards"] = total }));
    }

    private JsonObject ReadMail(JsonObject request, JsonObject player)
    {
        JsonNode mail = List("mail").FirstOrDefault(m => (string)m["id"] == (string)request["mail_id"] && (string)m["player"] == (string)player["id"]);
        if (mail != null)
        {
            mail["read"] = true;
        }
        return Reply(mail != null, null);
    }

    /// <summary>Claims an event milestone the player's score has reached and has not claimed.</summary>
    private JsonObject ClaimEventMilestone(JsonObject request, JsonObject player)
    {
        string eventId = (string)request["event_id"];
        int index = (int)request["milestone_index"];
        JsonNode progress = List("rbe_progress").FirstOrDefault(p => (string)p["player"] == (string)player["id"] && (string)p["event_id"] == eventId);
        JsonArray milestones = List("rbe_events").FirstOrDefault(e => (string)e["id"] == eventId)?["milestones"].AsArray();
        if (progress == null || milestones == null || index < 0 || index >= milestones.Count || (int)progress["score"] < (int)milestones[index]["points"])
        {
            return Refuse(CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD, NOTREADY);
        }
        JsonArray claimed = progress["claimed"].AsArray();
        if (claimed.Any(c => (int)c == index))
        {
            return Refuse(CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD, ALREADYFINISHED);
        }
        claimed.Add(index);
        JsonObject total = new JsonObject();
        Grant(player, milestones[index]["rewards"].AsObject(), total);
        JsonObject data = (JsonObject)progress.DeepClone();
        data["rewards"] = total;
        return Reply(true, null, (CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD, data));
    }
}
