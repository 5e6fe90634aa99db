/*
 * Runs a match-three board. The player clicks a candy and then a neighbouring one, and the two
 * swap only when either candy would complete a line of three. Each frame, and again whenever a
 * cell reports its animation finished, updateGrid does four things: it drops candies one cell into
 * empty spaces below, spawns new candies above row 0, explodes every matched group whose cells are
 * all ready, and reports per-type counts through MatchDone. Match finding rests on getLinked,
 * which joins cells through straight runs of three or more; wouldBeMatch uses it to test a
 * hypothetical swap on the live board. When no swap can score, NoMoreMoves fires and the Remix
 * coroutine may reshuffle the board, pausing updates until it ends.
 */
using EduUtils.GameUtil;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * This is our games main class
 */
public class CandyCrushGame : MonoBehaviour
{
    public CandyCrushGrid grid; // this is the grid our candies sit on
    public ICandyGenerator candyGenerator; // this generate candies
    public bool gameEnabled = true; // toggle this if player wins or dies
    private CandyCrushConfig config; // the game's configuration
    /// <summary>
    /// Size of one cell's collider, taken from grid[0][0]; fillFirstRow uses its height to place
    /// new candies one cell above row 0.
    /// </summary>
    private Vector3 cellSize;
    private CandyCrushCell selectedCell; // the candy that the player selected
    /// <summary>
    /// The four neighbour lookups used by getLinked and hasValidMoves; callers treat a null result
    /// as no neighbour.
    /// </summary>
    private CheckDirection[] allCheckers;
    private CheckDirection[][] groupedChekcers;

    //  states
    private bool isMixing;

    // delegates
    private delegate CandyCrushCell CheckDirection(GridPoint position);

    // events
    public delegate void MatchDoneDelegate(int type,int count);
    /// <summary>
    /// Raised once per candy type after each explosion pass, with the number of candies of that
    /// type that exploded.
    /// </summary>
    public event MatchDoneDelegate MatchDone;
    /// <summary>
    /// Raised from updateGrid on every call while no swap can score, before any remix starts.
    /// </summary>
    public event UnityAction NoMoreMoves;
    /// <summary>
    /// Raised after a successful swap, before updateGrid processes the resulting match.
    /// </summary>
    public event UnityAction DoneMove;

    // Use this for initialization
    void Start()
    {
        config = CandyCrushConfig.getInstance();

        // initialice our variables
        cellSize = grid[0][0].GetComponent<Collider2D>().bounds.size;
        allCheckers = new CheckDirection[]{
            grid.getAbove,
            grid.getBelow,
            grid.getToLeft,
            grid.getToRight
        };

        // fill board if needed
        if (config.startFilled)
        {
            // Without canHaveIntialMatches, the whole board is filled, checked and discarded until
            // a fill with no line of three appears; each retry instantiates a full new set of
            // candies.
            bool hasValidBoard = false;
            while (!hasValidBoard)
            {
                foreach (CandyCrushCell cell in grid)
                {
                    CandyCrushElement candy = Instantiate<CandyCrushElement>(candyGenerator.getElement());

                    cell.AddCandy(candy, false);
                }
                if (config.canHaveIntialMatches)
                {
                    hasValidBoard = true;
                }
                else
                {
                    hasValidBoard = !hasMatchOnBoard();
                    if (!hasValidBoard)
                    {
                        foreach (CandyCrushCell cell in grid)
                        {
                            // Rejected candies are removed within this same loop, before the next
                            // fill adds new ones.
                            DestroyImmediate(cell.currentCandy.gameObject);
                        }
                    }
                }
            }
        }
        else
        {
            // With an empty start, only row 0 is seeded here; the gravity and refill steps in
            // updateGrid fill the rest over later calls.
            fillFirstRow();
        }


        // subscribe
        foreach (CandyCrushCell cell in grid)
        {
            // Every finished cell animation triggers another updateGrid pass on top of the one in
            // Update, so a settled candy is re-checked right away.
            cell.AnimationDone += CellAnimDone;
            // Each cell gets its own click component, which reports the cell itself to
            // doCellClick.
            cell.gameObject.AddComponent<CandyCrushMouseEvent>().MouseEvent += doCellClick;
        }
    }
    /// <summary>
    /// Implements two-click swapping, counting only clicks on a ready cell with a movable candy
    /// while the game is enabled. A first click selects; clicking the same cell again deselects;
    /// clicking a neighbour attempts the swap; clicking a non-neighbour moves the selection there.
    /// </summary>
    private void doCellClick(CandyCrushCell target, MouseEventType type)
    {

        if (type == MouseEventType.CLICK && target.isReady && gameEnabled)
        {
            if (target.HasCandy && target.currentCandy.movable)
            {
                if (selectedCell != null)
                {
                    if (selectedCell == target)
                    {
                        selectedCell.currentCandy.UnSelect();
                        selectedCell = null;
                    }
                    else
                    {
                        if (Array.IndexOf(grid.getNeighbors(selectedCell.position, false), target.position) != -1)
                        {
                            // Both directions are tested: the selected candy landing on the
                            // target, and the target's candy landing on the selected cell. Either
                            // match allows the swap; otherwise the board is left unchanged.
                            if (wouldBeMatch(target.position, selectedCell.currentCandy.type, selectedCell.position)
                                || wouldBeMatch(selectedCell.position, target.currentCandy.type, target.position))
                            {
                                CandyCrushElement old1 = selectedCell.currentCandy;
                                CandyCrushElement old2 = target.currentCandy;

                                // Both cells are emptied before either is refilled, so each
                                // AddCandy receives an empty cell; the true flag is the same one
                                // fillFirstRow and doGravity pass for moving candies.
                                selectedCell.RemoveCandy();
                                target.RemoveCandy();

                                selectedCell.AddCandy(old2, true);
                                target.AddCandy(old1, true);

                                selectedCell = null;
                                old1.UnSelect();
                                old2.UnSelect();

                                if (DoneMove != null)
                                    DoneMove();
                            }
                            else
                            {
                                Debug.Log("Wouldnt be a match!");
                                selectedCell.currentCandy.UnSelect();

                                selectedCell = null;
                            }
                        }
                        else
                        {
                            Debug.Log("Not a neighbor!");
                            selectedCell.currentCandy.UnSelect();
                            selectedCell = target;
                            target.currentCandy.Select();
                           
                        }
                    }
                }
                else
                {
                    target.currentCandy.Select();
                    selectedCell = target;
                }
            }

        }
    }
    private void CellAnimDone(CandyCrushCell arg0)
    {
        updateGrid();
    }
    /// <summary>
    /// Spawns one candy per empty cell in row 0, placing it one cell height above that cell before
    /// adding it. Example: a cell at y = 4 with cellSize.y = 1 gets its candy created at y = 5.
    /// </summary>
    private void fillFirstRow()
    {
        for (int i = 0; i < grid.cols; i++)
        {
            CandyCrushCell currentCell = grid[0][i];

            if (!currentCell.HasCandy)
            {
                Vector3 candyPos = currentCell.transform.position;
                candyPos.y += cellSize.y;

                // Get a candy
                CandyCrushElement candy = Instantiate<CandyCrushElement>(candyGenerator.getElement());
                candy.transform.position = candyPos;

                // add it
                currentCell.AddCandy(candy, true);

            }

        }
    }


    void Update()
    {
        updateGrid();
    }
    /// <summary>
    /// The order is gravity, refill, match check, move check. Refill only sees the row 0 cells that
    /// gravity left empty, and match checks use positions after both steps.
    /// </summary>
    private void updateGrid()
    {
        if (isMixing || !gameEnabled)
            return;


        doGravity();
        fillFirstRow();

        checkMatches();


        // hasValidMoves returns true while any cell is empty or not ready, so this branch runs
        // only on a full, settled board.
        if (!hasValidMoves())
        {
            if (NoMoreMoves != null)
                NoMoreMoves();
            if (config.RemixOnNoMoves)
            {
                // Debug.Break pauses the editor's play mode here. isMixing is set before the
                // coroutine starts, so later updateGrid calls return early until Remix clears it.
                Debug.Break();
                isMixing = true;
                StartCoroutine(Remix());
            }
        }
    }
    /// <summary>
    /// Takes every candy off the board, then keeps placing them back in random order until the
    /// layout has a valid move and, unless canHaveIntialMatches is set, no ready line of three. The
    /// retry loop runs within one frame; only the final wait of candyFallSpeed seconds spans
    /// frames, and updates stay paused until it ends.
    /// </summary>
    private IEnumerator Remix()
    {
        bool valid = false;
        List<CandyCrushElement> candies = new List<CandyCrushElement>();
        
        foreach (CandyCrushCell cell in grid)
        {
            candies.Add(cell.currentCandy);
            cell.RemoveCandy();
        }
        while (!valid){
            valid = true;
            Randomizer rand = new Randomizer(candies, false);
            foreach (CandyCrushCell cell in grid)
            {
                cell.AddCandy(candies[rand.getRandom(false)], false);
            }
            if(hasMatchOnBoard() && !config.canHaveIntialMatches){
                valid = false;
            }
            if (!hasValidMoves())
                valid = false;
        }
        yield return new WaitForSeconds(config.candyFallSpeed);
        isMixing = false;
    }
    private bool hasMatchOnBoard()
    {
        foreach (CandyCrushCell cell in grid)
        {
            // Only ready cells are tested, so lines formed by candies still moving are ignored.
            if (cell.HasCandy && cell.isReady && getLinked(cell.position, cell.currentCandy.type).Count >= 3)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true early while the board is unsettled, since moves can't be judged yet. Otherwise,
    /// for each cell and each neighbour, it asks wouldBeMatch whether the cell's candy would score
    /// if moved onto that neighbour, and returns false only when no pair does.
    /// </summary>
    private bool hasValidMoves()
    {
        foreach (CandyCrushCell cell in grid)
        {
            if (!cell.isReady)
                return true;

            if (!cell.HasCandy)
                return true;

            foreach (CheckDirection checker in allCheckers)
            {
                CandyCrushCell neighbor = checker(cell.position);
                if (neighbor != null && wouldBeMatch(neighbor.position, cell.currentCandy.type, cell.position))
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true for an empty list.
    /// </summary>
    private bool isAllReady(List<CandyCrushCell> list)
    {
        foreach (CandyCrushCell cell in list)
        {
            if (!cell.isReady)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Collects the linked group of every candy cell that reaches three, so each cell of a group
    /// adds the same group again. It then merges, without duplicates, only the groups whose cells
    /// are all ready and explodes those candies; groups touching a moving candy wait for a later
    /// pass.
    /// </summary>
    private void checkMatches()
    {
        List<CandyCrushCell> donePositions = null; //list done positions list
        List<List<CandyCrushCell>> doneLists = null; // list lists

        List<CandyCrushCell> explodingCandies = null;
        bool hasExplodingCandies = false;
        bool hasDone = false;

        // check all for matches
        foreach (CandyCrushCell cell in grid)
        {
            if (cell.HasCandy)
            {
                List<CandyCrushCell> currentList = getLinked(cell.position, cell.currentCandy.type);
                if (currentList.Count >= 3)
                { // we do have at least 3 in a row
                    if (!hasDone)
                    {
                        hasDone = true;

                        // init needed lists
                        donePositions = new List<CandyCrushCell>();
                        doneLists = new List<List<CandyCrushCell>>();
                    }
                    donePositions.AddRange(currentList);
                    doneLists.Add(currentList);
                }
            }
        }
        if (hasDone)
        {
            // find those who do not have any moving candies
            foreach (List<CandyCrushCell> candies in doneLists)
            {
                if (isAllReady(candies))
                {
                    if (!hasExplodingCandies)
                    {
                        hasExplodingCandies = true;
                        explodingCandies = new List<CandyCrushCell>();
                    }
                    // FindAll filters against the list as it stands before AddRange, so a cell
                    // shared by two groups is added once.
                    explodingCandies.AddRange(candies.FindAll(c => !explodingCandies.Contains(c)));
                }
            }
        }

        if (hasExplodingCandies)
        {
            // alreadyType holds distinct candy objects, so the per-type count below counts
            // candies, not groups. Example: an exploding row of three type-1 candies and a column
            // of four type-2 candies raises MatchDone(1, 3) and MatchDone(2, 4).
            List<CandyCrushElement> alreadyType = new List<CandyCrushElement>();
            foreach (CandyCrushCell cell in explodingCandies)
            {
                // An exploding candy can't stay selected.
                if (cell == selectedCell)
                    selectedCell = null;

                if (!alreadyType.Contains(cell.currentCandy))
                    alreadyType.Add(cell.currentCandy);
                cell.currentCandy.UnSelect();
                // The candy object is destroyed by Candy_ExplosionDone only when its explosion
                // reports done.
                cell.currentCandy.ExplosionDone += Candy_ExplosionDone;
                cell.currentCandy.Explode();
            }
            Dictionary<int, int> pairs = new Dictionary<int, int>();

            foreach (CandyCrushElement element in alreadyType)
            {
                if (pairs.ContainsKey(element.type))
                    pairs[element.type]++;
                else
                    pairs.Add(element.type, 1);
            }
            foreach (int key in pairs.Keys)
            {
                if (MatchDone != null)
                    MatchDone(key, pairs[key]);
            }

        }
    }

    private void Candy_ExplosionDone(CandyCrushElement target)
    {
        Destroy(target.gameObject);
    }

    /// <summary>
    /// Moves each ready candy that has an empty cell directly below it down by one cell per call;
    /// repeated updateGrid calls let a candy fall further. The lower cell is filled before the
    /// upper one is emptied, and a selection on the vacated cell is dropped.
    /// </summary>
    private void doGravity()
    {
        foreach (CandyCrushCell cell in grid)
        {

            if (cell.HasCandy && cell.isReady && grid.hasBelow(cell.position) && !grid.getBelow(cell.position).HasCandy)
            {
                grid.getBelow(cell.position).AddCandy(cell.currentCandy, true);
                cell.RemoveCandy();
                if (cell == selectedCell)
                    selectedCell = null;
            }
        }
    }

    /// <summary>
    /// Tells whether a candy of candyType arriving at position from ignorePosition would complete a
    /// line. The source cell's candy is hidden during getLinked, so a line can't pass through the
    /// cell being left; the candy is then restored and that cell removed from the result.
    /// </summary>
    private bool wouldBeMatch(GridPoint position, int candyType, GridPoint ignorePosition)
    {
        CandyCrushCell ignoreCell = grid.getChild(ignorePosition);
        CandyCrushElement ignoreCandy = ignoreCell.currentCandy;
        ignoreCell.currentCandy = null; // the moving candy leaves its cell: no link through it
        List<CandyCrushCell> candies = getLinked(position, candyType);
        ignoreCell.currentCandy = ignoreCandy;
        candies.Remove(ignoreCell);

        // The target cell is always at index 0, so indexes 1 and 2 are the first cells linked to
        // it, and the move counts only if both are ready. If they aren't, the method returns false
        // without trying the pair test below.
        if (candies.Count >= 3)
        {
            bool isEligble = true;
            for (int i = 1; i <= 2; i++)
            {
                if (!candies[i].isReady)
                {
                    isEligble = false;
                    break;
                }
            }
            if (isEligble)
                return true;
        }
        else
        {
            // getLinked only follows runs of two or more in one direction, so it misses a candy
            // landing between two matching ones; this checks the above/below and left/right pairs
            // around position. Example: types 3, 5, 3 in a row with a type-3 candy arriving on the
            // 5 give runs of one on each side, which getLinked skips, but the left/right pair
            // matches here.
            CheckDirection[][] checkers = new CheckDirection[][]{
                new CheckDirection[]{
                    grid.getAbove,
                    grid.getBelow
                },
                new CheckDirection[]{
                    grid.getToLeft,
                    grid.getToRight
                }
            };
            foreach (CheckDirection[] checker in checkers)
            {
                CandyCrushCell child1 = checker[0](position);
                CandyCrushCell child2 = checker[1](position);

                if (child1 != null && child2 != null &&
                    child1.HasCandy && child2.HasCandy &&
                    child1.position != ignorePosition && child2.position != ignorePosition &&
                    child1.isReady && child2.isReady &&
                    child1.currentCandy.type == candyType && child2.currentCandy.type == candyType)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Grows a group from the cell at position. Each round expands the next group cell not yet
    /// expanded: it looks in all four directions for runs of candyType of length two or more and
    /// adds those cells. It stops once every group cell has been expanded. The start cell is in the
    /// result whatever its own candy is.
    /// </summary>
    private List<CandyCrushCell> getLinked(GridPoint position, int candyType)
    {
        List<CandyCrushCell> retArr = new List<CandyCrushCell>();

        List<CandyCrushCell> done = new List<CandyCrushCell>();
        List<CandyCrushCell> newFound = new List<CandyCrushCell>();

        retArr.Add(grid.getChild(position));

        List<CandyCrushCell> tempArr;
        bool shouldBreak = false;

        while (!shouldBreak)
        {
            newFound.Clear();
            shouldBreak = true;

            foreach (CandyCrushCell cell in retArr)
            {
                // The shouldBreak test limits each round to expanding a single cell; the outer
                // loop repeats until a round finds nothing left to expand.
                if (shouldBreak && !done.Contains(cell))
                {
                    done.Add(cell);
                    shouldBreak = false;

                    foreach (CheckDirection checker in allCheckers)
                    {
                        tempArr = fillLinkedInDirection(cell.position, candyType, checker);
                        // A run of two plus the expanded cell makes three; shorter runs are
                        // ignored.
                        if (tempArr.Count >= 2)
                            newFound.AddRange(tempArr);
                    }
                }
            }

            foreach (CandyCrushCell cell in newFound)
            {
                if (!retArr.Contains(cell))
                    retArr.Add(cell);
            }
        }
        return retArr;
    }
    /// <summary>
    /// Walks one direction from position, recursing into each next cell while it holds a candy of
    /// candyType, and returns the run without the starting cell. The list is shared through
    /// prevList across the recursion. The walk ends at the grid edge, an empty cell, another type,
    /// or a cell already listed.
    /// </summary>
    private List<CandyCrushCell> fillLinkedInDirection(GridPoint position, int candyType, CheckDirection checker, List<CandyCrushCell> prevList = null)
    {
        List<CandyCrushCell> arr = prevList == null ? new List<CandyCrushCell>() : prevList;
        List<CandyCrushCell> newPositions = new List<CandyCrushCell>();

        // check first
        CandyCrushCell child = checker(position);
        if (child != null && child.HasCandy && child.currentCandy.type == candyType && !arr.Contains(child))
        {
            // add first to new positions
            newPositions.Add(child);
            arr.Add(child);
        }

        // fill direction last
        foreach (CandyCrushCell newCell in newPositions)
        {
            fillLinkedInDirection(newCell.position, candyType, checker, arr);
        }
        return arr;
    }
}
