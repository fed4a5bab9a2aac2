/*
 * Defines the integer identifiers for multiplayer messages, grouped by feature into numeric bands,
 * and two small value holders. MultiplayerCallback bundles a payload list, a handler of type
 * MessageCallback, a success flag and a captured call stack. ICMessageResponse pairs an error code
 * with a continue flag and optional extra data. The identifiers are plain int constants rather
 * than an enum, so any int is accepted where one is expected and no name is recoverable from a
 * value at runtime. Nothing here keeps mutable shared state or needs calls in a given order; the
 * types only carry values between other code.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaFen
{
    //
    // Summary:
    //     Identifiers for ICMP
    public class ICMPMessageType
    {
        /// <summary>
        /// Every value in this class is distinct, and new ones must stay so. Declaration order does
        /// not follow numeric order, so search the whole class by value before adding one.
        /// Constants are compiled into the code that uses them, so changing a number here reaches
        /// other assemblies only after they are rebuilt.
        /// </summary>
        public const int UNIQUE_PLAYERNAME_CHECK = 17;
        public const int SERVER_MESSAGE = 21;
        public const int GET_PLAYER_PROFILE_BY_ID = 47;
        public const int GET_PLAYER_PROFILE = 48;
        public const int CHECK_SESSION_TOKEN = 90;       

        //No Operation
        public const int CALLBACK_DATA = 1000;
        /// <summary>
        /// NONE takes 2000, directly below the tournament band that starts at 2001. A new command
        /// in the 2000s must skip this value.
        /// </summary>
        public const int NONE = 2000;

        //*** Multiplayer Player Settings
        public const int GET_USER_RESOURCES = 2090;  

        //*** Multiplayer Payments
        //-user resources
        public const int CREATE_USER_RESOURCES = 3000;       
        /// <summary>
        /// The currency commands leave gaps: 3013 and 3014 are free between CONVERT_CURRENCY and
        /// GET_CURRENCY.
        /// </summary>
        public const int ADD_CURRENCY = 3010;
        public const int SET_CURRENCY = 3011;
        public const int CONVERT_CURRENCY = 3012;
        public const int GET_CURRENCY = 3015;
        public const int GET_ALL_CURRENCY = 3016;
        /// <summary>
        /// This sits under the payments heading but uses the low band, beside 90 and 98. The
        /// heading comments group constants by feature, not by value.
        /// </summary>
        public const int GRANT_VIDEO_REWARD = 97;
        //- Unlockables
        public const int VERIFY_AND_AWARD_PURCHASE = 98;

        //*** Multiplayer Alliance/Faction
        public const int ALLIANCE_CREATED = 200;
        /// <summary>
        /// The alliance band runs without gaps from 200 to 243. After that it jumps: 244 to 248 are
        /// free before 249, and there are further gaps up to 268.
        /// </summary>
        public const int GET_PLAYER_ALLIANCE = 201;
        public const int GET_ALLIANCE = 202;
        public const int UPDATE_PLAYER_ALLIANCE_DATA = 203;
        public const int TRANSFER_LEADERSHIP = 204;
        public const int SET_MEMBER_RANK = 205;
        public const int GET_OPEN_ALLIANCES = 206;

        public const int JOIN_ALLIANCE = 207;
        public const int GET_OPEN_ALLIANCES_BY_NAME = 208;
        public const int LEAVE_ALLIANCE = 209;

        /// <summary>
        /// Paired messages use consecutive numbers, with SENT first and RECEIVED one above it (210
        /// and 211). The later pairs keep that step, for example 240 and 241.
        /// ACCEPT_INVITE_TO_ALLIANCE (216) has no partner, so the two pairs after it start on odd
        /// numbers.
        /// </summary>
        public const int APPLY_TO_ALLIANCE_SENT = 210;
        public const int APPLY_TO_ALLIANCE_RECEIVED = 211;


        public const int INVITE_TO_ALLIANCE_SENT = 212;
        public const int INVITE_TO_ALLIANCE_RECEIVED = 213;

        //revoke = to take back
        public const int REVOKE_APPLICATION_TO_ALLIANCE_SENT = 214;
        public const int REVOKE_APPLICATION_TO_ALLIANCE_RECEIVED = 215;

        public const int ACCEPT_INVITE_TO_ALLIANCE = 216;

        public const int APPROVE_INVITE_TO_ALLIANCE_SENT = 217;
        public const int APPROVE_INVITE_TO_ALLIANCE_RECEIVED = 218;


        public const int REJECT_INVITE_TO_ALLIANCE_SENT = 219;
        public const int REJECT_INVITE_TO_ALLIANCE_RECEIVED = 220;

        //alliance privileges
        public const int KICK_ALLIANCE_MEMBER = 221;
        public const int ADD_ALLIANCE_MEMBER = 222;

        public const int REMOVE_ALLIANCE_MEMBER = 223;

        public const int BLOCK_ALLIANCE_USER = 224;
        public const int UNBLOCK_ALLIANCE_USER = 225;
        public const int BLOCK_ALLIANCE = 226;
        public const int UNBLOCK_ALLIANCE = 227;
        /// <summary>
        /// This pair starts on an even number again. So parity alone cannot tell sent from received
        /// across the band: received ids 211 and 229 are odd, while 218 and 220 are even. Only the
        /// position within a pair decides.
        /// </summary>
        public const int DECLINE_INVITE_TO_ALLIANCE_SENT = 228;
        public const int DECLINE_INVITE_TO_ALLIANCE_RECEIVED = 229;
        public const int UPDATE_ALLIANCE_DATA = 230;
        public const int GET_OTHER_ALLIANCES = 231;
        public const int UPDATE_FACTION_PARAMETER = 232;
        //guild store
        public const int ADD_ALLIANCE_STORE_ITEM = 233;
        public const int REMOVE_ALLIANCE_STORE_ITEM = 234;

        public const int UP_VOTE_ALLIANCE_CATALOG_ITEM = 235;
        public const int DOWN_VOTE_ALLIANCE_CATALOG_ITEM = 236;
        public const int BUY_ALLIANCE_STORE_ITEM = 237;
        public const int UPDATE_ALLIANCE_FUNDS = 238;
        public const int GET_PLAYERS_MATCHING_NAME = 239;
        public const int REVOKE_INVITE_TO_ALLIANCE_SENT = 240;
        public const int REVOKE_INVITE_TO_ALLIANCE_RECEIVED = 241;
        public const int DISBAND_ALLIANCE = 242;
        public const int APPLICANT_USER_DATA = 243;
        /// <summary>
        /// The jump from 243 to 249 leaves room for five more alliance commands before
        /// BUY_ALLIANCE_COLOR.
        /// </summary>
        public const int BUY_ALLIANCE_COLOR = 249;
        public const int DOES_ALLIANCE_EXIST = 250;
        public const int GET_ALL_ALLIANCES_BY_NAME = 260;
        public const int GET_CLOSED_ALLIANCES_BY_NAME = 265;
        public const int GET_HEAL_REQUEST_DATA = 266;
        public const int SYNDICATE_SEND_MESSAGE = 267;
        public const int SYNDICATE_PURCHASE_LOGO = 268;

        //mail
        public const int NEW_MAIL = 300;
        /// <summary>
        /// Mail uses 300 to 304 in a row. CLAIM_MAIL_REWARDS jumps to 310, leaving 305 to 309 free.
        /// </summary>
        public const int GET_MAIL = 301;
        public const int GET_MAIL_HEADER = 302;
        public const int GET_MAIL_BODY = 303;
        public const int GET_MAIL_UNREAD = 304;
        public const int CLAIM_MAIL_REWARDS = 310;
        //*** DMZ Commands

        //tournament
        public const int GET_TOURNAMENTS = 2001;
        /// <summary>
        /// Tournament ids first step by two (2001, 2003, 2005). The match ids from 2007 to 2010 are
        /// then consecutive.
        /// </summary>
        public const int JOIN_TOURNAMENT = 2003;
        public const int REQUEST_OPPONENTS = 2005;
        public const int MATCH_START = 2007;
        public const int MATCH_CANCEL = 2008;
        public const int MATCH_REVENGE = 2009;
        public const int MATCH_RESULT = 2010;

        //dmz leaderboard
        public const int TOURNAMENT_LEADERBOARD = 2020;

        //PVP
        public const int USER_LEADERBOARD = 2030;
        public const int GLOBAL_LEADERBOARD = 2031;
        public const int FACTION_LEADERBOARD = 2032;

        //PVP Settings
        public const int SET_PVP = 2040;
        public const int GET_PVP = 2050;
        /// <summary>
        /// The PVP settings step by ten. CLEAR_PVP_COOLDOWN takes 2081 right after GET_BATTLE_LOG.
        /// GET_USER_RESOURCES, declared near the top, takes 2090, so the next multiple of ten in
        /// this run is already used.
        /// </summary>
        public const int GET_NOTIFICATIONS = 2060;
        public const int ACKNOWLEDGE_NOTIFICATION = 2070;
        public const int GET_BATTLE_LOG = 2080;
        public const int CLEAR_PVP_COOLDOWN = 2081;

        //*** Multiplayer Player Backend
        //-Poster
        public const int ADD_POSTERS = 3020;
        public const int GET_POSTERS = 3025;
        public const int GET_ALL_POSTERS = 3026;
        //-Ranking Xp
        public const int ADD_XP_RANK_EVENT = 3030;
        public const int ADD_TO_XP = 3035;
        public const int SET_XP = 3040;
        public const int GET_XP = 3050;
        //-Daily Rewards
        public const int GET_DAILY_REWARDS = 3080;
        /// <summary>
        /// Listed before 3081 but valued 3086, one above PURCHASE_ITEM (3085). The daily-reward and
        /// purchasing constants together fill 3080 to 3086 out of declaration order.
        /// </summary>
        public const int RESET_DAILY_REWARD_TIME = 3086;
        public const int GET_DAILY_GACHA_TOKEN = 3081;
        //-Setup
        public const int RESET_USER = 3082;
        //-Currency timers
        public const int GET_CURRENCY_REGEN_TIMERS = 3083;
        public const int GET_ALL_CURRENCY_REGEN_TIMERS = 3084;
        //-Purchasing
        public const int PURCHASE_ITEM = 3085;
        //-Active
        public const int PLAYER_LAST_ONLINE = 3090;
        public const int GET_PLAYER_NAME = 3100;
        //-Fun-ctions
        public const int GET_BAN_STATUS = 3110;

        //-pve progress
        public const int GET_PVE_PROGRESS = 3150;
        public const int GET_MAP_TEMPLATE = 3154;
        public const int JOIN_FIGHT_CARD = 3155;
        public const int EXIT_FIGHT_CARD = 3156;
        public const int REFRESH_PVE_LIMIT_BY_HC = 3157;

        // Consumables
        public const int USE_CONSUMABLE = 3200;

        //Cash Contract
        public const int GET_PLAYER_CASH_CONTRACT_INFO = 3300;
        public const int START_CASH_CONTRACT = 3301;
        public const int CLAIM_CASH_CONTRACT_REWARDS = 3302;
        public const int EXPEDITE_CASH_CONTRACT_TIME = 3303;
        public const int DELETE_CASH_CONTRACTS = 3304;
        public const int FINISH_CASH_CONTRACTS = 3305;

        // Events
        public const int GET_RULES_BASED_EVENTS = 3400;
        public const int GET_RULES_BASED_EVENTS_PROGRESS = 3401;
        public const int GET_RULES_BASED_EVENT_LEADERBOARD = 3402;
        public const int CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD = 3403;
        public const int GET_RULES_BASED_EVENT_PROGRESS = 3404;
        
        // RBE DEBUG
        public const int GIVE_RULES_BASED_EVENTS_PROGRESS = 3410;
        public const int CLEAR_RULES_BASED_EVENTS_PROGRESS = 3411;
        public const int ATTAIN_RULES_BASED_EVENTS_PROGRESS = 3412;
        public const int GET_RULES_BASED_EVENTS_MISSION = 3413;
        public const int SET_RULES_BASED_EVENTS_ALMOST_COMPLETION = 3414;
        public const int CLEAR_RULES_BASED_EVENTS_MISSION = 3415;

        //*** Multiplayer Wrestler Commands
        public const int SET_SKIN = 3500;
        public const int ADD_SKINS = 3510;
        public const int REMOVE_SKINS = 3520;

        /// <summary>
        /// The heal commands fill 4000 to 4005 with no gaps. Request, accept and remove variants
        /// share this one block.
        /// </summary>
        public const int GET_HEAL_REQUEST = 4000;
        public const int GET_ACCEPT_HEAL = 4001;
        public const int GET_PIP_COUNT = 4002;
        public const int HEAL_REQUEST_SENT = 4003;
        public const int ACCEPT_HEAL_SENT = 4004;
        public const int REMOVE_HEAL_REQUEST = 4005;

        //**** Debug commands

        public const int DEBUGCONSOLE = 5000;
        public const int DEBUG_REQUEST_OPPONENTS = 5010;
        public const int DEBUG_UNLOCK = 5020;
        public const int DEBUG_MISSION_PROGRESS = 5030;
        public const int DEBUG_REVENGE_OPPONENTS = 5040;

        //Gacha
        public const int OPEN_GACHA = 6000;
        public const int GET_GACHA_DETAILS = 6005;

        //grabbag
        public const int GRABBAG_OPEN = 6500;
        public const int GRABBAG_PURCHASABLE = 6505;

        //Versus
        //-wrestlers
        public const int LEVEL_UP_WRESTLER = 7000;
        public const int ADD_WRESTLER = 7001;
        public const int UPDATE_WRESTLER = 7002;
        public const int REMOVE_WRESTLER = 7003;
        public const int GET_ALL_WRESTLERS = 7004;
        public const int EVO_WRESTLER = 7005;
        public const int HEAL_WRESTLER = 7006;
        public const int RECRUIT_WRESTLER = 7007;
        public const int UPGRADE_MOVE = 7008;
        public const int ASSIGN_MOVES = 7009;
        public const int FUSE_WRESTLER = 7011;
        public const int HEAL_WRESTLER_BATCH = 7012;
        public const int UNLOCK_WRESTLER = 7013;


        //-Offers
        public const int GET_OFFERS = 7050;
        public const int STORE_OFFER_STATE = 7051;
        public const int RESET_OFFER_STATE = 7052;

        //- Match
        public const int START_MATCH = 8000;
        public const int END_MATCH = 8001;
        public const int RESURRECT = 8002;
        public const int SIMULATE_MATCH = 8003;
        public const int SIMULATE_FIGHT_CARD = 8004;
        /// <summary>
        /// The inventory ids 9000 to 9003 are declared inside the match block. OPEN_LOCKED_LOOT_BOX
        /// below them takes 8005, which continues the match run 8000 to 8004.
        /// </summary>
        public const int INVENTORY_UPDATE_PARTIAL = 9000;
        public const int INVENTORY_UPDATE_FULL = 9001;
        public const int UPDATE_HEALTHPACK_TIMESTAMP = 9002;
        public const int UPDATE_TICKET_TIMESTAMP = 9003;

        //-Locked Loot Box
        public const int OPEN_LOCKED_LOOT_BOX = 8005;


        //* Faction Feud
        public const int GET_FACTION_FEUD = 11000;
        public const int SAVE_FEUD_ROSTER = 11010;
        public const int DELETE_FEUD_ROSTER = 11020;
        public const int GET_FEUD_ROSTERS = 11030;
        public const int JOIN_FEUD_MATCHMAKER = 11040;
        public const int FEUD_MATCH_FOUND = 11050;
        public const int NO_FEUD_MATCH_FOUND = 11060;

        public const int GET_FEUD_LEADERBOARD = 11070;

        // Team versus
        public const int JOIN_TEAM = 11080;
        public const int LEAVE_TEAM = 11090;
        public const int UPDATE_TEAM = 11100;
        public const int GET_CURRENT_TEAM = 11110;

        // FF Brawl
        public const int FF_CLAIM_OPPONENT = 11120;
        public const int FF_CLAIM_OPPONENT_BROADCAST = 11130;
        /// <summary>
        /// This value breaks the step of ten, taking 11131 right after 11130. The next free value
        /// between the two tens is 11132.
        /// </summary>
        public const int FF_MATCH_RESULT_BROADCAST = 11131;
        public const int FF_RELEASE_OPPONENT = 11140;
        public const int FF_RELEASE_OPPONENT_BROADCAST = 11150;
        public const int FF_GET_TEAM_DATA = 11160;
        public const int GET_BRAWL_PROGRESS = 11170;
        public const int FF_GET_INDIVIDUAL_ROSTER = 11180;
        public const int FF_GET_PENDING_TEAM_DATA = 11190;
        public const int FF_GET_USER_LEADERBOARD = 11200;
        public const int TEAM_JOINED_MATCHMAKER = 11210;
        public const int FF_END_BRAWL = 11220;
        public const int FF_END_BRAWL_BROADCAST = 11230;
        public const int FF_GET_FEUD_STATE = 11240;
        public const int FF_END_MATCH_BROADCAST = 11250;


        //Gear Commands
        public const int GEAR_EQUIP = 12000;
        public const int GEAR_LEVEL_UPGRADE = 12001;

        //Weapons Commands
        public const int GET_OWNED_WEAPONS = 12100;
        public const int EQUIP_WEAPON = 12101;
        public const int DROP_WEAPON = 12102;
        public const int UPGRADE_WEAPON = 12103;
        public const int INCREASE_WEAPON_LIMIT = 12104;
        public const int CREATE_WEAPON = 12105;

        //Currency Crafting Commands
        public const int CURRENCY_CRAFT = 13000;

        /// <summary>
        /// Declared outside its numeric neighbourhood: 7020 falls in the wrestler band, between
        /// UNLOCK_WRESTLER (7013) and GET_OFFERS (7050).
        /// </summary>
        public const int UPDATE_TRAINERS = 7020;

        /// <summary>
        /// Chat ids go in channel pairs, with history odd and message even. Global is 14001/14002,
        /// faction is 14003/14004 and feud is 14005/14006. A new channel would take 14007/14008.
        /// </summary>
        public const int CHAT_HISTORY_GLOBAL = 14001;
        public const int CHAT_MESSAGE_GLOBAL = 14002;
        public const int CHAT_HISTORY_FACTION = 14003;
        public const int CHAT_MESSAGE_FACTION = 14004;
        public const int CHAT_HISTORY_FFEUD = 14005;
        public const int CHAT_MESSAGE_FFEUD = 14006;
    }

    //
    // Summary:
    //     Basic format for communication between local client and LORNETIA server
    public class MultiplayerCallback
    {
        //
        // Summary:
        //     The list of transmitted data between local client and LORNETIA server
        public List<object> mData;

        //
        // Summary:
        //     contains function handle for receiving the response of the LORNETIA server
        public MessageCallback mCallback;

        //
        // Summary:
        //     whether the call succeeded
        public bool mSuccess;

        //
        // Summary:
        //     error logging for function
        public string mClientCallStack;
    }
    /// <summary>
    /// Holds the outcome of handling one message: an error code, a flag saying whether to move on,
    /// and an optional extra payload. The class has no default constructor, so the first two values
    /// must always be supplied.
    /// </summary>
    public class ICMessageResponse
    {
        /// <summary>
        /// Public and writable, so any holder of the instance can change the code after
        /// construction. Nothing here limits its range or gives zero a special meaning.
        /// </summary>
        public int errorCode;
        /// <summary>
        /// Set only from the constructor argument. Whatever reads it decides what moving on means;
        /// this class attaches no behaviour to it.
        /// </summary>
        public bool moveNext;
        /// <summary>
        /// Typed as object, so a reader must cast it, and a value type stored here is boxed.
        /// </summary>
        public object extraData;
        /// <summary>
        /// The extra argument defaults to null. A call like new ICMessageResponse(0, true) leaves
        /// extraData null, so readers must handle null before casting.
        /// </summary>
        public ICMessageResponse(int code, bool moveNextValue, object extra = null)
        {
            errorCode = code;
            moveNext = moveNextValue;
            extraData = extra;
        }
    }
}
