using MisaFen;
using UnityEngine;

/// <summary>
/// A quest's node on the map's drum.
/// </summary>
public class MapCylinderNodeScript : MonoBehaviour
{
    public string QuestID;

    public QuestData Quest
    {
        get { return DataManagerCore<QuestDataManager, QuestData>.Instance.GetData(QuestID); }
    }

    /// <summary>
    /// Selects the node's quest; with openPrep the quest's prep screen opens on it.
    /// </summary>
    public void OnClickQuestNode(bool replay, bool openPrep, bool fromTutorial)
    {
        Singleton<MapCylinderController>.Instance.QuestSelected = true;
        if (openPrep)
        {
            UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
            info.Add(PVEPrepScreenController.infoQuest, Quest);
            Singleton<UIManager>.Instance.QueuePush(PVEPrepScreenController.prefabName, info);
        }
    }
}
