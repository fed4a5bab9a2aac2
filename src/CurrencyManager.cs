using System.Collections.Generic;
using MisaFen;

/// <summary>
/// Currency conversions, made on the server.
/// </summary>
public class CurrencyManager : Singleton<CurrencyManager>
{
    /// <summary>
    /// Converts through the store offer storeId, count times (at least once).
    /// </summary>
    public void ConvertCurrency(string storeId, MessageCallback callback, int count)
    {
        TFServerOp op = new TFServerOp(Multiplayer.ICUrls.CONVERT_CURRENCY, Singleton<SessionManager>.Instance.theSession,
            new Dictionary<string, object> { { "store_id", storeId }, { "count", System.Math.Max(count, 1) } }, callback);
        Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.CONVERT_CURRENCY, null, op);
        op.Execute();
    }
}
