using System.Collections.Generic;

namespace MisaFen.Managers.Gacha
{
    /// <summary>
    /// A grab bag as its screen shows it: the bag and the chance of each reward.
    /// </summary>
    public class GrabBagInfo
    {
        public GrabBag Bag { get; private set; }

        public List<KeyValuePair<RewardEntry, float>> Pool { get; private set; }

        public void SetAvailableGrabBag(GrabBag bag)
        {
            Bag = bag;
        }

        /// <summary>
        /// Each reward with its chance: its weight over the bag's total weight.
        /// </summary>
        public void GeneratePool()
        {
            Pool = new List<KeyValuePair<RewardEntry, float>>();
            int total = 0;
            foreach (int weight in Bag.Weights)
            {
                total += weight;
            }
            for (int i = 0; i < Bag.Items.Count; i++)
            {
                Pool.Add(new KeyValuePair<RewardEntry, float>(Bag.Items[i], (float)Bag.Weights[i] / total));
            }
        }
    }
}
