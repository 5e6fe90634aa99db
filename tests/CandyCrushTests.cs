/*
 * Tests the 5×5 match-three game by reading and driving its board. Board copies the candy names
 * into a 7×7 array, leaving a border so Row can walk past the edges. Lay replaces every candy with
 * a chosen pattern. Swap tries neighbouring pairs on a copy of the board and clicks the first pair
 * whose exchange does, or does not, make a row of three. The tests use these helpers to fill the
 * bar to a win, to check refused swaps, and to check that a board with no move is remixed.
 */
using System;
using UnityEngine;
using Xunit;

public class CandyCrushTests
{
    // The board read off the screen, with an empty border.
    static string[,] Board(Play play)
    {
        // Cells sit at [1..5, 1..5]; the border stays null, so a walk in Row stops there.
        string[,] b = new string[7, 7];
        for (int i = 0; i < 25; i++)
        {
            var cell = play.Find("cell_" + i / 5 + "_" + i % 5).transform;
            // An empty cell gets its index as text, for example "7". That value never equals
            // another cell's value, so it never counts toward a row.
            b[i / 5 + 1, i % 5 + 1] = cell.childCount == 1 ? cell.GetChild(0).name : "" + i;
        }
        return b;
    }

    // Puts a new candy of the given colour (0 red, 1 green, 2 blue, 3 yellow) in each cell.
    static void Lay(Play play, Func<int, int, int> colour)
    {
        var prefabs = play.Session.Root.GetComponentInChildren<DefaultCandyGenerator>().candiePrefabs;
        for (int i = 0; i < 25; i++)
        {
            var cell = play.Find("cell_" + i / 5 + "_" + i % 5).GetComponent<CandyCrushCell>();
            if (cell.HasCandy)
                UnityEngine.Object.DestroyImmediate(cell.currentCandy.gameObject);
            cell.AddCandy(UnityEngine.Object.Instantiate(prefabs[colour(i / 5, i % 5)]), false);
        }
    }

    // Swaps the first neighbours that make (or not) a row of three, read off the screen.
    static void Swap(Play play, bool good)
    {
        string[,] b = Board(play);
        for (int i = 0; i < 50; i++)
        {
            // Each i encodes a cell and a direction: row i/10, column (i/2)%5, with even i pairing
            // the cell to its right and odd i the one below. For example, i=13 gives cell (2,2)
            // paired with (3,2).
            int r = i / 10 + 1, c = i / 2 % 5 + 1, r2 = r + i % 2, c2 = c + 1 - i % 2;
            // Skips pairs whose second cell would fall into the border.
            if (r2 > 5 || c2 > 5)
                continue;
            // The swap is tried on a clone so that b stays whole for the next candidate.
            var s = (string[,])b.Clone();
            (s[r, c], s[r2, c2]) = (b[r2, c2], b[r, c]);
            // The first pair that fits is clicked; if none fits, nothing is clicked.
            if ((Row(s, r, c) || Row(s, r2, c2)) == good)
            {
                // Board indices are 1-based and cell names 0-based, hence the -1.
                play.Click("cell_" + (r - 1) + "_" + (c - 1));
                play.Click("cell_" + (r2 - 1) + "_" + (c2 - 1));
                return;
            }
        }
    }

    /// <summary>
    /// d=0 walks along the row and d=1 along the column, counting equal names on both sides of
    /// (r,c). Three or more in one line counts as a row.
    /// </summary>
    static bool Row(string[,] b, int r, int c)
    {
        for (int d = 0; d < 2; d++)
        {
            int n = 1;
            for (int s = -1; s <= 1; s += 2)
                for (int k = 1; b[r + s * k * d, c + s * k * (1 - d)] == b[r, c]; k++)
                    n++;
            if (n >= 3)
                return true;
        }
        return false;
    }

    [Fact]
    public void GoodSwapsFillTheBarToTheWin()
    {
        using (Play play = new Play("CandyCrush"))
        {
            var bar = play.Find("bar").transform;
            play.Wait(4);
            // Each good swap must grow the bar's x scale until it reaches 1.
            while (bar.localScale.x < 1)
            {
                float before = bar.localScale.x;
                Swap(play, true);
                play.Wait(3);
                Assert.True(bar.localScale.x > before, "the swap exploded nothing");
            }
            play.Wait(4);
            // After the win the Grid has moved above y 15.
            Assert.True(play.Find("Grid").transform.position.y > 15);
            Assert.Contains("END GAME GOOD!", play.Output);
            Assert.Equal(1, play.Result);
        }
    }

    [Fact]
    public void BadSwapAndFarCellAreRefused()
    {
        using (Play play = new Play("CandyCrush"))
        {
            play.Wait(4);
            Swap(play, false);
            Assert.Contains("Wouldnt be a match!", play.Output);
            // cell_0_0 and cell_2_2 are not adjacent, so the second click is refused as "Not a
            // neighbor!".
            play.Click("cell_0_0");
            play.Click("cell_2_2");
            Assert.Contains("Not a neighbor!", play.Output);
        }
    }

    [Fact]
    public void SwapAwayFromItsOwnRowIsRefused()
    {
        using (Play play = new Play("CandyCrush"))
        {
            play.Wait(4);
            // Row 0: four red, the first still falling in, then a green one; no other row of three.
            Lay(play, (r, c) => r > 0 ? (r + c) % 3 + 1 : c < 4 ? 0 : 1);
            play.Find("cell_0_0").transform.GetChild(0).localPosition = new Vector3(0, 1, 0);
            // Swapping the fourth red with the green still leaves reds at columns 0 to 2. Even so,
            // the swap is refused and the green candy stays in cell_0_4.
            play.Click("cell_0_3");
            play.Click("cell_0_4");
            Assert.Contains("Wouldnt be a match!", play.Output);
            Assert.Equal("green(Clone)", play.Find("cell_0_4").transform.GetChild(0).name);
        }
    }

    [Fact]
    public void ABoardWithNoMoveIsRemixedIntoOneWithAMoveAndNoRow()
    {
        using (Play play = new Play("CandyCrush"))
        {
            play.Wait(4);
            // Colour (r+c)%3 cycles 0,1,2 along every row and column, so no three alike stand in
            // line.
            Lay(play, (r, c) => (r + c) % 3);
            play.Wait(0.02f);
            string[,] b = Board(play);
            // Within 0.02 s the board must hold no row of three, and after a second a good swap
            // must still exist and grow the bar.
            for (int i = 0; i < 25; i++)
                Assert.False(Row(b, i / 5 + 1, i % 5 + 1), "a row of three after the remix");
            play.Wait(1);
            var bar = play.Find("bar").transform;
            float before = bar.localScale.x;
            Swap(play, true);
            play.Wait(3);
            Assert.True(bar.localScale.x > before, "no move after the remix");
        }
    }
}
