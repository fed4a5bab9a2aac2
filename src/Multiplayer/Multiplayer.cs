/*
 * Builds one server operation per game request by pairing an ICUrls route with the session, a
 * dictionary of named parameters and an optional callback. Only ExecuteBlockingGetPVPData calls
 * Execute itself; it first registers a block with ICMultiplayer so the player waits for the
 * GET_PVP reply. Every other method returns the op without calling Execute on it. Parameter keys
 * are the snake_case strings written in each method, and some differ from the C# parameter names.
 */
using System.Collections.Generic;
using MisaFen;

namespace Multiplayer
{
    public enum ChatChannel
    {
        Global = 0,
        /// <summary>
        /// Implicit numbering makes Faction 1 and FFeud 2, so inserting a member before them shifts
        /// their values.
        /// </summary>
        Faction,
        FFeud
    }

    public delegate void SuccessCallback(MisaFen.ResponseFlag flag);

    /// <summary>
    /// Builds the server op for each call the game makes: its route, the session and the parameters.
    /// </summary>
    public static class Multiplayer
    {
        public static TFServerOp GetOpenAlliances(SessionManager.Session session, MessageCallback callback)
        {
            // Calls that send no parameters still pass a new empty dictionary rather than null,
            // and each call builds its own.
            return new TFServerOp(ICUrls.GET_OPEN_ALLIANCES_URL, session, new Dictionary<string, object>(), callback);
        }

        public static TFServerOp GetAllAlliancesByName(SessionManager.Session session, string name, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.GET_ALL_ALLIANCES_BY_NAME_URL, session, new Dictionary<string, object> { { "name", name } }, callback);
        }

        public static TFServerOp GetTournaments(SessionManager.Session session, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.GET_TOURNAMENTS, session, new Dictionary<string, object>(), callback);
        }

        /// <summary>
        /// Asks for the player's PVP standing and holds the player until it comes, handler deciding as in
        /// ICMultiplayer.BlockTillMessage.
        /// </summary>
        public static TFServerOp ExecuteBlockingGetPVPData(SessionManager.Session session, MessageCallback callback, System.Func<int, bool> handler)
        {
            // The op is built first because BlockTillMessage needs it as an argument.
            TFServerOp op = new TFServerOp(ICUrls.GET_PVP, session, new Dictionary<string, object>(), callback);
            // The block is registered before Execute runs, so the wait already exists when the
            // request goes out; handler receives an int, as in BlockTillMessage.
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.GET_PVP, handler, op);
            op.Execute();
            // The same op is returned after Execute, so the caller does not need to run it again.
            return op;
        }

        public static TFServerOp ClaimMailRewards(SessionManager.Session session, string[] mailIds, MessageCallback callback)
        {
            // The mailIds array is stored by reference, not copied, so later changes to it show in
            // this parameter set.
            return new TFServerOp(ICUrls.CLAIM_MAIL_REWARDS_URL, session, new Dictionary<string, object> { { "mail_ids", mailIds } }, callback);
        }

        /// <summary>
        /// The callback defaults to null, so callers may omit it.
        /// </summary>
        public static TFServerOp ReadMail(SessionManager.Session session, string mailId, MessageCallback callback = null)
        {
            return new TFServerOp(ICUrls.READ_MAIL_URL, session, new Dictionary<string, object> { { "mail_id", mailId } }, callback);
        }

        /// <summary>
        /// Starts a PVP match against the opponent.
        /// </summary>
        public static TFServerOp MatchStart(SessionManager.Session session, string opponentId, MessageCallback callback)
        {
            // This uses the MATCH_START route with one opponent id, unlike StartMatch, which uses
            // START_MATCH with a full team and match settings.
            return new TFServerOp(ICUrls.MATCH_START, session, new Dictionary<string, object> { { "opponent_id", opponentId } }, callback);
        }

        /// <summary>
        /// Heals the wrestler to full, for health packs.
        /// </summary>
        public static TFServerOp HealWrestlerMax(SessionManager.Session session, string wrestlerId, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.WRESTLER_HEAL_MAX_URL, session, new Dictionary<string, object> { { "wrestler_id", wrestlerId } }, callback);
        }

        public static TFServerOp StartMatch(SessionManager.Session session, string[] wrestlerIds, string matchType, string bookId, int difficulty,
            string leagueId, string questId, string[] consumableIds, MessageCallback callback)
        {
            // All seven keys are always added, even when a value is null; difficulty is stored as
            // a boxed int.
            return new TFServerOp(ICUrls.START_MATCH, session, new Dictionary<string, object>
            {
                { "wrestler_ids", wrestlerIds },
                { "match_type", matchType },
                { "book_id", bookId },
                { "difficulty", difficulty },
                { "league_id", leagueId },
                { "quest_id", questId },
                { "consumable_ids", consumableIds },
            }, callback);
        }

        /// <summary>
        /// Asks for PVP opponents; a forced refresh picks new ones, for soft currency.
        /// </summary>
        public static TFServerOp RequestOpponents(SessionManager.Session session, bool forceRefresh, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.REQUEST_OPPONENTS, session, new Dictionary<string, object> { { "force_refresh", forceRefresh } }, callback);
        }

        public static TFServerOp ClearPVPCooldown(SessionManager.Session session, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.CLEAR_PVP_COOLDOWN, session, new Dictionary<string, object>(), callback);
        }

        /// <summary>
        /// Claims an opposing faction member's team in a feud brawl, for the player's team.
        /// </summary>
        public static TFServerOp ClaimOpponent(SessionManager.Session session, string opponentMemberId, string playerTeamId, string opponentTeamId, MessageCallback callback)
        {
            // Keys differ from parameter names: opponentMemberId goes under "opponent_id" and
            // playerTeamId under "team_id".
            return new TFServerOp(ICUrls.FF_CLAIM_OPPONENT, session, new Dictionary<string, object>
            {
                { "opponent_id", opponentMemberId },
                { "team_id", playerTeamId },
                { "opponent_team_id", opponentTeamId },
            }, callback);
        }

        /// <summary>
        /// The callback defaults to null, so callers may omit it.
        /// </summary>
        public static TFServerOp DoesAllianceExist(SessionManager.Session session, string allianceId, MessageCallback callback = null)
        {
            return new TFServerOp(ICUrls.DOES_ALLIANCE_EXIST, session, new Dictionary<string, object> { { "alliance_id", allianceId } }, callback);
        }
    }
}
