/*
 * Tests the colour-mixing game. Pair reads each ball's colour and chooses two balls to click,
 * either of one colour or of two colours whose mix bar is not yet full. One test mixes until every
 * bar is full. The other spends lives on same-colour pairs.
 */
using System;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ColorFinderTests
{
    // Two balls of one colour, or two whose mix (by the colour left out) is best not full.
    static int[] Pair(Play play, bool same)
    {
        string[] colours = { "galben", "albastru", "rosu" }, bars = { "bara_mov", "bara_portocaliu", "bara_verde" };
        // Each ball's colour becomes an index 0 to 2 in colours, or -1 if its name is not listed.
        var c = play.Session.Find("bila(Clone)", true).ConvertAll(g => Array.IndexOf(colours, g.GetComponent<ObjectSequence>().CurrentChild.name));
        // If no pair fits, balls 1 and 1 are returned.
        int[] pair = { 1, 1 };
        for (int a = 0; a < c.Count; a++)
            for (int b = a + 1; b < c.Count; b++)
                if (same == (c[a] == c[b]))
                {
                    pair = new[] { a + 1, b + 1 };
                    // The three indices sum to 3, so 3 - a - b is the colour left out. For
                    // example, albastru (1) with rosu (2) gives 0, which is "bara_mov". A
                    // different pair returns at once only if that bar is under 1; otherwise the
                    // last different pair is kept.
                    if (same || play.Find(bars[3 - c[a] - c[b]]).transform.localScale.x < 1)
                        return pair;
                }
        return pair;
    }

    [Fact]
    public void MixesFillEveryDogsBar()
    {
        using (Play play = new Play("ColorFinder"))
        {
            for (int n = 0; n < 30 && play.Result != 1; n++)
            {
                play.Wait(3);
                int[] pair = Pair(play, false);
                play.Click("bila(Clone)", pair[0]);
                play.Click("bila(Clone)", pair[1]);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
            Assert.Contains("END GAME GOOD!", play.Output);
        }
    }

    [Fact]
    public void TwoOfOneColourCostALife()
    {
        using (Play play = new Play("ColorFinder", 2))
        {
            play.Wait(8);
            int[] pair = Pair(play, true);
            play.Click("bila(Clone)", pair[0]);
            // Clicking one ball twice is not a pair, so the lives stay at 3.
            play.Click("bila(Clone)", pair[0]);
            Assert.Equal(3, play.Lifes);
            // Each same-colour pair then costs one life: 2, 1, 0.
            for (int lifes = 2; lifes >= 0; lifes--)
            {
                play.Click("bila(Clone)", pair[0]);
                play.Click("bila(Clone)", pair[1]);
                Assert.Equal(lifes, play.Lifes);
            }
            Assert.Equal(0, play.Result);
            Assert.Contains("END GAME BAD!", play.Output);
        }
    }
}
