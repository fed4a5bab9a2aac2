/*
 * Scores ability triggers for AI decision making. Each public CalcPriorityFor method reads an
 * ability's trigger values from a string-keyed dictionary ("AbilityState", "val1",
 * "TriggerMinVal2", "Secondly" and so on) and returns an int; the exact keys and casts differ per
 * method, so a missing key or a wrongly typed value throws. Board-based scorers work on the shared
 * PZGameBoard singleton: they save a block, change it, score it through GemMatch.CacheAIPriority
 * or CalcGemModifierPriority, and restore it before the next candidate. Candidate scores are then
 * ranked with CompareSortItems (highest first) and the best N are summed. Some scorers also add
 * the cached priority of the board's first possible match. Where a script's count or size can be
 * boosted, BoostController adjusts it before scoring, and picks made through LORNETIARandom can
 * make a score vary between calls.
 */
using System.Collections.Generic;
using UnityEngine;

// If one of these triggers are used in an ability script then add a function here to determine the AI priority for that ability.
//
// Naming convention is : CalcPriorityFor<nameOfFunctionUsedInScript>
//
// The AI considers an ability valid for usage if it has a priority > 0.  If you have trouble getting an ability to get used, check your prioritypoints!
//
// Controlling the values returned based on the provided values/triggers in the resource file ('2', '-VAL11' etc) allows you to customize how a
// particular ability will be selected in AI decision making.

public class AbilityTriggerScriptPriorities
{
    #region Constants

    /// <summary>
    /// Baseline score that many triggers return directly or add to. The three constants are ordered
    /// PIN_PRIORITY &gt; SUBMISSION_PRIORITY &gt; BASE_PRIORITY, so a pin scored here outranks a
    /// flat BASE_PRIORITY trigger.
    /// </summary>
    public const int BASE_PRIORITY = 10000000;
    public const int PIN_PRIORITY = 30000000;
    public const int SUBMISSION_PRIORITY = 20000000;

    /// <summary>
    /// Pairs a candidate's score with the candidate it came from. That is a column or row index
    /// (boxed int) or a PZGameGridCell, and in some area scorers nothing. The summing loops read
    /// only priority.
    /// </summary>
    class SortItem
    {
        /// <summary>
        /// Score used for ranking; may be negative, since CalcGemModifierPriority can return
        /// negative values.
        /// </summary>
        public int priority;
        /// <summary>
        /// Candidate identity kept alongside the score; nothing in this class reads it back after
        /// sorting.
        /// </summary>
        public object param;
    }
    /// <summary>
    /// Comparison for List.Sort that orders by descending priority: it returns -1 when i1 scores
    /// higher. For example [5, 20, 12] sorts to [20, 12, 5]. It compares instead of subtracting, so
    /// extreme values cannot wrap around. List.Sort is not stable, so ties may end in any order.
    /// </summary>
    private static int CompareSortItems(SortItem i1, SortItem i2)
    {
        var i1p = i1.priority;
        var i2p = i2.priority;
        // Equal priorities return 0. The sum loops only add scores, so the order of ties does not
        // change any result.
        return (i1p > i2p) ? -1 : ((i1p < i2p) ? 1 : 0);
    }

    #endregion

    #region CalcPriorities

    /// <summary>
    /// Scores exactly like a plain bleed, so both trigger names rank the same way.
    /// </summary>
    public static int CalcPriorityForChanceToCauseBleed(Dictionary<string, object> values)
    {
        return CalcPriorityForBleed(values);
    }

    /// <summary>
    /// Gives a fixed high score unless the current target has no HP left.
    /// </summary>
    public static int CalcPriorityForBleed(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        // The target comes from the game for this ability, not from the dictionary, so the result
        // depends on who is currently targeted.
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        // A target at 0 HP or below gets 0, which marks the ability as not worth using.
        if (opponent.HP <= 0)
        {
            return 0;
        }

        // Fixed value of four times BASE_PRIORITY, which is above PIN_PRIORITY, so an available
        // bleed outranks a pin and every flat BASE_PRIORITY trigger.
        return 40000000;
    }

    /// <summary>
    /// Ranks every column by the AI value of destroying all of its blocks at once, then sums the
    /// best `width` columns.
    /// </summary>
    public static int CalcPriorityForChooseColumnAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        // Width falls back to 1 unless both TriggerMinVal1 and TriggerMaxVal1 hold ints; only then
        // is val1 used. Both entries must be non-null, since GetType is called on each.
        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        // "Secondly" is passed straight to BoostController together with the ability's colour
        // type, so a boost can change the width before any scoring.
        bool secondly = (bool) values["Secondly"];
        width = BoostController.Instance.ApplyDestroyGemCount(player, width, secondly, abilityState.Item.Form.CType);

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();
        // Outer loop is x (column), inner loop is y, matching GetGridCell(x, y).
        for (int i = 0; i < gb.gridWidth; ++i)
        {
            // A fresh GemMatch for each column collects every occupied cell of that column, so a
            // column's score covers all of its blocks together.
            GemMatch gemMatch = new GemMatch(false);
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                // Cells with no cell object or no block are left out. An empty column still gets a
                // SortItem, with whatever score an empty GemMatch caches.
                if (gc != null && gc.block != null)
                {
                    gemMatch.Add(gc);
                }
            }

            // Scores the column as one destruction, using the owner's lookahead level and pin and
            // submission state.
            gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

            SortItem si = new SortItem();
            si.priority = gemMatch.CachedAIPriority;
            si.param = i;
            cachedAIPrioritys.Add(si);
        }

        // Sorting best-first lets the loop below take the top `width` columns directly.
        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        // Sums the best `width` scores. With column scores [50, 10, 30] and width 2 the sort gives
        // [50, 30, 10] and the result is 80. A width of 0 or less gives 0.
        for (int i = 0; i < width; ++i)
        {
            // Stops when width exceeds the number of columns, so a boosted width larger than the
            // board counts each column once.
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Ranks columns by the value of putting a modifier on every block in the column, sums the best
    /// `width` columns, then adds the cached priority of the board's top possible match.
    /// </summary>
    public static int CalcPriorityForChooseColumnAndModify(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        // Same width fallback as the destroy variant: 1 unless both TriggerMinVal1 and
        // TriggerMaxVal1 hold ints.
        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        // TriggerMinVal2 is the modifier to apply; TriggerMinVal3 and TriggerMaxVal3 are passed to
        // SetGemModifier unchanged as its two parameters.
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        bool secondly = (bool) values["Secondly"];
        // The line-count boost also takes the modifier, so the adjustment can depend on which
        // modifier is applied.
        width = BoostController.Instance.ApplyModGemLineCount(player, width, secondly, abilityState.Item.Form.CType, modifier);

        int priority;
        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        // get the Y's for max priority to get the best priority
        for (int i = 0; i < gb.gridWidth; ++i)
        {
            // One saved state per row of this column, indexed by y. Entries for empty cells stay
            // null, and the restore loop skips exactly those cells because it uses the same null
            // checks.
            PZGameBoard.SavedBlockInfo[] savedBlocks = new PZGameBoard.SavedBlockInfo[gb.gridHeight];

            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    // Saves the block before changing it; the board is shared, so every change
                    // here must be undone before the next column is tried.
                    savedBlocks[j] = gc.block.SaveBlock();
                    // The whole column is modified before any cell is scored, so each cell is
                    // scored with the rest of its column already modified.
                    gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                }
            }

            // Reset for each column; the same variable is reused later for the final sum.
            priority = 0;
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    // Per-cell value as the better of helping the owner or hurting the target; see
                    // CalcGemModifierPriority.
                    priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                }
            }

            // Restores every modified block before the next column, so each column is judged
            // against the real board.
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    gc.block.RestoreBlock(savedBlocks[j]);
                }
            }

            SortItem si = new SortItem();
            si.priority = priority;
            si.param = i;
            cachedAIPrioritys.Add(si);
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        // Sums the best `width` columns. With column scores [40, 25, 5] and width 2 this gives 65.
        priority = 0;
        for (int i = 0; i < width; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        // Adds the cached priority of the first entry in the board's possible-match list. A null
        // or empty list, or an empty first group, adds nothing. With column total 65 and a top
        // match of 100 the result is 165.
        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Boosts the gem count and then scores the best `count` single gems as destroy targets. Any
    /// gem on the board may be chosen.
    /// </summary>
    public static int CalcPriorityForChooseGemsAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int count = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyDestroyGemCount(player, count, secondly, abilityState.Item.Form.CType);

        // modifiedGemsOnly is false, so gems with or without a modifier are candidates.
        return _CalcPriorityForChooseGemsAndDestroy(player, count, false);
    }

    /// <summary>
    /// Passes val1 straight through without a BoostController adjustment, with the modifier in
    /// TriggerMinVal2 and its parameters in TriggerMinVal3 and TriggerMaxVal3.
    /// </summary>
    public static int CalcPriorityForChooseGemsAndModify(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        return _CalcPriorityForChooseGemsAndModify(abilityState,
                                                   (int) values["val1"],
                                                   (GemModifier) values["TriggerMinVal2"],
                                                   values["TriggerMinVal3"],
                                                   values["TriggerMaxVal3"]);
    }

    /// <summary>
    /// Scores each eligible gem as if it alone received the modifier, sums the best `count` scores,
    /// and adds the top possible match's cached priority. specifiedColorOnly limits candidates to
    /// blocks of specifiedColor.
    /// </summary>
    public static int _CalcPriorityForChooseGemsAndModify(AbilityState abilityState,
                                                          int count, GemModifier gemModifier, object gemModifierParam1, object gemModifierParam2,
                                                          bool specifiedColorOnly = false, GemType specifiedColor = GemType.None)
    {
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    // With specifiedColorOnly false every occupied cell is a candidate, whatever
                    // specifiedColor holds.
                    if (!specifiedColorOnly || gc.block.gemType == specifiedColor)
                    {
                        // Each cell is modified on its own and restored straight after scoring, so
                        // one cell's score never sees another candidate's modifier.
                        PZGameBoard.SavedBlockInfo blockInfo = gc.block.SaveBlock();
                        gc.block.SetGemModifier(gemModifier, gemModifierParam1, gemModifierParam2, abilityState, abilityState.Owner.IntValue);
                        SortItem si = new SortItem();
                        si.priority = CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                        // Restoring before the next cell keeps the shared board unchanged once the
                        // scan is done.
                        gc.block.RestoreBlock(blockInfo);

                        si.param = gc;
                        cachedAIPrioritys.Add(si);
                    }
                }
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        // Sums the best `count` single-gem scores. A negative count adds nothing here, because the
        // loop condition fails at once.
        for (int i = 0; i < count; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Scores a modified block for the owner (p) and, unless the owner is pinned or in submission,
    /// also scores it for the opponent with the sign flipped (op). It returns the larger. With p =
    /// 30 and an opponent score of 50, op is -50 and the result is 30. With p = -20 and an opponent
    /// score of -60, op is 60 and the result is 60.
    /// </summary>
    private static int CalcGemModifierPriority(PlayerState player, PlayerState opponent, PZGameGridCell gc, bool pinned, bool inSubmission)
    {
        // A one-cell GemMatch, so the modifier is judged on this block alone.
        GemMatch gemMatch = new GemMatch(false);
        gemMatch.Add(gc);

        int p = gemMatch.CalcGemModifierPriority(player, gc.block, null, null, pinned, inSubmission);
        // int.MinValue makes Mathf.Max return p whenever the opponent side is skipped.
        int op = int.MinValue;
        // While pinned or in submission only the owner's own score counts.
        if (!pinned && !inSubmission)
        {
            // The opponent call passes false for pinned and inSubmission rather than the
            // opponent's real state.
            op = -gemMatch.CalcGemModifierPriority(opponent, gc.block, null, null, false, false);
        }

        return Mathf.Max(p, op);
    }

    /// <summary>
    /// Boosts the gem count with the mod-gem boost (no modifier argument), then ranks single gems
    /// by the value of turning them into the colour in TriggerMinVal2.
    /// </summary>
    public static int CalcPriorityForChooseGemsAndSwapColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int count = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyModGemCount(player, count, secondly, abilityState.Item.Form.CType);

        return _CalcPriorityForChooseGemsAndSwapColor(player, count, (GemType) values["TriggerMinVal2"]);
    }

    /// <summary>
    /// Recolours each eligible gem alone, caches its AI priority, restores it, and sums the best
    /// `count` scores. Unlike the modify variants it adds no top-match bonus.
    /// </summary>
    public static int _CalcPriorityForChooseGemsAndSwapColor(PlayerState player, int count, GemType gemType,
                                                             bool specifiedColorOnly = false, GemType specifiedColor = GemType.None)
    {
        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    if (!specifiedColorOnly || gc.block.gemType == specifiedColor)
                    {
                        PZGameBoard.SavedBlockInfo blockInfo = gc.block.SaveBlock();
                        // Only gemType is changed here; RestoreBlock below brings back the saved
                        // state.
                        gc.block.gemType = gemType;
                        GemMatch gemMatch = new GemMatch(false);
                        gemMatch.Add(gc);
                        // The priority is cached while the new colour is in place. It is read
                        // after RestoreBlock, so the stored value still reflects the swapped
                        // colour.
                        gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);
                        gc.block.RestoreBlock(blockInfo);

                        SortItem si = new SortItem();
                        si.priority = gemMatch.CachedAIPriority;
                        si.param = gc;
                        cachedAIPrioritys.Add(si);
                    }
                }
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        for (int i = 0; i < count; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Like CalcPriorityForChooseGemsAndDestroy, but only gems that already carry some modifier are
    /// candidates.
    /// </summary>
    public static int CalcPriorityForChooseModifiedGemAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int count = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyDestroyGemCount(player, count, secondly, abilityState.Item.Form.CType);

        return _CalcPriorityForChooseGemsAndDestroy(player, count, true);
    }

    /// <summary>
    /// Ranks single gems by the value of destroying each one and sums the best `count`. The filters
    /// combine: modifiedGemsOnly requires any modifier, a non-None `modifier` requires that exact
    /// modifier, and specifiedColorOnly requires specifiedColor. Nothing on the board is changed,
    /// so there is no save and restore step.
    /// </summary>
    private static int _CalcPriorityForChooseGemsAndDestroy(PlayerState player, int count, bool modifiedGemsOnly, GemModifier modifier = GemModifier.None,
        bool specifiedColorOnly = false, GemType specifiedColor = GemType.None)
    {
        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    if (!modifiedGemsOnly || gc.block.gemModifier != GemModifier.None)
                    {
                        // GemModifier.None as the filter means "any modifier (or none)"; it does
                        // not select unmodified gems.
                        if (modifier == GemModifier.None || gc.block.gemModifier == modifier)
                        {
                            if (!specifiedColorOnly || gc.block.gemType == specifiedColor)
                            {
                                GemMatch gemMatch = new GemMatch(false);
                                gemMatch.Add(gc);
                                // Each candidate is scored as a one-gem destruction.
                                gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

                                SortItem si = new SortItem();
                                si.priority = gemMatch.CachedAIPriority;
                                si.param = gc;
                                cachedAIPrioritys.Add(si);
                            }
                        }
                    }
                }
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        // Sums the best `count`. With candidates [70, 40, 40, 10] and count 3 the result is 150.
        for (int i = 0; i < count; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Row counterpart of CalcPriorityForChooseColumnAndDestroy: it ranks rows by the value of
    /// destroying all their blocks and sums the best `height` rows.
    /// </summary>
    public static int CalcPriorityForChooseRowAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        int height = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        height = BoostController.Instance.ApplyDestroyGemCount(player, height, secondly, abilityState.Item.Form.CType);

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();
        // Outer loop is y (row) and inner loop is x, so GetGridCell is called as (j, i).
        for (int i = 0; i < gb.gridHeight; ++i)
        {
            GemMatch gemMatch = new GemMatch(false);
            // A fresh, empty list is passed as the extra argument to CacheAIPriority for each row.
            List<PZGameBlock> blocks = new List<PZGameBlock>();
            for (int j = 0; j < gb.gridWidth; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(j, i);
                if (gc != null && gc.block != null)
                {
                    gemMatch.Add(gc);
                }
            }

            gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, blocks);

            SortItem si = new SortItem();
            si.priority = gemMatch.CachedAIPriority;
            si.param = i;
            cachedAIPrioritys.Add(si);
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        // Sums the best `height` row scores; a boosted height larger than the number of rows stops
        // at the last row.
        for (int i = 0; i < height; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Row counterpart of CalcPriorityForChooseColumnAndModify: it modifies every block in a row,
    /// scores them, restores them, sums the best `height` rows and adds the top possible match.
    /// </summary>
    public static int CalcPriorityForChooseRowAndModify(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        int height = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        bool secondly = (bool) values["Secondly"];
        height = BoostController.Instance.ApplyModGemLineCount(player, height, secondly, abilityState.Item.Form.CType, modifier);

        int priority;
        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridHeight; ++i)
        {
            // Saved states are indexed by x, one slot per column of the row; empty cells keep null
            // slots and are skipped on restore.
            PZGameBoard.SavedBlockInfo[] savedBlocks = new PZGameBoard.SavedBlockInfo[gb.gridWidth];
            for (int j = 0; j < gb.gridWidth; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(j, i);
                if (gc != null && gc.block != null)
                {
                    savedBlocks[j] = gc.block.SaveBlock();
                    // The whole row is modified before any cell is scored.
                    gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                }
            }

            priority = 0;
            for (int j = 0; j < gb.gridWidth; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(j, i);
                if (gc != null && gc.block != null)
                {
                    priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                }
            }

            // Restores the row before the next one is tried.
            for (int j = 0; j < gb.gridWidth; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(j, i);
                if (gc != null && gc.block != null)
                {
                    gc.block.RestoreBlock(savedBlocks[j]);
                }
            }

            SortItem si = new SortItem();
            si.priority = priority;
            si.param = i;
            cachedAIPrioritys.Add(si);
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        priority = 0;
        for (int i = 0; i < height; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        // Adds the first possible match's cached priority, guarded for null or empty lists as
        // elsewhere.
        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Returns a fixed negative value whatever the dictionary holds.
    /// </summary>
    public static int CalcPriorityForDamageSelf(Dictionary<string, object> values)
    {
        // The lower this is the less desirable that damageSelf is for the AI, since they'll also be doing their dmg to you mates!
        return -BASE_PRIORITY;
    }

    /// <summary>
    /// Scores by the raw damage in val1: 25 damage gives 25. Damage of 0 or less gives a score of 0
    /// or less.
    /// </summary>
    public static int CalcPriorityForDealDamage(Dictionary<string, object> values)
    {
        int dmg = (int) values["val1"];
        return dmg;
    }

    /// <summary>
    /// Returns BASE_PRIORITY if the owner has at least one Countdown gem on the board, and 0
    /// otherwise.
    /// </summary>
    public static int CalcPriorityForDecreaseCountdown(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PZGameBoard gb = PZGameBoard.Instance;
        // The count is filtered by the owner's player index, so only the owner's countdown gems
        // make the ability usable.
        if (gb.GetModifiedGemCount(GemModifier.Countdown, abilityState.Owner.IntValue) > 0)
        {
            return BASE_PRIORITY;
        }

        return 0;
    }

    /// <summary>
    /// Scores destroying the fixed column in val1 as one GemMatch; no boost is applied and there is
    /// no ranking, because the column is fixed.
    /// </summary>
    public static int CalcPriorityForDestroyColumnIndex(Dictionary<string, object> values)
    {
        int col = (int) values["val1"];

        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        PZGameBoard gb = PZGameBoard.Instance;
        GemMatch gemMatch = new GemMatch(false);
        for (int j = 0; j < gb.gridHeight; ++j)
        {
            PZGameGridCell gc = gb.GetGridCell(col, j);
            if (gc != null && gc.block != null)
            {
                gemMatch.Add(gc);
            }
        }

        // The whole column is scored as a single destruction, the same way as one candidate in
        // CalcPriorityForChooseColumnAndDestroy.
        gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

        return gemMatch.CachedAIPriority;
    }

    /// <summary>
    /// Passes val1 without a boost; candidates must carry the modifier in TriggerMinVal2, or any
    /// modifier if that is None.
    /// </summary>
    public static int CalcPriorityForDestroyModifiedGems(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        return _CalcPriorityForChooseGemsAndDestroy(abilityState.OwnerPlayer, (int) values["val1"], true, (GemModifier) values["TriggerMinVal2"]);
    }

    /// <summary>
    /// Boosts the count in val1 and scores destroying that many randomly chosen gems of the colour
    /// in TriggerMinVal2.
    /// </summary>
    public static int CalcPriorityForDestroyNumColorGems(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int gemCount = (int) values["val1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyDestroyGemCount(player, gemCount, secondly, abilityState.Item.Form.CType);

        return CalcPriorityForDestroyGems(player, gemCount, gemType);
    }

    /// <summary>
    /// Collects matching gems that are not already being destroyed, then picks up to gemCount of
    /// them at random without repeats into one GemMatch and scores it once. GemType.None matches
    /// every colour.
    /// </summary>
    private static int CalcPriorityForDestroyGems(PlayerState player, int gemCount, GemType gemType)
    {
        PZGameBoard gb = PZGameBoard.Instance;
        List<PZGameGridCell> gridCells = new List<PZGameGridCell>();

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    if (gemType == GemType.None || gc.block.gemType == gemType)
                    {
                        if (!gc.block.isBeingDestroyed)
                        {
                            gridCells.Add(gc);
                        }
                    }
                }
            }
        }

        // One shared GemMatch, so the picked gems are valued together as one destruction, not
        // summed one by one.
        GemMatch gemMatch = new GemMatch(false);

        // A negative gemCount takes every candidate. With 10 candidates and gemCount 3, three are
        // picked; with -1, all 10. The loop also ends when the candidates run out.
        for (int i = 0; gridCells.Count > 0 && (gemCount < 0 || i < gemCount); ++i)
        {
            // Random picks mean two calls on the same board can return different scores.
            int idx = LORNETIARandom.GetRandomIndex(gridCells.Count);
            PZGameGridCell gridCell = gridCells[idx];
            // Removing the picked cell prevents the same gem being chosen twice.
            gridCells.RemoveAt(idx);
            gemMatch.Add(gridCell);
        }

        gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

        return gemMatch.CachedAIPriority;
    }

    /// <summary>
    /// Boosts the area's width and height, picks a random top-left corner where the area fits, and
    /// scores destroying every block in it as one GemMatch.
    /// </summary>
    public static int CalcPriorityForDestroyRandomArea(Dictionary<string, object> values)
    {
        PZGameBoard gb = PZGameBoard.Instance;

        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int width = (int) values["val1"];
        int height = (int) values["val2"];
        bool secondly = (bool) values["Secondly"];
        width = BoostController.Instance.ApplyDestroyGemCount(player, width, secondly, abilityState.Item.Form.CType);
        height = BoostController.Instance.ApplyDestroyGemCount(player, height, secondly, abilityState.Item.Form.CType);

        // get a random top left x and y
        int startX = LORNETIARandom.GetRandomIndex(gb.gridWidth - width + 1);
        int startY = LORNETIARandom.GetRandomIndex(gb.gridHeight - height + 1);

        GemMatch gemMatch = new GemMatch(false);

        for (int y = 0; y < height; ++y)
        {
            int actualY = startY + y;
            for (int x = 0; x < width; ++x)
            {
                int actualX = startX + x;
                PZGameGridCell gc = gb.GetGridCell(actualX, actualY);
                // Blocks already being destroyed are left out of the area's score.
                if (gc != null && gc.block != null && !gc.block.isBeingDestroyed)
                {
                    gemMatch.Add(gc);
                }
            }
        }

        gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

        return gemMatch.CachedAIPriority;
    }

    /// <summary>
    /// Same as CalcPriorityForDestroyNumColorGems, but with GemType.None, so gems of any colour can
    /// be picked.
    /// </summary>
    public static int CalcPriorityForDestroyRandomGems(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int gemCount = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyDestroyGemCount(player, gemCount, secondly, abilityState.Item.Form.CType);

        return CalcPriorityForDestroyGems(player, gemCount, GemType.None);
    }

    /// <summary>
    /// Scores destroying the fixed row in val1 as one GemMatch, without a boost.
    /// </summary>
    public static int CalcPriorityForDestroyRowIndex(Dictionary<string, object> values)
    {
        int row = (int) values["val1"];

        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        PZGameBoard gb = PZGameBoard.Instance;
        GemMatch gemMatch = new GemMatch(false);
        // x runs across the row while y stays fixed at `row`.
        for (int j = 0; j < gb.gridWidth; ++j)
        {
            PZGameGridCell gc = gb.GetGridCell(j, row);
            if (gc != null && gc.block != null)
            {
                gemMatch.Add(gc);
            }
        }

        gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

        return gemMatch.CachedAIPriority;
    }

    /// <summary>
    /// Scores val1 times the number of gems carrying the modifier in TriggerMinVal2. With 5 damage
    /// and 4 such gems the score is 20; with no such gems it is 0.
    /// </summary>
    public static int CalcPriorityForDoDamageBasedOnGemCountOfMod(Dictionary<string, object> values)
    {
        int dmg = (int) values["val1"];
        ScriptTriggerType tType = (ScriptTriggerType) values["TriggerType"];
        int gemCount;
        GemModifier gemMod = (GemModifier) values["TriggerMinVal2"];
        // The count is filtered by the current team's index, not read from the ability's owner.
        int currentTeamIndex = WPGame.Instance.CurrentTeam.IntValue;
        gemCount = PZGameBoard.Instance.GetModifiedGemCount(gemMod, currentTeamIndex);

        return dmg * gemCount;
    }

    /// <summary>
    /// Scores val1 times the count of blocks of the colour in TriggerMinVal2. With 3 damage and 7
    /// blocks the score is 21.
    /// </summary>
    public static int CalcPriorityForDoDamageBasedOnGemCountOfColor(Dictionary<string, object> values)
    {
        int dmg = (int) values["val1"];
        ScriptTriggerType tType = (ScriptTriggerType) values["TriggerType"];
        int gemCount;
        GemType gemType = (GemType) values["TriggerMinVal2"];
        // MatchAll and the true flag are passed to the board's counter unchanged; what they
        // include is decided there.
        gemCount = PZGameBoard.Instance.GetBlockCount(gemType, PZGameBlock.BlockColorMatchType.MatchAll, true);

        return dmg * gemCount;
    }

    /// <summary>
    /// Weighs damage dealt against damage taken, and refuses any use whose self-damage would drop
    /// the owner to 0 HP.
    /// </summary>
    public static int CalcPriorityForDoDamageToBoth(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int opponentDamage = (int) values["val1"];
        int selfDamage = (int) values["val2"];
        // Self-damage of at least the owner's HP gives 0. With 20 HP and val2 = 20, the ability is
        // not used.
        if (selfDamage >= player.HP)
        {
            return 0;
        }

        // Net damage: 30 dealt and 10 taken gives 20. If self-damage is at least the damage dealt,
        // the result is 0 or less.
        return opponentDamage - selfDamage;
    }

    /// <summary>
    /// Returns PIN_PRIORITY unless the board's top possible match already wins on its own, by
    /// pinning or by killing; then it returns 0.
    /// </summary>
    public static int CalcPriorityForGenericPin(Dictionary<string, object> values)
    {
        PZGameBoard gb = PZGameBoard.Instance;
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        // With no possible matches, topMatch is null and the pin gets full priority.
        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            // First test: the target still has notches left and the top match would move at least
            // that many. With 2 notches left and a match moving 3, the result is 0.
            if ((PinMeter.Instance.GetNotchesLeftToPin(opponent.Type.IntValue) > 0 && topMatch.CalcPinMeterNotchMovementCount(opponent.Type.IntValue) >= PinMeter.Instance.GetNotchesLeftToPin(opponent.Type.IntValue)) ||
                (opponent.HP > 0 && topMatch.CalculateDamage(player, -1) >= opponent.HP))
            {
                return 0;
            }
        }

        return PIN_PRIORITY;
    }

    /// <summary>
    /// Same rule as CalcPriorityForDecreaseCountdown: BASE_PRIORITY when the owner has any
    /// Countdown gem on the board, else 0.
    /// </summary>
    public static int CalcPriorityForIncreaseCountdown(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        MisaFen.PlayerType owner = abilityState.Owner;
        PZGameBoard gb = PZGameBoard.Instance;
        if (gb.GetModifiedGemCount(GemModifier.Countdown, owner.IntValue) > 0)
        {
            return BASE_PRIORITY;
        }

        return 0;
    }

    /// <summary>
    /// Sums the value of putting the modifier in TriggerMinVal2 on each eligible gem of the colour
    /// in TriggerMinVal1, trying each gem on its own, then adds the top possible match. Every
    /// eligible gem counts; there is no ranking or averaging.
    /// </summary>
    public static int CalcPriorityForModifyAllGemsOfColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        GemType gemType = (GemType) values["TriggerMinVal1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];

        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;
        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                // Eligible gems have the right colour, can receive this modifier and are not being
                // destroyed.
                if ((gc != null) && (gc.block != null) && (gc.block.gemType == gemType) && gc.block.CanReceiveGemModifier(modifier) && !gc.block.isBeingDestroyed)
                {
                    // A gem is skipped only when its gemModifier already equals the new one and
                    // GetGemModifier for the owner's player index is not None.
                    if ((gc.block.gemModifier != modifier) || (gc.block.GetGemModifier(player.Type.IntValue) == GemModifier.None))
                    {
                        PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                        gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                        priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                        // Restored before the next cell, so scores do not build on each other.
                        gc.block.RestoreBlock(saveState);
                    }
                }
            }
        }

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Modifies the bottom `count` rows one gem at a time and sums every eligible gem's score. This
    /// variant adds no top-match bonus.
    /// </summary>
    public static int CalcPriorityForModifyBottomRows(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        int count = (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        bool secondly = (bool) values["Secondly"];
        // Line-count boost, with the modifier, adjusts how many rows are covered.
        count = BoostController.Instance.ApplyModGemLineCount(player, count, secondly, abilityState.Item.Form.CType, modifier);

        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;
        for (int i = 0; i < count; ++i)
        {
            // Rows are counted up from the bottom: with gridHeight 8 and count 2 they are rows 7
            // and 6.
            int row = gb.gridHeight - 1 - i;
            for (int j = 0; j < gb.gridWidth; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(j, row);
                if (gc != null && gc.block != null && gc.block.CanReceiveGemModifier(modifier) && !gc.block.isBeingDestroyed)
                {
                    // Same skip rule as the colour variant: a gem already carrying this modifier
                    // is scored only if the owner-indexed lookup reports None.
                    if (gc.block.gemModifier != modifier || gc.block.GetGemModifier(player.Type.IntValue) == GemModifier.None)
                    {
                        PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                        gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                        priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                        gc.block.RestoreBlock(saveState);
                    }
                }
            }
        }

        return priority;
    }

    /// <summary>
    /// Boosts val1 with the modifier-aware boost and scores the modifier in TriggerMinVal2 on
    /// random gems of any colour and any current modifier.
    /// </summary>
    public static int CalcPriorityForModifyRandomGems(Dictionary<string, object> values)
    {
        int gemCount = (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyModGemCount(abilityState.OwnerPlayer, gemCount, secondly, abilityState.Item.Form.CType, modifier);

        return CalcPriorityForModifyGems(abilityState, gemCount, modifier, param1, param2, GemType.None, GemModifier.None);
    }

    public static int CalcPriorityForMultipliedDamageBasedOnModifiers(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        GemModifier gemMod = (GemModifier) values["TriggerMinVal1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        // bonusPercent is a percentage: 5 mods, strength 40 and a bonus of 50 give (int)(5 * 40 * 50
        // * 0.01) = 100.
        int bonusPercent = (int) values["TriggerMaxVal2"];

        int mods = PZGameBoard.Instance.GetModifiedGemCount(gemMod);
        // The target's stat for the colour in TriggerMinVal2 scales the result, together with the
        // count of gems carrying the modifier in TriggerMinVal1.
        float strength = opponent.GetStatForGemType(gemType);
        // The float product is truncated toward zero; with 0 matching gems the score is 0.
        return (int) (mods * strength * bonusPercent * .01f);
    }

    /// <summary>
    /// Returns BASE_PRIORITY only when a top possible match exists, that match neither kills the
    /// target nor completes the pin, and the board's count for GemModifier.None with the owner's
    /// index is 0 or less; otherwise it returns 0.
    /// </summary>
    public static int CalcPriorityForReshuffleGemBoard(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        PZGameBoard gb = PZGameBoard.Instance;

        // With no possible matches topMatch is null, so the condition fails and the result is 0.
        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null &&
            topMatch.CalculateDamage(player, -1) < opponent.HP &&
            topMatch.CalcPinMeterNotchMovementCount(opponent.Type.IntValue) < PinMeter.Instance.GetNotchesLeftToPin(opponent.Type.IntValue) &&
            gb.GetModifiedGemCount(GemModifier.None, player.Type.IntValue) <= 0)
        {
            return BASE_PRIORITY;
        }

        return 0;
    }

    /// <summary>
    /// Scores taking gems from other owners. Candidates are gems owned by a different player that
    /// carry a modifier and match the optional colour or modifier filter. The selection type
    /// decides which candidates count, and their single-gem destroy scores are summed.
    /// </summary>
    public static int CalcPriorityForStealGems(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int gemCount = (int) values["val1"];

        object param = values["TriggerMinVal2"];
        // Selection defaults to Random unless TriggerMinVal3 holds a GemSelectionType.
        GemSelectionType selection = values["TriggerMinVal3"].GetType() != typeof(GemSelectionType) ? GemSelectionType.Random : (GemSelectionType) values["TriggerMinVal3"];
        ScriptTriggerType type = (ScriptTriggerType) values["TriggerType"];

        GemType gemType = GemType.None;
        GemModifier gemModifier = GemModifier.None;

        // The filter kind comes from the runtime type of TriggerMinVal2: a GemType filters by
        // colour, a GemModifier by modifier, and anything else leaves both filters at None (no
        // filter).
        if (param.GetType() == typeof(GemType))
        {
            gemType = (GemType) param;
        }
        else if (param.GetType() == typeof(GemModifier))
        {
            gemModifier = (GemModifier) param;
        }

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                // HasOwnership plus a different owner index limits candidates to gems held by
                // another player.
                if (gc != null && gc.block != null && gc.block.HasOwnership() && gc.block.ownerPlayerIndex != abilityState.Owner.IntValue)
                {
                    if (gemType == GemType.None || gc.block.gemType == gemType)
                    {
                        if (gemModifier == GemModifier.None || gc.block.gemModifier == gemModifier)
                        {
                            // Gems without a modifier are never candidates, even when no modifier
                            // filter is set.
                            if (gc.block.gemModifier != GemModifier.None && !gc.block.isBeingDestroyed)
                            {
                                GemMatch gemMatch = new GemMatch(false);
                                gemMatch.Add(gc);
                                // Each candidate is scored as a one-gem destruction for the
                                // ability's owner.
                                gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

                                SortItem si = new SortItem();
                                si.priority = gemMatch.CachedAIPriority;
                                si.param = gc;
                                cachedAIPrioritys.Add(si);
                            }
                        }
                    }
                }
            }
        }

        int priority = 0;
        // Only Highest sorts. For any selection other than Random, the loop below then takes from
        // the front of the list.
        if (selection == GemSelectionType.Highest)
        {
            cachedAIPrioritys.Sort(CompareSortItems);
        }

        // A negative gemCount takes every candidate. With Highest, candidates [9, 4, 7] and
        // gemCount 2, the result is 16.
        for (int i = 0; cachedAIPrioritys.Count > 0 && (gemCount < 0 || i < gemCount); ++i)
        {
            // Non-Random selections always take index 0: the best remaining candidate after the
            // Highest sort, or the earliest in scan order otherwise.
            int idx = 0;
            if (selection == GemSelectionType.Random)
            {
                idx = LORNETIARandom.GetRandomIndex(cachedAIPrioritys.Count);
            }

            SortItem si = cachedAIPrioritys[idx];
            // Removing the taken candidate prevents double counting.
            cachedAIPrioritys.RemoveAt(idx);
            priority += si.priority;
        }

        return priority;
    }

    /// <summary>
    /// BASE_PRIORITY plus damage plus healing: 20 and 15 give BASE_PRIORITY + 35.
    /// </summary>
    public static int CalcPriorityForStealHealth(Dictionary<string, object> values)
    {
        int dmg = (int) values["val1"];
        int hp = (int) values["val2"];
        return BASE_PRIORITY + dmg + hp;
    }

    /// <summary>
    /// Scores healing as BASE_PRIORITY plus hp times gem count times strength times turns.
    /// </summary>
    public static int CalcPriorityForHeal(Dictionary<string, object> values)
    {
        int hp = (int) values["val1"];
        int averageGemCount = (int) values["val2"];
        // Strength is floored at 1, so a 0 or negative val3 still leaves the product non-zero.
        int averageGemStrength = Mathf.Max(1, (int) values["val3"]);
        // val4 + 1 turns: val4 = 2 counts as 3 turns.
        int numberOfTurns = (int) values["val4"] + 1;
        // With hp 10, gem count 3, strength 1 and 3 turns the score is BASE_PRIORITY + 90. The int
        // product is converted to float, multiplied by hp and truncated back to int.
        return BASE_PRIORITY + (int) ((averageGemCount * averageGemStrength * numberOfTurns) * (float) hp);
    }

    /// <summary>
    /// Recolours every gem of the colour in TriggerMinVal1 to the colour in TriggerMinVal2; -1 as
    /// the count means no limit.
    /// </summary>
    public static int CalcPriorityForSwapGemColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        GemType fromGemType = (GemType) values["TriggerMinVal1"];
        GemType toGemType = (GemType) values["TriggerMinVal2"];
        // The argument order is toGemType first, then fromGemType.
        return CalcPriorityForChangeGemColor(player, -1, toGemType, fromGemType, GemModifier.None);
    }

    /// <summary>
    /// Recolours every gem carrying the modifier in TriggerMinVal1, of any colour, to the colour in
    /// TriggerMinVal2.
    /// </summary>
    public static int CalcPriorityForSwapModifiedGemColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        GemModifier modifier = (GemModifier) values["TriggerMinVal1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        return CalcPriorityForChangeGemColor(player, -1, gemType, GemType.None, modifier);
    }

    /// <summary>
    /// Boosts the count and scores recolouring that many random gems of any colour to the colour in
    /// TriggerMinVal2.
    /// </summary>
    public static int CalcPriorityForSwapRandomGems(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int gemCount = (int) values["val1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyModGemCount(player, gemCount, secondly, abilityState.Item.Form.CType);

        return CalcPriorityForChangeGemColor(player, gemCount, gemType, GemType.None, GemModifier.None);
    }

    /// <summary>
    /// Like CalcPriorityForSwapRandomGems, but only gems of the colour in TriggerMinVal2 are
    /// picked, and they become the colour in TriggerMaxVal2.
    /// </summary>
    public static int CalcPriorityForSwapRandomGemsByColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int gemCount = (int) values["val1"];
        GemType fromGemType = (GemType) values["TriggerMinVal2"];
        GemType toGemType = (GemType) values["TriggerMaxVal2"];
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyModGemCount(player, gemCount, secondly, abilityState.Item.Form.CType);

        return CalcPriorityForChangeGemColor(player, gemCount, toGemType, fromGemType, GemModifier.None);
    }

    /// <summary>
    /// Collects matching gems that are not already toGemType and not being destroyed. It recolours
    /// up to gemCount of them at random one at a time, sums their single-gem scores and restores
    /// each one. A negative gemCount takes every candidate. None as fromGemType or gemModifier
    /// means no filter.
    /// </summary>
    private static int CalcPriorityForChangeGemColor(PlayerState player, int gemCount, GemType toGemType, GemType fromGemType, GemModifier gemModifier)
    {
        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;

        List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    if (fromGemType == GemType.None || gc.block.gemType == fromGemType)
                    {
                        if (gemModifier == GemModifier.None || gc.block.gemModifier == gemModifier)
                        {
                            // Gems that already have the target colour are left out, so they add
                            // nothing to the score.
                            if (!gc.block.isBeingDestroyed && gc.block.gemType != toGemType)
                            {
                                gridCells.Add(gc);
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; gridCells.Count > 0 && (gemCount < 0 || i < gemCount); ++i)
        {
            // Random picks make the total depend on which gems are drawn when gemCount is smaller
            // than the number of candidates.
            int idx = LORNETIARandom.GetRandomIndex(gridCells.Count);
            PZGameGridCell gridCell = gridCells[idx];
            gridCells.RemoveAt(idx);

            // The block is checked again before it is changed; RestoreBlock after scoring returns
            // it to its saved state.
            if (gridCell.block != null)
            {
                PZGameBoard.SavedBlockInfo saveState = gridCell.block.SaveBlock();
                gridCell.block.gemType = toGemType;
                GemMatch gemMatch = new GemMatch(false);
                gemMatch.Add(gridCell);

                // The score is cached while the new colour is in place and added before the
                // restore.
                gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

                priority += gemMatch.CachedAIPriority;

                gridCell.block.RestoreBlock(saveState);
            }
        }

        return priority;
    }

    /// <summary>
    /// Modifies random gems of the colour in TriggerMinVal2 with the modifier in TriggerMaxVal2,
    /// after the modifier-aware count boost.
    /// </summary>
    public static int CalcPriorityForModifyRandomGemsByColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        int gemCount = (int) values["val1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        GemModifier modifier = (GemModifier) values["TriggerMaxVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        bool secondly = (bool) values["Secondly"];
        gemCount = BoostController.Instance.ApplyModGemCount(abilityState.OwnerPlayer, gemCount, secondly, abilityState.Item.Form.CType, modifier);

        return CalcPriorityForModifyGems(abilityState, gemCount, modifier, param1, param2, gemType, GemModifier.None);
    }

    /// <summary>
    /// gemModifier is the modifier being applied, and fromGemModifier is an optional filter on the
    /// existing modifier.
    /// </summary>
    private static int CalcPriorityForModifyGems(AbilityState abilityState, int gemCount, GemModifier gemModifier, object param1, object param2, GemType gemType, GemModifier fromGemModifier)
    {
        // Builds the candidate list: gems of gemType (any if None), whose current modifier equals
        // fromGemModifier (any if None), that can receive gemModifier, are not being destroyed,
        // and do not already carry it for the owner. It then scores up to five random picks alone,
        // averages them and adds the top possible match.
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;

        List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
        for (int i = 0; i < gb.gridWidth; ++i)
        {
            for (int j = 0; j < gb.gridHeight; ++j)
            {
                PZGameGridCell gc = gb.GetGridCell(i, j);
                if (gc != null && gc.block != null)
                {
                    if (gemType == GemType.None || gc.block.gemType == gemType)
                    {
                        if (fromGemModifier == GemModifier.None || gc.block.gemModifier == fromGemModifier)
                        {
                            if (gc.block.CanReceiveGemModifier(gemModifier) && !gc.block.isBeingDestroyed)
                            {
                                if (gc.block.gemModifier != gemModifier || gc.block.GetGemModifier(player.Type.IntValue) == GemModifier.None)
                                {
                                    gridCells.Add(gc);
                                }
                            }
                        }
                    }
                }
            }
        }

        int count = 0;
        // Stops after five scored gems whatever gemCount is, so -1 ("all") still scores at most
        // five.
        for (int i = 0; count < 5 && gridCells.Count > 0 && (gemCount < 0 || i < gemCount); ++i)
        {
            int idx = LORNETIARandom.GetRandomIndex(gridCells.Count);
            PZGameGridCell gridCell = gridCells[idx];
            gridCells.RemoveAt(idx);

            // count only grows for gems actually scored, so the average below divides by the
            // number of real samples.
            if (gridCell.block != null)
            {
                PZGameBoard.SavedBlockInfo saveState = gridCell.block.SaveBlock();
                gridCell.block.SetGemModifier(gemModifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                priority += CalcGemModifierPriority(player, opponent, gridCell, player.pinned, player.inSubmission);
                gridCell.block.RestoreBlock(saveState);
                ++count;
            }
        }

        // Integer average: scores 30, 10 and 20 give 20. With no samples the priority stays 0
        // before the top-match bonus is added.
        priority = count > 0 ? (priority / count) : priority;

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Scores putting the modifier on each eligible gem of the fixed column in val1, one gem at a
    /// time, sums them and adds the top possible match. No boost is applied.
    /// </summary>
    public static int CalcPriorityForModifyColumnIndex(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        int column = (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];

        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;

        for (int i = 0; i < gb.gridHeight; ++i)
        {
            PZGameGridCell gc = gb.GetGridCell(column, i);
            if (gc != null && gc.block != null && gc.block.CanReceiveGemModifier(modifier) && !gc.block.isBeingDestroyed)
            {
                // Same skip rule as the other modify scorers: a gem already carrying this modifier
                // counts only when its owner-indexed modifier is None.
                if (gc.block.gemModifier != modifier || gc.block.GetGemModifier(player.Type.IntValue) == GemModifier.None)
                {
                    PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                    gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                    priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                    gc.block.RestoreBlock(saveState);
                }
            }
        }

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Row counterpart of CalcPriorityForModifyColumnIndex for the fixed row in val1.
    /// </summary>
    public static int CalcPriorityForModifyRowIndex(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        int row = (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];

        PZGameBoard gb = PZGameBoard.Instance;
        int priority = 0;

        for (int i = 0; i < gb.gridWidth; ++i)
        {
            PZGameGridCell gc = gb.GetGridCell(i, row);
            if (gc != null && gc.block != null && gc.block.CanReceiveGemModifier(modifier) && !gc.block.isBeingDestroyed)
            {
                if (gc.block.gemModifier != modifier || gc.block.GetGemModifier(player.Type.IntValue) == GemModifier.None)
                {
                    PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                    gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                    priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                    gc.block.RestoreBlock(saveState);
                }
            }
        }

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    public static int CalcPriorityForModifyRandomGemsByModifier(Dictionary<string, object> values)
    {
        int gemCount = (int) values["val1"];
        GemModifier fromGemModifier = (GemModifier) values["TriggerMinVal2"];
        GemModifier toGemModifier = (GemModifier) values["TriggerMaxVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        bool secondly = (bool) values["Secondly"];
        // The boost gets fromGemModifier, the filter, while the modifier actually scored is
        // toGemModifier.
        gemCount = BoostController.Instance.ApplyModGemCount(abilityState.OwnerPlayer, gemCount, secondly, abilityState.Item.Form.CType, fromGemModifier);

        // As in ModifyAllGemsByModifier below, toGemModifier is the one applied and fromGemModifier
        // the filter.
        return CalcPriorityForModifyGems(abilityState, gemCount, toGemModifier, param1, param2, GemType.None, fromGemModifier);
    }

    /// <summary>
    /// Count -1 asks for every matching gem, but CalcPriorityForModifyGems still averages at most
    /// five random samples, and no boost is applied.
    /// </summary>
    public static int CalcPriorityForModifyAllGemsByModifier(Dictionary<string, object> values)
    {
        GemModifier fromGemModifier = (GemModifier) values["TriggerMinVal1"];
        GemModifier toGemModifier = (GemModifier) values["TriggerMinVal2"];
        object param1 = values["TriggerMinVal3"];
        object param2 = values["TriggerMaxVal3"];
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        return CalcPriorityForModifyGems(abilityState, -1, toGemModifier, param1, param2, GemType.None, fromGemModifier);
    }

    /// <summary>
    /// Estimates MP theft of one colour: what can be taken from the target's abilities of that
    /// colour, and how much of it fits into the owner's abilities of that colour.
    /// </summary>
    public static int CalcPriorityForStealMPByColor(Dictionary<string, object> values)
    {
        int amount = (int) values["val1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        int numRemain = 0;
        int ownerIndex = MisaFen.Singleton<WPGame>.Instance.CurrentTeam == MisaFen.PlayerType.Opponent ? 0 : 1;
        PlayerState opponent = MisaFen.Singleton<WPGame>.Instance.GetCurrentTarget(abilityState);
        // calc our and owner opponents MP total for our opponent and ourselves
        int opponentAbilityCount = opponent.AbilitySet.Count;
        // steal adds min(CostFilled, amount) for each of the target's abilities of the colour.
        // With amount 5 and fills of 3 and 8, steal is 8.
        int steal = 0;
        for (int i = 0; i < opponentAbilityCount; ++i)
        {
            AbilityState opponentAbility = opponent.AbilitySet[i];
            if (opponentAbility != null && opponentAbility.Item.Form.CType == gemType)
            {
                ++numRemain;
                steal += Mathf.Min((int) opponentAbility.CostFilled, amount);
            }
        }

        // we steal the lowest amount because ultimately this is what we have the potential to steal as MP usage is finite
        int bonus = 0;
        PlayerState owner = abilityState.OwnerPlayer;
        int myAbilityCount = owner.AbilitySet.Count;
        // The full steal total is offered to each of the owner's matching abilities separately; it
        // is not reduced as abilities fill up.
        for (int i = 0; i < myAbilityCount; ++i)
        {
            AbilityState ownerAbility = owner.AbilitySet[i];
            if (ownerAbility != null && ownerAbility.Item.Form.CType == gemType)
            {
                int toFillAmount = ownerAbility.GetMaxFillAmount() - (int) ownerAbility.CostFilled;
                // Actual gain is capped by the room left. With room 4 and steal 8 the move is 4,
                // which fills the ability.
                int actualMove = Mathf.Min(steal, toFillAmount);
                bonus += actualMove;
                // A fill counts extra only when it is not the triggering ability. In the example
                // above that gives BASE_PRIORITY + 4 + BASE_PRIORITY.
                if (actualMove >= toFillAmount && ownerAbility != abilityState)
                {
                    // fully stealing this ability + giving some to another ability (other than the one that triggered this
                    // this stops the assistant from stealing MP and giving it to the ability it just used
                    bonus += BASE_PRIORITY;
                }
            }
        }

        // Even with nothing stolen the result is BASE_PRIORITY, so the ability stays usable.
        return BASE_PRIORITY + bonus;
    }

    /// <summary>
    /// Scores moving MP of a source colour for a damage boost. A positive amount counts gains on
    /// the target's abilities, a negative amount counts losses on the owner's, and amount 0 scores
    /// 0. Any usable case then adds a damage estimate for the destination colour.
    /// </summary>
    public static int CalcPriorityForChangeMPByColorForDamageBoost(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        int amount = (int) values["val1"];
        GemType destGemType = (GemType) values["TriggerMaxVal2"];
        GemType sourceGemType = (GemType) values["TriggerMinVal2"];
        int amtD = (int) values["val3"];
        int numTurns = (int) values["val4"];
        PlayerState owner = abilityState.OwnerPlayer;
        PlayerState target = null;
        int remain = 0;
        if (amount > 0)
        {
            PlayerState opp = MisaFen.Singleton<WPGame>.Instance.GetCurrentTarget(abilityState);
            target = opp;
            int abilityCount = opp.AbilitySet.Count;
            for (int i = 0; i < abilityCount; ++i)
            {
                AbilityState at = opp.AbilitySet[i];
                // Only target abilities with at least `amount` room count, so change always equals
                // amount here.
                if (at != null && at.Item.Form.CType == sourceGemType && at.GetMaxFillAmount() - (int) at.CostFilled >= amount)
                {
                    int max = at.GetMaxFillAmount() - (int) at.CostFilled;
                    int change = Mathf.Min(amount, max);
                    remain += change;
                    // Filling an ability exactly costs 1 point. With room 3 and amount 3 the
                    // contribution is 2.
                    if (change >= max)
                    {
                        remain += -1;
                    }
                }
            }
        }
        else if (amount < 0)
        {
            target = owner;
            int count = owner.AbilitySet.Count;
            for (int i = 0; i < count; ++i)
            {
                AbilityState at = owner.AbilitySet[i];
                // For a negative amount, only owner abilities holding at least -amount MP count.
                if (at != null && at.Item.Form.CType == sourceGemType && (int) at.CostFilled >= -amount)
                {
                    int remove = Mathf.Min(-amount, (int) at.CostFilled);
                    remain += remove;
                    // Dropping a full ability below its maximum costs 1 point. With max 5, fill 5
                    // and amount -2, the contribution is 2 - 1 = 1.
                    if ((int) at.CostFilled >= at.GetMaxFillAmount() && (int) at.CostFilled + amount < at.GetMaxFillAmount())
                    {
                        remain += -1;
                    }
                }
            }
        }

        // Nothing movable (remain 0 or less) gives 0, so the damage estimate is never added on its
        // own.
        if (remain <= 0 || target == null)
        {
            return 0;
        }

        // potentially causes damage boost change otherwise add a little with destCol
        int dmg = PZGameBlock.CalculateDamage(owner, destGemType, 1, amtD) *
                  numTurns *
                  (PZGameBoard.Instance.GetBlockCount(destGemType, PZGameBlock.BlockColorMatchType.MatchAll, false) + 1);
        return BASE_PRIORITY + remain + dmg;
    }

    /// <summary>
    /// Same MP movement count as the damage-boost variant, but both directions filter on the colour
    /// in TriggerMinVal2, and strength times duration is added instead of a damage estimate.
    /// </summary>
    public static int CalcPriorityForChangeMPByColorForHeal(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        int amount = (int) values["val1"];
        GemType destGemType = (GemType) values["TriggerMinVal2"];
        int strength = (int) values["val3"];
        int duration = (int) values["val4"];
        int remain = 0;
        if (amount > 0)
        {
            PlayerState opp = MisaFen.Singleton<WPGame>.Instance.GetCurrentTarget(abilityState);
            int abilityCount = opp.AbilitySet.Count;
            for (int i = 0; i < abilityCount; ++i)
            {
                AbilityState at = opp.AbilitySet[i];
                if (at != null && at.Item.Form.CType == destGemType && at.GetMaxFillAmount() - (int) at.CostFilled >= amount)
                {
                    int max = at.GetMaxFillAmount() - (int) at.CostFilled;
                    int change = Mathf.Min(amount, max);
                    remain += change;
                    if (change >= max)
                    {
                        remain += -1;
                    }
                }
            }
        }
        else if (amount < 0)
        {
            PlayerState owner = abilityState.OwnerPlayer;
            int count = owner.AbilitySet.Count;
            for (int i = 0; i < count; ++i)
            {
                AbilityState at = owner.AbilitySet[i];
                if (at != null && at.Item.Form.CType == destGemType && (int) at.CostFilled >= -amount)
                {
                    int remove = Mathf.Min(-amount, (int) at.CostFilled);
                    remain += remove;
                    if ((int) at.CostFilled >= at.GetMaxFillAmount() && (int) at.CostFilled + amount < at.GetMaxFillAmount())
                    {
                        remain += -1;
                    }
                }
            }
        }

        // The heal bonus only applies when some MP would move.
        if (remain <= 0)
        {
            return 0;
        }

        // With remain 3, strength 4 and duration 2 the result is BASE_PRIORITY + 11.
        remain += strength * duration;

        return BASE_PRIORITY + remain;
    }

    /// <summary>
    /// Sums how much MP of one colour the owner's abilities can take, with a BASE_PRIORITY bonus
    /// for each ability other than the triggering one that would end up full.
    /// </summary>
    public static int CalcPriorityForGenerateColorMP(Dictionary<string, object> values)
    {
        int amount = (int) values["val1"];
        GemType gemType = (GemType) values["TriggerMinVal2"];
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        int remain = 0;
        PlayerState owner = abilityState.OwnerPlayer;
        int count = owner.AbilitySet.Count;
        for (int i = 0; i < count; ++i)
        {
            AbilityState at = owner.AbilitySet[i];
            if (at != null && at.Item.Form.CType == gemType)
            {
                // room = max fill minus current fill. The change is capped by both room and
                // amount.
                int max = at.GetMaxFillAmount() - (int) at.CostFilled;
                int change = Mathf.Min(amount, max);
                remain += change;
                // With amount 4, another ability with room 2 and the triggering ability with room
                // 10, the result is BASE_PRIORITY + (2 + BASE_PRIORITY + 4).
                if (change >= max && at != abilityState)
                {
                    // fully filling this ability + giving some to another ability (other than the one that triggered this)
                    // this stops the assistant from giving MP to the ability it just used
                    remain += BASE_PRIORITY;
                }
            }
        }

        // 0 when nothing can be added; otherwise the base value is added once more.
        return remain <= 0 ? 0 : BASE_PRIORITY + remain;
    }

    /// <summary>
    /// Scores a pin-bar freeze by how far the target still is from being pinned, scaled by the
    /// number of turns.
    /// </summary>
    public static int CalcPriorityForStopPinBarMovement(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        int turns = (int) values["val1"];
        int opponentIndex = opponent.Type.IntValue;

        int notchesLeft = PinMeter.Instance.GetNotchesLeftToPin(opponentIndex);
        // Maps the share of notches left from 0..1 to -1..1. With 3 of 12 left: 0.25 * 2 - 1 =
        // -0.5.
        float notchPriority = (float) notchesLeft / (float) PinMeter.Instance.GetNotchCount() * 2.0f - 1.0f;
        // With turns 2 and -0.5 the result is BASE_PRIORITY - 1000; with every notch left it is
        // BASE_PRIORITY + 2000. The float result is truncated to int.
        return (int) (BASE_PRIORITY + turns * 1000 * notchPriority);
    }

    /// <summary>
    /// Scores changing a modifier's strength by how many gems it would touch: BASE_PRIORITY plus
    /// count times the change.
    /// </summary>
    public static int CalcPriorityForChangeModStrength(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        GemModifier modifier = (GemModifier) values["TriggerMinVal1"];
        int strengthModifier = (int) values["val2"];

        // A positive change counts the current team's gems and a negative change counts the
        // target's. Zero passes -1 as the owner index.
        int ownerId = (strengthModifier > 0) ? WPGame.Instance.CurrentTeam.IntValue :
                               ((strengthModifier < 0) ? opponent.Type.IntValue : -1);

        int modifiedGemCount = PZGameBoard.Instance.GetModifiedGemCount(modifier, ownerId);
        // no point changing count it has no effect
        if (modifiedGemCount <= 0)
        {
            return 0;
        }

        // A reduction lowers the value below BASE_PRIORITY but keeps it positive unless
        // modifiedGemCount * strengthModifier reaches -BASE_PRIORITY.
        return BASE_PRIORITY + modifiedGemCount * strengthModifier;
    }

    /// <summary>
    /// Tries every placement of a width-by-height area that fits on the board. For each, it puts
    /// the modifier on all blocks, scores them, and restores them. Only the best placement plus the
    /// top possible match counts.
    /// </summary>
    public static int CalcPriorityForChooseAreaAndModify(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);

        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal3"];
        object param1 = values["TriggerMinVal4"];
        object param2 = values["TriggerMaxVal4"];
        bool secondly = (bool) values["Secondly"];
        // The area boost is applied to width and height separately, with the modifier.
        width = BoostController.Instance.ApplyModGemAreaCount(player, width, secondly, abilityState.Item.Form.CType, modifier);
        height = BoostController.Instance.ApplyModGemAreaCount(player, height, secondly, abilityState.Item.Form.CType, modifier);

        int priority;
        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        // Placement counts: on an 8x8 board a 2-wide, 3-tall area gives 6 rows by 7 columns, 42
        // placements. An area larger than the board gives none.
        int rowCount = gb.gridHeight - height + 1;
        int colCount = gb.gridWidth - width + 1;
        for (int i = 0; i < rowCount; ++i)
        {
            for (int j = 0; j < colCount; ++j)
            {
                // One saved state per cell of the area, stored row-major at ia * width + ib.
                PZGameBoard.SavedBlockInfo[] savedBlocks = new PZGameBoard.SavedBlockInfo[width * height];

                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            savedBlocks[ia * width + ib] = gc.block.SaveBlock();
                            // The whole area is modified before scoring, so each cell is scored
                            // with the rest of the area already modified.
                            gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                        }
                    }
                }

                priority = 0;
                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                        }
                    }
                }

                // Restoring before the next placement keeps placements independent.
                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            gc.block.RestoreBlock(savedBlocks[ia * width + ib]);
                        }
                    }
                }

                SortItem si = new SortItem();
                si.priority = priority;
                si.param = i;
                cachedAIPrioritys.Add(si);
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        // Only the best area counts, plus the top move.
        priority = 0;
        // With l fixed at 1 this takes just the best placement, and nothing if there were none.
        for (int i = 0, l = 1; i < l; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        List<List<GemMatch>> possibleMatches = gb.GetPossibleMatchList();
        GemMatch topMatch = possibleMatches != null && possibleMatches.Count > 0 && possibleMatches[0] != null && possibleMatches[0].Count > 0 ? possibleMatches[0][0] : null;
        if (topMatch != null)
        {
            priority += topMatch.CachedAIPriority;
        }

        return priority;
    }

    /// <summary>
    /// Destroy counterpart of CalcPriorityForChooseAreaAndModify: each placement becomes one
    /// GemMatch and only the best placement's score is returned, with no top-match bonus.
    /// </summary>
    public static int CalcPriorityForChooseAreaAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        bool secondly = (bool) values["Secondly"];
        // Uses the destroy-count boost for each side of the area.
        width = BoostController.Instance.ApplyDestroyGemCount(player, width, secondly, abilityState.Item.Form.CType);
        height = BoostController.Instance.ApplyDestroyGemCount(player, height, secondly, abilityState.Item.Form.CType);

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridHeight - height + 1; ++i)
        {
            for (int j = 0; j < gb.gridWidth - width + 1; ++j)
            {
                GemMatch gemMatch = new GemMatch(false);

                List<PZGameBlock> blocks = new List<PZGameBlock>();
                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            gemMatch.Add(gc);
                        }
                    }
                }

                // A fresh, empty list is passed as the extra argument, as in
                // CalcPriorityForChooseRowAndDestroy.
                gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, blocks);

                SortItem si = new SortItem();
                si.priority = gemMatch.CachedAIPriority;
                si.param = i;
                cachedAIPrioritys.Add(si);
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        for (int i = 0, l = 1; i < l; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Recolours every block of each area placement to the colour in TriggerMinVal3, scores the
    /// area as one GemMatch, restores it, and returns the best placement's score.
    /// </summary>
    public static int CalcPriorityForChooseAreaAndSwapColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        GemType gemType = (GemType) values["TriggerMinVal3"];
        bool secondly = (bool) values["Secondly"];
        width = BoostController.Instance.ApplyModGemAreaCount(player, width, secondly, abilityState.Item.Form.CType);
        height = BoostController.Instance.ApplyModGemAreaCount(player, height, secondly, abilityState.Item.Form.CType);

        PZGameBoard gb = PZGameBoard.Instance;
        List<SortItem> cachedAIPrioritys = new List<SortItem>();

        for (int i = 0; i < gb.gridHeight - height + 1; ++i)
        {
            for (int j = 0; j < gb.gridWidth - width + 1; ++j)
            {
                GemMatch gemMatch = new GemMatch(false);
                PZGameBoard.SavedBlockInfo[] savedBlocks = new PZGameBoard.SavedBlockInfo[width * height];

                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            savedBlocks[ia * width + ib] = gc.block.SaveBlock();
                            // The whole area is recoloured and added to the same GemMatch before
                            // caching, so it is valued as one group.
                            gc.block.gemType = gemType;
                            gemMatch.Add(gc);
                        }
                    }
                }

                // Cached before the restore, so the stored priority reflects the recoloured area.
                gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);

                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            gc.block.RestoreBlock(savedBlocks[ia * width + ib]);
                        }
                    }
                }

                SortItem si = new SortItem();
                si.priority = gemMatch.CachedAIPriority;
                cachedAIPrioritys.Add(si);
            }
        }

        cachedAIPrioritys.Sort(CompareSortItems);

        int priority = 0;
        for (int i = 0, l = 1; i < l; ++i)
        {
            if (i >= cachedAIPrioritys.Count) break;
            priority += cachedAIPrioritys[i].priority;
        }

        return priority;
    }

    /// <summary>
    /// Flat score growing with area size, with no board scan or boost: a 2x3 area gives
    /// BASE_PRIORITY + 6.
    /// </summary>
    public static int CalcPriorityForChooseAreaAndShuffle(Dictionary<string, object> values)
    {
        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        return BASE_PRIORITY + width * height;
    }

    /// <summary>
    /// Estimates a modifier on a random area by averaging over every fitting placement. Each
    /// placement's eligible gems are modified one at a time, scored and summed, and the grand total
    /// is divided by the number of placements.
    /// </summary>
    public static int CalcPriorityForModifyRandomArea(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        PlayerState player = abilityState.OwnerPlayer;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        int width = (int) values["val1"];
        int height = (int) values["val2"];
        GemModifier modifier = (GemModifier) values["TriggerMinVal3"];
        object param1 = values["TriggerMinVal4"];
        object param2 = values["TriggerMaxVal4"];
        bool secondly = (bool) values["Secondly"];
        width = BoostController.Instance.ApplyModGemAreaCount(player, width, secondly, abilityState.Item.Form.CType, modifier);
        height = BoostController.Instance.ApplyModGemAreaCount(player, height, secondly, abilityState.Item.Form.CType, modifier);

        int priority = 0;
        int count = 0;

        PZGameBoard gb = PZGameBoard.Instance;

        int rowCount = gb.gridHeight - height + 1;
        int colCount = gb.gridWidth - width + 1;
        for (int i = 0; i < rowCount; ++i)
        {
            for (int j = 0; j < colCount; ++j)
            {
                // Every placement is counted, even one with no eligible gems, so empty placements
                // pull the average down.
                ++count;

                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        // Gems whose owner-specific modifier already equals the new one are
                        // skipped, as are gems that cannot receive it.
                        if ((gc != null) && (gc.block != null) && (gc.block.GetGemModifierForOwner(abilityState.Owner.IntValue) != modifier) && gc.block.CanReceiveGemModifier(modifier))
                        {
                            PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                            gc.block.SetGemModifier(modifier, param1, param2, abilityState, abilityState.Owner.IntValue);
                            priority += CalcGemModifierPriority(player, opponent, gc, player.pinned, player.inSubmission);
                            gc.block.RestoreBlock(saveState);
                        }
                    }
                }
            }
        }

        if (count > 0)
        {
            // Integer average: two placements totalling 40 and 20 give 30. With no placements
            // (area larger than the board) the result is 0.
            priority /= count;
        }

        return priority;
    }

    /// <summary>
    /// Averages the value of recolouring a random area over every fitting placement. Each gem is
    /// recoloured and scored on its own, not as a group.
    /// </summary>
    public static int CalcPriorityForSwapColorRandomArea(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        PlayerState player = abilityState.OwnerPlayer;

        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        GemType gemType = (GemType) values["TriggerMinVal3"];
        bool secondly = (bool) values["Secondly"];
        width = BoostController.Instance.ApplyModGemAreaCount(player, width, secondly, abilityState.Item.Form.CType);
        height = BoostController.Instance.ApplyModGemAreaCount(player, height, secondly, abilityState.Item.Form.CType);

        int priority = 0;
        int count = 0;

        PZGameBoard gb = PZGameBoard.Instance;

        int rowCount = gb.gridHeight - height + 1;
        int colCount = gb.gridWidth - width + 1;
        for (int i = 0; i < rowCount; ++i)
        {
            for (int j = 0; j < colCount; ++j)
            {
                ++count;

                for (int ia = 0; ia < height; ++ia)
                {
                    for (int ib = 0; ib < width; ++ib)
                    {
                        PZGameGridCell gc = gb.GetGridCell(j + ib, i + ia);
                        if (gc != null && gc.block != null)
                        {
                            PZGameBoard.SavedBlockInfo saveState = gc.block.SaveBlock();
                            gc.block.gemType = gemType;
                            GemMatch gemMatch = new GemMatch(false);
                            gemMatch.Add(gc);
                            // Score cached for a one-gem match with the new colour in place,
                            // before the block is restored.
                            gemMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);
                            priority += gemMatch.CachedAIPriority;
                            gemMatch.Add(gc);
                            gc.block.RestoreBlock(saveState);
                        }
                    }
                }
            }
        }

        if (count > 0)
        {
            // Integer average over placements, as in CalcPriorityForModifyRandomArea.
            priority /= count;
        }

        return priority;
    }

    /// <summary>
    /// Same flat size-based score as CalcPriorityForChooseAreaAndShuffle.
    /// </summary>
    public static int CalcPriorityForShuffleRandomArea(Dictionary<string, object> values)
    {
        int width = ((values["TriggerMinVal1"].GetType() != typeof(int)) || (values["TriggerMaxVal1"].GetType() != typeof(int))) ? 1 : (int) values["val1"];
        int height = ((values["TriggerMinVal2"].GetType() != typeof(int)) || (values["TriggerMaxVal2"].GetType() != typeof(int))) ? 1 : (int) values["val2"];
        return BASE_PRIORITY + width * height;
    }

    /// <summary>
    /// Boosts the count and scores the best single-gem destructions among gems of the colour in
    /// TriggerMinVal2.
    /// </summary>
    public static int CalcPriorityForChooseGemsByColorAndDestroy(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int count = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyDestroyGemCount(player, count, secondly, abilityState.Item.Form.CType);

        return _CalcPriorityForChooseGemsAndDestroy(player, count, false, GemModifier.None, true, (GemType) values["TriggerMinVal2"]);
    }

    /// <summary>
    /// Candidates are gems of the colour in TriggerMinVal2; the modifier is TriggerMaxVal2, with
    /// its parameters in TriggerMinVal3 and TriggerMaxVal3.
    /// </summary>
    public static int CalcPriorityForChooseGemsByColorAndModify(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;

        int count = (int) values["val1"];
        GemModifier modifier = (GemModifier) values["TriggerMaxVal2"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyModGemCount(abilityState.OwnerPlayer, count, secondly, abilityState.Item.Form.CType, modifier);

        return _CalcPriorityForChooseGemsAndModify(abilityState,
                                                    count,
                                                    modifier,
                                                    values["TriggerMinVal3"],
                                                    values["TriggerMaxVal3"],
                                                    true, (GemType) values["TriggerMinVal2"]);
    }

    /// <summary>
    /// Here the new colour is TriggerMinVal2 and only gems of the colour in TriggerMaxVal2 are
    /// candidates.
    /// </summary>
    public static int CalcPriorityForChooseGemsByColorAndSwapColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;

        int count = (int) values["val1"];
        bool secondly = (bool) values["Secondly"];
        count = BoostController.Instance.ApplyModGemCount(player, count, secondly, abilityState.Item.Form.CType);

        return _CalcPriorityForChooseGemsAndSwapColor(player, count, (GemType) values["TriggerMinVal2"], true, (GemType) values["TriggerMaxVal2"]);
    }

    /// <summary>
    /// Skipping turns is scored exactly like a stun.
    /// </summary>
    public static int CalcPriorityForSkipNumberOfTurns(Dictionary<string, object> values)
    {
        return CalcPriorityForStun(values);
    }

    /// <summary>
    /// Scores val2 times BASE_PRIORITY when val2 is positive and the target's type index is not 0,
    /// and 0 otherwise. Three turns gives 30000000.
    /// </summary>
    public static int CalcPriorityForStun(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState opponent = WPGame.Instance.GetCurrentTarget(abilityState);
        GemModifierData.AffectedPlayer affectedPlayer = (GemModifierData.AffectedPlayer) values["TriggerMinVal1"];

        int val = (int) values["val2"];
        if (val > 0 && opponent.Type.IntValue != 0)
        {
            return val * BASE_PRIORITY;
        }

        return 0;
    }

    /// <summary>
    /// Row and column shuffles and swaps below all score BASE_PRIORITY plus a board side times
    /// val1. With gridWidth 8 and val1 2 this gives BASE_PRIORITY + 16; column variants use
    /// gridHeight.
    /// </summary>
    public static int CalcPriorityForRandomShuffleRow(Dictionary<string, object> values)
    {
        int row = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridWidth * row;
    }

    public static int CalcPriorityForRandomShuffleColumn(Dictionary<string, object> values)
    {
        int col = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridHeight * col;
    }

    public static int CalcPriorityForChooseShuffleRow(Dictionary<string, object> values)
    {
        int row = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridWidth * row;
    }

    public static int CalcPriorityForChooseShuffleColumn(Dictionary<string, object> values)
    {
        int col = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridHeight * col;
    }

    public static int CalcPriorityForRandomSwapRow(Dictionary<string, object> values)
    {
        int row = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridWidth * row;
    }

    public static int CalcPriorityForRandomSwapColumn(Dictionary<string, object> values)
    {
        int col = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridHeight * col;
    }

    public static int CalcPriorityForChooseSwapRow(Dictionary<string, object> values)
    {
        int row = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridWidth * row;
    }

    public static int CalcPriorityForChooseSwapColumn(Dictionary<string, object> values)
    {
        int col = (int) values["val1"];
        return BASE_PRIORITY + PZGameBoard.Instance.gridHeight * col;
    }

    /// <summary>
    /// Scores a per-colour damage change by the extra damage per gem times val3, the gem count of
    /// that colour and val1. With an extra damage of 2, val3 3, 5 gems and val1 1 the score is
    /// BASE_PRIORITY + 30.
    /// </summary>
    public static int CalcPriorityForChangeGemDamageByColor(Dictionary<string, object> values)
    {
        AbilityState abilityState = values["AbilityState"] as AbilityState;
        PlayerState player = abilityState.OwnerPlayer;
        int order = (int) values["val1"];
        int amtBefore = (int) values["val2"];
        int amtAfter = (int) values["val3"];
        GemType gemType = (GemType) values["TriggerMinVal4"];

        int changeCount = PZGameBoard.Instance.GetBlockCount(gemType, PZGameBlock.BlockColorMatchType.MatchAll, true);
        // Damage with no bonus serves as the reference; the difference from the val2 bonus is the
        // gain per gem.
        float baseDmg = PZGameBlock.CalculateDamage(player, gemType, 1, 0);
        float beforeDmg = PZGameBlock.CalculateDamage(player, gemType, 1, amtBefore);

        // No gems of the colour gives 0. The float product is truncated to int before
        // BASE_PRIORITY is added.
        return changeCount <= 0 ? 0 : BASE_PRIORITY + (int) ((beforeDmg - baseDmg) * amtAfter * changeCount * order);
    }

    /// <summary>
    /// This and the status-effect triggers that follow return BASE_PRIORITY regardless of their
    /// values, so each stays usable at the baseline.
    /// </summary>
    public static int CalcPriorityForChangeAbilityDamageByColor(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForChangeAllDamageByColor(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForTaunt(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForStealth(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForBerserk(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForConfusion(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForBurning(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForAbilityBlock(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForCounter(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForDodge(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForExpose(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForHealBlock(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    public static int CalcPriorityForImmunity(Dictionary<string, object> values)
    {
        return BASE_PRIORITY;
    }

    #endregion
}
