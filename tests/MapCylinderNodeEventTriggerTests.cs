/*
 * Checks when a tap on a map node opens that node's quest prep. The constructor builds one node
 * object that carries the quest ID, an input lock and the event trigger. Tap sends a click, steps
 * until idle and returns the prep screen, or null when none opened. The drum's spin speed and the
 * tutorial state change between taps to show which of them gate the tap.
 */
using MisaFen;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Taps on a quest node of the map's drum (Quest_1_2).
/// </summary>
public class MapCylinderNodeEventTriggerTests : PVEPrepTest
{
    private readonly MapCylinderNodeEventTrigger mNode;
    private readonly IgnoreButtonInput mLock;

    public MapCylinderNodeEventTriggerTests()
    {
        GameObject node = new GameObject("node");
        node.AddComponent<MapCylinderNodeScript>().QuestID = "Quest_1_2";
        mLock = node.AddComponent<IgnoreButtonInput>();
        mNode = node.AddComponent<MapCylinderNodeEventTrigger>();
    }

    private static CylinderSpinScript Drum
    {
        get { return Singleton<MapCylinderController>.Instance.CylinderSpinScript; }
    }

    private PVEPrepScreenController Tap()
    {
        mNode.OnPointerClick(new PointerEventData());
        Host.StepUntilIdle();
        return Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>();
    }

    [Fact]
    public void TapOpensTheNodesQuestOnceTheDrumHasStopped()
    {
        // A drum spinning either way ignores the tap.
        Drum.SpinSpeed = 3f;
        Assert.Null(Tap());
        Drum.SpinSpeed = -0.5f;
        Assert.Null(Tap());
        Drum.SpinSpeed = 0f;
        // Once the speed is zero the tap opens prep, with the hero's Blaze against the quest's
        // Tide and Onyx.
        PVEPrepScreenController prep = Tap();

        Assert.Equal("Quest_1_2", prep.Quest.ID);
        Assert.Equal(new[] { "[UI/WrestlersPortraitBig/Blaze]", "[UI/WrestlersPortraitBig/Tide]", "[UI/WrestlersPortraitBig/Onyx]" }, Shown("CharacterPortraitImage"));
    }

    [Fact]
    public void ALockedNodeIgnoresTapsOnlyDuringTheTutorial()
    {
        WPPlayerData player = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData;
        // With the lock on, a tap is ignored while a tutorial block is active or while FTUE is not
        // completed. Once FTUE is done, the tap opens prep.
        mLock.Lock = true;
        Singleton<TutorialController>.Instance.StartTutorialBlock("Map_Intro");
        Assert.Null(Tap());

        player.ActiveTutorialBlock = string.Empty;
        player.CompletedTutorialBlocks.Remove(TutorialController.FTUEBlock);
        Assert.Null(Tap());

        player.CompletedTutorialBlocks.Add(TutorialController.FTUEBlock);
        Assert.NotNull(Tap());
        // Prep is closed so that the next tap has to open a new one.
        Singleton<UIManager>.Instance.TopScreen().CloseScreen();
        Host.StepUntilIdle();

        // Without the lock, the tap opens prep even before FTUE is completed.
        mLock.Lock = false;
        player.CompletedTutorialBlocks.Remove(TutorialController.FTUEBlock);
        Assert.NotNull(Tap());
    }
}
