using System;
using System.Collections.Generic;
using MisaFen;
using UnityEngine;

/// <summary>
/// A wrestler the player owns (or an opponent fields): a form at a level, with its moves, gear and
/// weapon. HP lost comes back at MiscParams.HPRegenPerMinute from HPUpdatedTime (Unix seconds; 0 when
/// nothing is coming back); a wrestler at 0 HP is injured.
/// </summary>
public class WrestlerItem
{
    public WrestlerData Form { get; private set; }

    public string UniqueId { get; private set; }

    public int Level { get; private set; }

    public int GearLevel { get; private set; }

    public AbilityItem[] AbilitySet { get; private set; }

    public uint HPUpdatedTime { get; private set; }

    public bool InFightCard { get; set; }

    public bool InFactionFeud { get; set; }

    /// <summary>
    /// Set on wrestlers shown as they are (a feud opponent): their look may not change.
    /// </summary>
    public bool IsSkinLocked { get; set; }

    /// <summary>
    /// The trainers coaching the wrestler; each gives a buff before a match.
    /// </summary>
    public int TrainerCount { get; private set; }

    private int mCurrentHP;
    private WeaponItem mWeapon;

    public WrestlerItem(WrestlerData form, int level)
    {
        Form = form;
        UniqueId = Guid.NewGuid().ToString("N");
        Level = Math.Max(level, 1);
        AbilitySet = new AbilityItem[form.AbilityIDs.Count];
        for (int i = 0; i < AbilitySet.Length; i++)
        {
            AbilitySet[i] = new AbilityItem(DataManagerCore<AbilityDataManager, AbilityData>.Instance.GetData(form.AbilityIDs[i]), false, false);
        }
        mCurrentHP = HP;
    }

    /// <summary>
    /// An opponent's wrestler, at the AI's level (its own level when aiLevel is 0), with its move cards'
    /// levels.
    /// </summary>
    public WrestlerItem(WPOpponentWrestlerData data, int aiLevel, bool isPlayerOwned)
        : this(DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(data.ID), aiLevel > 0 ? aiLevel : data.level)
    {
        for (int i = 0; i < AbilitySet.Length && i < data.cards.Length; i++)
        {
            if (data.cards[i] != null)
            {
                AbilitySet[i] = new AbilityItem(AbilitySet[i].Form, false, false, data.cards[i].level);
            }
        }
    }

    /// <summary>
    /// A quest's opponent.
    /// </summary>
    public WrestlerItem(QuestLoadoutData loadout)
        : this(DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(loadout.WrestlerID), loadout.Level)
    {
        TrainerCount = loadout.Trainers;
    }

    /// <summary>
    /// A wrestler from the save: {UniqueId, FormID, Level, GearLevel, CurrentHP, HPUpdatedTime,
    /// AbilityLevels, Weapon}.
    /// </summary>
    public WrestlerItem(Dictionary<string, object> dict)
        : this(DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(TFUtils.LoadString(dict, "FormID", string.Empty)), TFUtils.LoadInt(dict, "Level", 1))
    {
        UniqueId = TFUtils.LoadString(dict, "UniqueId", UniqueId);
        GearLevel = TFUtils.LoadInt(dict, "GearLevel", 0);
        TrainerCount = TFUtils.LoadInt(dict, "TrainerCount", 0);
        mCurrentHP = TFUtils.LoadInt(dict, "CurrentHP", HP);
        HPUpdatedTime = (uint)TFUtils.LoadLong(dict, "HPUpdatedTime", 0L);
        object l;
        List<object> levels = dict.TryGetValue("AbilityLevels", out l) ? l as List<object> : null;
        for (int i = 0; levels != null && i < levels.Count && i < AbilitySet.Length; i++)
        {
            AbilitySet[i] = new AbilityItem(AbilitySet[i].Form, false, false, Convert.ToInt32(levels[i]));
        }
        object weapon;
        if (dict.TryGetValue("Weapon", out weapon) && weapon is Dictionary<string, object>)
        {
            mWeapon = new WeaponItem((Dictionary<string, object>)weapon);
        }
    }

    public Dictionary<string, object> ToDict()
    {
        int[] abilityLevels = new int[AbilitySet.Length];
        for (int i = 0; i < AbilitySet.Length; i++)
        {
            abilityLevels[i] = AbilitySet[i].AbilityLevel;
        }
        return new Dictionary<string, object>
        {
            { "UniqueId", UniqueId },
            { "FormID", Form.ID },
            { "Level", Level },
            { "GearLevel", GearLevel },
            { "TrainerCount", TrainerCount },
            { "CurrentHP", mCurrentHP },
            { "HPUpdatedTime", HPUpdatedTime },
            { "AbilityLevels", abilityLevels },
            { "Weapon", mWeapon == null ? null : mWeapon.ToDict() },
        };
    }

    /// <summary>
    /// Base HP grows by a tenth per level and by a twentieth per gear level.
    /// </summary>
    public int HP
    {
        get { return Grown(Form.BaseHP); }
    }

    /// <summary>
    /// Base talent grows as HP does.
    /// </summary>
    public int Talent
    {
        get { return Grown(Form.BaseTalent); }
    }

    private int Grown(int baseValue)
    {
        return baseValue + baseValue * (Level - 1) / 10 + baseValue * GearLevel / 20;
    }

    /// <summary>
    /// HP now, with what has come back since HPUpdatedTime (as GetCurrentHP), so a wrestler healed
    /// by time reads as healed; setting it sets HP now.
    /// </summary>
    public int CurrentHP
    {
        get { return GetCurrentHP(); }
        set { SetCurrentHP(value); }
    }

    /// <summary>
    /// HP now: what was saved plus what has come back since, up to full.
    /// </summary>
    public int GetCurrentHP()
    {
        if (HPUpdatedTime == 0)
        {
            return mCurrentHP;
        }
        long minutes = (UnityExtensions.UnixTimestamp(TFUtils.ServerTimeUtc) - HPUpdatedTime) / 60;
        return (int)Math.Min(HP, mCurrentHP + minutes * MiscParams.HPRegenPerMinute);
    }

    /// <summary>
    /// Sets HP now; below full, it comes back from now on (not in a faction feud, where HP lost stays lost).
    /// </summary>
    public void SetCurrentHP(int hp)
    {
        mCurrentHP = Mathf.Clamp(hp, 0, HP);
        HPUpdatedTime = mCurrentHP < HP && !InFactionFeud ? UnityExtensions.UnixTimestamp(TFUtils.ServerTimeUtc) : 0u;
    }

    /// <summary>
    /// Minutes until HP is full again; 0 at full.
    /// </summary>
    public int GetTimeUntilFullHealth()
    {
        int missing = HP - GetCurrentHP();
        return missing <= 0 ? 0 : (missing + MiscParams.HPRegenPerMinute - 1) / MiscParams.HPRegenPerMinute;
    }

    /// <summary>
    /// Health packs that bring HP to full: each gives MiscParams.HPPerHealthPack.
    /// </summary>
    public int GetRequiredHealthPackCountToMaxHealth()
    {
        int missing = HP - GetCurrentHP();
        return missing <= 0 ? 0 : (missing + MiscParams.HPPerHealthPack - 1) / MiscParams.HPPerHealthPack;
    }

    public bool IsInjured()
    {
        return GetCurrentHP() <= 0;
    }

    public bool isDefeatedFF()
    {
        return InFactionFeud && IsInjured();
    }

    public GemType GetMainGemType()
    {
        return Form.GemType;
    }

    /// <summary>
    /// The class row (EraAndStableData) of the wrestler's gem.
    /// </summary>
    public EraAndStableData GetClassData()
    {
        return DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.GetClassData(GetMainGemType());
    }

    /// <summary>
    /// Whether the wrestler meets a slot requirement: its form or superstar group, one of its eras or
    /// stables, its class, or at least the rarity of a rarity row ("..._N"). A trainer count is met here;
    /// the rank it asks is checked when booking.
    /// </summary>
    public bool CanHeFightThisMatch(string requirement)
    {
        if (string.IsNullOrEmpty(requirement) || TrainerDataManager.GetRequiredTrainerCountForMatch(requirement) > 0)
        {
            return true;
        }
        if (requirement == Form.ID || requirement == Form.GroupID || Form.EraIDs.Contains(requirement))
        {
            return true;
        }
        EraAndStableData era = DataManagerCore<EraAndStableDataManager, EraAndStableData>.Instance.GetData(requirement, true);
        if (era == null)
        {
            return false;
        }
        if (era.ClassGem != GemType.None)
        {
            return era.ClassGem == GetMainGemType();
        }
        int rarity;
        return era.ID.Contains("Rarity") && int.TryParse(era.ID.Substring(era.ID.LastIndexOf('_') + 1), out rarity) && Form.Rarity >= rarity;
    }

    /// <summary>
    /// Whether the wrestler's class beats any of the opponents'.
    /// </summary>
    public bool HasRPSAdvantage(WrestlerItem[] opponents)
    {
        return Array.Exists(opponents, o => o != null && DataManagerCore<RPSDataManager, RPSData>.Instance.CompareAdvantage(Form, o.Form) > 0);
    }

    public Color GetClassColor()
    {
        return Singleton<SharedSpritesHolder>.Instance.GetGemColor(GetMainGemType());
    }

    public string PortraitTexture
    {
        get { return Form.PortraitTexture; }
    }

    public string PortraitTextureODL
    {
        get { return "UI/WrestlersPortrait/" + Form.PortraitTexture; }
    }

    public string PortraitTextureBig
    {
        get { return Form.SSGroup.PortraitTextureBig; }
    }

    /// <summary>
    /// The weapon equipped, or null; a broken one (no durability left) only when includeBroken is set.
    /// </summary>
    public WeaponItem GetEquippedWeapon(bool includeBroken)
    {
        return mWeapon != null && (includeBroken || mWeapon.Durability > 0) ? mWeapon : null;
    }
}
