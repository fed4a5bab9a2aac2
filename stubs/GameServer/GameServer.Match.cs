// Stand-in for the game's server: not the real server. The wrestler, match, currency and store routes.
using System;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    /// <summary>A wrestler's HP now: what it had plus what has come back since, up to full.</summary>
    private int CurrentHp(JsonNode wrestler)
    {
        long minutes = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)wrestler["hp_time"]) / 60;
        return (int)Math.Min((int)wrestler["max_hp"], (int)wrestler["hp"] + minutes * (int)Config["hp_regen_per_minute"]);
    }

    private static JsonNode Wrestler(JsonObject player, string formId)
    {
        return player["wrestlers"]?.AsArray().FirstOrDefault(w => (string)w["id"] == formId);
    }

    /// <summary>Heals a wrestler to full for the health packs that takes (hp_per_health_pack each).</summary>
    private JsonObject HealMax(JsonObject request, JsonObject player)
    {
        JsonNode wrestler = Wrestler(player, (string)request["wrestler_id"]);
        if (wrestler == null)
        {
            return Refuse(HEAL_WRESTLER, NOTFOUND);
        }
        int missing = (int)wrestler["max_hp"] - CurrentHp(wrestler);
        if (missing <= 0)
        {
            return Refuse(HEAL_WRESTLER, ALREADYATFULLHEALTH);
        }
        int perPack = (int)Config["hp_per_health_pack"];
        if (!Spend(player, "HealthPack", (missing + perPack - 1) / perPack))
        {
            return Refuse(HEAL_WRESTLER, NOTENOUGHRESOURCES);
        }
        wrestler["hp"] = (int)wrestler["max_hp"];
        wrestler["hp_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return Reply(true, null, (HEAL_WRESTLER, new JsonObject
        {
            ["wrestler_id"] = (string)wrestler["id"],
            ["current_hp"] = (int)wrestler["hp"],
            ["currencies"] = new JsonObject { ["HealthPack"] = Currency(player, "HealthPack") },
        }));
    }

    /// <summary>
    /// Starts a match: refused for a quest the player has not reached (a "pve" match) or a wrestler of
    /// the player's at 0 HP.
    /// </summary>
    private JsonObject StartMatch(JsonObject request, JsonObject player)
    {
        string matchType = (string)request["match_type"];
        if (matchType == "pve" && !player["quests_reached"].AsArray().Any(q => (string)q == (string)request["quest_id"]))
        {
            return Refuse(START_MATCH, PVEPROGRESSQUESTLOCKED);
        }
        foreach (JsonNode id in request["wrestler_ids"].AsArray())
        {
            JsonNode wrestler = Wrestler(player, (string)id);
            if (wrestler != null && CurrentHp(wrestler) <= 0)
            {
                return Refuse(START_MATCH, JAEGERINJURED);
            }
        }
        player["match"] = new JsonObject { ["type"] = matchType, ["quest_id"] = (string)request["quest_id"], ["wrestler_ids"] = request["wrestler_ids"].DeepClone() };
        return Reply(true, null, (START_MATCH, new JsonObject { ["match_type"] = matchType }));
    }

    /// <summary>Converts currency through a store offer, count times.</summary>
    private JsonObject ConvertCurrency(JsonObject request, JsonObject player)
    {
        JsonNode offer = List("store").FirstOrDefault(s => (string)s["id"] == (string)request["store_id"]);
        if (offer == null)
        {
            return Refuse(CONVERT_CURRENCY, INVALIDCONVERSION);
        }
        int count = (int?)request["count"] ?? 1;
        if (!Spend(player, (string)offer["from"], (int)offer["from_amount"] * count))
        {
            return Refuse(CONVERT_CURRENCY, INSUFFICIENTFUNDS);
        }
        string to = (string)offer["to"];
        player["currencies"][to] = Currency(player, to) + (int)offer["to_amount"] * count;
        return Reply(true, null, (CONVERT_CURRENCY, new JsonObject
        {
            ["currencies"] = new JsonObject { [(string)offer["from"]] = Currency(player, (string)offer["from"]), [to] = Currency(player, to) },
        }));
    }

    /// <summary>Nothing is ever paid here: every purchase is answered unpaid.</summary>
    private JsonObject VerifyPurchase(JsonObject request, JsonObject player)
    {
        return Refuse(VERIFY_AND_AWARD_PURCHASE, INSUFFICIENTFUNDS);
    }

    /// <summary>The grab bags of the kind asked for that are in stock.</summary>
    private JsonObject PurchasableBags(JsonObject request, JsonObject player)
    {
        JsonArray bags = new JsonArray(List("grab_bags").Where(b => (string)b["filter"] == (string)request["filter"] && (int)b["stock"] > 0).Select(b => b.DeepClone()).ToArray());
        return Reply(true, null, (GRABBAG_PURCHASABLE, new JsonObject { ["bags"] = bags }));
    }
}
