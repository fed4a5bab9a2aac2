using System;
using System.Collections.Generic;

namespace MisaFen.Managers.Gacha
{
    /// <summary>
    /// The grab bags the server offers the player.
    /// </summary>
    public class GrabBagManager : Singleton<GrabBagManager>
    {
        public enum RequestBagsFilter
        {
            Currency
        }

        public Dictionary<string, GrabBag> purchaseableGrabBags = new Dictionary<string, GrabBag>();

        /// <summary>
        /// Asks the server which bags of the kind the player can buy now; callback gets whether it answered.
        /// </summary>
        public void RequestPurchasableBags(RequestBagsFilter filter, Action<bool> callback)
        {
            TFServerOp op = new TFServerOp(Multiplayer.ICUrls.GRABBAG_PURCHASABLE, Singleton<SessionManager>.Instance.theSession,
                new Dictionary<string, object> { { "filter", filter.ToString() } }, (success, dict) => callback(success));
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.GRABBAG_PURCHASABLE, null, op);
            op.Execute();
        }

        public void SetPurchasableBags(Dictionary<string, object> data)
        {
            purchaseableGrabBags.Clear();
            foreach (object o in (List<object>)data["bags"])
            {
                GrabBag bag = new GrabBag((Dictionary<string, object>)o);
                purchaseableGrabBags[bag.ID] = bag;
            }
        }
    }
}
