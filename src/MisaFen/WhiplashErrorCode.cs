namespace MisaFen
{
    /// <summary>
    /// Every member has an explicit value, so reordering members leaves the numbers unchanged. The
    /// number is what has to match the code the server returns, so changing a value breaks that
    /// match. All codes are negative.
    /// </summary>
    public enum WhiplashErrorCode
    {
        //General User Errors
        PLAYERNOTFOUND = -1,

        //User Building Errors      
        PLAYERBUILDINGNOTFOUND = -2,
        PLAYERBUILDINGUPGRADEINPROGRESS = -3,
        NOTENOUGHBUILDERS = -4,
        BLUEPRINTNOTFOUND = -5,
        NOTENOUGHSOFT1 = -6,
        NOTENOUGHSOFT2 = -7,
        NOTENOUGHSOFT3 = -8,
        NOTENOUGHSOFT4 = -9,
        NOTENOUGHHARD1 = -10,
        NOTENOUGHRESOURCES = -11,
        INCORRECTBUILDINGLEVEL = -12,
        PLAYERBUILDINGCONVERTINGORREADYTOCOLLECT = -13,
        PLAYERBUILDINGNOTCONVERSIONTYPE = -14,
        PLAYERBUILDINGCONVERTINGORALREADYCOLLECTED = -15,

        // Syndicate Errors
        SYNDICATEALREADYEXISTS = -16,
        FAILEDTOCREATESYNDICATE = -17,
        SYNDICATENOTFOUND = -18,
        ALREADYLEADER = -19,
        NOTENOUGHPRIVILEGES = -20,
        NOTCURRENTOWNER = -21,
        ONERANKHIGHER = -22,
        CANNOTPROMOTETOHIGHER = -23,
        SYNDICATENOTOPEN = -24,
        SYNDICATEFULL = -25,
        SYNDICATEOPEN = -26,
        CANNOTKICKSELF = -27,
        SYNDICATEITEMBLUEPRINTNOTFOUND = -28,
        NOTENOUGHSYNDICATEFUNDS = -29,
        NOTENOUGHSYNDICATEPOINTS = -30,
        HELPDATANOTFOUND = -31,
        HELPJOBALREADYEXISTS = -32,
        HELPJOBNOTFOUND = -33,
        INVALIDINPUT = -34,
        ALREADYPURCHASED = -35,
        PLAYERNAMENOTUNIQUE = -36,
        ALREADYPARTOFANOTHERSYNDICATE = -37,
        CANNOTKICKLEADER = -38,
        LEADERCANNOTLEAVE = -39,
        MAILNOTFOUND = -40,
        CANNOTBESPEDUP = -41,
        NOTENOUGHSPEEDUPS = -42,
        /// <summary>
        /// The numbering skips -43 here, and later skips -45 to -49, -55 and -57 to -59. Codes are
        /// not contiguous, so a simple range check cannot tell whether a code is defined.
        /// </summary>
        PLAYERNAMEPROFANE = -44,

        // Research Errors
        PLAYERRESEARCHNOTFOUND = -50,
        PLAYERRESEARCHINPROGRESS = -51,
        NOTENOUGHRESEARCHERS = -52,
        NOTENOUGHTALENTPOINTS = -53,
        INSUFFICIENTPRIORRESEARCH = -54,
        SYNDICATERANKFULL = -56,

        //PlayerData Errors
        SUGGESTALTERNATEPLAYERNAME = -60,

        //Battle Errors
        INVALIDTOURNAMENT = -2000,
        /// <summary>
        /// Battle codes step by ten from -2000 up to -2050, then mostly by one from -2055. A new battle
        /// code must take a value that is still unused.
        /// </summary>
        INVALIDOPPONENT = -2010,
        INVALIDBATTLE = -2020,
        INVALIDBATTLESTATE = -2030,
        BATTLEINPROGRESS = -2040,
        BATTLECANCELLED = -2050,
        OPPONENTSHIELDED = -2055,
        OPPONENTREVENGED = -2056,
        OPPONENTVERSIONMISMATCH = -2058,
        ONMATCHCOOLDOWN = -2059,

        //Store Errors
        NOGACHARESULTS = -2060,
        USERRESOURCENOTFOUND = -2070,
        CURRENCYMISMATCH = -2080,
        INSUFFICIENTFUNDS = -2090,
        WRONGAMOUNTOFFUNDS = -2095,
        INVALIDITEMTYPE = -2096,
        UNSUPPORTEDITEMTYPE = -2097,

        //Misc Errors
        INVALIDCONVERSION = -2100,
        CANNOTEXCEEDLIMIT = -2105,

        //PVE Errors
        PVEREPLAYALREADYREFRESHED = -2110,
        PVEREPLAYLIMITED = -2111,
        PVEPROGRESSQUESTLOCKED = -2112,

        //General Errors
        QUESTNOTMASTERED = -2116,
        /// <summary>
        /// General codes start at -2900, which keeps them clear of the feature ranges listed above.
        /// </summary>
        ALREADYEXISTS = -2900,
        NOTFOUND = -2901,
        NOTOWNED = -2902,
        NOTREADY = -2903,
        ALREADYFINISHED = -2904,
        CANNOTEQUIP = -2905,

        //Jaeger Errors
        ALREADYATMAXLEVEL = -3000,
        JAEGERNOTFOUND = -3001,
        ALREADYATFULLHEALTH = -3002,

        //Minigame Errors
        POSTERNOTFOUND = -3003,
        NOPOSTERDATA = -3004,
        MOVENOTFOUND = -3005,
        JAEGERINJURED = -3006,
        DATACOUNTMISMATCH = -3007,
        MATCHNOTSTARTED = -3008,
        /// <summary>
        /// The values -3009 and -3011 to -3014 are not assigned.
        /// </summary>
        NOTATMAXLEVEL = -3010,
        INVALIDFUSE = -3015,
        INVALIDEVO = -3016,

        //Race Errors
        INVALIDMATCHTYPE = -4000,

        //Grab Bag Errors
        NOGRABBAGRESULTS = -5000,
        GRABBAGNOSTOCK = -5001,
        GRABBAGNOTACTIVE = -5002,

        // Hybrid Gear Errors
        /// <summary>
        /// No value between -5002 and -7000 is assigned.
        /// </summary>
        GEAR_NOT_OWNED = -7000,
        GEAR_INVALID_SLOT = -7001,
        GEAR_INVALID_INFO = -7002,
        GEAR_ALREADY_EQUIPPED = -7003,
        GEAR_NOT_ENOUGH_LEVEL = -7004,
        GEAR_NOT_ENOUGH_RARITY = -7005,
        GEAR_AT_MAX_LEVEL = -7006,
        GEAR_NOT_FULLY_EQUIPPED = -7007,

        // Currency Crafting Errors
        CURRENCY_CRAFT_INVALID_RECIPE = -8000,
        CURRENCY_CRAFT_NOTENOUGH_COMPONENTS = -8001,
    }

}
