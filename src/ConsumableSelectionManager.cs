using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The consumables in the player's three equip slots (WPPlayerData.SelectedConsumableIDs).
/// </summary>
public static class ConsumableSelectionManager
{
    public const int MaxSelections = 3;

    private static List<string> Selections
    {
        get { return Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs; }
    }

    /// <summary>
    /// How many of the consumable the player holds.
    /// </summary>
    public static int Owned(ConsumableData data)
    {
        return data == null || data.ConsumableCurrency == null ? 0 : Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.GetCurrencyAmount(data.ConsumableCurrency.ID);
    }

    private static ConsumableData Data(string id)
    {
        return string.IsNullOrEmpty(id) ? null : DataManagerCore<ConsumableDataManager, ConsumableData>.Instance.GetData(id, true);
    }

    /// <summary>
    /// Pads the selections with empty slots up to MaxSelections.
    /// </summary>
    public static void FillSelectionsToMax()
    {
        while (Selections.Count < MaxSelections)
        {
            Selections.Add(string.Empty);
        }
    }

    public static bool HasAnyUselessSelections()
    {
        return Selections.Exists(id => Data(id) != null && !Data(id).IsUseful());
    }

    /// <summary>
    /// Empties the slots holding a consumable the player has none of.
    /// </summary>
    public static void CleanSelectedConsumables()
    {
        for (int i = 0; i < Selections.Count; i++)
        {
            if (Owned(Data(Selections[i])) <= 0)
            {
                Selections[i] = string.Empty;
            }
        }
    }

    /// <summary>
    /// Fills the empty slots with owned consumables not yet equipped, the most held first.
    /// </summary>
    public static void AutoEquipConsumables()
    {
        FillSelectionsToMax();
        List<ConsumableData> owned = DataManagerCore<ConsumableDataManager, ConsumableData>.Instance.GetDatabase().FindAll(c => Owned(c) > 0 && !Selections.Contains(c.ID));
        owned.Sort((a, b) => Owned(b) - Owned(a));
        for (int i = 0; i < MaxSelections && owned.Count > 0; i++)
        {
            if (string.IsNullOrEmpty(Selections[i]))
            {
                Selections[i] = owned[0].ID;
                owned.RemoveAt(0);
            }
        }
    }
}
