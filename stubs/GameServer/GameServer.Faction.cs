// Stand-in for the game's server: not the real server. The faction membership routes: each change
// queues, for each player it touches, the message that player's client receives; the player's next
// reply, to any route, carries it (the caller's own reply, when the caller is touched).
using System.Collections.Generic;
using System.Text.Json.Nodes;

public partial class GameServer
{
    private readonly Dictionary<string, List<JsonObject>> mQueued = new Dictionary<string, List<JsonObject>>();

    /// <summary>Queues a message {type, data} for each of the players.</summary>
    private void Queue(List<JsonNode> players, int type, JsonObject data)
    {
        foreach (JsonNode player in players)
        {
            List<JsonObject> queue;
            if (!mQueued.TryGetValue((string)player["id"], out queue))
            {
                queue = new List<JsonObject>();
                mQueued[(string)player["id"]] = queue;
            }
            queue.Add(new JsonObject { ["type"] = type, ["data"] = data.DeepClone() });
        }
    }

    /// <summary>Adds the messages queued for the player to its reply, and empties its queue.</summary>
    private void Deliver(JsonObject player, JsonObject reply)
    {
        List<JsonObject> queue;
        if (mQueued.Remove((string)player["id"], out queue))
        {
            foreach (JsonObject message in queue)
            {
                reply["messages"].AsArray().Add(message);
            }
        }
    }

    /// <summary>The applicant (user_id) joins the player's faction: it gets the faction, each member the new one.</summary>
    private JsonObject ApproveApplication(JsonObject request, JsonObject player)
    {
        JsonObject applicant = FindOrAddPlayer((string)request["user_id"]);
        List<JsonNode> members = MembersOf(FactionOf(player));
        applicant["faction"] = (string)player["faction"];
        applicant["role"] = 0;
        Queue(members, ADD_ALLIANCE_MEMBER, new JsonObject { ["user"] = MemberJson(applicant) });
        Queue(new List<JsonNode> { applicant }, APPROVE_INVITE_TO_ALLIANCE_RECEIVED, PlayerAllianceJson(applicant));
        return Reply(true, null);
    }

    private JsonObject LeaveFaction(JsonObject request, JsonObject player)
    {
        return RemoveMember(player, REMOVE_ALLIANCE_MEMBER);
    }

    private JsonObject KickMember(JsonObject request, JsonObject player)
    {
        return RemoveMember(FindOrAddPlayer((string)request["user_id"]), KICK_ALLIANCE_MEMBER);
    }

    /// <summary>Takes the member out of its faction; each member it had, the one removed too, gets a message of type.</summary>
    private JsonObject RemoveMember(JsonObject member, int type)
    {
        Queue(MembersOf(FactionOf(member)), type, new JsonObject { ["alliance_id"] = (string)member["faction"], ["user_id"] = (string)member["id"] });
        member["faction"] = null;
        member["role"] = 0;
        return Reply(true, null);
    }

    private JsonObject PromoteMember(JsonObject request, JsonObject player)
    {
        return SetRole(FindOrAddPlayer((string)request["user_id"]), 1);
    }

    private JsonObject DemoteMember(JsonObject request, JsonObject player)
    {
        return SetRole(FindOrAddPlayer((string)request["user_id"]), -1);
    }

    /// <summary>Moves the member's role by step; each member of its faction gets the member and the role it had.</summary>
    private JsonObject SetRole(JsonObject member, int step)
    {
        int previous = (int)member["role"];
        member["role"] = previous + step;
        Queue(MembersOf(FactionOf(member)), SET_MEMBER_RANK, new JsonObject { ["user"] = MemberJson(member), ["prev_role"] = previous });
        return Reply(true, null);
    }
}
