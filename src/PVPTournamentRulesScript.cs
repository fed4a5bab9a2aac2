/*
 * Popup screen for PVP tournament rules. On Setup it requests on-demand texture loads for three
 * belt images from ODL paths, then runs the base setup and sets the title.
 */
using UnityEngine;
using MisaFen;

public class PVPTournamentRulesScript : PopupContentScreen
{
    public UnityEngine.UI.Image beltImage1;
    public UnityEngine.UI.Image beltImage2;
    public UnityEngine.UI.Image beltImage3;

    public override void Setup() {
        // Each image gets the texture found under its own ODL key, and all three calls pass the
        // same remaining arguments.
        LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(
            DataManagerCore<ODLMiscDataManager,ODLMiscData>.Instance.GetODLPath("PVPLeague_03"), beltImage1, null, null, false, true, null, 0.5f);
        LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(
        DataManagerCore<ODLMiscDataManager,ODLMiscData>.Instance.GetODLPath("PVPLeague_06"), beltImage2, null, null, false, true, null, 0.5f);
        LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadOnDemandLooseTextureToImage(
        DataManagerCore<ODLMiscDataManager,ODLMiscData>.Instance.GetODLPath("PVPLeague_07"), beltImage3, null, null, false, true, null, 0.5f);

        base.Setup();
        SetTitle("!!PVP_TOURNAMENT_RULES", false, -1f);
    }
}
