using System.Collections;
using MisaFen;

/// <summary>
/// The front end's main menu: the road's star counts and the way onto the quest map.
/// </summary>
public class MainMenuController : Singleton<MainMenuController>
{
    public const string MapScreenName = "frontEnd_map";

    /// <summary>
    /// Fills cell.Progress with the stars won in the league's quests out of three per quest.
    /// </summary>
    public void GetStarProgress(CircuitTileCell cell, bool includeHard)
    {
        cell.Progress = new CircuitTileCell.StarProgress();
        WPPVEProgressionData progression = Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData;
        foreach (QuestData quest in cell.League.Quests)
        {
            if (includeHard || quest.Difficulty == ContentKind.Normal)
            {
                int stars;
                progression.GetQuestStarCount(quest.Difficulty, quest, out stars);
                cell.Progress.CurrentStars += stars;
                cell.Progress.TotalStars += 3;
            }
        }
    }

    /// <summary>
    /// Opens the quest map on the quest's node.
    /// </summary>
    public IEnumerator GoToMapDirectlyAfterBattle(QuestData quest, string fromScreen, bool afterBattle)
    {
        Singleton<PlayerInfoScript>.Instance.SaveData.PVEProgressionData.LastActiveQuest = quest.ID;
        yield return null;
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("quest", quest);
        Singleton<UIManager>.Instance.QueuePush(MapScreenName, info);
    }
}
