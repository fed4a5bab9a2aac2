/*
 * Drives the pre-match preparation screen for quest (PVE), fight card, faction feud and PVP
 * matches. PushRoutine reads the mode flags from the ScreenInfo and fills the shared game state's
 * player and opponent wrestler arrays; the screen then redraws blades, talent totals, boosts, loot
 * tiles and consumables from that state. GetWrestlerListForPrep is the central step: it cleans and
 * de-duplicates the player array in place and returns a flat list of player slots followed by
 * opponent slots, which the panel, talent and start-button code split by team size. Starting a
 * battle runs the gate checks and at most one warning popup, then hands off to the static scene
 * loaders, which send the start request and load the battle scene when the reply arrives. The
 * player's picks are cached on push and put back on pop unless a battle was started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;

public class PVEPrepScreenController : UIScreen
{
//**********************************************************************
//	PUBLIC INSTANCE VARIABLES
//**********************************************************************

    public const string   prefabName  = "frontEnd_event";
    /// <summary>
    /// Keys read from the ScreenInfo in PushRoutine. infoQuest carries the QuestData for the PVE
    /// path, infoIsPVE and infoIsFactionFeud pick the mode, and infoWrestlerToAttack carries an
    /// optional opponent WrestlerItem for the feud path.
    /// </summary>
    public const string   infoQuest       = "Quest";
    public const string   infoIsPVE       = "isPVE";
    public const string   infoIsFactionFeud  = "isFactionFeud";
    public const string   infoWrestlerToAttack = "factionFeudWrestler";

    /// <summary>
    /// Number of loot columns. Setup sizes mLootRewardLists by this value, and PopulatePVEPrep
    /// indexes both mLootRewardLists and mLootRoots up to it, so mLootRoots needs at least this
    /// many entries. Because it is a mutable static, changing it affects every instance and must
    /// happen before Setup runs.
    /// </summary>
    public static int       LOOT_LIST_COUNT = 3;

    [Header ( "PVE Prep Screen" )]
    public PrepType         MatchPrepType;

    public GameObject       StartButton             = null;
    public GameObject       StartButtonFlare        = null;
    public GameObject                   RPSAdvantagePrefab      = null;
	public GameObject                   RPSAdvantagePrefab_lowres      = null;
    /// <summary>
    /// PushRoutine sets this to the fight card reward label for fight card quests, to the one-time
    /// reward label for other PVE quests, and to an empty string for faction feud.
    /// </summary>
    public TMPro.LORNETIATextMeshProUGUI  Label_Reward;

    /// <summary>
    /// PopulateFFPrep hides LootRoot and shows FeudWrestlerSelectionRoot; both are null-checked
    /// there, so either may be left unassigned in the prefab.
    /// </summary>
    [SerializeField] private GameObject LootRoot                = null;
    [SerializeField] private GameObject FeudWrestlerSelectionRoot           = null;
    /// <summary>
    /// Filled by PopulateFFPrep as the localized label followed by "uninjured/total", e.g.
    /// "&lt;label&gt; 3/5" when 3 of the claimed member's 5 wrestlers are uninjured.
    /// </summary>
    public  TMPro.LORNETIATextMeshProUGUI    val_FeudSuperStars;


    [SerializeField] private             GameObject              mPrepRoot               = null;
    /// <summary>
    /// One parent per loot column. PopulatePVEPrep destroys every child and instantiates at most
    /// one new tile per column on each call.
    /// </summary>
    [SerializeField] private             GameObject[]            mLootRoots              = null;
    /// <summary>
    /// Parent of the one-time reward tile. Its CanvasGroup alpha drops to 0.5 and
    /// oneTimeEarnedCheck is shown once the quest has at least one star.
    /// </summary>
    [SerializeField] private             GameObject              mOneTimeLootRoot        = null;
    [SerializeField] private             GameObject              oneTimeEarnedCheck        = null;
    /// <summary>
    /// Evaluated by SwitchLootPrize at the incoming tile's fade progress (0 to 1) to scale that
    /// tile; negative curve values are clamped to 0.
    /// </summary>
    [SerializeField] private             AnimationCurve          mLootScaleCurve         = null;
    [SerializeField] private             TMPro.LORNETIATextMeshProUGUI       val_TalentPlayer;
    [SerializeField] private             TMPro.LORNETIATextMeshProUGUI       val_TalentPlayerBoost;
    [SerializeField] private             TMPro.LORNETIATextMeshProUGUI       val_TalentOpp;
    /// <summary>
    /// SetBoostCount shows PlayerSideBoostRoot when the player side has at least one boost and
    /// PlayerSideInfoButton otherwise; the two are never active together.
    /// </summary>
    [SerializeField] private GameObject PlayerSideBoostRoot;
    [SerializeField] private GameObject PlayerSideInfoButton;
    [Header ( "SS Info" )]
    [SerializeField] private GameObject SSInfo_Attach;
    [SerializeField] private GameObject SSInfoRoot;
    [SerializeField] private BattleSuperstarInfoPopupController SSInfoScript;

    [Header ( "Variable Backgrounds" )]
    [SerializeField] private GameObject LoadedBackgroundRoot = null;
    [SerializeField] private GameObject LoadedBackgroundRootTop = null;
    [SerializeField] private GameObject LoadedBackgroundRootBottom = null;

    [Header ( "Fight Card Art" )]
    public string BlitzBackgroundPrefabName  = null;

    /// <summary>
    /// Non-null only after PopulatePVEPrep rebuilt the opponents for a fight card quest. It selects
    /// the loot source in PopulatePVEPrep and lets OnClickStartBattle refuse a match once the
    /// card's time has run out.
    /// </summary>
    private FightCard currentFightCard = null;
    /// <summary>
    /// Captured in PushRoutine on the feud path. RedrawFactionFeudData compares the manager's
    /// current state with lastKnownState and closes the screen when the feud has moved to another
    /// state.
    /// </summary>
    private FactionFeudData currentFactionFeud = null;
    private FactionFeudManager.State lastKnownState;

    [Header ( "Faction Feud Art" )]
    public string FeudBackgroundPrefabName  = null;

    /// <summary>
    /// These arrays are indexed by position in the player's SelectedConsumableIDs. mConsumableTiles
    /// is sized to ConsumableSelectionManager.MaxSelections; DisplayEquippedConsumables creates
    /// each tile lazily and reuses it on later calls.
    /// </summary>
    public              GameObject[]        consumableParents;
    public              GameObject[]        consumableAttachPoints;
    public              GameObject          consumableEmptyPrompt;
    public              GameObject          consumablePlus;
    public              GameObject          consumablePlusButton;
    private             ConsumableTileScript[] mConsumableTiles = new ConsumableTileScript[ConsumableSelectionManager.MaxSelections];
//**********************************************************************
//	PUBLIC INSTANCE METHODS
//**********************************************************************

    // @INFO: Invoked when any SS updated from cloud save data.
    private void OnWrestlerUpdated( WrestlerItem wrestler )
    {
        // Swaps the stale entry of the exclusive pick list for the updated object by form ID, so
        // that later Contains checks in GetWrestlerListForPrep compare against the object the save
        // data now holds.
        if ( mWrestlerExclusiveSelects != null )
        {
            for ( int i = 0; i < mWrestlerExclusiveSelects.Count; ++i )
            {
                if ( mWrestlerExclusiveSelects[i] != null && mWrestlerExclusiveSelects[i].Form.ID == wrestler.Form.ID )
                {
                    mWrestlerExclusiveSelects[i] = wrestler ;
                }
            }
        }

        // RefreshBlades only builds the blade lists when they are missing; it does not repopulate
        // existing blades with the updated wrestler.
        RefreshBlades();

    } // end OnWrestlerUpdated()

    /// <summary>
    /// The setter clears mSlotScripts and both blade lists, so the next PopulateBlades or
    /// RefreshBlades call goes through CreateBlades and builds blades for the new quest's match
    /// type. Callers set Quest after the opponents are stored, so the rebuilt blades see the new
    /// state.
    /// </summary>
    public QuestData Quest
    {
        get
        {
            return m_Quest;
        }
        set
        {
            m_Quest = value;
            mSlotScripts = null;
            playerBlades = null;
            opponentBlades = null;

        } // end set()
    }

    public bool IsPVE
    {	
        get{return isPVE;}
    } // end get()

    /// <summary>
    /// Written only in PushRoutine; it steers team sizes, heal flags, auto-fill filtering and the
    /// battle loader used.
    /// </summary>
    public bool isFactionFeud
    {	
        get;
        private set;
    } // end get()

    public bool InTransition
    {
        get
        {
            return mInTransition;
        }
        set
        {
            mInTransition = value;
        }
    }
	/// <summary>
	/// Filled by GenerateWrestlerCount. PopulatePrepPanel uses it to split the flat prep list into
	/// player and opponent blades.
	/// </summary>
	public int PlayerWrestlerCount
	{
		get
		{
			return mPlayerWrestlerCount;
		}
	} // end get()

    // @INFO:   About to show this screen on top of stack.
    public override IEnumerator PushRoutine( UIScreen.ScreenInfo info )
    {
        // ALWAYS cache the wrestlers, even if they don't change. The user may have done stuff to other
        // wrestlers that we don't detect, so the player may be affected by changes they're not really
        // aware of.
        RememberPreviousWrestlers();

        // Stops any loot cycling coroutines left over from an earlier showing before the loot
        // tiles are rebuilt below.
        StopSwitchLootPrizeCoroutines();

        // isPVE defaults to true when the key is absent, and isFactionFeud defaults to false. If
        // both keys are read as true, the PVE branch below runs and the feud branch is skipped.
        isPVE = true;
        if ( info.KeyExists(PVEPrepScreenController.infoIsPVE) == true )
        {
            isPVE = info.TryGet<bool>(PVEPrepScreenController.infoIsPVE);
        }
        isFactionFeud = false;
        if ( info.KeyExists(PVEPrepScreenController.infoIsFactionFeud) == true )
        {
            isFactionFeud = info.TryGet<bool>(PVEPrepScreenController.infoIsFactionFeud);
        }

        // Clears the shared PVP flag so that GetWrestlerCount and GetWrestlerListForPrep use quest
        // sizes instead of PVP team sizes. When neither flag is set, the flag is left as it was
        // for the PVP path.
        if ( isFactionFeud == true || isPVE == true )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP = false;
        }

        mMatchStart = false;

        if ( isPVE == true )
        {
            QuestData quest = info.Get<QuestData>(PVEPrepScreenController.infoQuest);

            // For a fight card quest, only the fight card's own wrestlers may be picked. The copy
            // becomes mWrestlerExclusiveSelects, which GetWrestlerListForPrep enforces. For other
            // quests the field keeps whatever value it already held.
            if ( quest.League.IsFightCard == true )
            {
                FightCard fc = MisaFen.Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID(quest.League.ID);
        
                mWrestlerExclusiveSelects = new List<WrestlerItem>(fc.Wrestlers);

                Label_Reward.text = LORNETIALocalization.Get("!!FC_REWARD");
            }
            else
            {
                Label_Reward.text = LORNETIALocalization.Get("!!ONE_TIME_REWARD");
            }

            // The active quest has to be set before PopulatePVEPrep, because CreateBlades reads
            // CurrentActiveQuest to decide how many blades to build.
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.SetActiveQuest(quest, quest.League);

            PopulatePVEPrep(quest);
        }
        else if ( isFactionFeud == true )
        {
            currentFactionFeud = MisaFen.Singleton<FactionFeudManager>.Instance.curFactionFeud;

            Label_Reward.text = string.Empty;

            // Builds the feud pick list from the owned wrestlers whose form ID the player's own
            // alliance member contains. If no member is flagged as the player,
            // mWrestlerExclusiveSelects is left unchanged.
            if( MisaFen.Singleton<FactionFeudManager>.Instance != null && 
                MisaFen.Singleton<FactionFeudManager>.Instance.curAllianceMatchup != null &&
                MisaFen.Singleton<FactionFeudManager>.Instance.curAllianceMatchup.members.Length > 0 )
            {
                foreach( FactionFeudMember member in MisaFen.Singleton<FactionFeudManager>.Instance.curAllianceMatchup.members )
                {
                    if( member.isPlayer == true )
                    {
                        List<WrestlerItem>  feudWrestlers = new List<WrestlerItem>();

                        foreach( WrestlerItem wrestler in MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers )
                        {
                            if( wrestler != null && member.ContainWrestler(wrestler.Form.ID) == true )
                            {
                                feudWrestlers.Add(wrestler);
                            }
                        }
                        mWrestlerExclusiveSelects = feudWrestlers;
                    }
                }
            }

            // Snapshot of the feud state; RedrawFactionFeudData closes the screen when the manager
            // later reports a different state.
            lastKnownState = MisaFen.Singleton<FactionFeudManager>.Instance.curState;

            // May be absent. With no wrestler, PopulateFFPrep reuses the state's previous
            // OpponentWrestler when it is a feud wrestler, and otherwise opens the opponent
            // selector.
            WrestlerItem optionalWrestler = info.Get<WrestlerItem>(PVEPrepScreenController.infoWrestlerToAttack);

            PopulateFFPrep(optionalWrestler);
        }

        WPAnalyticsManager.Instance.TriggerInterstitialForLeanPlum("trigger.interstitial_prep", "", "");

        // Both handlers are removed again in PopRoutine. Each push adds a subscription, so the
        // push and pop calls must stay paired, or the handler keeps firing after the screen is
        // gone.
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated += this.OnWrestlerUpdated;

        MisaFen.Singleton<ICMultiplayer>.Instance.onEvoWrestler += OnWrestlerUpdated;

       // PushRoutine contains no yield, so it is not an iterator: all the setup above runs
       // immediately when it is called, and the caller iterates the base routine that is returned.
       return base.PushRoutine(info);
                
    } // end PushRoutine()

    private void DelayHideMapCam()
    {
        // PostPush calls this after the push completes, so the map camera stops rendering behind
        // the prep screen. OnClickBack turns it back on outside feud mode.
        MapCylinderController.Instance.MapCam.enabled = false;
    } // end DelayHideMapCam()

    public override void PostPush()
    {
        DelayHideMapCam();

        base.PostPush();
    }

    public override IEnumerator PopRoutine()
    {
        // Puts back the picks cached on push. OnClickStartBattle clears that cache, so only
        // leaving without a match discards the changes made on this screen.
        RestorePreviousWrestlers();

        StopSwitchLootPrizeCoroutines();

        // Only a pop that did not start a match clears the map's quest selection.
        if( mMatchStart == false )
        {
            MisaFen.Singleton<MapCylinderController>.Instance.QuestSelected = false;
        }
        // Clears the feud flag in the shared state, which CheckForWarningMessage and
        // GetWrestlerListForPrep read.
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud = false;

        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated -= this.OnWrestlerUpdated;

        MisaFen.Singleton<ICMultiplayer>.Instance.onEvoWrestler -= OnWrestlerUpdated;

        return base.PopRoutine();

    } // end PopRoutine()

    // @INFO:   All stack transitions are complete for this screen to be final screen to
    //          return focus to user.
    public override void OnFocus()
    {
        // Clears the transition flag set by OnBookButtonPressed or OnClickBack, so the buttons
        // respond again when focus returns, e.g. from the roster screen.
        mInTransition = false;

        // Re-reads the state, because a screen opened from here may have changed PlayerWrestlers.
        // GetWrestlerListForPrep also cleans that array in place.
        List <WrestlerItem> wrestlers = GetWrestlerListForPrep();
        OpponentTalentScore = SetTalentScore(wrestlers);

        // Only PVE repopulates the panel and re-selects consumables here; feud mode redraws
        // through RedrawFactionFeudData further down.
        if ( isPVE == true )
        {
            PopulatePrepPanel ( wrestlers );
            DisplayEquippedConsumables ( true );
        }

        base.OnFocus();
        // PreventTweens is set by ShowFactionFeudOppSelection and OnRPSInfoPressed before they
        // push a popup, and it is cleared here after the base focus handling.
        PreventTweens = false;

        if ( TopMenuController.HasInstance )
        {
            TopMenuController.Instance.UpdateTopIconSprite( MenuType.FightModal );
        }

        if( currentFactionFeud != null )
        {
            RedrawFactionFeudData();
        }
    } // end OnFocus()

    // @INFO:   About to leave this screen as the focus.
    public override void OnLostFocus()
    {
        base.OnLostFocus();
    } // end OnLostFocus()

    public static void GetWrestlerCount( QuestData quest, out int Player, out int Opponent )
    {
        // Both counts start at 1. PVP uses WPMultiplayerData.MaxTeamSize for both sides; otherwise
        // a quest supplies its player team size and the size of opponent wave 0. For example, a
        // quest with PlayerTeamSize 2 and two opponents in wave 0 gives 2 and 2. The shared IsPVP
        // flag is read, so PopulatePVPPrep sets it before calling GenerateWrestlerCount.
        Player = Opponent = 1;
        // check for pvp.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == true )
        {
            Player = Opponent = WPMultiplayerData.MaxTeamSize;
        }
        else if ( quest != null )
        {
            Player      = quest.PlayerTeamSize;
            Opponent    = quest.GetOpponentWrestlerCount( 0 );
        }
    } // end GetWrestlerCount()

    public static string GetRequirementText( string stableOrWrestlerID )
    {
        // Lookup order: an era/stable entry wins, then a wrestler entry, then a trainer count
        // greater than 0; if none of them match, an empty string is returned. All three lookups
        // run before any is checked.
        string  reqText = string.Empty;

        if ( string.IsNullOrEmpty( stableOrWrestlerID ) == true )
        {
            return string.Empty;
        }

        EraAndStableData    eraStable   = MisaFen.DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.GetData(stableOrWrestlerID, true);
        WrestlerData        wrestler    = MisaFen.DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(stableOrWrestlerID, true);

        int                 trainer_count = TrainerDataManager.GetRequiredTrainerCountForMatch( stableOrWrestlerID );

        if ( eraStable != null )
        {
            if ( eraStable.Name.IndexOf("GROUP_CLASS") != -1 )
            {
                return LORNETIALocalization.Get(eraStable.Name + "_SPRITE");     // The sole purpose of the _SPRITE entry is to provide the empty sprite symbol string.
            }
            else
            {
                return LORNETIALocalization.Get(eraStable.Name);
            }
        }

        if ( wrestler != null )
        {
            return LORNETIALocalization.Get(wrestler.Name);
        }

        if ( trainer_count > 0 )
        {
            // If the stableOrWrestlerID is an int then it could be the entire trainer count.
            // Shows it when it's requried to fight in a match as a badge in the slot.
            string required_text = LORNETIALocalization.Get( "!!TRAINER_REQUIRED_IN_QUESTMAP" );
            // The "<count>" placeholder in the localized text is replaced with the trainer count,
            // e.g. 2 gives the text with "2" in its place.
            required_text = required_text.Replace( "<count>", trainer_count.ToString() );
            return required_text;
        }

        return reqText;

    } // end GetRequirementText()

    private void GenerateWrestlerCount( QuestData quest )
    {
        // Writes both counts into the instance fields that PopulatePrepPanel, ProcessAutoFill and
        // the screen info for the roster and consumable screens read.
        PVEPrepScreenController.GetWrestlerCount( quest, out mPlayerWrestlerCount, out mOppWrestlerCount );
    } // end GenerateWrestlerCount()

    public void PopulatePVPPrep(QuestData quest, WPOpponentData selectedOpponent)
    {
        // If no opponent is passed, the hub's selected opponent is used, then its revenge
        // opponent.
        if(selectedOpponent == null){
            selectedOpponent = MisaFen.Singleton<PVPHubController>.Instance.SelectedOpponent;
        }
        if(selectedOpponent == null){
            selectedOpponent = MisaFen.Singleton<PVPHubController>.Instance.RevengeOpponent;
        }
        // The active quest comes from the last active tournament entry, not from the quest
        // parameter, which is used only for counts and the Quest property below.
        PVPTournamentEntry ent = MisaFen.ICMultiplayer.lastActiveTournamentEntry;
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.SetActiveQuest(ent.Quest, ent.Quest.League);
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP = true;

        List<WrestlerItem> teamFromOffSlot = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS;

        // Copies the offensive team into PlayerWrestlers by index. Slots past the team's length
        // keep their previous contents, and the state array must be at least as long as the team.
        for(int x=0;x<teamFromOffSlot.Count;x++){
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[x] = teamFromOffSlot[x];
        }

        MisaFen.Singleton<FrontEndWrestlerController>.Instance.UnloadWrestlerModel();

        // STASH THE OPPONENT _ You gotta fight you
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PVPOpponent = selectedOpponent;
        // Array.Initialize does not reset reference-type elements, so clearing unused opponent
        // slots is done by the loop below.
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Initialize();

        // GET A FRESH LIST, FOR POPULATING THE PREP SCREENS
        if ( quest != null )
        {
            GenerateWrestlerCount( quest );
            // CREATE SS OPPONENTS AND STORE THEM INTO STATE DATA
            for(int x=0;x<GameStateData.MaxTeamSize;x++){
                if(x<mOppWrestlerCount && selectedOpponent.wrestlerData.Length > x){
                    if ( isFactionFeud == false )
                    {
                        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[x] = new WrestlerItem(selectedOpponent.wrestlerData[x], MiscParams.PVPAILevel, false);
                    }
                } else {
                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[x] = null;
                }
            }
            // Quest is assigned after the opponents are stored; the setter drops the blades, and
            // OnMatchCommit(true) then rebuilds the panel from the new state.
            Quest = quest;
            // populate the screen
            OnMatchCommit( true, null);
        }
        UpdateRPSFX();

    } // end PopulatePVPPrep()

    public void PopulatePVEPrep(QuestData quest)
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud = false;
        // CREATE SS OPPONENTS AND STORE THEM INTO STATE DATA
        // The opponents are reset and rebuilt only when the quest changes; the same quest keeps them.
        if ( quest != null && quest != Quest )
        {
            // A fresh opponent array replaces the old one, so no opponent from the previous quest
            // survives.
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers = new WrestlerItem[GameStateData.MaxTeamSize];
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Initialize();

            if ( quest.League.IsFightCard == false )
            {
                // OpponentWrestler is built from the single SetLoadout, and each non-null entry of
                // SetLoadouts fills the matching slot. SetLoadouts must not be longer than
                // GameStateData.MaxTeamSize.
                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler = PVEPrepScreenController.BuildOpponentWrestler(quest.SetLoadout);

                for(int opp=0; opp<quest.SetLoadouts.Count;++opp){
                    if ( quest.SetLoadouts[opp] != null )
                    {
                        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[opp] = PVEPrepScreenController.BuildOpponentWrestler(quest.SetLoadouts[opp]);
                    }
                }

                // Don't need to keep on disabling the button pop ups.
                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFightCard = false;
                currentFightCard = null;
            }
            else
            {
                // For a fight card quest, the whole StateData object is replaced by the one the
                // fight card builds. Player picks held in the old state object are therefore
                // replaced as well.
                currentFightCard = MisaFen.Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID(quest.League.ID);

                MapNodeTemplateData node = MisaFen.Singleton<LeagueManager>.Instance.GetLeagueMapTemplateData( quest.League.ID, 0 );

                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData = currentFightCard.BuildGameStateData( quest );
            }

            // Assigning Quest here makes the quest != Quest test above false on a repeat call with
            // the same quest, so the opponents are not rebuilt.
            Quest = quest;
        }

        //determine the number of players so that we can get a list of players to consider
        GenerateWrestlerCount( quest );

        // GET A FRESH LIST, FOR POPULATING THE PREP SCREENS
        List <WrestlerItem> wrestlers = GetWrestlerListForPrep();

        // Blades, talent, boosts and the start button are redrawn before the loot columns below.
        PopulatePrepPanel ( wrestlers );

        FightCard   fightCard = null;
        FightCardLootData feature_loot_data = null;

        // For previewing fight card featured winners.
        bool        is_fight_card = ( currentFightCard != null );
        if ( is_fight_card == true && quest.League != null && quest.League.IsFightCard == true )
        {
            // Should only be previewing featured winners in Blitz, not regular campaign quests.
            feature_loot_data = MisaFen.Singleton<FightCardManager>.Instance.GetFightCardLootData( Quest, out fightCard );
        }

        // Exactly LOOT_LIST_COUNT loot columns, matching the length of mLootRoots.
        for ( int i = 0; i < LOOT_LIST_COUNT; i++ )
        {
            // Each column is emptied and its children destroyed first, so a column that is skipped
            // below stays empty instead of showing stale loot.
            mLootRewardLists[i].Clear();
            mLootRoots[i].transform.DestroyAllChildren();

            RewardEntry[] pr_top_rewards = null;

            if ( is_fight_card == false )
            {

                // Outside fight cards, column i shows the TopRewards of weight table i. Missing or
                // null tables leave the column empty; e.g. a quest with two tables fills columns 0
                // and 1 and leaves column 2 empty.
                if ( i >= Quest.WeightsTables.Count )
                {
                    continue;
                }
                GachaWeightTable weightTable = Quest.WeightsTables[i];

                if ( weightTable == null )
                {
                    continue;
                }

                pr_top_rewards = weightTable.TopRewards;
            }
            else if ( feature_loot_data != null && fightCard != null )
            {
                // For fight cards, the possible rewards depend on the opponent's talent score from
                // the card and on the column index.
                int opponent_highest_score = fightCard.GetOpponentTalent(quest.ID, false);

                pr_top_rewards = feature_loot_data.GetAllPossibleRewards(opponent_highest_score, i);
            }

            // A column without fight card loot stays empty.
            if ( pr_top_rewards == null || pr_top_rewards.Length == 0 )
            {
                continue;
            }

            // Only the first reward becomes a tile, so each column list holds at most one tile.
            // StartSwitchLootPrizeCoroutines only cycles lists holding more than one tile.
            GameObject  tileObject = mLootRoots[i].InstantiateAsChild( UIPrefabs.GetPrefab("all_item_tile") );
            ItemTileScript tile = tileObject.GetComponent<ItemTileScript>();

            if ( tile != null )
            {
                tile.Populate(pr_top_rewards[0]);
                mLootRewardLists[i].Add(tile);
            }
        }

        mOneTimeLootRoot.transform.DestroyAllChildren();
        // The league's fight card is looked up whatever the mode. When one exists, its reward tier
        // supplies the one-time prize; otherwise the quest's GuaranteedDrop does, and with neither
        // the root stays empty.
        FightCard leagueFightCard = MisaFen.Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID(Quest.League.ID);

        if ( leagueFightCard != null )
        {
            FightCardRewardsData reward_tier = leagueFightCard.GetRewardTier();
            int quest_index = 0;
            // Finds the quest's index within the fight card league by reference. The last match
            // wins, and a quest that is not found uses index 0.
            for( int i=0; i < leagueFightCard.League.Quests.Count; i++ )
            {
                if( leagueFightCard.League.Quests[i] == Quest )
                {
                    quest_index = i;
                }
            }
            // The prize is the tier item at the quest's index. An ArgumentException while building
            // or showing it is caught, which leaves the one-time root empty.
            if(reward_tier.Items.Length > quest_index)
            {
                try
                {
                    RewardEntry pr_ftn_prize = new RewardEntry(reward_tier.Items[quest_index].stringID, null, null);
                    GameObject tileObject_ftn = mOneTimeLootRoot.InstantiateAsChild(UIPrefabs.GetPrefab("all_item_tile"));

                    ItemTileScript tile_ftn = tileObject_ftn.GetComponent<ItemTileScript>();

                    if (tile_ftn != null)
                    {
                        tile_ftn.Populate(pr_ftn_prize);
                    }
                }
                catch (System.ArgumentException)
                {
                    // @NOTE: Upsell items are causing crashes due to how they're created without previous sequence.
                }
            }

            int questStarCount;
            // A star count above 0 counts as completed: the check mark is shown and the tile drops
            // to half opacity, e.g. 0 stars gives alpha 1.0 and 1 star gives 0.5.
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.GetQuestStarCount( Quest.Difficulty, Quest, out questStarCount );
            bool questCompleted = questStarCount > 0;

            oneTimeEarnedCheck.SetActive( questCompleted );
            mOneTimeLootRoot.GetComponent<CanvasGroup>().alpha = questCompleted ? 0.5f : 1.0f;
        }
        else if ( Quest.GuaranteedDrop != null )
        {
            GameObject tileObject_ftn = mOneTimeLootRoot.InstantiateAsChild(UIPrefabs.GetPrefab("all_item_tile"));

            ItemTileScript tile_ftn = tileObject_ftn.GetComponent<ItemTileScript>();

            if (tile_ftn != null)
            {
                tile_ftn.Populate(Quest.GuaranteedDrop);
            }

            // Check if this quest has been completed
            int questStarCount;
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.GetQuestStarCount( Quest.Difficulty, Quest, out questStarCount );
            bool questCompleted = questStarCount > 0;

            oneTimeEarnedCheck.SetActive( questCompleted );
            mOneTimeLootRoot.GetComponent<CanvasGroup>().alpha = questCompleted ? 0.5f : 1.0f;
        }

        UpdateRPSFX();
        DisplayEquippedConsumables ();
    } // end PopulatePVEPrep()

    public void ShowFactionFeudOppSelection()
    {
        // Set before the selector is queued; OnFocus clears it after the base focus handling.
        PreventTweens = true;

        // Passes the opponent matchup, the member ID this player has claimed in it, and the
        // wrestler-selection display mode. The screen is queued, not pushed at once.
        string claimedMemberID = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberIDClaimedByMemberID(MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID);

        UIScreen.ScreenInfo factionFeudInfo = new UIScreen.ScreenInfo();
        factionFeudInfo.Add("data", MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup);
        factionFeudInfo.Add("memberID", claimedMemberID);
        factionFeudInfo.Add("mode", FactionFeudOpponentSelectionController.DisplayMode.WrestlerSelection);
        MisaFen.Singleton<UIManager>.Instance.QueuePush("frontEnd_factionFeud_opponentSelection", factionFeudInfo);
    }

    public void PopulateFFPrep(WrestlerItem item)
    {
        // Both arrays are replaced with new ones. Earlier player picks are dropped, and
        // GetWrestlerListForPrep then auto-places the current wrestler into slot 0 when it is a
        // feud wrestler.
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers = new WrestlerItem[GameStateData.MaxTeamSize];
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Initialize();

        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers = new WrestlerItem[GameStateData.MaxTeamSize];

        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud = true;
        // Feud matches run under a fixed quest ID taken from MiscParams, with a null league
        // argument. Quest mirrors it, and the Quest setter drops the blades so they are rebuilt
        // for 1v1.
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.SetActiveQuest(DataManagerCore<QuestDataManager, QuestData>.Instance.GetData(MiscParams.FirstPostFTUEQuest), null);
        Quest = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
        
        for(int x=0;x<MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Length;x++)
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[x] = null;
        }

        // CREATE SS OPPONENTS AND STORE THEM INTO STATE DATA
        if(item != null)
        {
            // A passed wrestler goes through BreakFFWrestlerRef and becomes both opponent slot 0
            // and OpponentWrestler. Without one, a previous feud opponent is reused for slot 0
            // only.
            item = BreakFFWrestlerRef(item);
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] = item;
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler = item;
        }
        else if( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler != null && 
                 MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler.InFactionFeud == true )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] = BreakFFWrestlerRef(MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler);
        }

        // The selector is needed when there is no OpponentWrestler, when slot 0 is empty, or when
        // slot 0 has under 1 HP or is marked defeated; in the last case slot 0 is also cleared.
        bool shouldOpenOppSelector = false;
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler == null )
        {
            shouldOpenOppSelector = true;
        }
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Length < 1 )
        {
            shouldOpenOppSelector = true;
        }
        else if (MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] == null)
        {
            shouldOpenOppSelector = true;
        }
        else if (MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0].CurrentHP < 1 || 
                 MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0].isDefeatedFF() )
        {
            shouldOpenOppSelector = true;
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] = null;
        }

        //determine the number of players so that we can get a list of players to consider
        GenerateWrestlerCount( null );

        // GET A FRESH LIST, FOR POPULATING THE PREP SCREENS
        List <WrestlerItem> wrestlers = GetWrestlerListForPrep();
        // GenerateWrestlerCount(null) above leaves both counts at 1 unless the shared PVP flag is
        // set, so PopulatePrepPanel treats entry 0 as the player and entry 1 onward as opponents.
        PopulatePrepPanel ( wrestlers );

        string claimedMemberID = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberIDClaimedByMemberID(MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID);
        FactionFeudMember claimedMember = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(claimedMemberID);
        if(claimedMember != null)
        {
            // Counts come from the claimed opponent member, e.g. 3 uninjured out of 5 shows "3/5".
            int activeCount = claimedMember.GetUninjuredWrestlerCount();
            int totalCount = claimedMember.GetTotalWrestlerCount();

            if( val_FeudSuperStars != null )
            {
                val_FeudSuperStars.text = MisaFen.LORNETIALocalization.Get("!!SUPERSTARS") + " " + activeCount + "/" + totalCount;
            }
        }

        if( LootRoot != null )
        {
            LootRoot.SetActive(false);
        }
        if( FeudWrestlerSelectionRoot != null )
        {
            FeudWrestlerSelectionRoot.SetActive(true);
        }

        UpdateRPSFX();
        DisplayEquippedConsumables ();

        UpdateStartButtonStatus();

        // shownFFOppSelPopup is only set to true here, so the selector opens by itself at most
        // once per screen instance. Later cases just disable the start button.
        if ( shouldOpenOppSelector == true && shownFFOppSelPopup == false )
        {
            shownFFOppSelPopup = true;
            ShowFactionFeudOppSelection();
        }
        else if (shouldOpenOppSelector == true)
        {
            StartButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }

        // RefreshFFWrestler may call PopulateFFPrep again when the claimed member's copy of the
        // opponent has a different HP.
        RefreshFFWrestler();

        // Final gate, applied after the selector logic, so Start stays disabled while
        // CanGoIntoFight fails.
        if ( CanGoIntoFight () == false )
        {
            StartButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }

    public void RefreshFFWrestler()
    {
        // Compares opponent slot 0 with the claimed member's copy of the same form ID. A copy that
        // is missing leaves the state as it is.
        WrestlerItem oppWrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0];

        if( oppWrestler != null )
        {
            string claimedMemberID = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberIDClaimedByMemberID(MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID);
            FactionFeudMember claimedMember = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(claimedMemberID);

            WrestlerItem syncWrestler = claimedMember.Find(oppWrestler.Form.ID);

            if( syncWrestler != null )
            {
                // Rebuilds only when the HP differs. The recursive PopulateFFPrep call
                // then sees equal HP, which ends the recursion.
                if( syncWrestler.CurrentHP != oppWrestler.CurrentHP )
                {
                    WrestlerItem newItemRef = BreakFFWrestlerRef(syncWrestler);

                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] = newItemRef;
                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler = newItemRef;

                    PopulateFFPrep(newItemRef);
                }
            }
        }
    }

    public WrestlerItem BreakFFWrestlerRef(WrestlerItem refWrestler)
    {
        // Prefers the claimed member's own object for the same form ID, so the HP and defeat
        // checks read the member's data. Without a matchup or a match, it builds a new
        // WrestlerItem from the static WrestlerData with a second argument of 0, copies the
        // current HP, and marks it as in feud and skin locked.
        if( MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup != null )
        {
            string claimedMemberID = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberIDClaimedByMemberID(MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID);
            FactionFeudMember claimedMember = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(claimedMemberID);

            WrestlerItem unsafeVerifiedItem = claimedMember.Find(refWrestler.Form.ID);

            if( unsafeVerifiedItem != null )
            {
                return unsafeVerifiedItem;
            }
        }

        WrestlerItem pulledData = new WrestlerItem(MisaFen.DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(refWrestler.Form.ID), 0);

        pulledData.SetCurrentHP(refWrestler.CurrentHP);
        pulledData.InFactionFeud = true;
        pulledData.IsSkinLocked = true;

        return pulledData;
    }

    private IEnumerator SwitchLootPrize(List<ItemTileScript> _list, float _wait = 0f)
    {
        // Cycles the tiles of one loot column with a crossfade. The first wait is _wait, which
        // StartSwitchLootPrizeCoroutines staggers per column; every later wait is StayDuration.
        // The coroutine runs until it is stopped.
        int count = 0;

        float FadeDuration = 0.2f;
        float StayDuration = 4f;

        CanvasGroup canvas = null;
        CanvasGroup canvas_next = null;

        Transform animTransform = null;
        Transform animTransform_next = null;

        // Waits frame by frame until the tile at index 1 has a CanvasGroup, so the list needs at
        // least two tiles; StartSwitchLootPrizeCoroutines only starts it for lists longer than
        // one.
        while(canvas == null)
        {
            canvas = _list[1].gameObject.GetComponentInChildren<CanvasGroup>();
            yield return null;
        }

        // Only the first tile starts visible.
        for(int i = 0; i < _list.Count; ++i )
        {
            canvas = _list[i].gameObject.GetComponentInChildren<CanvasGroup>();
            canvas.alpha = (i == 0) ? 1.0f : 0.0f;
        }

        while(true)
        {
            canvas = _list[count].gameObject.GetComponentInChildren<CanvasGroup>();
            animTransform = canvas.gameObject.transform;

            // Advances with wraparound, e.g. with 3 tiles the pairs are 0→1, 1→2, 2→0.
            ++count;

            if(count >= _list.Count)
            {
                count = 0;
            }

            canvas_next = _list[count].gameObject.GetComponentInChildren<CanvasGroup>();
            animTransform_next = canvas_next.gameObject.transform;

            yield return new WaitForSeconds(_wait);

            float totaltime = 0f;
            float delayedTime = 0f;

            // The outgoing alpha falls by deltaTime/0.1 per frame and reaches 0 after 0.1 s. The
            // incoming alpha is clamp(t/0.2 − 0.5), so it starts at t = 0.1 s and reaches 1 at t =
            // 0.3 s, which ends the loop. The outgoing scale goes from 1 to 0 over the first 0.1
            // s, and the incoming scale follows mLootScaleCurve at the incoming alpha.
            while(canvas_next.alpha < 1f)
            {
                totaltime += Time.deltaTime;

                delayedTime = Mathf.Clamp(totaltime / FadeDuration - 0.5f, 0.0f, 1.0f);

                canvas.alpha -= Time.deltaTime / (FadeDuration * 0.5f);
                canvas_next.alpha = delayedTime;

                float scaleUpAmount = Mathf.Max(0, mLootScaleCurve.Evaluate(delayedTime) );
                float scaleDownAmount = Mathf.Max(0f, 1f - (totaltime / (FadeDuration * 0.5f)));
                animTransform.localScale = new Vector3(scaleDownAmount,scaleDownAmount,1);
                animTransform_next.localScale = new Vector3(scaleUpAmount,scaleUpAmount,1);

                yield return null;
            }

            // Every cycle after the first holds the shown tile for 4 seconds.
            _wait = StayDuration;
        }
    }

    private void PopulatePrepPanel( List<WrestlerItem> wrestlers )
    {
        UpdateStartButtonStatus();
        PopulateMatchInfo();

        // Heal flags: normal quests have heal on for all blades, fight cards have it off, and feud
        // mode turns it on again but then off for player blades, so in feud only opponent blades
        // get it.
        bool isFightCard    = ( Quest != null && Quest.League.IsFightCard == true );
        bool healActive     = true;
        if ( isFightCard == true )
        {
            healActive = false;
        }
        if ( isFactionFeud == true )
        {
            healActive = true;
        }

        for ( int i = 0; i < wrestlers.Count; ++i )
        {
            bool isHealActive   = healActive;
            bool isOpponent     = false;
            // Entries past the player count are opponents, with a slot index relative to their
            // side. For example, with mPlayerWrestlerCount 2, entry 2 becomes opponent slot 0.
            if ( i > mPlayerWrestlerCount - 1 )
            {
                isOpponent = true;
            }
            if ( isFactionFeud == true && isOpponent == false )
            {
                isHealActive = false;
            }

            int slot = ( isOpponent == false ) ? i : i - mPlayerWrestlerCount;
            PopulateBlades( wrestlers[i], slot, isOpponent, isHealActive );

            // The repair tutorial starts only for a player wrestler whose missing HP exceeds the
            // warning threshold and only until that tutorial block is complete.
            if ( isHealActive == true && MisaFen.Singleton<TutorialController>.Instance.IsBlockComplete("Meta_v2_Repair") == false )
            {
                WrestlerItem wrestler = wrestlers[i];
                if ( wrestler != null && isOpponent == false && IsHealthWarningRequired( wrestler.GetCurrentHP(), wrestler.HP ) == true )
                {
                    MisaFen.Singleton<TutorialController>.Instance.StartTutorialBlock("Meta_v2_Repair");
                }
            }
        }

        UpdateLinks();
        EnableMapCanvas(false);
        // Recomputed here so the labels match the list that was just drawn; the opponent total is
        // stored.
        OpponentTalentScore = SetTalentScore(wrestlers);

        WrestlerItem[] playerWrestlers      = GetWrestlerList(false);
        WrestlerItem[] opponentWrestlers    = GetWrestlerList(true);
        // Preview boosts are computed for both sides; the last argument is true for fight cards
        // and feuds. The per-side counts below sum boosts over non-null wrestlers only.
        MisaFen.Singleton<BoostController>.Instance.UpdatePreviewBoosts(playerWrestlers, opponentWrestlers, isFightCard || isFactionFeud);

        int playerBoostCount    = 0;
        int opponentBoostCount  = 0;
        for ( int i = 0; i < playerWrestlers.Length; ++i )
        {
            if ( playerWrestlers[i] != null )
            {
                playerBoostCount += MisaFen.Singleton<BoostController>.Instance.GetBoostCountOfWreslter(playerWrestlers[i], false);
            }
        }
        SetBoostCount(playerWrestlers, false, playerBoostCount);

        for ( int i = 0; i < opponentWrestlers.Length; ++i )
        {
            if ( opponentWrestlers[i] != null )
            {
                opponentBoostCount += MisaFen.Singleton<BoostController>.Instance.GetBoostCountOfWreslter(opponentWrestlers[i], true);
            }
        }
        SetBoostCount(opponentWrestlers, true, opponentBoostCount);
    } // end PopulatePrepPanel()
//**********************************************************************
//	PRIVATE & PROTECTED INSTANCE VARIABLES
//**********************************************************************
    private QuestData                       m_Quest                 = null;
    /// <summary>
    /// Created once in Setup, one list per loot column.
    /// </summary>
    private List<ItemTileScript>[]          mLootRewardLists        = null;
    private List<WrestlerItem>              mPlayerWrestlerList     = null;

    private bool isPVE = true;
    private bool shownFFOppSelPopup = false;

    /// <summary>
    /// Opponent talent total as last returned by SetTalentScore.
    /// </summary>
    private int OpponentTalentScore = 0;
    /// <summary>
    /// Set when a battle starts. PopRoutine keeps the map's quest selection only when it is true.
    /// </summary>
    private bool mMatchStart                 	            = false;
    /// <summary>
    /// Guards against double taps: it is set by OnBookButtonPressed, OnClickBack and the battle
    /// start, and cleared in OnFocus, OnMatchStart and on early returns.
    /// </summary>
    private bool   mInTransition                               = false;
    private int    mPlayerWrestlerCount                        = 0;
    private int    mOppWrestlerCount                           = 0;
    /// <summary>
    /// Copy of PlayerWrestlers taken on push. RestorePreviousWrestlers puts it back on pop, and
    /// ForgetPreviousWrestlers drops it when a battle starts.
    /// </summary>
    private WrestlerItem[] mPreviousPlayerWrestlers             = null;
    private BoostsController    mBoostController = null;
    /// <summary>
    /// When non-null, player slots may only hold wrestlers from this list. It is used for fight
    /// cards and feuds and is forwarded to the roster screen.
    /// </summary>
    private List<WrestlerItem>  mWrestlerExclusiveSelects       = null;
    /// <summary>
    /// Reset to true on every GetWrestlerListForPrep call; CanGoIntoFight and OnClickStartBattle
    /// refuse to start while it is false.
    /// </summary>
    private bool                mQuestReqsMet                   = true;
    private bool                bPoppingScreen                  = false;

    /// <summary>
    /// Handles from StartSwitchLootPrizeCoroutines, kept so that StopSwitchLootPrizeCoroutines can
    /// stop each one.
    /// </summary>
    private List<Coroutine>                 mLootPrizeCoroutines    = new List<Coroutine>();

    // SS Blades
    [SerializeField] private   GameObject                       PlayerCharacterBladeGrid = null;
    [SerializeField] private   GameObject                       OpponentCharacterBladeGrid = null;
    [SerializeField] private   GameObject                       AutoHealRoot = null;

    /// <summary>
    /// Rebuilt by CreateBlades; one entry per blade in the matching grid, in slot order.
    /// </summary>
    public                     List<CharacterBladeScript>       playerBlades;
    private                    List<CharacterBladeScript>       opponentBlades;

    /// <summary>
    /// Cleared by the Quest setter.
    /// </summary>
    private PVEPrepScreenWrestlerSlot[] mSlotScripts        = null;
    public PVEPrepScreenWrestlerSlot[]  slotScripts
    {
        get
        {
            if(mSlotScripts != null && mSlotScripts.Length == 0)
            {
            }
            return mSlotScripts;
        }
    } // end get()


    /// <summary>
    /// Selected slot, counted from 1. OnBookButtonPressed sets it, and the helpers below subtract 1
    /// to index arrays.
    /// </summary>
    public int SelectedSlot = 0;
    //**********************************************************************
    //	PRIVATE & PROTECTED INSTANCE METHODS
    //**********************************************************************
    protected override void Awake()
    {
        base.Awake();

        // Both RPS prefab references are passed through FixPrefab and replaced by what it returns.
        RPSAdvantagePrefab = MisaFen.LORNETIASingleton <MisaFen.LORNETIAPrefabManager>.Instance.FixPrefab(RPSAdvantagePrefab, false) as GameObject;
		RPSAdvantagePrefab_lowres = MisaFen.LORNETIASingleton <MisaFen.LORNETIAPrefabManager>.Instance.FixPrefab(RPSAdvantagePrefab_lowres, false) as GameObject;

    } // end Awake()

    // @INFO    Setup() invoked only once ( the very first time this screen hits the top of the stack ).
    public override void Setup()
    {
        // Runs once; the null check keeps a second call from discarding the tile lists.
        if ( mLootRewardLists == null )
        {
            mLootRewardLists = new List<ItemTileScript>[LOOT_LIST_COUNT];

            for ( int i = 0; i < LOOT_LIST_COUNT; ++i )
            {
                if ( mLootRewardLists[i] == null )
                {
                    mLootRewardLists[i] = new List < ItemTileScript > ();
                }
            }
        }

    } // end Setup()

    private void CreateBlades()
    {
        // Feud mode always uses a 1 versus 1 layout with a single opponent wave; other modes take
        // the match type from the active quest.
        XvYMatchType    matchType = new XvYMatchType(1 , new int[]{1} );
        if ( isFactionFeud == false )
        {
            QuestData quest = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
            matchType = quest.GetXvYMatchType();
        }

        if ( playerBlades == null )
        {
            playerBlades = new List <CharacterBladeScript>();
        }
        if ( opponentBlades == null )
        {
            opponentBlades = new List <CharacterBladeScript>();
        }

        // Old blades are cleared and destroyed before new ones are created. For a 2v2 quest this
        // gives two hero blades and two opponent blades, one per slot of opponent wave 0.
        playerBlades.Clear();
        opponentBlades.Clear();

        PlayerCharacterBladeGrid.transform.DestroyAllChildren();
        OpponentCharacterBladeGrid.transform.DestroyAllChildren();

        for ( int i = 0; i < matchType.playerTeamSize; ++i )
        {
            GameObject newBlade = PlayerCharacterBladeGrid.InstantiateAsChild( UIPrefabs.GetPrefab( "frontEnd_characterBlade_hero" ) ) ;
            playerBlades.Add(newBlade.GetComponent <CharacterBladeScript>()) ;
        }
        int opponent_wave_size = matchType.getOpponentWaveSize(0);
        for ( int i = 0; i < opponent_wave_size; ++i )
        {
            GameObject newBlade = OpponentCharacterBladeGrid.InstantiateAsChild( UIPrefabs.GetPrefab( "frontEnd_characterBlade_opponent" ) ) ;
            opponentBlades.Add(newBlade.GetComponent <CharacterBladeScript>()) ;
        }
    } // end CreateBlades()

    public void PopulateBlades ( WrestlerItem wrestler , int slot, bool isOpponent = false, bool isHealActive = true)
    {
        // Blades are created lazily, e.g. after the Quest setter dropped them. The slot must be
        // below the blade count of its side.
        if ( ( opponentBlades == null )  || (playerBlades == null) )
        {
            CreateBlades();
        }

        List<CharacterBladeScript> list = playerBlades ;
        if ( isOpponent == true )
        {
            list = opponentBlades ;
        }

        // Player blades always take default clicks. Opponent blades take them only when the form
        // ID contains "Kaiju"; an empty opponent slot (a feud opponent not chosen yet) does not.
        bool   enabledDefaultClick = (isOpponent == false || ( wrestler != null && wrestler.Form.ID.Contains("Kaiju") ) );
        // A blade is repopulated only when it is empty or holds a different object; the same
        // reference keeps the existing blade as it is.
        if ( list[slot].Wrestler == null || list[slot].Wrestler != wrestler  )
        {
            list[slot].Populate(wrestler, isOpponent, slot,false,null,enabledDefaultClick);
            list[slot].onClickRPS = list[slot].ShowRPSPopup;

            // Player blades always get default clicks and show RPS buffs and nerfs against the
            // current opponents.
            if( isOpponent == false ){ // Determine whether if player have enabled rps advantage icons
                list[slot].isDefaultClickEnabled = true;

                WrestlerItem[] opponents = GetWrestlerList(true);
                list[slot].ShowRPSBuffAndNerf(opponents);
            }
        }

        // Calls GetWrestlerListForPrep, which also cleans PlayerWrestlers in place, and refreshes
        // the talent labels.
        OpponentTalentScore = SetTalentScore( GetWrestlerListForPrep() );

    } // end PopupulateBlades()

    public void RefreshBlades ( )
    {
        // Called every frame from Update while the prep root is active. It only creates blades
        // when the lists are missing; the new blades stay empty until PopulateBlades fills them.
        if ( ( opponentBlades == null )  || (playerBlades == null) )
        {
            CreateBlades();
        }
    } // end RefreshBlades()

    private string GetMatchTypeLayoutPrefab ( XvYMatchType matchType )
    {
        string      layoutPrefab = "frontEnd_event_layout1v1" ;

        // Only the 1v1 and 2v2 wave matchups are recognised; any other matchup falls back to the
        // 1v1 layout and prep type.
        if ( matchType.EqualsWaveMatchup( 1, 1, 0 ) == true )
        {
            MatchPrepType   = PrepType.Match_1v1 ;
            layoutPrefab    = "frontEnd_event_layout1v1" ;
        }
        else if ( matchType.EqualsWaveMatchup( 2, 2, 0 ) == true )
        {
            MatchPrepType   = PrepType.Match_2v2 ;
            layoutPrefab    = "frontEnd_event_layout2v2" ;
        }
        else
        {
            MatchPrepType   = PrepType.Match_1v1 ;
            layoutPrefab    = "frontEnd_event_layout1v1" ;
        }

        return layoutPrefab ;

    } // end GetMatchTypeLayoutPrefab()

    // @INFO:   Invoked right after the server operation to commit the
    //          data to the server. ( GameState Begin Match ).
    private void OnMatchCommit ( bool success, Dictionary<string, object> dict )
    {
        // On failure the panel is left as it was.
        if ( success == true )
        {
            // From the GameState object.
            List<WrestlerItem>       wrestlers = GetWrestlerListForPrep();

            PopulatePrepPanel ( wrestlers ) ;
        }
    } // end OnMatchCommit()

    // @INFO:   This will get the match start server operation working.
    private void MatchStart ( )
    {
        WPOpponentData  opp  = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PVPOpponent;
        // The server answers through OnMatchStart, which loads the battle scene on success.
        TFServerOp      op  = Multiplayer.Multiplayer.MatchStart( MisaFen.Singleton<SessionManager>.Instance.theSession, opp.ID, OnMatchStart );

        // Blocks multiplayer until the MATCH_START message arrives for this operation.
        MisaFen.Singleton<ICMultiplayer>.Instance.BlockTillMessage( ICMPMessageType.MATCH_START, null, op );
        op.Execute() ;
    } // end MatchStart()

    // @INFO:   Server operation callback
    private void OnMatchStart ( bool success, Dictionary<string, object> dict )
    {
        // Cleared whatever the result, so after a failed start the player can try again.
        mInTransition = false;

        if ( success == true )
        {
            LoadBattleScene();
        }
    } // end OnMatchStart()

    // @INFO;   Will return the list of wrestlers that are NOT in the current _slot.
    public List<WrestlerItem> GetWrestlerGroupToExclude( List<WrestlerItem> wrestlers, int _slot )
    {
        List<WrestlerItem>  savedWrestlers    = new List<WrestlerItem>();

        // _slot counts from 1. The result holds the player wrestlers in every other slot, limited
        // to the team size; e.g. with list [A, B, X], team size 2 and slot 2, the result is [A].
        int     requestedIndex  = ( _slot - 1 );

        for ( int i = 0; i < wrestlers.Count && i < Quest.PlayerTeamSize; ++i )
        {
            if ( i != requestedIndex && wrestlers[i] != null)
            {
                savedWrestlers.Add(wrestlers[i]) ;
            }
        }

        return savedWrestlers;
    } // end GetWrestlerGroupToExclude()

    public WrestlerItem[] GetWrestlerList( bool _isOpponent )
    {
        List<WrestlerItem>  savedWrestlers    = new List<WrestlerItem>();

        List<WrestlerItem>  allWrestlers = GetWrestlerListForPrep();

        // Splits the flat prep list at Quest.PlayerTeamSize. For example, with team size 2, [A,
        // null, X] gives player [A, null] and opponent [X]; null entries are kept.
        if ( _isOpponent == false )
        {
            for ( int playerSSIndex = 0; playerSSIndex < Quest.PlayerTeamSize; ++playerSSIndex )
            {
                savedWrestlers.Add(allWrestlers[playerSSIndex]) ;
            }
        }
        else
        {
            for ( int oppSSIndex = Quest.PlayerTeamSize; oppSSIndex < allWrestlers.Count; ++oppSSIndex )
            {
                savedWrestlers.Add(allWrestlers[oppSSIndex]) ;
            }
        }

        return savedWrestlers.ToArray();
    } // end GetWrestlerList()

    public int    SetTalentScore( List <WrestlerItem> wrestlers  )
    {
        int     totalAllies         = 0;
        int     totalOpponents      = 0;
        // Sums talent per side and skips nulls. For example, A = 120, B = 80 and X = 150 with team
        // size 2 gives the labels "200" and "150" and returns 150.
        for( int i=0; i < wrestlers.Count; i++ )
        {
            WrestlerItem    wrestler    = wrestlers[i];

            if ( wrestler == null )
                continue ;

            if ( i < Quest.PlayerTeamSize )
            {
                totalAllies     += wrestler.Talent;
            }
            else
            {
                totalOpponents  += wrestler.Talent;
            }
        }

        val_TalentPlayer.text   = totalAllies.ToString() ;
        val_TalentOpp.text      = totalOpponents.ToString() ;

        return  totalOpponents ;
    } // end SetTalentScore()

    public void SetBoostCount( WrestlerItem[] wrestlers, bool isOpp = false, int boostCount = 0)
    {

        if( isOpp == true )
        {

        }
        else
        {
            val_TalentPlayerBoost.text   = boostCount.ToString();
            // The count is written to the label. Zero hides the boost root and shows the info
            // button, e.g. 3 shows "3" with the boost root visible.
            if( boostCount < 1)
            {
                PlayerSideBoostRoot.SetActive(false);
                PlayerSideInfoButton.SetActive(true);
            }
            else
            {
                PlayerSideBoostRoot.SetActive(true);
                PlayerSideInfoButton.SetActive(false);
            }
        }

    }

    public void UpdateRPSFX()
    {

    } // end UpdateRPSFX()

    public void DisplayEquippedConsumables( bool updateSelections = true )
    {
        // The consumable row only works while the consumable feature flag is on.
        if ( MisaFen.Singleton<UIManager>.Instance.Consumable_r11_Active == false )
        {
            return;
        }

        // With updateSelections, stale selections are cleaned and consumables auto-equipped; the
        // list is then padded up to the maximum.
        if ( updateSelections == true )
        {
            // Make sure there are no old consumables selected.
            ConsumableSelectionManager.CleanSelectedConsumables( );
            ConsumableSelectionManager.AutoEquipConsumables( );
        }

        ConsumableSelectionManager.FillSelectionsToMax( );

        int                     consumableCount             = 0;

        List<string>            selectedConsumables         = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs;
        // Each selected index enables its parent and, when the data resolves, shows a tile;
        // otherwise the parent is hidden again. The selection count must not exceed the length of
        // consumableParents, consumableAttachPoints and mConsumableTiles.
        for( int ii = 0; ii < selectedConsumables.Count; ++ii )
        {
            consumableParents[ii].SetActive( true );

            GameObject                          consumablePrefab            = UIPrefabs.GetPrefab( "frontEnd_consumable_tile" );
            ConsumableData                      consumableData              = ConsumableDataManager.Instance.GetData( selectedConsumables[ii] );
            if( ( consumableData ) != null )
            {
                if ( mConsumableTiles[ii] == null )
                {
                    // Tiles are created once per index, with their button disabled so they only
                    // display; later calls reuse and repopulate them.
                    GameObject                          newTile                     = consumableAttachPoints[ii].InstantiateAsChild ( consumablePrefab );
                    Button                              button                      = newTile.GetComponent<Button> ();
                    if ( button )
                    {
                        button.interactable = false ;
                    }
                    mConsumableTiles[ii] = newTile.GetComponent<ConsumableTileScript>();
                }
                mConsumableTiles[ii].gameObject.SetActive( true );
                mConsumableTiles[ii].Populate( consumableData, ConsumableTileMode.PrepDisplay );

                ++consumableCount;
            }
            else
            {
                if ( mConsumableTiles[ii] != null )
                {
                    mConsumableTiles[ii].gameObject.SetActive( false );
                    consumableParents[ii].SetActive( false );
                }
                else
                {
                    consumableParents[ii].SetActive( false );
                }
            }
        }

        // The empty prompt shows only with no valid consumables, and the plus marker only with at
        // least one; the plus button stays while under the maximum. For example, 2 valid out of a
        // maximum of 3 hides the prompt and shows both plus objects.
        consumableEmptyPrompt.SetActive( consumableCount == 0 );
        consumablePlus.SetActive( consumableCount > 0 );
        consumablePlusButton.SetActive(consumableCount < ConsumableSelectionManager.MaxSelections);

    } // end DisplayEquippedConsumables()

	
    public void UpdateStartButtonStatus()
    {
        var button  = StartButton.GetComponent<Button>();

        // The start button and its flare both follow CanGoIntoFight, which is evaluated once for
        // each.
        button.interactable = CanGoIntoFight();

        if ( StartButtonFlare != null )
        {
            StartButtonFlare.SetActive( CanGoIntoFight() );
        }
    } // end UpdateStartButtonStatus()

	
    private bool CanGoIntoFight()
    {
        if ( mQuestReqsMet == false )
            return false;

        // Feud mode needs 1 player and 1 opponent; other modes take the quest's team size and wave
        // 0 opponent count.
        int[]   needs   = new int[2] { 1, 1 };

        if( isFactionFeud == false )
        {
            needs[0] = Quest.PlayerTeamSize;
            needs[1] = Quest.GetOpponentWrestlerCount( 0 );
        }

        // Fight cards only need any filled player slot; opponent slots are not checked.
        if ( Quest.League.IsFightCard == true )
        {
            for( int i=0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Count(); i++ )
            {
                if( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null )
                {
                    return true;
                }
            }
            return false;
        }

        bool hasPlayer = false;
        for ( int i = 0; i < needs.Length; ++i )
        {
            // One filled player slot is enough, and every needed opponent slot must be filled.
            for ( int j = 0; j < needs[i]; ++j )
            {
                // For example, with needs {2, 2}, players [A, null] and opponents [X, null],
                // hasPlayer becomes true but the empty opponent slot 1 returns false.
                if ( i == 0 && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[j] != null)
                {
                    hasPlayer = true ;
                }
                if ( i == 1 && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[j] == null)
                {
                    return false ;
                }
            }
        }

        return hasPlayer;
    } // end CanGoIntoFight()

    private void TrainerWarning_Callback ( ) 
    {
        return ;
    } // end TrainerWarning_Callback()
                                       
    public List<WrestlerItem> GetCurrentExcludedSS()
    {
        // Uses the current SelectedSlot to list the player's other team members.
        return GetWrestlerGroupToExclude( GetWrestlerListForPrep(), SelectedSlot ) ;
    }

    public string[] GetCurrentRequirement()
    {
        // Returns the selected slot's requirement as a single-element array, or null when the
        // quest has none for that slot.
        int requestedIndex  = ( SelectedSlot - 1 );
        if ( Quest != null && Quest.QuestRequirements != null && Quest.QuestRequirements.Length > requestedIndex && Quest.QuestRequirements[requestedIndex] != null )
        {
            return new string[] {Quest.QuestRequirements[ requestedIndex ]} ;
        }
        return null;
    } // end GetCurrentRequirement()

    public string GetCurrentSSID()
    {
        // Form ID of the wrestler in the selected slot, or null when the slot is empty or past the
        // array.
        var requestedIndex  = (SelectedSlot - 1 );
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length > requestedIndex && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[requestedIndex] != null )
        {
            return MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[requestedIndex].Form.ID ;
        }
        return null;
    } // end GetCurrentSSID()

    public void OnRPSInfoPressed()
    {
        PreventTweens = true;
        MisaFen.Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("all_rps_popup"));
    }

    public void WrestlerSelectBannerClosed()
    {} // end WrestlerSelectBannerClosed()

    public void OnClickManage1v1()
    {
        // The slot script index is fixed per layout: 1 for the 1v1 layout, and 2 and 3 for the two
        // 2v2 slots. The argument is the slot's position within its side.
        slotScripts[1].OnClickInfoButton(0);
    }

    public void OnClickManage2v2Slot1()
    {
        slotScripts[2].OnClickInfoButton(0);
    }

    public void OnClickManage2v2Slot2()
    {
        slotScripts[3].OnClickInfoButton(1);
    }

    public void OnClickConsumables()
    {
        UIScreen.ScreenInfo     screenInfo = new UIScreen.ScreenInfo();
        // The consumable screen receives the current team sizes.
        screenInfo.Add( "PlayerWrestlerCount", mPlayerWrestlerCount );
        screenInfo.Add( "OppWrestlerCount", mOppWrestlerCount );
        MisaFen.Singleton<UIManager>.Instance.QueuePush( UIPrefabs.GetPrefab<UIScreen>("frontEnd_consumables_slot") , screenInfo);
    }

    public void OnClickFactionFeudLineup()
    {
        ShowFactionFeudOppSelection();
    }

    public void OnClickFactionFeudPrev()
    {
        SelectNextPrevFeudWrestler(false);
    }

    public void OnClickFactionFeudNext()
    {
        SelectNextPrevFeudWrestler(true);
    }

    private void SelectNextPrevFeudWrestler(bool isNext)
    {
        if(MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup != null )
        {
            string claimedMemberID = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberIDClaimedByMemberID(MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID);
            FactionFeudMember claimedMember = MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup.GetMemberByID(claimedMemberID);

            if(claimedMember != null)
            {
                WrestlerItem nextWrestler = null;
                // Steps forward or back through the claimed member's available wrestlers from the
                // current OpponentWrestler. With no next wrestler, nothing changes; otherwise
                // PopulateFFPrep rebuilds the screen around it.
                nextWrestler = claimedMember.GetNextPrevAvailableWrestler(MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestler,isNext);

                if (nextWrestler == null)
                {
                    return;
                }

                PopulateFFPrep(nextWrestler);
            }
        }
    }

    public bool IsPoppingScreen () 
    {
        return bPoppingScreen;    
    } // end IsPoppingScreen()

    public void OnClickBack( )
    {
        // The tap is ignored while a transition runs or while the UI manager is busy or still has
        // queued screens.
        if ( mInTransition == true || 
             ( MisaFen.Singleton<UIManager>.HasInstance == true && 
               ( MisaFen.Singleton<UIManager>.Instance.isScreenBusy==true || 
                 MisaFen.Singleton<UIManager>.Instance.QueueCount > 0 ) ) )
        {
            return ;
        }

        // Both flags stay set; OnFocus clears mInTransition if this screen gets focus again.
        bPoppingScreen = true ;
        mInTransition = true;

        CloseScreen();

        // The map camera is turned back on only when no feud was captured.
        if ( currentFactionFeud == null )
            MisaFen.Singleton<MapCylinderController>.Instance.MapCam.enabled = true;

        MisaFen.Singleton<FrontEndWrestlerController>.Instance.SwitchWrestlerCam ( WrestlerCamMode.None ) ;


    } // end OnClickBack()

    public  override void Back()
    {
    	OnClickBack();
    } // end Back()

    public void OnClickShowRewards()
    {
        // The loot info screen receives the current quest.
        UIScreen.ScreenInfo info    = new UIScreen.ScreenInfo();
        info.Add( "quest", Quest );
        MisaFen.Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("frontEnd_loot_info") , info );
    }

    public void OnClickBoost_Opponent()
    {
        ShowSSInfo(0, true);
    }

    public void OnClickBoost_Player()
    {
        ShowSSInfo(0, false);
    }

    public void ShowSSInfo(int startSlot, bool isOpponent)
    {
        List<WrestlerItem> ssList = new List<WrestlerItem>();
        List<Vector3> ssVectorList = new List<Vector3>();

        // Builds parallel lists of the filled blades' wrestlers and world positions, so entry i of
        // both lists describes the same blade. Empty blades are skipped.
        if(isOpponent == true)
        {
            for(int i=0;i<opponentBlades.Count;i++)
            {
                if(opponentBlades[i].Wrestler != null)
                {
                    ssList.Add(opponentBlades[i].Wrestler);
                    ssVectorList.Add(opponentBlades[i].transform.position);
                }
            }
        }
        else
        {
            for(int i=0;i<playerBlades.Count;i++)
            {
                if(playerBlades[i].Wrestler != null)
                {
                    ssList.Add(playerBlades[i].Wrestler);
                    ssVectorList.Add(playerBlades[i].transform.position);
                }
            }
        }
        if(ssList.Count < 1) { return; } // THERE IS NOTHING TO SHOW.

        // Each call instantiates a new popup under SSInfo_Attach.
        SSInfoRoot = SSInfo_Attach.InstantiateAsChild(UIPrefabs.GetPrefab("frontEnd_ssinfopopup"));
        SSInfoScript = SSInfoRoot.GetComponent<BattleSuperstarInfoPopupController>();

        SSInfoScript.ShowList( ssList, ssVectorList, isOpponent, 0 );
    }

    void EnableMapCanvas(bool enable)
    {
        // Feud mode leaves the map's 2D canvas alone.
        if ( isFactionFeud == false )
            MisaFen.Singleton<MapCylinderController>.Instance.SetActiveFor2DCanvas(enable);
    }

    void Update()
    {
        // Runs every frame while the prep root is visible, so the blades are recreated soon after
        // the Quest setter drops them.
        if(mPrepRoot.activeInHierarchy)
        {
            RefreshBlades();
        }
    }

    private void BackToHome()
    {
        // Clears the PVP opponent, refocuses the fight mode screen's tweens when it exists, and
        // queues a pop back to that screen.
        MisaFen.Singleton<PVPHubController>.Instance.SelectedOpponent = null;
        UIScreen FightModePage = MisaFen.Singleton<UIManager>.Instance.TryGetScreen<FightModeSelectController_R3>();
        if(FightModePage != null)
        {
            FightModePage.FocusTweens();
        }
        MisaFen.Singleton<UIManager>.Instance.QueuePopToScreen(typeof(FightModeSelectController_R3));
    }

    private IEnumerator BackToHomeMenuCoroutine()
    {
        MenuType    menu    = MisaFen.Singleton<BottomMenuController>.Instance.GetCurrentMenu() ;
        // Calls BackToHomeMenu every 0.05 seconds until the bottom menu reports Main.
        while ( menu != MenuType.Main )
        {
            MisaFen.Singleton<BottomMenuController>.Instance.BackToHomeMenu();
            menu    = MisaFen.Singleton<BottomMenuController>.Instance.GetCurrentMenu();
            yield return new WaitForSeconds(0.05f);
        }
    } // end BackToHomeMenuCoroutine()

    public void ReOrderPlayerBlades( int slotToTop, bool isDeactivating )
    {
        var horizontalGridLayout = PlayerCharacterBladeGrid.GetComponent< HorizontalLayoutGroup >() ;
        // The layout group is turned off while deactivating so the manual sibling order holds. The
        // blade whose Slot matches becomes the last sibling, which Unity UI draws on top.
        // Reactivating restores the index order.
        horizontalGridLayout.enabled = !isDeactivating ;
        if ( isDeactivating == true )
        {
            for ( var x = 0 ; x < playerBlades.Count ; ++x )
            {
                if ( playerBlades[ x ].Slot == slotToTop )
                {
                    playerBlades[ x ].transform.SetSiblingIndex( playerBlades.Count - 1 ) ;
                }
            }
        }
        else
        {
            for ( var x = 0 ; x < playerBlades.Count ; ++x )
            {
                playerBlades[ x ].transform.SetSiblingIndex( x ) ;
            }
        }
    } // end ReOrderPlayerBlades()

    public static int GetBuffCountFromTrainers(WrestlerItem _w, bool _isOpponent)
    {
        // Side 0 is the player and side 1 the opponent; only preview buffs whose source is Trainer
        // are counted.
        int side = 0;
        if(_isOpponent == true)
        {
            side = 1;
        }
        int trainerCount = 0;
        IEnumerable<BuffData> buffs = MisaFen.Singleton<BoostController>.Instance.GetPreviewBuffs(side, _w.Form.GroupID);
        if(buffs != null)
        {
            foreach(BuffData buff in buffs)
            {
                if(buff.Source == BuffData.BuffSource.Trainer)
                {
                    trainerCount++;
                }
            }
        }
        return trainerCount;
    } // end GetBuffCountFromTrainers()
    
    // @INFO:   Update the boost effects on the slots showing the given wrestlers.
    public static void UpdateLinkAndTrainerIcons(PVEPrepScreenWrestlerSlot[] _slots, bool _isOpponent, WrestlerItem[] _wrestlers)
    {	
        // For each non-null wrestler, the slots on the same side holding the same form ID get its
        // trainer buff count and the link flag. hasLinkBoost is declared outside the loops and
        // stays true after the first wrestler with a non-trainer buff, e.g. a first wrestler with
        // 3 buffs and 1 trainer buff sets it, and a later trainer-only wrestler also receives
        // true.
        int side = 0;
        bool hasLinkBoost = false;
        if ( _isOpponent == true )
        {
            side = 1;
        }

        if ( _wrestlers != null )
        {
            for ( int i = 0; i < _wrestlers.Length; ++i )
            {
                if ( _wrestlers[i] == null )
                    continue;

                foreach ( PVEPrepScreenWrestlerSlot slot in _slots )
                {
                    if ( slot == null )
                        continue;

                    if ( _isOpponent != slot.IsOpponent )
                        continue;

                    int trainerCount = 0;
                    int buffCount = 0;
                    if ( slot.Wrestler != null && slot.Wrestler.Form.ID == _wrestlers[i].Form.ID )
                    {
                        IEnumerable<BuffData> buffs = MisaFen.Singleton<BoostController>.Instance.GetPreviewBuffs(side, _wrestlers[i].Form.GroupID);
                        if ( buffs != null )
                        {
                            foreach ( BuffData buff in buffs )
                            {
                                buffCount++;
                                if ( buff.Source == BuffData.BuffSource.Trainer )
                                {
                                    trainerCount++;
                                }
                            }
                        }

                        if ( hasLinkBoost == false && buffCount > trainerCount )
                        {
                            hasLinkBoost = true;
                        }

                        slot.UpdateBoostsFX( trainerCount, hasLinkBoost );
                    }
                }
            }
        }
    } // end UpdateLinkAndTrainerIcons()

    public List<WrestlerItem> GetWrestlerListForPrep()
    {
        bool isFightCard    = ( Quest != null && Quest.League.IsFightCard == true ) ;

        // PVE matches may not use a feud wrestler, so one in slot 0 is dropped.
        if ( isPVE == true && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0] != null && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0].InFactionFeud == true )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0] = null;
        }

        // Set the first game player state's wrestler.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == false && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0] == null )
        {
            // Outside PVP, an empty slot 0 with no quest requirements is filled with the current
            // wrestler, unless that wrestler is already in another slot or its feud status does
            // not fit the mode.
            if ( Quest == null || ( Quest != null && Quest.QuestRequirements == null ) )
            {
               var currentWrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrentWrestler();
               var currentWrestlerIndex = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.IndexOf(currentWrestler);
               var preventUpdateForFF = ( currentWrestler.InFactionFeud == false && isFactionFeud == true );
               // A feud wrestler is never auto-placed in PVE, nor a non-feud wrestler in faction feud.
               var preventUpdateForPVE = ( currentWrestler.InFactionFeud == true && isPVE == true ); // This wrestler instance may not be up-to-date at this time.

               if ( currentWrestlerIndex < 0 && preventUpdateForFF == false && preventUpdateForPVE == false )
                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0] = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrentWrestler();
            }
        }

        WrestlerItem[]      playerWrestlerGroups ;
        WrestlerItem[]      sourcePlayerWrestlers ;

        // With an exclusive list, candidates come from that list; otherwise from a copy of the
        // state array. playerWrestlerGroups starts empty and is filled only in the requirement
        // pass below.
        if ( mWrestlerExclusiveSelects != null )
        {
            playerWrestlerGroups = new WrestlerItem[mWrestlerExclusiveSelects.Count] ;
            sourcePlayerWrestlers = mWrestlerExclusiveSelects.ToArray() ;
        }
        else
        {
            playerWrestlerGroups    = new WrestlerItem[MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length];
            sourcePlayerWrestlers    = new WrestlerItem[MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length];

            for ( int x=0; x < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; x++ )
            {
                sourcePlayerWrestlers[x] = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[x];
            }
        }


        // Feuds and fight cards drop wrestlers with under 1 HP or an injury.
        if ( isFactionFeud == true || isFightCard == true )
        {
            // Drop any wrestler that is out of health or injured.
            for ( int i = 0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Count(); ++i )
            {
                if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null )
                {
                    if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].CurrentHP < 1 ||
                            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].IsInjured() == true )
                    {
                        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = null;
                    }
                }
            }
        }

        for ( int i = 0, playerWrestlerCount = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length ; i < playerWrestlerCount ; ++i )
        {
            if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null )
            {
                // A wrestler is dropped when it is not in the exclusive list, when it is in a
                // fight card outside fight card mode, or when it is injured in fight card mode. A
                // kept wrestler clears every later slot from the same SSGroup, e.g. [A(G), B(G),
                // C] becomes [A, null, C].
                if ( ( mWrestlerExclusiveSelects != null && mWrestlerExclusiveSelects.Contains( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] ) == false ) ||                                              // It MUST be from the exclusive list.
                        ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].InFightCard == true && isFightCard == false ) ||                                                                 // It must NOT be a Wrestler already in a FC ( quest new or old type ).
                        ( isFightCard == true && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].IsInjured() == true ) )                                                                   // In FC it must NOT be injured.
                {
                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = null;
                }
                else
                {
                    for ( int j = i + 1; j < playerWrestlerCount; ++j )
                    {
                        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[j] != null &&
                                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].Form.SSGroup.ID == MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[j].Form.SSGroup.ID )
                        {
                            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[j] = null;
                        }
                    }
                }
            }
        }

        // Works on a copy of the first MaxTeamSize entries, so PlayerWrestlers must be at least
        // that long.
        WrestlerItem[] tempPlayerWrestlerGroups = new WrestlerItem[GameStateData.MaxTeamSize];

        for ( int i = 0; i < tempPlayerWrestlerGroups.Length; ++i )
        {
            tempPlayerWrestlerGroups[i] = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
        }

        //reset the quest req
        mQuestReqsMet = true;

        // Only non-PVP, non-feud quests with requirements rebuild the slots by index from the
        // candidate source. An item is kept when it is in neither a feud nor a fight card and
        // meets its slot's requirement; slots with no requirement accept any such item. For
        // example, requirements [R1, null] and source [A, B], with A failing R1, give [null, B].
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == false && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud == false )
        {
            // Check for quest requirements to see how the layout should display
            if ( Quest != null && Quest.QuestRequirements != null )
            {
                // Clear a templorary copy of the player wrestlers
                for ( int i = 0; i < tempPlayerWrestlerGroups.Length; i++ )
                {
                    tempPlayerWrestlerGroups[i] = null;
                }

                for ( int i = 0; i < playerWrestlerGroups.Length; ++i )
                {
                    WrestlerItem    item    = sourcePlayerWrestlers[i];
                    if ( item != null && item.InFactionFeud == false && item.InFightCard == false )
                    {
                        if ( Quest != null && Quest.QuestRequirements.Length > i && Quest.QuestRequirements[i] != null )
                        {
                            if ( item.CanHeFightThisMatch( Quest.QuestRequirements[i] ) == true )
                            {
                                playerWrestlerGroups[i] = item;
                            }
                        }
                        else
                        {
                            playerWrestlerGroups[i] = item;
                        }
                    }
                }

                // Fill up the main player wrestlers again by the order saved in the temp list
                for ( int i = 0; i < tempPlayerWrestlerGroups.Length; i++ )
                {
                    if ( i < playerWrestlerGroups.Length )
                    {
                        tempPlayerWrestlerGroups[i] = playerWrestlerGroups[i];
                    }
                }
            }
        }

        // Each kept entry is swapped for the owned wrestler of the same group ID, so the state
        // holds the save data's objects.
        for ( var i = 0 ; i < tempPlayerWrestlerGroups.Length ; ++i )
        {
            if ( tempPlayerWrestlerGroups[i] != null )
            {
                tempPlayerWrestlerGroups[i] = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestlerBySSGroupID( tempPlayerWrestlerGroups[i].Form.GroupID ) ;
            }
        }

        //check for quest again
        var result = new List <WrestlerItem> ();
        // With a quest, the cleaned slots are written back to the state, and the result is the
        // quest's player slots followed by opponent wave 0, e.g. team 2 and 1 opponent give [p0,
        // p1, o0].
        if ( Quest != null )
        {
            // Save any wrestlers that are missing
            for ( int i = 0; i < tempPlayerWrestlerGroups.Length; i++ )
            {
                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = tempPlayerWrestlerGroups[i];
            }

            for ( int i = 0; i < Quest.PlayerTeamSize; i++ )
            {
                result.Add ( tempPlayerWrestlerGroups[i] ) ;
            }

            for ( int i = 0, oppWrestlerCount = Quest.GetOpponentWrestlerCount(0); i < oppWrestlerCount; i++ )
            {
                result.Add ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[i] );
            }
        }
        else
        {
            // Without a quest, feud mode returns [player slot 0, opponent slot 0] and every other
            // mode returns an empty list.
            if( isFactionFeud == true )
            {
                result.Add ( tempPlayerWrestlerGroups[0] ) ;
                result.Add ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[0] );
            }
        }

        return result;

    } // end GetWrestlerListForPrep()

    public void PopulateMatchInfo()
    {
        // Until the first-time tutorial is complete, the stadium tutorial is started when either
        // backstage block is still incomplete.
        if(  !MisaFen.Singleton<TutorialController>.Instance.IsFTUEComplete() )
        {
            if ( !MisaFen.Singleton<TutorialController>.Instance.IsBlockComplete("Backstage1_2") || !MisaFen.Singleton<TutorialController>.Instance.IsBlockComplete("Backstage1") )
            {
                MisaFen.Singleton<TutorialController>.Instance.StartTutorialIfPrevStateComplete("Backstage1_stadium");
            }
        }
    }

    private void DisplayRequiredInfo ( int slot )
    {
        var targetSlot = slotScripts.Find( (m) => m.Slot == slot + 1 ) ;
        if ( Quest.QuestRequirements != null && Quest.QuestRequirements.Length > slot - 1 )
        {
            targetSlot.ShowRequiredInfo( Quest.QuestRequirements[ slot - 1 ] );
        }

        return ;
    } // end DisplayRequiredInfo()

    public void OnClickAutoHeal()
    {
        // Adds up the health packs each filled slot needs to reach full HP.
        int requiredHealthPacks = 0;
        for ( int i = 0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; ++i )
        {
            WrestlerItem wrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
            if ( wrestler != null )
            {
                requiredHealthPacks += wrestler.GetRequiredHealthPackCountToMaxHealth();
            }
        }

        WPResourceData resources = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData;
        // When packs are short, the health pack upsell is offered: a conversion confirm when hard
        // currency covers its cost, otherwise a purchase prompt whose confirm runs the same
        // callback. If no upsell data exists, nothing happens.
        if ( resources.HealthPack < requiredHealthPacks )
        {
            StoreData store_data = MisaFen.DataManagerCore<MiscParams, DummyData>.Instance.GetUpsellForCurrency("HealthPack");
            if ( store_data != null )
            {
                int cost = store_data.CurrencyCountFrom;
                if ( resources.HardCurrency >= cost )
                {
                    StoreConfirmModals.ShowConversionItemConfirmModal( HealthPackConvertConfirmModalCallback, store_data, store_data, null );
                }
                else
                {
                    string title = LORNETIALocalization.Get("!!Wrestler_Resurrect");
                    string body = LORNETIALocalization.Get("!!Wrestler_Resurrect_Body");
                    body = body.Replace("<cost>", cost.ToString());
                    body = body.Replace("<currency>", LORNETIALocalization.Get("!!CURRENCY_HARD"));
                    MisaFen.Singleton<SimplePopupController>.Instance.ShowHardCurrencyPurchasePrompt( body, LORNETIALocalization.Get("!!CURRENCY_CASH_HEALTHPACK_PURCHASE"), cost, () =>
                    {
                        HealthPackConvertConfirmModalCallback( true, store_data );
                    }, true, title, new WPAnalyticsManager.ProposalContext( WPAnalyticsManager.ProposalLocationType.roster, "revive" ), string.Empty, string.Empty, string.Empty );
                }
            }
        }
        else
        {
            ProcessAutoMaxHeal();
        }
    } // end OnClickAutoHeal()

    private void HealthPackConvertConfirmModalCallback( bool confirmed, object param )
    {
        // A confirmed upsell without store data or ID shows a no-products message instead of
        // converting.
        if ( confirmed == true )
        {
            StoreData store_data = param as StoreData;
            string storeID = ( store_data == null ) ? null : store_data.ID;
            if ( store_data == null || string.IsNullOrEmpty( storeID ) == true )
            {
                MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( LORNETIALocalization.Get("!!PURCHASE_NO_PRODUCTS_TITLE"), LORNETIALocalization.Get("!!PURCHASE_NO_PRODUCTS_BODY") );
                return;
            }
            // A successful conversion calls CurrencyConversionCallBack, which runs OnClickAutoHeal
            // again and repeats the pack check from the top.
            MisaFen.Singleton<CurrencyManager>.Instance.ConvertCurrency( storeID, CurrencyConversionCallBack, 0 );
        }
    } // end HealthPackConvertConfirmModalCallback()

    private void CurrencyConversionCallBack( bool _success, Dictionary<string, object> _dict )
    {
        if ( _success == true )
        {
            OnClickAutoHeal();
        }
    } // end CurrencyConversionCallBack()

    public void ProcessAutoMaxHeal()
    {
        StartCoroutine( AutoMaxHealCo() );
    } // end ProcessAutoMaxHeal()

    private IEnumerator AutoMaxHealCo()
    {
        bool busy = false;
        // The callback clears busy, so the loop below heals one wrestler at a time and waits for
        // each server reply before sending the next.
        MessageCallback callback = ( bool _success, Dictionary<string, object> _dict ) =>
        {
            busy = false;
        };

        for ( int i = 0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; ++i )
        {
            WrestlerItem wrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
            // Wrestlers whose HPUpdatedTime is 0 are skipped.
            if ( wrestler != null && wrestler.HPUpdatedTime != 0u )
            {
                busy = true;
                TFServerOp op = Multiplayer.Multiplayer.HealWrestlerMax( MisaFen.Singleton<SessionManager>.Instance.theSession, wrestler.Form.ID, callback );
                // Blocks multiplayer until the HEAL_WRESTLER message arrives for this heal.
                MisaFen.Singleton<ICMultiplayer>.Instance.BlockTillMessage( ICMPMessageType.HEAL_WRESTLER, null, op );
                op.Execute();

                while ( busy == true )
                {
                    yield return null;
                }
            }
        }
    } // end AutoMaxHealCo()

    public void OnClickAutoFill()
    {
        ProcessAutoFill();
    } // end OnClickAutoFill()

    public void ProcessAutoFill()
    {
        // Builds a team of mPlayerWrestlerCount from the owned wrestlers.
        WrestlerItem[]      team        = new WrestlerItem[mPlayerWrestlerCount];
        List<WrestlerItem>  available   = new List<WrestlerItem>();

        foreach ( WrestlerItem wrestler in MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Wrestlers )
        {
            if ( wrestler == null )
                continue;

            // PVE excludes fight card and feud wrestlers, feud mode takes only feud wrestlers, and
            // any other mode excludes feud wrestlers. PVE wins when both flags are set.
            if ( isPVE == true )
            {
                if ( wrestler.InFightCard == false && wrestler.InFactionFeud == false )
                {
                    available.Add( wrestler );
                }
            }
            else if ( isFactionFeud == true )
            {
                if ( wrestler.InFactionFeud == true )
                {
                    available.Add( wrestler );
                }
            }
            else if ( wrestler.InFactionFeud == false )
            {
                available.Add( wrestler );
            }
        }

        // Highest talent first.
        available.Sort( ( first, second ) =>
        {
            // List.Sort is not stable, so wrestlers with equal talent may end up in any order.
            int firstTalent = first.Talent;
            int secondTalent = second.Talent;
            return -firstTalent.CompareTo( secondTalent );
        } );

        QuestData quest = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
        if ( quest != null && quest.QuestRequirements != null )
        {
            // Each requirement takes the highest-talent available wrestler that meets it, and that
            // wrestler is removed from the pool. Requirement indexes must stay below the team
            // size.
            for ( int i = 0; i < quest.QuestRequirements.Length; ++i )
            {
                WrestlerItem match = null;
                string requirement = quest.QuestRequirements[i];
                if ( string.IsNullOrEmpty( requirement ) == false )
                {
                    for ( int j = 0; j < available.Count && match == null; ++j )
                    {
                        if ( available[j].CanHeFightThisMatch( requirement ) == true )
                        {
                            match = available[j];
                        }
                    }

                    if ( match != null )
                    {
                        team[i] = match;
                        available.Remove( match );
                    }
                }
            }
        }

        // Remaining empty slots take the best leftovers in order. For example, with a team of 2,
        // requirements [null, R], talents A 90, B 80, C 70 and only C meeting R, the team becomes
        // [A, C].
        for ( int i = 0; i < mPlayerWrestlerCount && available.Count > 0; ++i )
        {
            if ( team[i] == null )
            {
                team[i] = available[0];
                available.RemoveAt( 0 );
            }
        }

        // Every slot is written, including null ones when the pool ran out.
        for ( int i = 0; i < mPlayerWrestlerCount; ++i )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler( team[i], i );
        }

        RefreshAfterAutoFill();
    } // end ProcessAutoFill()

    private void RefreshAfterAutoFill()
    {
        // Talent is refreshed in every mode, but the panel only in PVE.
        List<WrestlerItem> wrestlers = GetWrestlerListForPrep();
        OpponentTalentScore = SetTalentScore( wrestlers );

        if ( isPVE == true )
        {
            PopulatePrepPanel( wrestlers );
        }
    } // end RefreshAfterAutoFill()

    public void OnClickStartBattle()
    {
        // Gates in order: transition, unmet requirements, an expired fight card, missing slots, a
        // defeated feud opponent, and then injured player wrestlers; each gate returns early.
        if ( mInTransition == true )
        {
            return;
        }

        if ( mQuestReqsMet == false )
        {
            return;
        }

        if ( currentFightCard != null && currentFightCard.GetTimeRemaining() <= 0 )
        {
            MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( LORNETIALocalization.Get("!!LEAGUE_END"), LORNETIALocalization.Get("!!FC_EVENT_ENDED_DESC") );
            return;
        }

        if ( CanGoIntoFight() == false )
        {
            MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( string.Empty, LORNETIALocalization.Get("!!ERR_NEED_BOOK_WRESTLERS") );
            MisaFen.Singleton<LORNETIASoundPlayer>.Instance.PlayErrorSound();
            return;
        }

        GameStateData   stateData   = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData;
        QuestData       quest       = stateData.CurrentActiveQuest;
        // Feud battles use one player wrestler; other modes use the game's player count.
        int             playerCount = isFactionFeud ? 1 : WPGame.GetPlayerWrestlerCount();

        if ( isFactionFeud == true && stateData.OpponentWrestlers[0] != null && stateData.OpponentWrestlers[0].isDefeatedFF() == true )
        {
            string title = "LOC: Wrestler Already Defeated!";
            string body = "LOC: Select a wrestler with more health then 0!";
            MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( title, body, null, SimplePopupController.PopupPriority.Normal, false );
            return;
        }

        for ( int i = 0; i < playerCount; ++i )
        {
            if ( stateData.PlayerWrestlers[i] == null )
                continue;

            if ( stateData.PlayerWrestlers[i].IsInjured() == true )
            {
                string title = LORNETIALocalization.Get("!!PRE_MATCH_WRESTLER_INJURED");
                string body = LORNETIALocalization.Get("!!PRE_MATCH_WRESTLER_INJURED_DESC");
                MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( title, body );
                MisaFen.Singleton<LORNETIASoundPlayer>.Instance.PlayErrorSound();
                return;
            }
        }

        // From here on, the picks are kept even if the screen is later popped.
        ForgetPreviousWrestlers();

        // Filled slots are stored as the current wrestlers by slot index.
        for ( int i = 0; i < playerCount; ++i )
        {
            WrestlerItem wrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
            if ( wrestler != null )
            {
                MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler( wrestler, i );
            }
        }

        bool            hasBonus    = false;
        QuestBonusType  bonusType   = QuestBonusType.None;
        string          bonusText   = string.Empty;
        // Only quest battles ask the league for a bonus; other modes store QuestBonusType.None.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == false && isFactionFeud == false )
        {
            quest.League.GetBonusStatus( out hasBonus, out bonusType, out bonusText );
        }
        stateData.ActiveQuestBonus = bonusType;

        // A shown warning stops here; its continue button runs WarningContinueCallback, which
        // repeats the remaining steps.
        if ( CheckForWarningMessage( stateData.PlayerWrestlers, stateData.OpponentWrestlers, WarningContinueCallback ) == true )
        {
            return;
        }

        mMatchStart = true;
        StopSwitchLootPrizeCoroutines();
        WPAnalyticsManager.Instance.TrackBattleStart();
        mInTransition = true;

        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == true )
        {
            MatchStart();
        }
        else if ( isFactionFeud == false )
        {
            LoadBattleScene();
        }
        else
        {
            sLoadBattleSceneFF();
        }
    } // end OnClickStartBattle()

    private void WarningContinueCallback()
    {
        // Same steps as the end of OnClickStartBattle, run after the player continues past a
        // warning.
        mMatchStart = true;
        StopSwitchLootPrizeCoroutines();
        WPAnalyticsManager.Instance.TrackBattleStart();
        mInTransition = true;

        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == true )
        {
            MatchStart();
        }
        else if ( isFactionFeud == false )
        {
            LoadBattleScene();
        }
        else
        {
            sLoadBattleSceneFF();
        }
    } // end WarningContinueCallback()

    private void WarningcancelCallback()
    {
    } // end WarningcancelCallback()

    private void StartSwitchLootPrizeCoroutines()
    {
        // Only lists with more than one tile cycle. Column i starts after 1.5 × i seconds, e.g. 0,
        // 1.5 and 3 seconds for three columns.
        for ( int i = 0; i < mLootRewardLists.Length; ++i )
        {
            if ( mLootRewardLists[i].Count > 1 )
            {
                mLootPrizeCoroutines.Add( StartCoroutine( SwitchLootPrize( mLootRewardLists[i], 1.5f * i ) ) );
            }
        }
    } // end StartSwitchLootPrizeCoroutines()

    private void StopSwitchLootPrizeCoroutines()
    {
        // Every tracked coroutine is stopped and the list emptied, so a later start does not
        // double up.
        foreach ( Coroutine routine in mLootPrizeCoroutines )
        {
            StopCoroutine( routine );
        }
        mLootPrizeCoroutines.Clear();
    } // end StopSwitchLootPrizeCoroutines()

    public void ConfirmWrestlerHealthFF( List<object> wrestler_list )
    {
        // Entries are matched by position: entry i updates player slot i only when the IDs match.
        // Slot i must be non-null for each entry.
        if ( isFactionFeud == true )
        {
            for ( int i = 0; i < wrestler_list.Count; ++i )
            {
                Dictionary<string, object> entry = (Dictionary<string, object>)wrestler_list[i];
                string wrestlerID = TFUtils.LoadString( entry, "ID" );
                int currentHP = TFUtils.LoadInt( entry, "CurrentHP" );
                if ( wrestlerID == MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].Form.ID )
                {
                    MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].CurrentHP = currentHP;
                }
            }
        }
    } // end ConfirmWrestlerHealthFF()

    public static void MatchStartErrorHandle()
    {
        // Used as the error popup's handler and returns to the home menu.
        MisaFen.Singleton<BottomMenuController>.Instance.BackToHomeMenu();
    } // end MatchStartErrorHandle()

    public static string MatchStartError( int errorCode, string book_id, int difficulty, string league_id, string quest_id )
    {
        // PVEPROGRESSQUESTLOCKED is reported as a locked quest, and every other code as "Error <code>".
        if ( errorCode == (int)WhiplashErrorCode.PVEPROGRESSQUESTLOCKED )
        {
            return "Quest " + book_id + " " + difficulty + " " + league_id + " " + quest_id + " is locked";
        }

        // For example, code -5 gives "Error -5".
        return "Error " + errorCode;
    } // end MatchStartError()

    public static void sLoadBattleScene( QuestData quest )
    {
        // Pack the assigned wrestlers to the front of the team.
        List<WrestlerItem> assigned = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.FindAll( w => w != null );
        // For example, [null, A, B] becomes [A, B, null].
        for ( int i = 0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; ++i )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = ( i < assigned.Count ) ? assigned[i] : null;
        }

        List<string> wrestlerIDs = new List<string>();
        // Slots at or past the team size are cleared. An empty slot 0 falls back to the current
        // wrestler, and slot 0's wrestler is stored as current.
        for ( int i = 0; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; ++i )
        {
            WrestlerItem wrestler = null;
            if ( i < quest.PlayerTeamSize )
            {
                wrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i];
                if ( wrestler == null && i == 0 )
                {
                    wrestler = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrentWrestler();
                }

                if ( wrestler != null )
                {
                    wrestlerIDs.Add( wrestler.Form.ID );
                    if ( i == 0 )
                    {
                        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler( wrestler, 0 );
                    }
                }
            }
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = wrestler;
        }

        // Opponent slots past wave 0's count are cleared.
        for ( int i = quest.GetOpponentWrestlerCount( 0 ); i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Length; ++i )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers[i] = null;
        }

        // Fight cards count only the wrestlers that were actually assigned; e.g. 1 assigned in a
        // 3-wrestler game gives a count of 1.
        int playerCount = WPGame.GetPlayerWrestlerCount();
        if ( quest.League != null && quest.League.IsFightCard == true )
        {
            playerCount = wrestlerIDs.Count;
        }

        // HP is read from the owned copies before the start calls and written back to the state
        // wrestlers at the end of this method.
        int[]           savedHP     = new int[playerCount];
        List<string>    startIDs    = new List<string>();
        for ( int i = 0; i < playerCount; ++i )
        {
            WrestlerItem owned = ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] == null ) ? null : MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].Form.ID );
            if ( owned != null )
            {
                savedHP[i] = owned.GetCurrentHP();
                startIDs.Add( owned.Form.ID );
            }
        }

        // Three paths: the first-playable flag loads the scene at once, a finished tutorial sends
        // the server start request, and otherwise the local tutorial flow runs.
        if ( MisaFen.Singleton<UIManager>.Instance.R1_FirstPlayable == true )
        {
            MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.SetReturnLocation( SceneFlowManager.ReturnLocation.Map );
            MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.LoadBattleScene( false );
        }
        else if ( MisaFen.Singleton<TutorialController>.Instance.IsFTUEComplete() == true )
        {
            // Defaults are sent for PVP; quest matches send the quest, league and book IDs along
            // with the cleaned consumable selection.
            string          matchType       = "pve";
            string          league_id       = "Default";
            string          book_id         = "Default";
            int             difficulty      = 0;
            string          quest_id        = "Unknown";
            List<string>    consumableIDs   = new List<string>();

            if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == true )
            {
                matchType = "pvp";
            }
            else
            {
                quest_id = quest.ID;
                if ( quest.League != null )
                {
                    league_id = quest.League.ID;
                    if ( string.IsNullOrEmpty( quest.League.BookID ) == false )
                    {
                        book_id = quest.League.BookID;
                    }
                }
                ConsumableSelectionManager.CleanSelectedConsumables();
                consumableIDs.AddRange( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs );
            }

            TFServerOp op = Multiplayer.Multiplayer.StartMatch( MisaFen.Singleton<SessionManager>.Instance.theSession, startIDs.ToArray(), matchType, book_id, difficulty, league_id, quest_id, consumableIDs.ToArray(), null );
            // The reply handler shows an error popup for a missing response or a negative code,
            // with code 0 when no response came. On success it fades to black before loading,
            // marks the quest as done and no longer new, and records it as the last active quest
            // outside PVP. It returns true in both cases.
            MisaFen.Singleton<ICMultiplayer>.Instance.BlockTillMessage( ICMPMessageType.START_MATCH, ( int messageType ) =>
            {
                ICMessageResponse response = MisaFen.Singleton<ICMultiplayer>.Instance.GetMessageResponse( messageType );
                if ( response == null || response.errorCode < 0 )
                {
                    int errorCode = ( response == null ) ? 0 : response.errorCode;
                    MisaFen.Singleton<SimplePopupController>.Instance.ShowServerErrorMessage( LORNETIALocalization.Get("!!ERROR_MATCH_START"), MatchStartError( errorCode, book_id, difficulty, league_id, quest_id ), errorCode.ToString(), MatchStartErrorHandle, null );
                    return true;
                }

                MisaFen.Singleton<ScreenFadeController>.Instance.ShowBlackFade( () =>
                {
                    InputLock.ForceUnlock();
                    MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.LoadBattleScene( false );
                }, false );

                WPPVEProgressionData progression = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData;
                int progressIndex = 0;
                progression.AddQuestToCompList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest, 0 );
                progression.RemoveQuestFromNewList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest, "new" );
                progression.RemoveLeagueFromNewList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.League, "new" );
                MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.SetReturnLocation( SceneFlowManager.ReturnLocation.Map );

                if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == false )
                {
                    MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.ID;
                }
                return true;
            }, op );
            op.Execute();

            // Saving happens right after the request is sent, before the reply arrives.
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveWP( null );
        }
        else
        {
            // Tutorial path: the rank XP is stored as PreMatchRankXP and the progression is
            // updated locally; the screen then waits on the tutorial block mapped from the quest
            // ID. Any other quest ID starts no load here.
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.PreMatchRankXP = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXP;

            WPPVEProgressionData progression = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData;
            int progressIndex = 0;
            progression.AddQuestToCompList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest, 0 );
            progression.RemoveQuestFromNewList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest, "new" );
            progression.RemoveLeagueFromNewList( progressIndex, MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.League, "new" );
            MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.SetReturnLocation( SceneFlowManager.ReturnLocation.Map );
            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.ID;

            PVEPrepScreenController screen = MisaFen.Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>();
            if ( screen != null )
            {
                string activeQuestID = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.ID;
                switch ( activeQuestID )
                {
                    case "Q_FTUE_001":
                        screen.LoadBattleSceneSequenceInFTUE( "Meta1_v2" );
                        break;
                    case "Q_FTUE_002":
                        screen.LoadBattleSceneSequenceInFTUE( "Meta2_v2" );
                        break;
                    case "Q_FTUE_003":
                        screen.LoadBattleSceneSequenceInFTUE( "Meta3_v2" );
                        break;
                }
            }
        }

        for ( int i = 0; i < playerCount; ++i )
        {
            if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null )
            {
                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].SetCurrentHP( savedHP[i] );
            }
        }
    } // end sLoadBattleScene()

    public static void sLoadBattleSceneFF()
    {
        // Feud battles use only the current wrestler in slot 0; every other slot is cleared.
        WrestlerItem current = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrentWrestler();
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[0] = current;
        for ( int i = 1; i < MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length; ++i )
        {
            MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] = null;
        }

        int             playerCount = 1;
        int[]           savedHP     = new int[playerCount];
        List<string>    startIDs    = new List<string>();
        for ( int i = 0; i < playerCount; ++i )
        {
            // The current wrestler must be set, because its form ID is read here.
            WrestlerItem owned = MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].Form.ID );
            if ( owned != null )
            {
                savedHP[i] = owned.GetCurrentHP();
                startIDs.Add( owned.Form.ID );
            }
        }

        // The start request is only sent after the tutorial is complete; it uses match type "ff"
        // with default IDs. The HP restore below runs in either case.
        if ( MisaFen.Singleton<TutorialController>.Instance.IsFTUEComplete() == true )
        {
            List<string>    consumableIDs   = new List<string>();
            string          matchType       = "ff";
            string          league_id       = "Default";
            string          book_id         = "Default";
            int             difficulty      = 0;
            string          quest_id        = "Unknown";

            ConsumableSelectionManager.CleanSelectedConsumables();
            consumableIDs.AddRange( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs );

            TFServerOp op = Multiplayer.Multiplayer.StartMatch( MisaFen.Singleton<SessionManager>.Instance.theSession, startIDs.ToArray(), matchType, book_id, difficulty, league_id, quest_id, consumableIDs.ToArray(), null );
            MisaFen.Singleton<ICMultiplayer>.Instance.BlockTillMessage( ICMPMessageType.START_MATCH, ( int messageType ) =>
            {
                ICMessageResponse response = MisaFen.Singleton<ICMultiplayer>.Instance.GetMessageResponse( messageType );
                if ( response == null || response.errorCode < 0 )
                {
                    int errorCode = ( response == null ) ? 0 : response.errorCode;
                    MisaFen.Singleton<SimplePopupController>.Instance.ShowServerErrorMessage( LORNETIALocalization.Get("!!ERROR_MATCH_START"), MatchStartError( errorCode, string.Empty, -1, string.Empty, string.Empty ), errorCode.ToString(), MatchStartErrorHandle, null );
                    return true;
                }

                MisaFen.Singleton<ScreenFadeController>.Instance.ShowBlackFade( () =>
                {
                    InputLock.ForceUnlock();
                    MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.LoadBattleScene( false );
                }, false );
                return true;
            }, op );
            op.Execute();

            MisaFen.Singleton<PlayerInfoScript>.Instance.SaveWP( null );
        }

        for ( int i = 0; i < playerCount; ++i )
        {
            if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i] != null )
            {
                MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[i].SetCurrentHP( savedHP[i] );
            }
        }
    } // end sLoadBattleSceneFF()

    public void LoadBattleSceneSequenceInFTUE( string _ftue_block_id )
    {
        StartCoroutine( StartBattleSequenceInFTUE( _ftue_block_id ) );
    } // end LoadBattleSceneSequenceInFTUE()

    private IEnumerator StartBattleSequenceInFTUE( string _ftue_block_id )
    {
        // Waits for the tutorial block to complete and then for multiplayer to unblock before
        // unlocking input and loading the battle.
        while ( MisaFen.Singleton<TutorialController>.Instance.IsBlockComplete( _ftue_block_id ) == false )
        {
            yield return null;
        }

        while ( MisaFen.Singleton<ICMultiplayer>.Instance.IsBlocked() == true )
        {
            yield return null;
        }

        InputLock.ForceUnlock();
        MisaFen.LORNETIASingleton<SceneFlowManager>.Instance.LoadBattleScene( false );
    } // end StartBattleSequenceInFTUE()

    public void LoadBattleScene()
    {
        // Instance wrapper that passes this screen's Quest to the static loader.
        sLoadBattleScene( Quest );
    } // end LoadBattleScene()

    public static WrestlerItem BuildOpponentWrestler( QuestLoadoutData loadout )
    {
        return new WrestlerItem( loadout );
    } // end BuildOpponentWrestler()

    public void OnBookButtonPressed( int slot )
    {
        // Ignored during a transition and in PVP.
        if ( mInTransition == true || MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsPVP == true )
        {
            return;
        }

        // The flag stays set while the roster screen is open and is cleared in OnFocus or on the
        // early return below.
        mInTransition = true;
        SelectedSlot = slot;

        List<WrestlerItem>  excluded        = GetWrestlerGroupToExclude( GetWrestlerListForPrep(), slot );
        int                 requestedIndex  = slot - 1;

        RosterInventoryController.MenuMode mode;
        if ( isFactionFeud == false )
        {
            mode = ( Quest.League.IsFightCard == true ) ? RosterInventoryController.MenuMode.FightCard : RosterInventoryController.MenuMode.Booking;
        }
        else
        {
            mode = RosterInventoryController.MenuMode.FactionFeud;
        }

        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add( "Mode", mode.ToString() );

        // The selected slot's own wrestler is also added, so AssignedSS covers the whole team;
        // e.g. team [A, B] and slot 2 give [A, B].
        if ( playerBlades[slot - 1].Wrestler != null )
        {
            excluded.Add( playerBlades[slot - 1].Wrestler );
        }
        info.Add( "AssignedSS", excluded );

        // If the slot's requirement needs trainers and the player's level is below the level
        // required for that count, a warning is shown and the roster screen does not open.
        if ( Quest != null && Quest.QuestRequirements != null && Quest.QuestRequirements.Length > requestedIndex )
        {
            info.Add( "RequiredSS", Quest.QuestRequirements[slot - 1] );

            string requirement = Quest.QuestRequirements[slot - 1];
            int trainerCount = TrainerDataManager.GetRequiredTrainerCountForMatch( requirement );
            if ( trainerCount > 0 )
            {
                int requiredLevel = MiscParams.GetPlayerLevelForRequiredTrainerCount( trainerCount );
                if ( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelData.mCurrentLevel < requiredLevel )
                {
                    string requirementText = LORNETIALocalization.Get("!!ROSTER_ENHANCE_RARITY_INFO");
                    string body = LORNETIALocalization.Get("!!TRAINER_REQUIRED_WARNING_BODY");
                    body = body.Replace( "<ss_req>", requirementText );
                    MisaFen.Singleton<SimplePopupController>.Instance.ShowMessage( LORNETIALocalization.Get("!!TRAINER_REQUIRED_WARNING"), body, TrainerWarning_Callback, LORNETIALocalization.Get("!!BUTTON_OK"), SimplePopupController.PopupPriority.Normal, false, false, null );
                    mInTransition = false;
                    return;
                }
            }
        }

        info.Add( "PlayerWrestlerCount", mPlayerWrestlerCount );
        info.Add( "OppWrestlerCount", mOppWrestlerCount );
        // May be null when no exclusive list applies.
        info.Add( "wrestlers", mWrestlerExclusiveSelects );

        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length > requestedIndex && MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[requestedIndex] != null )
        {
            info.Add( "Current", MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers[requestedIndex].Form.ID );
        }

        RosterHubController.PushRosterHub( info );
    } // end OnBookButtonPressed()

    public static bool IsHealthWarningRequired( float _current, float _full )
    {
        // We need to figure out the difference in percetages
        float diff = _full - _current;
        float diffPer = MiscParams.BattlePrepHealthWarning * _full;
        if(diff > diffPer)
        {
            return true;
        }
        return false;
    }

    public static bool CheckForWarningMessage( List<WrestlerItem> playerWrestlers, List<WrestlerItem> opponentWrestlers, SimplePopupController.PopupButtonCallback callback )
    {
        // Converts both lists to arrays and uses the array version.
        return CheckForWarningMessage( playerWrestlers.ToArray(), opponentWrestlers.ToArray(), callback );
    } // end CheckForWarningMessage()

    public static bool CheckForWarningMessage( WrestlerItem[] playerWrestlers, WrestlerItem[] opponentWrestlers, SimplePopupController.PopupButtonCallback callback )
    {
        // No warnings when the first player slot is empty or in feud mode.
        if ( playerWrestlers.Length == 0 || playerWrestlers[0] == null )
        {
            return false;
        }

        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.IsFactionFeud == true )
        {
            return false;
        }

        // Fight card status is taken from slot 0 only; it suppresses the health, talent and class
        // warnings but not the trainer warning.
        bool inFightCard = playerWrestlers[0].InFightCard;

        // Health warning.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[0] == false && inFightCard == false )
        {
            // Checks run in order: health, talent, class, trainer. Only the first one that
            // triggers is shown, and true is returned.
            float currentHP = 0f;
            float fullHP = 0f;
            foreach ( WrestlerItem wrestler in playerWrestlers )
            {
                if ( wrestler != null )
                {
                    currentHP += wrestler.GetCurrentHP();
                    fullHP += wrestler.HP;
                }
            }

            if ( IsHealthWarningRequired( currentHP, fullHP ) == true )
            {
                string title = LORNETIALocalization.Get("!!BATTLEWARNING_HEALTH");
                string body = LORNETIALocalization.Get("!!BATTLEWARNING_HEALTH_DESC") + "\n\n" + LORNETIALocalization.Get("!!CONTINUE_BATTLE_CONFIRM");
                MisaFen.Singleton<SimplePopupController>.Instance.ShowWarning( title, body, callback, HealthWarningCancelCallback, HealthWarningCallback );
                return true;
            }
        }

        // Talent warning.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[1] == false && inFightCard == false )
        {
            float playerTalent = 0f;
            float opponentTalent = 0f;
            foreach ( WrestlerItem wrestler in playerWrestlers )
            {
                if ( wrestler != null )
                {
                    playerTalent += wrestler.Talent;
                }
            }
            foreach ( WrestlerItem wrestler in opponentWrestlers )
            {
                if ( wrestler != null )
                {
                    opponentTalent += wrestler.Talent;
                }
            }

            // Warns when the opponents out-talent the player by more than BattlePrepTalentWarning
            // times the opponent talent. For example, 1000 against 700 with a setting of 0.2 gives
            // 300 > 200.
            float talentDiff = opponentTalent - playerTalent;
            float talentLimit = MiscParams.BattlePrepTalentWarning * opponentTalent;
            if ( talentDiff > talentLimit )
            {
                string title = LORNETIALocalization.Get("!!BATTLEWARNING_TALENT");
                string body = LORNETIALocalization.Get("!!BATTLEWARNING_TALENT_DESC") + "\n\n" + LORNETIALocalization.Get("!!CONTINUE_BATTLE_CONFIRM");
                MisaFen.Singleton<SimplePopupController>.Instance.ShowWarning( title, body, callback, TalentWarningCancelCallback, TalentWarningCallback );
                return true;
            }
        }

        // Class advantage warning.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[2] == false && inFightCard == false )
        {
            List<string> playerClasses = new List<string>();
            List<string> opponentClasses = new List<string>();
            foreach ( WrestlerItem wrestler in playerWrestlers )
            {
                if ( wrestler != null )
                {
                    playerClasses.Add( wrestler.GetClassData().ID );
                }
            }
            foreach ( WrestlerItem wrestler in opponentWrestlers )
            {
                if ( wrestler != null )
                {
                    opponentClasses.Add( wrestler.GetClassData().ID );
                }
            }

            // When the teams' classes compare as a disadvantage, the first player class beaten by
            // any opponent class provides the icon. If none is found, weakClass stays empty when
            // the icon is looked up.
            if ( MisaFen.DataManagerCore<RPSDataManager, RPSData>.Instance.CompareAdvantage( playerClasses, opponentClasses ) < 0 )
            {
                string weakClass = string.Empty;
                foreach ( string playerClass in playerClasses )
                {
                    foreach ( string opponentClass in opponentClasses )
                    {
                        if ( MisaFen.DataManagerCore<RPSDataManager, RPSData>.Instance.CompareAdvantage( opponentClass, playerClass ) > 0 )
                        {
                            weakClass = playerClass;
                            break;
                        }
                    }
                    if ( string.IsNullOrEmpty( weakClass ) == false )
                    {
                        break;
                    }
                }

                string classIcon = string.Empty;
                string iconName = MisaFen.Singleton<SharedSpritesHolder>.Instance.GetTMPClassIconName( MisaFen.DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.GetGemTypeForClass( weakClass ) );
                if ( string.IsNullOrEmpty( iconName ) == false )
                {
                    // The icon is a TextMesh Pro sprite tag placed in front of the body text.
                    classIcon = "<sprite=\"" + iconName + "\" index=0> ";
                }

                string title = LORNETIALocalization.Get("!!BATTLEWARNING_CLASS");
                string body = classIcon + LORNETIALocalization.Get("!!BATTLEWARNING_CLASS_DESC") + "\n\n" + LORNETIALocalization.Get("!!CONTINUE_BATTLE_CONFIRM");
                MisaFen.Singleton<SimplePopupController>.Instance.ShowWarning( title, body, callback, AdvantageWarningCancelCallback, AdvantageWarningCallback );
                return true;
            }
        }

        // Trainer disadvantage warning.
        if ( MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[7] == false && MiscParams.IsTrainerSlotLocked( 0 ) == false )
        {
            // Warns when the opponents have any trainer buff and a player wrestler has none; the
            // check only runs while trainer slot 0 is unlocked.
            int opponentTrainerBuffs = 0;
            foreach ( WrestlerItem wrestler in opponentWrestlers )
            {
                if ( wrestler != null )
                {
                    opponentTrainerBuffs += GetBuffCountFromTrainers( wrestler, true );
                }
            }

            if ( opponentTrainerBuffs > 0 )
            {
                foreach ( WrestlerItem wrestler in playerWrestlers )
                {
                    if ( wrestler != null && GetBuffCountFromTrainers( wrestler, false ) <= 0 )
                    {
                        string title = LORNETIALocalization.Get("!!BATTLEWARNING_TRAINER");
                        string body = LORNETIALocalization.Get("!!BATTLEWARNING_TRAINER_DESC") + "\n\n" + LORNETIALocalization.Get("!!CONTINUE_BATTLE_CONFIRM");
                        MisaFen.Singleton<SimplePopupController>.Instance.ShowWarning( title, body, callback, TrainerDisAdvantageWarningCancelCallback, TrainerDisAdvantageWarningCallback );
                        return true;
                    }
                }
            }
        }

        return false;
    } // end CheckForWarningMessage()

    private static void HealthWarningCallback( bool isToggledOn )
    {
        // The toggle state is stored in the warning's DisableWarnings entry; the cancel callbacks
        // below reset it to false, so only continuing keeps it.
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[0] = isToggledOn;
    }

    private static void TalentWarningCallback( bool isToggledOn )
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[1] = isToggledOn;
    }

    private static void AdvantageWarningCallback( bool isToggledOn )
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[2] = isToggledOn;
    }

    private static void TrainerDisAdvantageWarningCallback( bool isToggledOn )
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[7] = isToggledOn;
    }

    private static void HealthWarningCancelCallback()
    {
        // Cancelling resets the health warning's flag, so the warning keeps showing.
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[0] = false;
    }

    private static void TalentWarningCancelCallback()
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[1] = false;
    }

    private static void AdvantageWarningCancelCallback()
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[2] = false;
    }

    private static void TrainerDisAdvantageWarningCancelCallback()
    {
        MisaFen.Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.DisableWarnings[7] = false;
    }

    public void CloseOpenHealthPopup()
    {
    } // end CloseOpenHealthPopup()

    public void UpdateLinks()
    {
    } // end UpdateLinks

    public int GetPlayerWrestlerCount()
    {
        // Feud mode always uses a single player wrestler.
        if ( isFactionFeud == false )
        {
            return Quest.PlayerTeamSize;
        }
        return 1;
    } // end GetPlayerWrestlerCount()

    public void RedrawFactionFeudData()
    {
        // With no opponent matchup, the screen is closed.
        if ( MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup == null )
        {
            CloseScreen();
        }

        if ( currentFactionFeud != null )
        {
            // A change of the feud state since push closes the screen.
            if ( MisaFen.Singleton<FactionFeudManager>.Instance.curState != lastKnownState )
            {
                CloseScreen();
                return;
            }

            if ( MisaFen.Singleton<FactionFeudManager>.Instance.curOpponentMatchup == null )
            {
                CloseScreen();
                return;
            }
        }

        // Passing null reuses the current feud opponent or opens the selector.
        PopulateFFPrep( null );
    } // end RedrawFactionFeudData()

    private void RememberPreviousWrestlers()
    {
        WrestlerItem[]      wrestlers = MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers;
        if ( wrestlers.Any (w => w != null ) == false )
        {
            // Don't allow to cache empty wrestlers.
            mPreviousPlayerWrestlers = null ;
            return;
        }

        // CopyTo copies references, so the cache shares the wrestler objects but keeps its own
        // array; a later replacement of the state's array, e.g. by PopulateFFPrep, leaves the
        // cache intact.
        mPreviousPlayerWrestlers = new WrestlerItem[MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Length];
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.CopyTo( mPreviousPlayerWrestlers, 0 ) ;
    } // end RememberPreviousWrestlers()

    public void ForgetPreviousWrestlers ( )
    {
        mPreviousPlayerWrestlers = null ;
    } // end ForgetPreviousWrestlers()

    private void RestorePreviousWrestlers()
    {
        if ( mPreviousPlayerWrestlers == null )
        {
            return;
        }

        // The cached array is put back as a whole and then dropped, so a second pop restores
        // nothing.
        MisaFen.Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers = mPreviousPlayerWrestlers ;
        mPreviousPlayerWrestlers = null;
    } // end RestorePreviousWrestlers()


//**********************************************************************
}
