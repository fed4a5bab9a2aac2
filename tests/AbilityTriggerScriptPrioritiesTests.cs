using System.Collections.Generic;
using MisaFen;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI's priorities, called by trigger name as the AI calls them, on a 3x3 board; each call must leave
/// the board as it was. The ability is the player's (whose turn it is); a gem's worth for each side:
///   R G B    player: R 40 (stat 30 + its red ability to charge), B 20, G 10, Y 0
///   R B G    opponent: G 50 (stat 40 + its green ability to charge), R 10, B 10, Y 0
///   B R Y    one move: swapping the bottom-left B and R lines up the left column's R (120, damage 90)
/// </summary>
public class AbilityTriggerScriptPrioritiesTests
{
    private const int BASE = AbilityTriggerScriptPriorities.BASE_PRIORITY;

    private readonly PZGameBoard mBoard;
    private readonly PlayerState mPlayer = new PlayerState(PlayerType.Player);
    private readonly PlayerState mOpponent = new PlayerState(PlayerType.Opponent);
    private readonly AbilityState mAbility;

    public AbilityTriggerScriptPrioritiesTests()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        string[] rows = { "RGB", "RBG", "BRY" };
        mBoard = PZGameBoard.Instance;
        mBoard.SetupGrid(3, 3);
        for (int y = 0; y < 3; ++y)
        {
            for (int x = 0; x < 3; ++x)
            {
                mBoard.GetGridCell(x, y).block = new PZGameBlock((GemType) "-RBGY".IndexOf(rows[y][x]));
            }
        }
        mPlayer.HP = 100;
        mPlayer.Stats[GemType.Red] = 30;
        mPlayer.Stats[GemType.Blue] = 20;
        mPlayer.Stats[GemType.Green] = 10;
        mOpponent.HP = 100;
        mOpponent.Stats[GemType.Red] = 10;
        mOpponent.Stats[GemType.Blue] = 10;
        mOpponent.Stats[GemType.Green] = 40;
        mAbility = new AbilityState(mPlayer, new AbilityItem(new AbilityData { CType = GemType.Red, Cost = 5 }, false, false));
        new AbilityState(mOpponent, new AbilityItem(new AbilityData { CType = GemType.Green, Cost = 5 }, false, false));
        WPGame.Instance.SetPlayer(mPlayer);
        WPGame.Instance.SetPlayer(mOpponent);
    }

    private static readonly object[] WidthFromVal1 = { "TriggerMinVal1", 1, "TriggerMaxVal1", 3 };
    private static readonly object[] HeightFromVal2 = { "TriggerMinVal2", 1, "TriggerMaxVal2", 3 };
    private static readonly object[] Countdown5 = { "TriggerMinVal2", GemModifier.Countdown, "TriggerMinVal3", 5 };

    /// <summary>
    /// The trigger's priority for values holding every key: vals 0, trigger bounds not ints, then the
    /// key-value pairs (arrays of pairs are spread out).
    /// </summary>
    private int Priority(string trigger, params object[] pairs)
    {
        Dictionary<string, object> values = new Dictionary<string, object>
        {
            { "AbilityState", mAbility }, { "TriggerType", default(ScriptTriggerType) }, { "Secondly", false }
        };
        for (int i = 1; i <= 4; ++i)
        {
            values["val" + i] = 0;
            values["TriggerMinVal" + i] = string.Empty;
            values["TriggerMaxVal" + i] = string.Empty;
        }
        List<object> flat = new List<object>();
        Spread(flat, pairs);
        for (int i = 0; i < flat.Count; i += 2)
        {
            values[(string) flat[i]] = flat[i + 1];
        }
        List<object> before = Snapshot();
        int priority = (int) typeof(AbilityTriggerScriptPriorities).GetMethod("CalcPriorityFor" + trigger).Invoke(null, new object[] { values });
        Assert.Equal(before, Snapshot());
        return priority;
    }

    private static void Spread(List<object> flat, object[] pairs)
    {
        foreach (object pair in pairs)
        {
            if (pair is object[] inner)
            {
                Spread(flat, inner);
            }
            else
            {
                flat.Add(pair);
            }
        }
    }

    private List<object> Snapshot()
    {
        List<object> blocks = new List<object>();
        for (int y = 0; y < mBoard.gridHeight; ++y)
        {
            for (int x = 0; x < mBoard.gridWidth; ++x)
            {
                PZGameBlock b = mBoard.GetGridCell(x, y).block;
                blocks.Add((b, b.gemType, b.gemModifier, b.ownerPlayerIndex, b.gemModifierParam1, b.gemModifierParam2, b.gemModifierAbility, b.isBeingDestroyed));
            }
        }
        return blocks;
    }

    private void PutCountdown(int x, int y, PlayerState owner, int strength)
    {
        mBoard.GetGridCell(x, y).block.SetGemModifier(GemModifier.Countdown, strength, null, owner.AbilitySet[0], owner.Type.IntValue);
    }

    [Fact]
    public void ValueDrivenTriggersFollowTheirArithmetic()
    {
        Assert.Equal(30, Priority("DoDamageToBoth", "val1", 50, "val2", 20));
        Assert.Equal(0, Priority("DoDamageToBoth", "val1", 50, "val2", 100));
        Assert.Equal(BASE + 35, Priority("StealHealth", "val1", 20, "val2", 15));
        Assert.Equal(BASE + 360, Priority("Heal", "val1", 10, "val2", 3, "val3", 4, "val4", 2));
        Assert.Equal(BASE + 6, Priority("ChooseAreaAndShuffle", "val1", 3, "val2", 2, "TriggerMinVal1", 1, "TriggerMaxVal1", 3, "TriggerMinVal2", 1, "TriggerMaxVal2", 3));
        Assert.Equal(BASE + 1, Priority("ChooseAreaAndShuffle", "val1", 3, "val2", 2));
        Assert.Equal(BASE + 6, Priority("RandomShuffleRow", "val1", 2));
        Assert.Equal(30, Priority("DoDamageBasedOnGemCountOfColor", "val1", 10, "TriggerMinVal2", GemType.Red));
        Assert.Equal(BASE + 12, Priority("ChangeGemDamageByColor", "val1", 1, "val2", 2, "val3", 2, "TriggerMinVal4", GemType.Blue));

        PutCountdown(0, 0, mPlayer, 5);
        PutCountdown(2, 2, mPlayer, 5);
        Assert.Equal(60, Priority("DoDamageBasedOnGemCountOfMod", "val1", 30, "TriggerMinVal2", GemModifier.Countdown));
        Assert.Equal(40, Priority("MultipliedDamageBasedOnModifiers", "TriggerMinVal1", GemModifier.Countdown, "TriggerMinVal2", GemType.Green, "TriggerMaxVal2", 50));
        Assert.Equal(BASE + 6, Priority("ChangeModStrength", "TriggerMinVal1", GemModifier.Countdown, "val2", 3));
        Assert.Equal(0, Priority("ChangeModStrength", "TriggerMinVal1", GemModifier.Countdown, "val2", -3));

        PinMeter.Instance.NotchesLeftToPin[1] = 2;
        Assert.Equal(BASE - 1800, Priority("StopPinBarMovement", "val1", 3));

        // MP: 2 of the red ability's 5 go in; filling another red ability (1 short) adds BASE.
        Assert.Equal(BASE + 2, Priority("GenerateColorMP", "val1", 2, "TriggerMinVal2", GemType.Red));
        new AbilityState(mPlayer, new AbilityItem(new AbilityData { CType = GemType.Red, Cost = 5 }, false, false)).CostFilled = 4;
        Assert.Equal(BASE + 3 + BASE, Priority("GenerateColorMP", "val1", 2, "TriggerMinVal2", GemType.Red));
        Assert.Equal(BASE + 2 + 12, Priority("ChangeMPByColorForHeal", "val1", 2, "TriggerMinVal2", GemType.Green, "val3", 4, "val4", 3));
    }

    [Fact]
    public void StateChecksGiveTheirValueOnlyWhenTheStateHolds()
    {
        Assert.Equal(40000000, Priority("Bleed"));
        Assert.Equal(0, Priority("DecreaseCountdown"));
        PutCountdown(2, 2, mOpponent, 5);
        Assert.Equal(0, Priority("IncreaseCountdown"));
        PutCountdown(2, 1, mPlayer, 5);
        Assert.Equal(BASE, Priority("DecreaseCountdown"));
        Assert.Equal(BASE, Priority("IncreaseCountdown"));

        object affected = default(GemModifierData.AffectedPlayer);
        Assert.Equal(2 * BASE, Priority("Stun", "val2", 2, "TriggerMinVal1", affected));
        Assert.Equal(0, Priority("Stun", "val2", 0, "TriggerMinVal1", affected));
        Assert.Equal(0, Priority("Stun", "val2", 2, "TriggerMinVal1", affected, "AbilityState", mOpponent.AbilitySet[0]));

        mOpponent.HP = 0;
        Assert.Equal(0, Priority("Bleed"));
    }

    [Fact]
    public void ColumnAndRowScansTakeTheBestLines()
    {
        // Columns are worth 100, 70 and 30; rows 70, 70 and 60.
        Assert.Equal(170, Priority("ChooseColumnAndDestroy", "val1", 2, WidthFromVal1));
        Assert.Equal(100, Priority("ChooseColumnAndDestroy", "val1", 2));
        Assert.Equal(70, Priority("ChooseRowAndDestroy", "val1", 1, WidthFromVal1));
        Assert.Equal(30, Priority("DestroyColumnIndex", "val1", 2));
        Assert.Equal(60, Priority("DestroyRowIndex", "val1", 2));
        Assert.Equal(0, Priority("DestroyColumnIndex", "val1", 5));

        // The opponent's modifier (strength 50) on the top-left R costs the player 50 + 40 there.
        PutCountdown(0, 0, mOpponent, 50);
        Assert.Equal(70, Priority("ChooseColumnAndDestroy", "val1", 1));
        Assert.Equal(10, Priority("DestroyColumnIndex", "val1", 0));
    }

    [Fact]
    public void AreaScansTakeTheBestAreaOrTheAverage()
    {
        object[] size2x2 = { "val1", 2, "val2", 2, WidthFromVal1, HeightFromVal2 };
        object[] modify = { size2x2, "TriggerMinVal3", GemModifier.Countdown, "TriggerMinVal4", 5 };
        // 2x2 areas are worth 110, 60, 120 and 70 to destroy.
        Assert.Equal(120, Priority("ChooseAreaAndDestroy", size2x2));

        // A strength-5 modifier is worth 5 plus the better side's worth of the gem (R 45, B 25, G 55, Y 5):
        // the areas 170, 160, 140 and 130; the best once plus the top move, or the average.
        Assert.Equal(170 + 120, Priority("ChooseAreaAndModify", modify));
        Assert.Equal(150, Priority("ModifyRandomArea", modify));
        // An area larger than the board fits nowhere: only the top move counts.
        Assert.Equal(120, Priority("ChooseAreaAndModify", "val1", 4, "val2", 4, WidthFromVal1, HeightFromVal2, "TriggerMinVal3", GemModifier.Countdown, "TriggerMinVal4", 5));
    }

    [Fact]
    public void GemChoicesTakeTheBestOrTheFilteredGems()
    {
        Assert.Equal(80, Priority("ChooseGemsAndDestroy", "val1", 2));
        Assert.Equal(40, Priority("ChooseGemsByColorAndDestroy", "val1", 2, "TriggerMinVal2", GemType.Blue));
        // Unlimited counts draw the whole filtered pool: the three B, each 20 as it is or 40 made red.
        Assert.Equal(60, Priority("DestroyNumColorGems", "val1", -1, "TriggerMinVal2", GemType.Blue));
        Assert.Equal(120, Priority("SwapGemColor", "TriggerMinVal1", GemType.Blue, "TriggerMinVal2", GemType.Red));
    }

    [Fact]
    public void ModifierSimulationsWeighBothSidesPlusTheTopMove()
    {
        // On a G the opponent loses 5 + 50, more than the player's 5 + 10.
        Assert.Equal(2 * 55 + 120, Priority("ModifyAllGemsOfColor", "TriggerMinVal1", GemType.Green, Countdown5));
        // Columns are worth 115, 125 and 85 modified.
        Assert.Equal(125 + 120, Priority("ChooseColumnAndModify", "val1", 1, Countdown5));
        // Only the three B are drawn, each max(5 + 20, 5 + 10): an average of 25.
        Assert.Equal(25 + 120, Priority("ModifyRandomGemsByColor", "val1", 5, "TriggerMinVal2", GemType.Blue, "TriggerMaxVal2", GemModifier.Countdown, "TriggerMinVal3", 5));

        // From the opponent's modifier on the top-right B to none: only that gem is drawn, and a gem
        // without a modifier is worth nothing.
        PutCountdown(2, 0, mOpponent, 50);
        Assert.Equal(120, Priority("ModifyRandomGemsByModifier", "val1", 5, "TriggerMinVal2", GemModifier.Countdown, "TriggerMaxVal2", GemModifier.None));

        mPlayer.pinned = true;
        Assert.Equal(2 * 15 + 120, Priority("ModifyAllGemsOfColor", "TriggerMinVal1", GemType.Green, Countdown5));
    }

    [Fact]
    public void PinAndReshuffleWeighTheBestMove()
    {
        List<List<GemMatch>> moves = mBoard.GetPossibleMatchList();
        Assert.Single(moves);
        Assert.Equal(120, moves[0][0].CachedAIPriority);
        Assert.Equal(AbilityTriggerScriptPriorities.PIN_PRIORITY, Priority("GenericPin"));
        Assert.Equal(BASE, Priority("ReshuffleGemBoard"));

        // The move's 3 notches would pin the opponent.
        PinMeter.Instance.NotchesLeftToPin[1] = 3;
        Assert.Equal(0, Priority("GenericPin"));
        Assert.Equal(0, Priority("ReshuffleGemBoard"));

        // Its 90 damage would finish the opponent.
        PinMeter.Instance.NotchesLeftToPin[1] = 0;
        mOpponent.HP = 90;
        Assert.Equal(0, Priority("GenericPin"));
        mOpponent.HP = 91;
        Assert.Equal(AbilityTriggerScriptPriorities.PIN_PRIORITY, Priority("GenericPin"));

        // No move left: pinning is worth it, reshuffling is not.
        mBoard.GetGridCell(1, 2).block.gemType = GemType.Yellow;
        Assert.Empty(mBoard.GetPossibleMatchList());
        Assert.Equal(AbilityTriggerScriptPriorities.PIN_PRIORITY, Priority("GenericPin"));
        Assert.Equal(0, Priority("ReshuffleGemBoard"));
    }
}
