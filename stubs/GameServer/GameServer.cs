// Stand-in for the game's server: not the real server. A small HTTP server on 127.0.0.1 that answers
// each route the client sends, computing every answer from in-memory state seeded from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public partial class GameServer : IDisposable
{
    // Message types of the client's ICMPMessageType that the routes answer with or queue.
    private const int CHECK_SESSION_TOKEN = 90;
    private const int GET_PLAYER_ALLIANCE = 201;
    private const int SET_MEMBER_RANK = 205;
    private const int GET_OPEN_ALLIANCES = 206;
    private const int APPROVE_INVITE_TO_ALLIANCE_RECEIVED = 218;
    private const int KICK_ALLIANCE_MEMBER = 221;
    private const int ADD_ALLIANCE_MEMBER = 222;
    private const int REMOVE_ALLIANCE_MEMBER = 223;
    private const int DOES_ALLIANCE_EXIST = 250;
    private const int GET_ALL_ALLIANCES_BY_NAME = 260;
    private const int VERIFY_AND_AWARD_PURCHASE = 98;
    private const int CLAIM_MAIL_REWARDS = 310;
    private const int REQUEST_OPPONENTS = 2005;
    private const int MATCH_START = 2007;
    private const int SET_PVP = 2040;
    private const int CLEAR_PVP_COOLDOWN = 2081;
    private const int CONVERT_CURRENCY = 3012;
    private const int GRABBAG_PURCHASABLE = 6505;
    private const int HEAL_WRESTLER = 7006;
    private const int START_MATCH = 8000;
    private const int GET_FACTION_FEUD = 11000;
    private const int FF_CLAIM_OPPONENT = 11120;
    private const int GET_TOURNAMENTS = 2001;
    private const int GET_PVP = 2050;
    private const int GET_BAN_STATUS = 3110;
    private const int GET_RULES_BASED_EVENTS_PROGRESS = 3401;
    private const int CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD = 3403;
    // The client's WhiplashErrorCode values the routes refuse with.
    private const int MAILNOTFOUND = -40;
    private const int INVALIDOPPONENT = -2010;
    private const int ONMATCHCOOLDOWN = -2059;
    private const int INSUFFICIENTFUNDS = -2090;
    private const int INVALIDCONVERSION = -2100;
    private const int PVEPROGRESSQUESTLOCKED = -2112;
    private const int ALREADYEXISTS = -2900;
    private const int NOTFOUND = -2901;
    private const int ALREADYATFULLHEALTH = -3002;
    private const int JAEGERINJURED = -3006;
    private const int NOTENOUGHRESOURCES = -11;
    private const int NOTREADY = -2903;
    private const int ALREADYFINISHED = -2904;

    private readonly HttpListener mListener = new HttpListener();
    private readonly JsonObject mState;
    private readonly Dictionary<string, Func<JsonObject, JsonObject, JsonObject>> mRoutes;

    public string Url { get; }

    /// <summary>The server's state, as seeded and changed since.</summary>
    public JsonObject State
    {
        get { return mState; }
    }

    /// <summary>Seeds the state from seedPath and listens on 127.0.0.1:port.</summary>
    public GameServer(string seedPath, int port)
    {
        mState = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        foreach (JsonNode player in Players)
        {
            int minutes = (int)player["last_online_minutes"];
            player["last_online"] = minutes == 0 ? 0 : now - minutes * 60000L;
            foreach (JsonNode wrestler in player["wrestlers"]?.AsArray() ?? new JsonArray())
            {
                wrestler["hp_time"] = now / 1000;
            }
        }
        mRoutes = new Dictionary<string, Func<JsonObject, JsonObject, JsonObject>>
        {
            { "ic_multiplayer/send_session_token/", StartSession },
            { "ic_syndicate/get_open_syndicates/", GetOpenFactions },
            { "ic_syndicate/get_all_syndicates_by_name/", SearchFactions },
            { "ic_syndicate/does_syndicate_exist/", FactionExists },
            { "ic_syndicate/approve_application/", ApproveApplication },
            { "ic_syndicate/leave_syndicate/", LeaveFaction },
            { "ic_syndicate/kick_member/", KickMember },
            { "ic_syndicate/promote_syndicate_member/", PromoteMember },
            { "ic_syndicate/demote_syndicate_member/", DemoteMember },
            { "ic_syndicate/r12/promote_syndicate_member/", PromoteMember },
            { "ic_syndicate/r12/demote_syndicate_member/", DemoteMember },
            { "wp_tournament/r6/get_tournaments/", GetTournaments },
            { "wp_tournament/r6/get_pvp/", GetPvp },
            { "ic_mail/claim_mail_rewards/", ClaimMailRewards },
            { "ic_mail/read_mail/", ReadMail },
            { "wp_rules_events/claim_milestone_reward/", ClaimEventMilestone },
            { "wp_tournament/r6/request_opponents/", RequestOpponents },
            { "wp_tournament/r6/match_start/", StartPvpMatch },
            { "wp_tournament/r6/clear_match_cooldown/", ClearCooldown },
            { "wp_tournament/r6/set_pvp/", SetPvp },
            { "wp_faction_feud/faction_feud/claim_opponent/", ClaimFeudOpponent },
            { "wp_superstars/superstar/heal_max/", HealMax },
            { "wp_match/match/start_match/", StartMatch },
            { "wp_userdata/convert_user_currency/", ConvertCurrency },
            { "ic_billing/r7/verify_and_award_purchase/", VerifyPurchase },
            { "wp_grabbag/get_purchasable_bags/", PurchasableBags },
        };
        Url = "http://127.0.0.1:" + port + "/";
        mListener.Prefixes.Add(Url);
    }

    public void Start()
    {
        mListener.Start();
        Task.Run(Listen);
    }

    public void Dispose()
    {
        mListener.Close();
    }

    private async Task Listen()
    {
        while (mListener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await mListener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string route = context.Request.Url.AbsolutePath.TrimStart('/');
        JsonObject reply;
        Func<JsonObject, JsonObject, JsonObject> handler;
        if (mRoutes.TryGetValue(route, out handler))
        {
            JsonObject request;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                request = JsonNode.Parse(reader.ReadToEnd()).AsObject();
            }
            lock (mState)
            {
                JsonObject player = FindOrAddPlayer((string)request["player_id"]);
                reply = handler(request, player);
                Deliver(player, reply);
            }
        }
        else
        {
            context.Response.StatusCode = 404;
            reply = Reply(false, null);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    /// <summary>A reply: whether it succeeded, its data, and the messages {type, data} for the client.</summary>
    private static JsonObject Reply(bool success, JsonObject data, params (int type, JsonObject data)[] messages)
    {
        JsonArray list = new JsonArray();
        foreach ((int type, JsonObject messageData) in messages)
        {
            list.Add(new JsonObject { ["type"] = type, ["data"] = messageData });
        }
        return new JsonObject { ["success"] = success, ["data"] = data ?? new JsonObject(), ["messages"] = list };
    }

    private JsonArray List(string name)
    {
        return mState[name].AsArray();
    }

    private JsonArray Players
    {
        get { return List("players"); }
    }

    private JsonArray Factions
    {
        get { return List("factions"); }
    }

    /// <summary>A reply refusing the call with one of the client's error codes, in a message of type.</summary>
    private static JsonObject Refuse(int type, int errorCode)
    {
        return Reply(false, null, (type, new JsonObject { ["error_code"] = errorCode }));
    }

    private JsonObject Config
    {
        get { return mState["config"].AsObject(); }
    }

    private static int Currency(JsonObject player, string currency)
    {
        return (int?)player["currencies"]?[currency] ?? 0;
    }

    /// <summary>Takes amount of a currency from the player; false, taking nothing, when the player has less.</summary>
    private static bool Spend(JsonObject player, string currency, int amount)
    {
        if (Currency(player, currency) < amount)
        {
            return false;
        }
        player["currencies"][currency] = Currency(player, currency) - amount;
        return true;
    }

    /// <summary>Adds rewards (currency to amount) to the player's currencies.</summary>
    private static void Grant(JsonObject player, JsonObject rewards, JsonObject total)
    {
        JsonObject currencies = (player["currencies"] ??= new JsonObject()).AsObject();
        foreach (KeyValuePair<string, JsonNode> reward in rewards)
        {
            currencies[reward.Key] = Currency(player, reward.Key) + (int)reward.Value;
            total[reward.Key] = ((int?)total[reward.Key] ?? 0) + (int)reward.Value;
        }
    }

    /// <summary>A player the server has not seen joins as a new player without a faction.</summary>
    private JsonObject FindOrAddPlayer(string id)
    {
        JsonNode player = Players.FirstOrDefault(p => (string)p["id"] == id);
        if (player == null)
        {
            player = new JsonObject { ["id"] = id, ["name"] = "Player", ["level"] = 1, ["power"] = 0L, ["faction"] = null, ["role"] = 0, ["last_online"] = 0L };
            Players.Add(player);
        }
        return player.AsObject();
    }

    private JsonNode FactionOf(JsonObject player)
    {
        return Factions.FirstOrDefault(f => (string)f["id"] == (string)player["faction"]);
    }

    private List<JsonNode> MembersOf(JsonNode faction)
    {
        return Players.Where(p => (string)p["faction"] == (string)faction["id"]).ToList();
    }

    private JsonObject FactionJson(JsonNode faction)
    {
        List<JsonNode> members = MembersOf(faction);
        return new JsonObject
        {
            ["id"] = (string)faction["id"],
            ["name"] = (string)faction["name"],
            ["level"] = (int)faction["level"],
            ["power"] = members.Sum(m => (long)m["power"]),
            ["symbol"] = (string)faction["symbol"],
            ["recruitment_status"] = (string)faction["recruitment_status"],
            ["member_count"] = members.Count,
            ["max_member_count"] = (int)faction["max_members"],
            ["member_ids"] = new JsonArray(members.Select(m => (JsonNode)(string)m["id"]).ToArray()),
        };
    }

    private static JsonObject MemberJson(JsonNode player)
    {
        return new JsonObject
        {
            ["id"] = (string)player["id"],
            ["name"] = (string)player["name"],
            ["level"] = (int)player["level"],
            ["power"] = (long)player["power"],
            ["role"] = (int)player["role"],
            ["alliance_id"] = (string)player["faction"],
            ["last_online"] = (long)player["last_online"],
        };
    }

    private static JsonObject AllianceList(IEnumerable<JsonObject> factions)
    {
        return new JsonObject { ["alliances"] = new JsonArray(factions.ToArray<JsonNode>()) };
    }

    /// <summary>The player's faction and its members ({alliance, members}); a null alliance without one.</summary>
    private JsonObject PlayerAllianceJson(JsonObject player)
    {
        JsonNode faction = FactionOf(player);
        JsonObject alliance = new JsonObject { ["alliance"] = faction == null ? null : FactionJson(faction) };
        if (faction != null)
        {
            alliance["members"] = new JsonArray(MembersOf(faction).Select(m => (JsonNode)MemberJson(m)).ToArray());
        }
        return alliance;
    }

    /// <summary>
    /// Starting a session answers with the player's faction and its members, tournament suspension and
    /// event progress.
    /// </summary>
    private JsonObject StartSession(JsonObject request, JsonObject player)
    {
        JsonArray events = new JsonArray(List("rbe_progress").Where(p => (string)p["player"] == (string)player["id"]).Select(p => p.DeepClone()).ToArray());
        return Reply(true, null, (CHECK_SESSION_TOKEN, new JsonObject()), (GET_PLAYER_ALLIANCE, PlayerAllianceJson(player)),
            (GET_BAN_STATUS, new JsonObject { ["tournament_suspended"] = (bool?)player["tournament_suspended"] ?? false }),
            (GET_RULES_BASED_EVENTS_PROGRESS, new JsonObject { ["events"] = events }),
            (GET_FACTION_FEUD, FeudJson(player)));
    }

    /// <summary>Factions a player can still join: not closed and not full.</summary>
    private JsonObject GetOpenFactions(JsonObject request, JsonObject player)
    {
        IEnumerable<JsonObject> open = Factions.Select(FactionJson)
            .Where(f => (string)f["recruitment_status"] != "closed" && (int)f["member_count"] < (int)f["max_member_count"]);
        return Reply(true, null, (GET_OPEN_ALLIANCES, AllianceList(open)));
    }

    /// <summary>Every faction whose name holds the term, whatever the case.</summary>
    private JsonObject SearchFactions(JsonObject request, JsonObject player)
    {
        string term = (string)request["name"] ?? string.Empty;
        IEnumerable<JsonObject> found = Factions.Where(f => ((string)f["name"]).Contains(term, StringComparison.OrdinalIgnoreCase)).Select(FactionJson);
        return Reply(true, null, (GET_ALL_ALLIANCES_BY_NAME, AllianceList(found)));
    }

    private JsonObject FactionExists(JsonObject request, JsonObject player)
    {
        bool exists = Factions.Any(f => (string)f["id"] == (string)request["alliance_id"]);
        return Reply(true, null, (DOES_ALLIANCE_EXIST, new JsonObject { ["exists"] = exists }));
    }
}
