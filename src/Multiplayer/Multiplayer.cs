using System.Collections.Generic;
using MisaFen;

namespace Multiplayer
{
    public enum ChatChannel
    {
        /// <summary>
        /// Global is 0, so an unset channel reads as Global. Faction is 1 and FFeud is 2, because
        /// both follow implicitly.
        /// </summary>
        Global = 0,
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
            TFServerOp op = new TFServerOp(ICUrls.GET_PVP, session, new Dictionary<string, object>(), callback);
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.GET_PVP, handler, op);
            op.Execute();
            return op;
        }

        public static TFServerOp ClaimMailRewards(SessionManager.Session session, string[] mailIds, MessageCallback callback)
        {
            return new TFServerOp(ICUrls.CLAIM_MAIL_REWARDS_URL, session, new Dictionary<string, object> { { "mail_ids", mailIds } }, callback);
        }

        public static TFServerOp ReadMail(SessionManager.Session session, string mailId, MessageCallback callback = null)
        {
            return new TFServerOp(ICUrls.READ_MAIL_URL, session, new Dictionary<string, object> { { "mail_id", mailId } }, callback);
        }

        public static TFServerOp DoesAllianceExist(SessionManager.Session session, string allianceId, MessageCallback callback = null)
        {
            return new TFServerOp(ICUrls.DOES_ALLIANCE_EXIST, session, new Dictionary<string, object> { { "alliance_id", allianceId } }, callback);
        }
    }
}
