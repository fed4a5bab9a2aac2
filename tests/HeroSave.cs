using System;
using MisaFen;

/// <summary>
/// The tests' save: five wrestlers (Blaze with a trainer and a weapon, Tide hurt, Volt injured just now),
/// currencies with two consumables, Red Rage equipped, PVP teams, and the daily fight card's booking (Blaze
/// unless given).
/// </summary>
public static class HeroSave
{
    public static string Json(string dailyCard = "\"WR_Blaze\"")
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return "{ \"PlayerData\": { \"ID\": \"p_hero\", \"Name\": \"Hero\", \"MultiplayerPlayerName\": \"HeroOfTheRing\", \"Rank\": 12, \"CompletedTutorialBlocks\": [\"FTUE\", \"Meta_v2_Repair\"], \"SelectedConsumableIDs\": [\"CN_RedRage\"] },"
            + " \"ResourcesData\": { \"Currencies\": { \"SoftCurrency\": 2500, \"HardCurrency\": 40, \"HealthPack\": 3, \"Consumable_RedRage\": 2, \"Consumable_Bandage\": 5 },"
            + " \"Wrestlers\": ["
            + "{ \"FormID\": \"WR_Blaze\", \"Level\": 5, \"GearLevel\": 1, \"CurrentHP\": 290, \"TrainerCount\": 1, \"Weapon\": { \"Durability\": 3 } },"
            + "{ \"FormID\": \"WR_Tide\", \"Level\": 3, \"CurrentHP\": 108, \"HPUpdatedTime\": " + now + " },"
            + "{ \"FormID\": \"WR_Thorn\", \"Level\": 4, \"CurrentHP\": 286 },"
            + "{ \"FormID\": \"WR_Volt\", \"Level\": 2, \"CurrentHP\": 0, \"HPUpdatedTime\": " + now + " },"
            + "{ \"FormID\": \"WR_Shade\", \"Level\": 6, \"GearLevel\": 2, \"CurrentHP\": 384 } ],"
            + " \"CurrentWrestlers\": [\"WR_Blaze\"] },"
            + " \"PVEProgressionData\": { \"QuestStars\": { \"Normal:FTUE_1\": 3, \"Normal:Quest_1_1\": 3, \"Normal:Quest_1_2\": 2 },"
            + " \"FightCardWrestlers\": { \"League_Daily\": [" + dailyCard + "] } },"
            + " \"MultiplayerData\": { \"OffensiveSS\": [\"WR_Blaze\", \"WR_Thorn\", \"WR_Shade\"], \"DefensiveSS\": [\"WR_Tide\", \"WR_Blaze\"] } }";
    }

    public static WrestlerItem Owned(string formId)
    {
        return Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetWrestler(formId);
    }

    /// <summary>A wrestler of that form at that level, as a quest's opponent is made.</summary>
    public static WrestlerItem Form(string formId, int level = 3)
    {
        return new WrestlerItem(DataManagerCore<WrestlerDataManager, WrestlerData>.Instance.GetData(formId), level);
    }
}
