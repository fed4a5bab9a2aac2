using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// What the player owns: wrestlers, and currencies by ID (health packs among them).
/// </summary>
public class WPResourceData
{
    private readonly Dictionary<string, int> mCurrencies = new Dictionary<string, int>();

    public List<WrestlerItem> Wrestlers { get; private set; }

    /// <summary>
    /// The form IDs of the player's current lineup, by slot.
    /// </summary>
    private readonly List<string> mCurrentWrestlerIDs;

    /// <summary>
    /// Raised when one of the player's wrestlers changes.
    /// </summary>
    public event Action<WrestlerItem> onWrestlerUpdated;

    public WPResourceData(Dictionary<string, object> dict)
    {
        Wrestlers = new List<WrestlerItem>();
        foreach (Dictionary<string, object> row in WPSaveData.Rows(dict, "Wrestlers"))
        {
            Wrestlers.Add(new WrestlerItem(row));
        }
        mCurrentWrestlerIDs = WPSaveData.StringList(dict, "CurrentWrestlers");
        SetCurrencies(WPSaveData.Section(dict, "Currencies"));
    }

    /// <summary>
    /// The player's wrestler of this form, or null.
    /// </summary>
    public WrestlerItem GetWrestler(string formId)
    {
        return Wrestlers.Find(w => w.Form.ID == formId);
    }

    public WrestlerItem GetWrestlerBySSGroupID(string groupId)
    {
        return Wrestlers.Find(w => w.Form.GroupID == groupId);
    }

    /// <summary>
    /// The wrestler leading the current lineup, else the first the player owns.
    /// </summary>
    public WrestlerItem GetCurrentWrestler()
    {
        WrestlerItem current = mCurrentWrestlerIDs.Count > 0 ? GetWrestler(mCurrentWrestlerIDs[0]) : null;
        if (current != null)
        {
            return current;
        }
        return Wrestlers.Count > 0 ? Wrestlers[0] : null;
    }

    /// <summary>
    /// Puts the wrestler (or no one) in a slot of the current lineup, and of the match being set up.
    /// </summary>
    public void SetCurrentWrestler(WrestlerItem wrestler, int slot)
    {
        WPSaveData.SetSlot(mCurrentWrestlerIDs, wrestler == null ? null : wrestler.Form.ID, slot);
        WrestlerItem[] team = Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers;
        if (slot < team.Length)
        {
            team[slot] = wrestler;
        }
    }

    public int HealthPack
    {
        get { return GetCurrencyAmount("HealthPack"); }
    }

    public int HardCurrency
    {
        get { return GetCurrencyAmount("HardCurrency"); }
    }

    public int SoftCurrency
    {
        get { return GetCurrencyAmount("SoftCurrency"); }
    }

    /// <summary>
    /// Sets the amounts the server holds ({currency: amount}).
    /// </summary>
    public void SetCurrencies(Dictionary<string, object> currencies)
    {
        foreach (KeyValuePair<string, object> pair in currencies)
        {
            mCurrencies[pair.Key] = Convert.ToInt32(pair.Value);
        }
    }

    /// <summary>
    /// Tells the screens that show the wrestler that it changed.
    /// </summary>
    public void UpdateWrestler(WrestlerItem wrestler)
    {
        if (onWrestlerUpdated != null)
        {
            onWrestlerUpdated(wrestler);
        }
    }

    public int GetCurrencyAmount(string currencyId)
    {
        int amount;
        return mCurrencies.TryGetValue(currencyId, out amount) ? amount : 0;
    }

    public void AddCurrency(string currencyId, int amount)
    {
        mCurrencies[currencyId] = GetCurrencyAmount(currencyId) + amount;
    }

    public Dictionary<string, object> ToDict()
    {
        List<Dictionary<string, object>> wrestlers = new List<Dictionary<string, object>>();
        foreach (WrestlerItem wrestler in Wrestlers)
        {
            wrestlers.Add(wrestler.ToDict());
        }
        return new Dictionary<string, object> { { "Currencies", mCurrencies }, { "Wrestlers", wrestlers }, { "CurrentWrestlers", mCurrentWrestlerIDs } };
    }
}
