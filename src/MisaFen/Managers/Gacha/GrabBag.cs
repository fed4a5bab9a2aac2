using System.Collections.Generic;

namespace MisaFen.Managers.Gacha
{
    /// <summary>
    /// A grab bag on sale: its price and the rewards it may give, each with a weight.
    /// </summary>
    public class GrabBag
    {
        public string ID;
        public string Name;
        public int Cost;
        public List<RewardEntry> Items = new List<RewardEntry>();
        public List<int> Weights = new List<int>();

        public GrabBag(Dictionary<string, object> dict)
        {
            ID = TFUtils.LoadString(dict, "id", string.Empty);
            Name = TFUtils.LoadString(dict, "name", string.Empty);
            Cost = TFUtils.LoadInt(dict, "cost", 0);
            foreach (object o in (List<object>)dict["items"])
            {
                Dictionary<string, object> item = (Dictionary<string, object>)o;
                Items.Add(new RewardEntry(item));
                Weights.Add(TFUtils.LoadInt(item, "Weight", 1));
            }
        }
    }
}
