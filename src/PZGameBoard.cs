using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The puzzle board: gridWidth columns (x) by gridHeight rows (y, row 0 at the top) of cells.
/// </summary>
public class PZGameBoard : Singleton<PZGameBoard>
{
    /// <summary>
    /// Everything a block holds, as SaveBlock takes it and RestoreBlock puts it back.
    /// </summary>
    public class SavedBlockInfo
    {
        public GemType gemType;
        public GemModifier gemModifier;
        public int ownerPlayerIndex;
        public object gemModifierParam1;
        public object gemModifierParam2;
        public AbilityState gemModifierAbility;
        public bool isBeingDestroyed;
    }

    public int gridWidth;
    public int gridHeight;

    private PZGameGridCell[,] mGrid = new PZGameGridCell[0, 0];

    /// <summary>
    /// Makes an empty board of that size.
    /// </summary>
    public void SetupGrid(int width, int height)
    {
        gridWidth = width;
        gridHeight = height;
        mGrid = new PZGameGridCell[width, height];
        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                mGrid[x, y] = new PZGameGridCell();
            }
        }
    }

    /// <summary>
    /// The cell at column x, row y; null off the board.
    /// </summary>
    public PZGameGridCell GetGridCell(int x, int y)
    {
        return x < 0 || y < 0 || x >= gridWidth || y >= gridHeight ? null : mGrid[x, y];
    }

    /// <summary>
    /// The moves the side whose turn it is could make: for each swap of two neighbouring gems that lines
    /// up three or more of a colour, the matches it makes, cached for that side's fighter. Best first,
    /// within a move and between moves (by their best match). The board is left as it was.
    /// </summary>
    public List<List<GemMatch>> GetPossibleMatchList()
    {
        PlayerState player = WPGame.Instance.GetPlayer(WPGame.Instance.CurrentTeam);
        List<List<GemMatch>> moves = new List<List<GemMatch>>();
        for (int x = 0; x < gridWidth; ++x)
        {
            for (int y = 0; y < gridHeight; ++y)
            {
                AddMove(moves, player, x, y, 1, 0);
                AddMove(moves, player, x, y, 0, 1);
            }
        }
        moves.Sort((m1, m2) => m2[0].CachedAIPriority.CompareTo(m1[0].CachedAIPriority));
        return moves;
    }

    /// <summary>
    /// Adds the matches made by swapping the gem at (x, y) with its neighbour at (x + dx, y + dy).
    /// </summary>
    private void AddMove(List<List<GemMatch>> moves, PlayerState player, int x, int y, int dx, int dy)
    {
        PZGameGridCell a = mGrid[x, y];
        PZGameGridCell b = GetGridCell(x + dx, y + dy);
        if (b == null || !IsFree(a) || !IsFree(b) || a.block.gemType == b.block.gemType)
        {
            return;
        }
        List<GemMatch> matches = new List<GemMatch>();
        Swap(a, b);
        AddRun(matches, player, x, y, 1, 0);
        AddRun(matches, player, x, y, 0, 1);
        AddRun(matches, player, x + dx, y + dy, 1, 0);
        AddRun(matches, player, x + dx, y + dy, 0, 1);
        Swap(a, b);
        if (matches.Count > 0)
        {
            matches.Sort((m1, m2) => m2.CachedAIPriority.CompareTo(m1.CachedAIPriority));
            moves.Add(matches);
        }
    }

    /// <summary>
    /// Adds the run of the colour at (x, y) along (dx, dy) if it is three or more long.
    /// </summary>
    private void AddRun(List<GemMatch> matches, PlayerState player, int x, int y, int dx, int dy)
    {
        GemType type = mGrid[x, y].block.gemType;
        while (IsFree(GetGridCell(x - dx, y - dy), type))
        {
            x -= dx;
            y -= dy;
        }
        GemMatch match = new GemMatch(false);
        int length = 0;
        for (; IsFree(GetGridCell(x, y), type); x += dx, y += dy, ++length)
        {
            match.Add(mGrid[x, y]);
        }
        if (length >= 3)
        {
            match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission);
            matches.Add(match);
        }
    }

    private static bool IsFree(PZGameGridCell cell)
    {
        return cell != null && cell.block != null && !cell.block.isBeingDestroyed;
    }

    private static bool IsFree(PZGameGridCell cell, GemType type)
    {
        return IsFree(cell) && cell.block.gemType == type;
    }

    private static void Swap(PZGameGridCell a, PZGameGridCell b)
    {
        PZGameBlock block = a.block;
        a.block = b.block;
        b.block = block;
    }

    /// <summary>
    /// Gems carrying that modifier for that owner (-1: for anyone).
    /// </summary>
    public int GetModifiedGemCount(GemModifier modifier, int ownerIndex = -1)
    {
        int count = 0;
        foreach (PZGameBlock block in Blocks())
        {
            if (block.gemModifier == modifier && (ownerIndex < 0 || block.ownerPlayerIndex == ownerIndex))
            {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Gems of that colour, leaving out those being destroyed when skipBeingDestroyed is set.
    /// </summary>
    public int GetBlockCount(GemType type, PZGameBlock.BlockColorMatchType matchType, bool skipBeingDestroyed)
    {
        int count = 0;
        foreach (PZGameBlock block in Blocks())
        {
            if (block.gemType == type && !(skipBeingDestroyed && block.isBeingDestroyed))
            {
                ++count;
            }
        }
        return count;
    }

    private IEnumerable<PZGameBlock> Blocks()
    {
        foreach (PZGameGridCell cell in mGrid)
        {
            if (cell.block != null)
            {
                yield return cell.block;
            }
        }
    }
}
