using System.Collections;
using MisaFen;
using MisaFen.Managers.Gacha;
using TMPro;

/// <summary>
/// A grab bag's sale screen: its name and price.
/// </summary>
public class GrabBagModalScript : UIScreen
{
    public const string PREFAB_NAME = "frontEnd_grabBag";

    public KFFTextMeshProUGUI BagName;

    public KFFTextMeshProUGUI Price;

    public override IEnumerator PushRoutine(ScreenInfo info)
    {
        GrabBag bag = info.Get<GrabBagInfo>("grabbag").Bag;
        BagName.text = bag.Name;
        Price.text = bag.Cost.ToString();
        return base.PushRoutine(info);
    }
}
