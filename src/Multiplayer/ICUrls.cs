/*
 * Gathers server route paths as string constants, grouped by service prefix: tournament, user
 * data, syndicate, mail, match, feud, events and chat. Each value is a relative path with no
 * scheme or host, and nearly all end in a slash. The class holds no state and no methods. Its only
 * computation is compile-time concatenation, which builds the tournament routes from a private
 * prefix that embeds an API version segment. Because every member is const, its text is copied
 * into each call site that references it when that code is compiled.
 */
namespace Multiplayer
{
    /// <summary>
    /// Const members are implicitly static, so callers read them through the type name, for example
    /// ICUrls.GET_PVP. Renaming or deleting a constant breaks every caller that names it at compile
    /// time. Editing a value changes the route only in code rebuilt afterwards.
    /// </summary>
    public class ICUrls
    {
        /// <summary>
        /// The change, check, and check-and-set name routes are three separate paths under
        /// ic_multiplayer, each differing only in its final segment.
        /// </summary>
        public const string POST_CHANGE_PLAYER_NAME = "ic_multiplayer/change_player_name/";
        public const string CHECK_UNIQUE_PLAYER_NAME = "ic_multiplayer/check_player_name/";
        public const string CHECK_AND_SET_UNIQUE_PLAYER_NAME = "ic_multiplayer/check_and_set_player_name/";
        public const string GET_PLAYER_PROFILE = "ic_multiplayer/get_player_profile/";
        public const string GET_PLAYER_PROFILE_BY_ID = "ic_multiplayer/get_player_profile_by_id/";

        // wp_tournament urls
        private const string SERVER_API_VERSION = "r6";
        /// <summary>
        /// Joins the private version constant to the tournament service name, giving
        /// "wp_tournament/r6/". Every constant below that concatenates this prefix picks up a
        /// change to SERVER_API_VERSION. Code in other assemblies compiled against the old value
        /// keeps the old text until rebuilt, because const strings are inlined.
        /// </summary>
        private const string SERVER_ENDPOINT_TOURNAMENT = "wp_tournament/" + SERVER_API_VERSION + "/";
        /// <summary>
        /// Sits among the tournament routes but does not use the tournament prefix. It resolves to
        /// an ic_multiplayer path and is unaffected by the version constant.
        /// </summary>
        public const string POST_CLIENT_DATA = "ic_multiplayer/set_client_data/";
        /// <summary>
        /// Worked example: SERVER_ENDPOINT_TOURNAMENT + "set_pvp/" yields
        /// "wp_tournament/r6/set_pvp/". Concatenating consts produces a const, so the full string
        /// already exists at compile time.
        /// </summary>
        public const string SET_PVP = SERVER_ENDPOINT_TOURNAMENT + "set_pvp/";
        public const string GET_PVP = SERVER_ENDPOINT_TOURNAMENT + "get_pvp/";
        /// <summary>
        /// The constant name mentions a PVP cooldown, while the route segment is
        /// clear_match_cooldown.
        /// </summary>
        public const string CLEAR_PVP_COOLDOWN = SERVER_ENDPOINT_TOURNAMENT + "clear_match_cooldown/";
        public const string GET_TOURNAMENTS = SERVER_ENDPOINT_TOURNAMENT + "get_tournaments/";
        public const string JOIN_TOURNAMENT = SERVER_ENDPOINT_TOURNAMENT + "join_tournament/";
        public const string REQUEST_OPPONENTS = SERVER_ENDPOINT_TOURNAMENT + "request_opponents/";
        public const string MATCH_START = SERVER_ENDPOINT_TOURNAMENT + "match_start/";
        public const string MATCH_CANCEL = SERVER_ENDPOINT_TOURNAMENT + "match_cancel/";
        public const string MATCH_REVENGE = SERVER_ENDPOINT_TOURNAMENT + "match_revenge/";
        /// <summary>
        /// The four leaderboard routes share the tournament prefix. FACTION_LEADERBOARD maps to the
        /// syndicate_lb segment, not a faction-named one.
        /// </summary>
        public const string TOURNY_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "tourny_lb/";
        public const string USER_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "user_lb/";
        public const string GLOBAL_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "global_lb/";
        public const string FACTION_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "syndicate_lb/";
        public const string GET_BATTLE_LOG = SERVER_ENDPOINT_TOURNAMENT + "get_battle_log/";
        /// <summary>
        /// Notification routes nest one level deeper, giving "wp_tournament/r6/notify/get/" and
        /// "wp_tournament/r6/notify/ack/".
        /// </summary>
        public const string GET_NOTIFICATIONS = SERVER_ENDPOINT_TOURNAMENT + "notify/get/";
        public const string ACK_NOTIFICATIONS = SERVER_ENDPOINT_TOURNAMENT + "notify/ack/";

        // wp_userdata urls
        public const string GET_USER_RESOURCES = "wp_userdata/get_user_resources/";
        public const string CREATE_USER_RESOURCES = "wp_userdata/create_user_resources/";

        /// <summary>
        /// Currency totals use the wp_userdata prefix, while the two regeneration-timer routes
        /// below use wp_inventory. Grouping in this file does not imply a shared service prefix.
        /// </summary>
        public const string GET_ALL_CURRENCY = "wp_userdata/get_all_user_currency/";
        public const string GET_ALL_CURRENCY_REGENERATION_TIMERS = "wp_inventory/get_all_currency_regen_timers/";
        public const string GET_CURRENCY_REGENERATION_TIMERS = "wp_inventory/get_currency_regen_timers/";
       
        /// <summary>
        /// PURCHASE_ITEM also uses wp_inventory, although the currency and XP routes around it are
        /// under wp_userdata.
        /// </summary>
        public const string PURCHASE_ITEM = "wp_inventory/purchase_item/";
        public const string GET_CURRENCY = "wp_userdata/get_user_currency/";
        public const string SET_CURRENCY = "wp_userdata/set_user_currency/";
        public const string ADD_CURRENCY = "wp_userdata/add_user_currency/";
        public const string CONVERT_CURRENCY = "wp_userdata/convert_user_currency/";
        public const string GET_XP = "wp_userdata/get_user_xp/";
        public const string SET_XP = "wp_userdata/set_user_xp/";
        /// <summary>
        /// Ends without a trailing slash, unlike most entries. It also uses the pve prefix although
        /// it sits among wp_userdata routes.
        /// </summary>
        public const string DEBUG_UNLOCK_ALL_QUESTS = "pve/debug_unlock";
        public const string ADD_POSTERS = "wp_userdata/add_user_posters/";
        public const string GET_POSTERS = "wp_userdata/get_user_posters/";
        public const string GET_ALL_POSTERS = "wp_userdata/get_all_user_posters/";
        
        /// <summary>
        /// The daily reward reset route carries a debug_ segment in its path, so it is distinct
        /// from the plain get route above it.
        /// </summary>
        public const string GET_DAILY_REWARDS = "wp_userdata/get_daily_rewards/";
        public const string DEBUG_RESET_DAILY_REWARD_TIME = "wp_userdata/debug_reset_daily_reward_time/";
        public const string GET_DAILY_GACHA_TOKEN = "wp_userdata/get_daily_gacha_token/";

        public const string RESET_USER_FROM_TUTORIAL = "wp_userdata/reset_user_from_tutorial/";

        // wp_consumables urls
        public const string USE_CONSUMABLE = "wp_consumables/use_consumable/";

        // wp_gacha urls
        public const string OPEN_GACHA = "wp_gacha/r7/open_gacha/";
        /// <summary>
        /// Gacha routes carry their own inline r7 segment, which is independent of
        /// SERVER_API_VERSION. Bumping the tournament version leaves them unchanged.
        /// </summary>
        public const string GET_GACHA_DETAILS = "wp_gacha/r7/get_gacha_details/";

        // offers
        public const string GET_OFFERS_URL = "offers/get_offers/";
        /// <summary>
        /// The offer state routes come as a store and reset pair under the offers prefix.
        /// </summary>
        public const string STORE_OFFER_STATE_URL = "offers/store_offer_state/";
        public const string RESET_OFFER_STATE_URL = "offers/reset_offer_state/";

        // syndicates
        public const string CREATE_ALLIANCE_URL = "ic_syndicate/create_syndicate/";
        /// <summary>
        /// Constants named ALLIANCE map to ic_syndicate paths with syndicate in the segment. For
        /// example, GET_ALLIANCE_URL is "ic_syndicate/get_syndicate/".
        /// </summary>
        public const string GET_ALLIANCE_URL = "ic_syndicate/get_syndicate/";
        public const string GET_PLAYER_ALLIANCE_URL = "ic_syndicate/get_player_syndicate/";
        public const string GET_OPEN_ALLIANCES_URL = "ic_syndicate/get_open_syndicates/";
        /// <summary>
        /// The by-name lookups come in open, all and closed variants, each its own path.
        /// </summary>
        public const string GET_OPEN_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_open_syndicates_by_name/";
        public const string GET_ALL_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_all_syndicates_by_name/";
        public const string GET_CLOSED_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_closed_syndicates_by_name/";
        /// <summary>
        /// There are two promote/demote pairs. This unversioned pair and the pair just below differ
        /// only by the inserted "r12/" segment, so the caller chooses the variant by which constant
        /// it names.
        /// </summary>
        public const string PROMOTE_ALLIANCE_MEMBER_URL = "ic_syndicate/promote_syndicate_member/";
        public const string DEMOTE_ALLIANCE_MEMBER_URL = "ic_syndicate/demote_syndicate_member/";
        public const string PROMOTE_ALLIANCE_MEMBER_R12_URL = "ic_syndicate/r12/promote_syndicate_member/";
        public const string DEMOTE_ALLIANCE_MEMBER_R12_URL = "ic_syndicate/r12/demote_syndicate_member/";
        public const string JOIN_ALLIANCE_URL = "ic_syndicate/join_syndicate/";
        public const string LEAVE_ALLIANCE_URL = "ic_syndicate/leave_syndicate/";
        public const string DISBAND_ALLIANCE_URL = "ic_syndicate/disband_syndicate/";
        public const string BLOCK_ALLIANCE_URL = "ic_syndicate/block_syndicate/";
        public const string UNBLOCK_ALLIANCE_URL = "ic_syndicate/unblock_syndicate/";
        /// <summary>
        /// These user block routes end in block_user and unblock_user. BLOCK_ALLIANCE_URL and
        /// UNBLOCK_ALLIANCE_URL above end in block_syndicate and unblock_syndicate instead.
        /// </summary>
        public const string SYN_BLOCK_USER_URL = "ic_syndicate/block_user/";
        public const string SYN_UNBLOCK_USER_URL = "ic_syndicate/unblock_user/";
        public const string KICK_MEMBER_URL = "ic_syndicate/kick_member/";
        public const string INVITE_TO_ALLIANCE_URL = "ic_syndicate/invite_to_syndicate/";
        /// <summary>
        /// The invite flow has accept, decline and revoke routes, and the application flow below
        /// mirrors it with revoke, approve and reject.
        /// </summary>
        public const string ACCEPT_INVITE_ALLIANCE_URL = "ic_syndicate/accept_invite/";
        public const string DECLINE_INVITE_ALLIANCE_URL = "ic_syndicate/decline_invite/";
        public const string REVOKE_INVITE_ALLIANCE_URL = "ic_syndicate/revoke_invite/";
        public const string APPLY_TO_ALLIANCE_URL = "ic_syndicate/apply_to_syndicate/";
        public const string REVOKE_APPLY_ALLIANCE_URL = "ic_syndicate/revoke_application/";
        public const string APPROVE_APPLY_ALLIANCE_URL = "ic_syndicate/approve_application/";
        public const string REJECT_APPLY_ALLIANCE_URL = "ic_syndicate/reject_application/";
        /// <summary>
        /// The constant name says BY_LIST, while the path segment is get_other_syndicates.
        /// </summary>
        public const string GET_ALLIANCES_BY_LIST_URL = "ic_syndicate/get_other_syndicates/";
        public const string SET_ALLIANCE_DESCRIPTION_URL = "ic_syndicate/set_syndicate_description/";
        public const string SET_ALLIANCE_HEADLINE_URL = "ic_syndicate/set_syndicate_headline/";
        public const string SET_ALLIANCE_SYMBOL_URL = "ic_syndicate/set_syndicate_symbol/";
        public const string SET_ALLIANCE_LANGUAGE_URL = "ic_syndicate/set_syndicate_language/";
        /// <summary>
        /// STATUS in the name maps to the set_syndicate_recruitment_status segment.
        /// </summary>
        public const string SET_ALLIANCE_STATUS_URL = "ic_syndicate/set_syndicate_recruitment_status/";
        public const string TRANSFER_LEADERSHIP_URL = "ic_syndicate/transfer_leadership/";
        public const string SET_ALLIANCE_COLOR_URL = "ic_syndicate/set_syndicate_color/";
        public const string BUY_ALLIANCE_COLOR_URL = "ic_syndicate/buy_syndicate_color/";
        /// <summary>
        /// These two syndicate routes drop the _URL suffix the neighbouring constants use, but
        /// still resolve under ic_syndicate.
        /// </summary>
        public const string UPDATE_LAST_ONLINE = "ic_syndicate/update_last_online/";
        public const string DOES_ALLIANCE_EXIST = "ic_syndicate/does_syndicate_exist/";

        // syndicate heal
        public const string GET_HEAL_REQUEST_DATA = "ic_syndicate/get_heal_request_data/";
        /// <summary>
        /// This send_mail route lives under ic_syndicate. It is separate from SEND_SYN_MAIL_URL,
        /// which is under ic_mail.
        /// </summary>
        public const string SYNDICATE_SEND_MAIL = "ic_syndicate/send_mail/";// notify multiple users
        public const string SYNDICATE_PURCHASE_LOGO = "ic_syndicate/purchase_logo/";
        /// <summary>
        /// Uses the same r12 segment as the versioned promote and demote routes.
        /// </summary>
        public const string DEBUG_FACTION_LEVEL_UP = "ic_syndicate/r12/debug_level_up/";

        // heal timers
        public const string REQUEST_HEAL_URL = "wp_healtask/request_heal/";
        /// <summary>
        /// Heal request and accept routes use the wp_healtask prefix, not the ic_syndicate prefix
        /// of the heal data route above.
        /// </summary>
        public const string ACCEPT_HEAL_URL = "wp_healtask/accept_heal_request/";
        public const string GET_PIP_COUNT = "wp_healtask/get_pip_count/";

        // mail
        public const string SEND_USER_MAIL_BY_NAME_URL = "ic_mail/send_user_mail_by_name/";
        /// <summary>
        /// Sending by name and sending without it are two paths, differing only in the by_name
        /// suffix.
        /// </summary>
        public const string SEND_USER_MAIL_URL = "ic_mail/send_user_mail/";// notify one user
        public const string SEND_SYN_MAIL_URL = "ic_mail/send_syn_mail/";
        public const string SEND_TEST_MAIL_URL = "ic_mail/send_test_mail/";
        public const string SEND_TEST_REPORT_URL = "ic_mail/send_test_report/";
        public const string GET_MAILBOX_URL = "ic_mail/get_mailbox/";
        public const string GET_MAIL_URL = "ic_mail/get_mail/";
        /// <summary>
        /// Besides single-mail fetch and delete, range fetch and list delete take separate paths.
        /// </summary>
        public const string GET_MAIL_RANGE_URL = "ic_mail/get_mail_range/";
        public const string DELETE_MAIL_URL = "ic_mail/delete_mail/";
        public const string DELETE_MAIL_LIST_URL = "ic_mail/delete_mail_list/";
        public const string READ_MAIL_URL = "ic_mail/read_mail/";
        public const string FLAG_MAIL_URL = "ic_mail/flag_mail/";
        public const string GET_MAIL_UNREAD_URL = "ic_mail/get_mail_unread/";
        public const string CLAIM_MAIL_REWARDS_URL = "ic_mail/claim_mail_rewards/";

        // wrestlers
        public const string GET_WRESTLERS_URL = "ic_multiplayer/superstars/get/";
        /// <summary>
        /// GET_WRESTLERS_URL uses the plural superstars segment, while add and update use the
        /// singular superstar. The paths differ by that letter.
        /// </summary>
        public const string ADD_WRESTLER_URL = "ic_multiplayer/superstar/add/";
        public const string UPDATE_WRESTLER_URL = "ic_multiplayer/superstar/update/";

        // credit packs
        public const string VERIFY_AND_AWARD_PURCHASE_URL = "ic_billing/r7/verify_and_award_purchase/";

        // session
        public const string SEND_SESSION_TOKEN_URL = "ic_multiplayer/send_session_token/";

        //chat
        public const string REPORT_CHAT = "ic_multiplayer/report_chat/";

        // wp_superstars urls
        public const string WRESTLER_UNLOCK_URL = "wp_superstars/superstar/unlock/";
        /// <summary>
        /// These superstar actions use the wp_superstars prefix, not the ic_multiplayer one of the
        /// wrestler routes above.
        /// </summary>
        public const string WRESTLER_LEVEL_UP_URL = "wp_superstars/superstar/level_up/";
        public const string WRESTLER_EVO_URL = "wp_superstars/superstar/evo/";
        public const string WRESTLER_EVO_INSTANT_URL = "wp_superstars/superstar/evo_instant/";
        public const string WRESTLER_HEAL_URL = "wp_superstars/superstar/heal/";
        public const string WRESTLER_HEAL_MAX_URL = "wp_superstars/superstar/heal_max/";
        /// <summary>
        /// Heal routes come in single, max and max-batch forms, each a separate path.
        /// </summary>
        public const string WRESTLER_HEAL_MAX_BATCH_URL = "wp_superstars/superstar/heal_max_batch/";
        public const string WRESTLER_RECRUIT_URL = "wp_superstars/superstar/recruit/";
        public const string WRESTLER_FUSE_URL = "wp_superstars/superstar/fuse/";
        public const string WRESTLER_UPGRADE_MOVE_URL = "wp_superstars/superstar/upgrade_move/";
        public const string WRESTLER_ASSIGN_ACTIVE_MOVES_URL = "wp_superstars/superstar/assign_active_moves/";
        public const string REMOVE_WRESTLER_URL = "wp_superstars/superstar/remove/";

        // wp_match urls
        public const string START_MATCH = "wp_match/match/start_match/";
        /// <summary>
        /// Every match route repeats the service with a nested match segment, as in
        /// "wp_match/match/end_match/".
        /// </summary>
        public const string END_MATCH = "wp_match/match/end_match/";
        public const string SIMULATE_MATCH = "wp_match/match/simulate_match/";
        public const string RESURRECT = "wp_match/match/resurrect/";
        public const string OPEN_LOCKED_LOOT_BOX = "wp_match/match/open_locked_loot_box/";
        public const string SIMULATE_FIGHT_CARD = "wp_match/match/simulate_fight_card/";

        // pve urls
        public const string GET_PVE_PROGRESS = "pve/progress/";
        /// <summary>
        /// Ends without a trailing slash, unlike most pve routes.
        /// </summary>
        public const string GET_TODAYS_MAP_TEMPLATE_URL = "pve/get_league_map_template";
        public const string JOIN_FIGHT_CARD_URL = "pve/join_fight_card/";
        public const string EXIT_FIGHT_CARD_URL = "pve/exit_fight_card/";
		public const string REFRESH_PVE_LIMIT_BY_HC = "pve/refresh_pve_limit_by_hc/";
        public const string RESET_REPLAY_LIMITS = "pve/reset_replay_limits/";

        // wp_grabbag urls
        public const string GRABBAG_OPEN = "wp_grabbag/open_bag/";
        public const string GRABBAG_PURCHASABLE = "wp_grabbag/get_purchasable_bags/";

        // wp_faction_feud urls
        public const string GET_FACTION_FEUD = "wp_faction_feud/get_feud/";
        /// <summary>
        /// From here through the previous-user leaderboard, every path repeats faction_feud as a
        /// second segment. GET_FACTION_FEUD just above does not.
        /// </summary>
        public const string GET_FEUD_STATE = "wp_faction_feud/faction_feud/get_feud_state/";
        public const string SAVE_FEUD_ROSTER = "wp_faction_feud/faction_feud/save_individual_faction_feud_roster/";
        public const string DELETE_FEUD_ROSTER = "wp_faction_feud/faction_feud/remove_individual_faction_feud_roster/";
        public const string GET_FEUD_ROSTERS = "wp_faction_feud/faction_feud/get_faction_feud_rosters/";
        public const string JOIN_FEUD_MATCHMAKER = "wp_faction_feud/faction_feud/join_faction_feud_matchmaker/";
        public const string JOIN_TEAM = "wp_faction_feud/faction_feud/join_team/";
        public const string LEAVE_TEAM = "wp_faction_feud/faction_feud/leave_team/";
        public const string GET_CURRENT_TEAM = "wp_faction_feud/faction_feud/get_current_team/";
        public const string FF_CLAIM_OPPONENT = "wp_faction_feud/faction_feud/claim_opponent/";
        public const string FF_RELEASE_OPPONENT = "wp_faction_feud/faction_feud/release_opponent/";
        public const string FF_GET_TEAM_DATA = "wp_faction_feud/faction_feud/get_team_data/";
        public const string FF_GET_PENDING_TEAM_DATA = "wp_faction_feud/faction_feud/get_pending_team_data/";
        public const string GET_BRAWL_PROGRESS = "wp_faction_feud/faction_feud/get_brawl_progress/";
        /// <summary>
        /// Reads the same individual_faction_feud_roster resource that the save and remove routes
        /// above write.
        /// </summary>
        public const string FF_GET_INDIVIDUAL_ROSTER = "wp_faction_feud/faction_feud/get_individual_faction_feud_roster/";
        public const string FF_END_BRAWL = "wp_faction_feud/faction_feud/end_brawl/";
        /// <summary>
        /// Current and previous leaderboards each come in an overall and a per-user form, giving
        /// four paths.
        /// </summary>
        public const string FF_GET_LEADERBOARD = "wp_faction_feud/faction_feud/get_leaderboard/";
        public const string FF_GET_USER_LEADERBOARD = "wp_faction_feud/faction_feud/get_user_leaderboard/";
        public const string FF_GET_PREVIOUS_LEADERBOARD = "wp_faction_feud/faction_feud/get_previous_leaderboard/";
        public const string FF_GET_PREVIOUS_USER_LEADERBOARD = "wp_faction_feud/faction_feud/get_previous_user_leaderboard/";

        // wp_cash contract urls
        public const string GET_PLAYER_CASH_CONTRACT_INFO = "wp_cashcontract/get_player_contract_info/";
        /// <summary>
        /// The prefix is wp_cashcontract, written as one word.
        /// </summary>
        public const string START_CASH_CONTRACT = "wp_cashcontract/start_contract/";
        public const string CLAIM_CASH_CONTRACT_REWARDS = "wp_cashcontract/claim_contract_rewards/";
        public const string EXPEDITE_CASH_CONTRACT_TIME = "wp_cashcontract/expedite_contract_time/";
        public const string FINISH_CASH_CONTRACTS = "wp_cashcontract/finish_contracts/";
        public const string DELETE_CASH_CONTRACTS = "wp_cashcontract/delete_contracts/";

        // wp_superstars urls
        public const string UPDATE_TRAINERS = "wp_superstars/superstar/update_trainers/";

        // wp_rules_events urls
        public const string GET_RULES_BASED_EVENTS = "wp_rules_events/get_active_events/";
        /// <summary>
        /// GET_RULES_BASED_EVENTS_PROGRESS and GET_RULES_BASED_EVENT_PROGRESS differ by one letter
        /// in the name but map to different segments: get_progress and get_event_progress.
        /// </summary>
        public const string GET_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/get_progress/";
        public const string GET_RULES_BASED_EVENT_PROGRESS = "wp_rules_events/get_event_progress/";
        public const string GET_RULES_BASED_EVENT_LEADERBOARD = "wp_rules_events/get_leaderboard/";
        public const string CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD = "wp_rules_events/claim_milestone_reward/";
        public const string GIVE_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/give_progress/";
        public const string CLEAR_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/clear_progress/";
        public const string GET_RULES_BASED_EVENTS_MISSION = "wp_rules_events/get_missions/";
        /// <summary>
        /// The ALMOST_COMPLETION name maps to the set_completion_point segment.
        /// </summary>
        public const string SET_RULES_BASED_EVENTS_ALMOST_COMPLETION = "wp_rules_events/set_completion_point/";
        public const string CLEAR_RULES_BASED_EVENTS_MISSION = "wp_rules_events/clear_mission_progress/";

        // Debug
        public const string SET_SKIN = "wp_skins/set_skin/";
        /// <summary>
        /// Skin add and remove use wp_userdata with a debug_ segment, while SET_SKIN above uses the
        /// wp_skins prefix.
        /// </summary>
        public const string ADD_SKINS = "wp_userdata/debug_add_user_skins/";
        public const string REMOVE_SKINS = "wp_userdata/debug_remove_user_skins/";

        /// <summary>
        /// Gear routes use the tw_gear prefix, separate from the wp_ services.
        /// </summary>
        public const string JAEGER_GEAR_EQUIP = "tw_gear/equip/";
        public const string JAEGER_GEAR_UPGRADE = "tw_gear/upgrade/";

        // weapons urls
        public const string WEAPONS_OWNED = "weapons/owned/";
        /// <summary>
        /// Weapon routes use a bare weapons prefix with no service qualifier.
        /// </summary>
        public const string WEAPONS_EQUIP = "weapons/equip/";
        public const string WEAPONS_DROP = "weapons/drop/";
        public const string WEAPONS_UPGRADE = "weapons/upgrade/";
        public const string WEAPONS_INCREASE_LIMIT = "weapons/increase_limit/";

        // crafting
        public const string CURRENCY_CRAFT = "wp_userdata/create_from_recipe/";

        // New chat routes
        public const string CHAT_HISTORY_GLOBAL = "tw_chat/history/global/";
        /// <summary>
        /// Each chat channel has a history route and a message route, differing only in that
        /// segment.
        /// </summary>
        public const string CHAT_MESSAGE_GLOBAL = "tw_chat/message/global/";

        /// <summary>
        /// The faction channel follows the same history/message pattern as global.
        /// </summary>
        public const string CHAT_HISTORY_FACTION = "tw_chat/history/faction/";
        public const string CHAT_MESSAGE_FACTION = "tw_chat/message/faction/";

        /// <summary>
        /// The feud channel uses the ffeud segment in both routes.
        /// </summary>
        public const string CHAT_HISTORY_FFEUD = "tw_chat/history/ffeud/";
        public const string CHAT_MESSAGE_FFEUD = "tw_chat/message/ffeud/";
    }
}
