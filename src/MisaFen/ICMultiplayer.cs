/*
 * Turns server replies into game state. Ops are registered with AddPendingOp, and Update polls
 * them. For each finished op, CompleteOp parses the reply, passes each message in order to
 * ProcessMessage, ends the op's remaining waits and then calls its MessageCallback with the
 * success flag and data. ProcessMessage updates the alliance, mail, event, PVP, wrestler and feud
 * managers by message type, stores the message as that type's latest ICMessageResponse and ends
 * waits on that type. BlockTillMessage clears the type's stored response, so it belongs before the
 * op runs; a wait added after the reply was handled stays until another message of that type
 * arrives or a reply of that op completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// Takes the server's replies on the main thread. Each reply holds messages {type, data}: each is
    /// processed (the managers' state updated, the events raised), its ICMessageResponse recorded and the
    /// waits on its type released; then the op's MessageCallback runs.
    /// </summary>
    public class ICMultiplayer : Singleton<ICMultiplayer>
    {
        /// <summary>
        /// Typed names for three ICMPMessageType codes; the BlockTillMessage overload that takes
        /// one casts it back to the same int.
        /// </summary>
        public enum MessageType
        {
            kOpenAlliances = ICMPMessageType.GET_OPEN_ALLIANCES,
            kSearchAlliancesByName = ICMPMessageType.GET_ALL_ALLIANCES_BY_NAME,
            kDoesAllianceExist = ICMPMessageType.DOES_ALLIANCE_EXIST
        }

        /// <summary>
        /// ProcessMessage raises only Success or Error, through onProcessPlayerAlliance.
        /// </summary>
        public enum AllianceProcessResult
        {
            Success,
            Error,
            ErrorCreateAlreadyExists,
            ErrorRequestJoin
        }

        /// <summary>
        /// One wait: a message type, an optional handler that decides whether a message ends it,
        /// and the op whose completion ends it regardless.
        /// </summary>
        private class Block
        {
            public int messageType;
            public Func<int, bool> handler;
            public TFServerOp op;
        }

        /// <summary>
        /// The tournament running when the server last said, or null.
        /// </summary>
        public static PVPTournamentEntry lastActiveTournamentEntry;

        /// <summary>
        /// Set from GET_PVP; MATCH_START and CLEAR_PVP_COOLDOWN update its cooldown only once it
        /// exists.
        /// </summary>
        public static WPTournamentPlayerData lastTournamentPlayerData;

        private readonly List<Block> mBlocks = new List<Block>();
        private readonly List<TFServerOp> mPendingOps = new List<TFServerOp>();
        /// <summary>
        /// The last message seen per type, kept until BlockTillMessage on that type removes it.
        /// </summary>
        private readonly Dictionary<int, ICMessageResponse> mResponses = new Dictionary<int, ICMessageResponse>();

        public event Action<string> onProcessAllianceApplicationReceived;
        public event Action<string, string> onProcessApproveAllianceInviteSent;
        public event Action<string> onProcessRejectAllianceInviteSent;
        public event Action<AllianceUserData> onProcessAddAllianceMember;
        public event Action<string, string, bool> onProcessRemoveAllianceMember;
        public event Action<AllianceProcessResult> onProcessPlayerAlliance;
        public event Action<AllianceUserData, string> onProcessSetMemberRankV2;
        public event Action<string, string> onProcessAllianceJoinRequestAccepted;
        public event Action<bool> onProcessDoesAllianceExist;

        /// <summary>
        /// Raised when one of the player's wrestlers evolves into another form.
        /// </summary>
        public event Action<WrestlerItem> onEvoWrestler;

        /// <summary>
        /// Holds the player until a message of this type comes back for op. handler, when given, gets the
        /// type and returns whether the wait is over; a reply without the message ends the wait too.
        /// </summary>
        public void BlockTillMessage(int messageType, Func<int, bool> handler, TFServerOp op)
        {
            // Dropping the old response makes GetMessageResponse return null for this type until a
            // new message of it arrives.
            mResponses.Remove(messageType);
            mBlocks.Add(new Block { messageType = messageType, handler = handler, op = op });
        }

        public void BlockTillMessage(MessageType messageType, Func<int, bool> handler, TFServerOp op)
        {
            BlockTillMessage((int)messageType, handler, op);
        }

        public bool IsBlocked()
        {
            return mBlocks.Count > 0;
        }

        /// <summary>
        /// Whether any op still waits for its reply.
        /// </summary>
        public bool HasPendingOps
        {
            get { return mPendingOps.Count > 0; }
        }

        /// <summary>
        /// Null when no message of this type has been processed since the last BlockTillMessage for
        /// it.
        /// </summary>
        public ICMessageResponse GetMessageResponse(int messageType)
        {
            ICMessageResponse response;
            return mResponses.TryGetValue(messageType, out response) ? response : null;
        }

        /// <summary>
        /// Update polls and completes only the ops added here.
        /// </summary>
        internal void AddPendingOp(TFServerOp op)
        {
            mPendingOps.Add(op);
        }

        private void Update()
        {
            // A copy is walked because CompleteOp runs callbacks that may add ops, and changing
            // the list inside its own foreach would throw.
            foreach (TFServerOp op in mPendingOps.ToArray())
            {
                if (op.Reply.IsCompleted)
                {
                    mPendingOps.Remove(op);
                    CompleteOp(op);
                }
            }
        }

        private void CompleteOp(TFServerOp op)
        {
            bool success = false;
            Dictionary<string, object> data = null;
            // Only a reply that finished without fault is parsed; success defaults to false when
            // the flag is missing.
            if (op.Reply.IsCompletedSuccessfully)
            {
                Dictionary<string, object> reply = (Dictionary<string, object>)TFUtils.ParseJson(op.Reply.Result);
                success = TFUtils.LoadBool(reply, "success", false);
                data = reply["data"] as Dictionary<string, object>;
                // Messages are processed in reply order before any wait ends or the callback runs,
                // so the callback sees the updated managers. A message without a type is handed on
                // as ICMPMessageType.NONE.
                foreach (object o in (List<object>)reply["messages"])
                {
                    Dictionary<string, object> message = (Dictionary<string, object>)o;
                    ProcessMessage(TFUtils.LoadInt(message, "type", ICMPMessageType.NONE), message["data"] as Dictionary<string, object>);
                }
            }
            else
            {
                // On failure no message is processed; the callback still runs, with success false
                // and null data.
                Debug.LogError("Server call " + op.Route + " failed: " + op.Reply.Exception.GetBaseException().Message);
            }
            // Every wait tied to this op ends now, whatever its type; its handler is called, but
            // its return value is ignored here.
            foreach (Block block in mBlocks.ToArray())
            {
                if (block.op == op)
                {
                    mBlocks.Remove(block);
                    if (block.handler != null)
                    {
                        block.handler(block.messageType);
                    }
                }
            }
            // Runs last, after this op's waits are gone, so IsBlocked no longer counts them.
            if (op.MessageCallback != null)
            {
                op.MessageCallback(success, data);
            }
        }

        /// <summary>
        /// Handles one message from the server, as a reply carries it or as the server pushes it.
        /// </summary>
        public void ProcessMessage(int messageType, Dictionary<string, object> data)
        {
            AllianceManager alliances = Singleton<AllianceManager>.Instance;
            switch (messageType)
            {
                // A negative error_code reports Error and leaves the player's alliance as it was;
                // a missing code counts as 0 and so as success. The break only leaves the switch,
                // so currencies and the response are still recorded.
                case ICMPMessageType.GET_PLAYER_ALLIANCE:
                    if (TFUtils.LoadInt(data, "error_code", 0) < 0)
                    {
                        RaiseEvent(onProcessPlayerAlliance, AllianceProcessResult.Error);
                        break;
                    }
                    alliances.SetPlayerAlliance(data);
                    RaiseEvent(onProcessPlayerAlliance, AllianceProcessResult.Success);
                    break;
                // This case and the name search each replace their stored list wholesale.
                case ICMPMessageType.GET_OPEN_ALLIANCES:
                    alliances.OpenAlliances = AllianceManager.ParseAlliances(data);
                    break;
                case ICMPMessageType.GET_ALL_ALLIANCES_BY_NAME:
                    alliances.LastSearchResult = AllianceManager.ParseAlliances(data);
                    break;
                case ICMPMessageType.DOES_ALLIANCE_EXIST:
                    RaiseEvent(onProcessDoesAllianceExist, TFUtils.LoadBool(data, "exists", false));
                    break;
                // The alliance is set first so the event reads the new PlayerAlliance's ID and
                // name.
                case ICMPMessageType.APPROVE_INVITE_TO_ALLIANCE_RECEIVED:
                    alliances.SetPlayerAlliance(data);
                    if (onProcessAllianceJoinRequestAccepted != null)
                    {
                        onProcessAllianceJoinRequestAccepted(alliances.PlayerAlliance.ID, alliances.PlayerAlliance.Name);
                    }
                    break;
                case ICMPMessageType.APPLY_TO_ALLIANCE_RECEIVED:
                    RaiseEvent(onProcessAllianceApplicationReceived, TFUtils.LoadString(data, "user_id", string.Empty));
                    break;
                case ICMPMessageType.APPROVE_INVITE_TO_ALLIANCE_SENT:
                    if (onProcessApproveAllianceInviteSent != null)
                    {
                        onProcessApproveAllianceInviteSent(TFUtils.LoadString(data, "alliance_id", string.Empty), TFUtils.LoadString(data, "alliance_name", string.Empty));
                    }
                    break;
                case ICMPMessageType.REJECT_INVITE_TO_ALLIANCE_SENT:
                    RaiseEvent(onProcessRejectAllianceInviteSent, TFUtils.LoadString(data, "user_id", string.Empty));
                    break;
                case ICMPMessageType.ADD_ALLIANCE_MEMBER:
                    RaiseEvent(onProcessAddAllianceMember, alliances.AddMember(data));
                    break;
                // Leaving and being kicked share this branch; the event's last argument is true
                // only for a kick.
                case ICMPMessageType.REMOVE_ALLIANCE_MEMBER:
                case ICMPMessageType.KICK_ALLIANCE_MEMBER:
                    string allianceId = TFUtils.LoadString(data, "alliance_id", string.Empty);
                    string userId = TFUtils.LoadString(data, "user_id", string.Empty);
                    alliances.RemoveMember(allianceId, userId);
                    if (onProcessRemoveAllianceMember != null)
                    {
                        onProcessRemoveAllianceMember(allianceId, userId, messageType == ICMPMessageType.KICK_ALLIANCE_MEMBER);
                    }
                    break;
                case ICMPMessageType.SET_MEMBER_RANK:
                    AllianceUserData member = alliances.UpdateMember(data);
                    if (onProcessSetMemberRankV2 != null)
                    {
                        onProcessSetMemberRankV2(member, TFUtils.LoadString(data, "prev_role", string.Empty));
                    }
                    break;
                // The active tournament is looked up in the schedule blueprints; an ID found in
                // none leaves both this field and the hub's ActiveTournament null.
                case ICMPMessageType.GET_TOURNAMENTS:
                    lastActiveTournamentEntry = FindTournament(TFUtils.LoadString(data, "active_tournament_id", null));
                    Singleton<PVPHubController>.Instance.ActiveTournament = lastActiveTournamentEntry;
                    break;
                // Each GET_PVP replaces the player's tournament data, cooldown included.
                case ICMPMessageType.GET_PVP:
                    lastTournamentPlayerData = new WPTournamentPlayerData(data);
                    break;
                // Rewards that are missing or not a dictionary leave RewardsDict null, and
                // MailManager.AddRewards then gives nothing. Event progress is set only for a
                // milestone claim that names its event.
                case ICMPMessageType.CLAIM_MAIL_REWARDS:
                case ICMPMessageType.CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD:
                    object rewards;
                    data.TryGetValue("rewards", out rewards);
                    Singleton<MailManager>.Instance.RewardsDict = rewards as Dictionary<string, object>;
                    if (messageType == ICMPMessageType.CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD && data.ContainsKey("event_id"))
                    {
                        Singleton<RBEManager>.Instance.SetProgress(data);
                    }
                    break;
                case ICMPMessageType.GET_RULES_BASED_EVENTS_PROGRESS:
                    foreach (object progress in (List<object>)data["events"])
                    {
                        Singleton<RBEManager>.Instance.SetProgress((Dictionary<string, object>)progress);
                    }
                    break;
                case ICMPMessageType.GRABBAG_PURCHASABLE:
                    Singleton<MisaFen.Managers.Gacha.GrabBagManager>.Instance.SetPurchasableBags(data);
                    break;
                // Without an opponents key, the hub keeps its previous list.
                case ICMPMessageType.REQUEST_OPPONENTS:
                    if (data.ContainsKey("opponents"))
                    {
                        List<WPOpponentData> opponents = new List<WPOpponentData>();
                        foreach (object o in (List<object>)data["opponents"])
                        {
                            opponents.Add(new WPOpponentData((Dictionary<string, object>)o));
                        }
                        Singleton<PVPHubController>.Instance.RequestedOpponents = opponents;
                    }
                    break;
                case ICMPMessageType.MATCH_START:
                case ICMPMessageType.CLEAR_PVP_COOLDOWN:
                    // Needs an earlier GET_PVP; without it, the cooldown is dropped.
                    if (lastTournamentPlayerData != null && data.ContainsKey("pvp_cooldown_time"))
                    {
                        lastTournamentPlayerData.pvpCooldownTime = TFUtils.LoadInt(data, "pvp_cooldown_time", 0);
                    }
                    break;
                // An unknown wrestler ID changes nothing. A missing current_hp defaults to the
                // wrestler's present HP, so the HP stays as it was. Only EVO_WRESTLER raises
                // onEvoWrestler.
                case ICMPMessageType.HEAL_WRESTLER:
                case ICMPMessageType.EVO_WRESTLER:
                    WPResourceData resources = Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData;
                    WrestlerItem wrestler = resources.GetWrestler(TFUtils.LoadString(data, "wrestler_id", string.Empty));
                    if (wrestler != null)
                    {
                        wrestler.SetCurrentHP(TFUtils.LoadInt(data, "current_hp", wrestler.GetCurrentHP()));
                        resources.UpdateWrestler(wrestler);
                        if (messageType == ICMPMessageType.EVO_WRESTLER)
                        {
                            RaiseEvent(onEvoWrestler, wrestler);
                        }
                    }
                    break;
                case ICMPMessageType.GET_FACTION_FEUD:
                    if (data.ContainsKey("feud"))
                    {
                        Singleton<FactionFeudManager>.Instance.SetFeud(data);
                    }
                    break;
                // A missing flag sets TournamentSuspended to false.
                case ICMPMessageType.GET_BAN_STATUS:
                    Singleton<UserSuspensionManager>.Instance.TournamentSuspended = TFUtils.LoadBool(data, "tournament_suspended", false);
                    break;
            }
            // Any message type, handled above or not, may carry currencies, which are then passed
            // to SetCurrencies.
            object currencies;
            if (data != null && data.TryGetValue("currencies", out currencies) && currencies is Dictionary<string, object>)
            {
                Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrencies((Dictionary<string, object>)currencies);
            }
            // Stored even for types the switch ignores; error_code defaults to 0.
            mResponses[messageType] = new ICMessageResponse(TFUtils.LoadInt(data, "error_code", 0), true, data);
            // Waits on this type end for any op, not just the replying one. A handler returning
            // false keeps its wait open, and it is asked again on the next such message or when
            // its op completes.
            foreach (Block block in mBlocks.ToArray())
            {
                if (block.messageType == messageType && (block.handler == null || block.handler(messageType)))
                {
                    mBlocks.Remove(block);
                }
            }
        }

        /// <summary>
        /// Schedules are searched in blueprint order, and the first entry with the ID wins.
        /// </summary>
        private static PVPTournamentEntry FindTournament(string tournamentId)
        {
            foreach (PVPScheduleData season in DataManagerCore<PVPScheduleDataManager, PVPScheduleData>.Instance.GetDatabase())
            {
                PVPTournamentEntry entry = season.Tournaments.Find(t => t.TournamentID == tournamentId);
                if (entry != null)
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Skips events with no subscribers. Events with two or three arguments are instead checked
        /// and called inline.
        /// </summary>
        private static void RaiseEvent<T>(Action<T> handlers, T value)
        {
            if (handlers != null)
            {
                handlers(value);
            }
        }
    }
}
