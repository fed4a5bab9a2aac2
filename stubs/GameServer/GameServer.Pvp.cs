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
        return Reply(true, null, (GET_PVP, (JsonObject)GetPvpState(player).DeepClone()));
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

    /// <summary>
    /// Offers the next opponents_per_request players with a defense team, the player left out; a forced
    /// refresh moves on to the next ones, for the new-match cost.
    /// </summary>
    private JsonObject RequestOpponents(JsonObject request, JsonObject player)
    {
        JsonObject reply = new JsonObject();
        if ((bool?)request["force_refresh"] == true)
        {
            JsonObject cost = Config["pvp_new_match_cost"].AsObject();
            if (!Spend(player, (string)cost["currency"], (int)cost["amount"]))
            {
                return Refuse(REQUEST_OPPONENTS, INSUFFICIENTFUNDS);
            }
            player["opponent_offset"] = ((int?)player["opponent_offset"] ?? 0) + (int)Config["opponents_per_request"];
            reply["currencies"] = new JsonObject { [(string)cost["currency"]] = Currency(player, (string)cost["currency"]) };
        }
        JsonNode[] candidates = Players.Where(p => p["pvp_defense"] != null && (string)p["id"] != (string)player["id"]).ToArray();
        int offset = (int?)player["opponent_offset"] ?? 0;
        JsonArray opponents = new JsonArray();
        for (int i = 0; i < Math.Min((int)Config["opponents_per_request"], candidates.Length); i++)
        {
            JsonNode opponent = candidates[(offset + i) % candidates.Length];
            opponents.Add(new JsonObject
            {
                ["id"] = (string)opponent["id"],
                ["name"] = (string)opponent["name"],
                ["win_delta"] = 20,
                ["lose_delta"] = 10,
                ["wrestlers"] = opponent["pvp_defense"].DeepClone(),
            });
        }
        player["offered_opponents"] = new JsonArray(opponents.Select(o => (JsonNode)(string)o["id"]).ToArray());
        reply["opponents"] = opponents;
        return Reply(true, null, (REQUEST_OPPONENTS, reply));
    }

    /// <summary>Starts a match against an offered opponent, unless the match cooldown runs; it starts the cooldown.</summary>
    private JsonObject StartPvpMatch(JsonObject request, JsonObject player)
    {
        if (!(player["offered_opponents"]?.AsArray().Any(o => (string)o == (string)request["opponent_id"]) ?? false))
        {
            return Refuse(MATCH_START, INVALIDOPPONENT);
        }
        JsonObject pvp = GetPvpState(player);
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if ((long)pvp["pvp_cooldown_time"] > now)
        {
            return Refuse(MATCH_START, ONMATCHCOOLDOWN);
        }
        pvp["pvp_cooldown_time"] = now + (int)Config["pvp_cooldown_seconds"];
        return Reply(true, null, (MATCH_START, new JsonObject { ["opponent_id"] = (string)request["opponent_id"], ["pvp_cooldown_time"] = (long)pvp["pvp_cooldown_time"] }));
    }

    /// <summary>Ends the match cooldown for the replay cost.</summary>
    private JsonObject ClearCooldown(JsonObject request, JsonObject player)
    {
        JsonObject cost = Config["pvp_replay_cost"].AsObject();
        if (!Spend(player, (string)cost["currency"], (int)cost["amount"]))
        {
            return Refuse(CLEAR_PVP_COOLDOWN, INSUFFICIENTFUNDS);
        }
        GetPvpState(player)["pvp_cooldown_time"] = 0L;
        return Reply(true, null, (CLEAR_PVP_COOLDOWN, new JsonObject
        {
            ["pvp_cooldown_time"] = 0,
            ["currencies"] = new JsonObject { [(string)cost["currency"]] = Currency(player, (string)cost["currency"]) },
        }));
    }

    /// <summary>Keeps the player's PVP name and teams, which other players then fight.</summary>
    private JsonObject SetPvp(JsonObject request, JsonObject player)
    {
        player["pvp_name"] = (string)request["name"];
        if (request["defense"] != null)
        {
            player["pvp_defense"] = new JsonArray(request["defense"].AsArray().Select(id => (JsonNode)new JsonObject { ["id"] = (string)id, ["level"] = 1 }).ToArray());
        }
        return Reply(true, null, (SET_PVP, new JsonObject()));
    }

    private JsonObject GetPvpState(JsonObject player)
    {
        return (player["pvp"] ??= new JsonObject { ["rankpoint"] = 0, ["fame"] = 0, ["pvp_cooldown_time"] = 0L }).AsObject();
    }

    private JsonNode FeudOf(JsonObject player)
    {
        return List("faction_feuds").FirstOrDefault(f => f["factions"].AsArray().Any(id => (string)id == (string)player["faction"]));
    }

    /// <summary>The feud of the player's faction: its phase, slots, both sides' members and the claims; empty without one.</summary>
    private JsonObject FeudJson(JsonObject player)
    {
        JsonNode feud = FeudOf(player);
        if (feud == null)
        {
            return new JsonObject();
        }
        string own = (string)player["faction"];
        string other = feud["factions"].AsArray().Select(id => (string)id).First(id => id != own);
        return new JsonObject
        {
            ["state"] = (string)feud["state"],
            ["feud"] = new JsonObject { ["id"] = (string)feud["id"], ["slots"] = new JsonArray(feud["slots"].AsArray().Select(s => (JsonNode)new JsonObject { ["title"] = (string)s["title"] }).ToArray()) },
            ["alliance"] = SideJson(feud, own),
            ["opponent"] = SideJson(feud, other),
            ["claims"] = feud["claims"].DeepClone(),
        };
    }

    private JsonObject SideJson(JsonNode feud, string factionId)
    {
        JsonObject members = feud["members"].AsObject();
        JsonArray side = new JsonArray();
        foreach (JsonNode p in Players.Where(p => (string)p["faction"] == factionId && members.ContainsKey((string)p["id"])))
        {
            JsonObject member = (JsonObject)members[(string)p["id"]].DeepClone();
            member["id"] = (string)p["id"];
            member["name"] = (string)p["name"];
            side.Add(member);
        }
        return new JsonObject { ["members"] = side };
    }

    /// <summary>Claims an opposing team for one of the player's teams; refused while anyone claims that team.</summary>
    private JsonObject ClaimFeudOpponent(JsonObject request, JsonObject player)
    {
        JsonNode feud = FeudOf(player);
        if (feud == null)
        {
            return Refuse(FF_CLAIM_OPPONENT, NOTFOUND);
        }
        JsonArray claims = feud["claims"].AsArray();
        if (claims.Any(c => (string)c["target_team_id"] == (string)request["opponent_team_id"]))
        {
            return Refuse(FF_CLAIM_OPPONENT, ALREADYEXISTS);
        }
        JsonObject claim = new JsonObject
        {
            ["member_id"] = (string)player["id"],
            ["team_id"] = (string)request["team_id"],
            ["target_member_id"] = (string)request["opponent_id"],
            ["target_team_id"] = (string)request["opponent_team_id"],
        };
        claims.Add(claim);
        return Reply(true, null, (FF_CLAIM_OPPONENT, (JsonObject)claim.DeepClone()));
    }
}
