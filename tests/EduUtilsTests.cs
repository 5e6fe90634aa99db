/*
 * Unit tests for library pieces, run on bare GameObjects with no Session: Randomizer, its rules,
 * ObjectSequence, CandyCrushGrid and LifeHUD. Each object test builds a small hierarchy with
 * Parent and destroys it at the end, since the objects stay in the scene otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EduUtilsTests
{
    /// <summary>
    /// Returns count successive getRandom results.
    /// </summary>
    static List<int> Draw(Randomizer random, int count)
    {
        return Enumerable.Range(0, count).Select(i => random.getRandom()).ToList();
    }

    [Fact]
    public void RandomizerGivesEveryValueOfTheRangeOnceBeforeAnyRepeatsAndGoesOn()
    {
        List<int> drawn = Draw(new Randomizer(3, 7), 15);
        for (int cycle = 0; cycle < 3; cycle++)
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, drawn.Skip(cycle * 5).Take(5).OrderBy(v => v));
    }

    [Fact]
    public void RandomizerOverACollectionGivesIndices()
    {
        // Over a three-item collection, the values drawn are positions 0 to 2, not the items.
        Assert.Equal(new[] { 0, 1, 2 }, Draw(new Randomizer(new[] { "a", "b", "c" }), 3).OrderBy(v => v));
    }

    [Fact]
    public void BlockedValueNeverComes()
    {
        Randomizer random = new Randomizer(0, 3);
        // One draw is made before the block is added; after that, 2 never appears in 20 draws.
        random.getRandom();
        random.randomRule.addBlock(2);
        Assert.DoesNotContain(2, Draw(random, 20));
    }

    [Fact]
    public void SemiRandomNeverGivesTheSameValueTwiceInARow()
    {
        // With only 0 and 1 and no repeats allowed, 40 draws must alternate.
        List<int> drawn = Draw(Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 1), 40);
        for (int i = 1; i < drawn.Count; i++)
            Assert.NotEqual(drawn[i - 1], drawn[i]);
    }

    /// <summary>
    /// Grandchildren go under the first child, so a test can check that only direct children count.
    /// </summary>
    static GameObject Parent(int children, int grandchildren = 0)
    {
        GameObject parent = new GameObject("parent");
        for (int i = 0; i < children; i++)
            new GameObject("child" + i).transform.parent = parent.transform;
        for (int i = 0; i < grandchildren; i++)
            new GameObject("grandchild" + i).transform.parent = parent.transform.GetChild(0);
        return parent;
    }

    [Fact]
    public void ObjectSequenceShowsExactlyTheCurrentDirectChild()
    {
        GameObject parent = Parent(3, 2);
        ObjectSequence sequence = parent.AddComponent<ObjectSequence>();
        // The two grandchildren under child0 are not counted.
        Assert.Equal(3, sequence.children.Count);
        Assert.True(parent.transform.GetChild(0).gameObject.activeSelf);
        // Selecting index 2 hides the other two children.
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal("child2", sequence.CurrentChild.name);
        Assert.Equal(2u, sequence.CurrentChildIndex);
        Object.DestroyImmediate(parent);
    }

    [Fact]
    public void GridTakesRowsFromItsDirectChildrenWithNeighboursAndEdges()
    {
        GameObject parent = Parent(6);
        foreach (Transform cell in parent.transform)
            cell.gameObject.AddComponent<CandyCrushCell>();
        CandyCrushGrid grid = parent.AddComponent<CandyCrushGrid>();
        // Six children in three columns make two rows. grid[1][1] is child 1*3+1 = child4.
        grid.cols = 3;
        Assert.Equal("child4", grid[1][1].name);
        Assert.Equal(new[] { "child0", "child1", "child2", "child3", "child4", "child5" }, grid.Cast<CandyCrushCell>().Select(c => c.name));
        // From top-middle (0,1): below is child4, above is off the grid, right of (0,2) is off the
        // grid, and row 1 has nothing below it.
        GridPoint topMiddle = grid.getPositionOfDirectChild(grid[0][1]);
        Assert.Equal(new GridPoint(0, 1), topMiddle);
        Assert.Equal("child4", grid.getBelow(topMiddle).name);
        Assert.Null(grid.getAbove(topMiddle));
        Assert.Null(grid.getToRight(new GridPoint(0, 2)));
        Assert.False(grid.hasBelow(new GridPoint(1, 0)));
        // Without diagonals the neighbours are left, right and below; with diagonals (1,0) and
        // (1,2) are added, making five.
        Assert.Equal(new[] { new GridPoint(0, 0), new GridPoint(0, 2), new GridPoint(1, 1) }, grid.getNeighbors(topMiddle, false));
        Assert.Equal(5, grid.getNeighbors(topMiddle, true).Length);
        Object.DestroyImmediate(parent);
    }

    [Fact]
    public void LifeHUDCountsDownAndHidesALifeEachTime()
    {
        GameObject parent = Parent(3);
        LifeHUD hud = parent.AddComponent<LifeHUD>();
        // Three lives count down 2, 1, 0 and stay at 0 after that. Skip(1) leaves out the parent's
        // own Transform, so only the life objects are checked.
        Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { hud.decreaseLifes(), hud.decreaseLifes(), hud.decreaseLifes(), hud.decreaseLifes() });
        Assert.All(parent.GetComponentsInChildren<Transform>(true).Skip(1), t => Assert.False(t.gameObject.activeSelf));
        Object.DestroyImmediate(parent);
    }
}
