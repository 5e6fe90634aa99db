/*
 * Tests the crane game. Above tells whether the crane is up over an item lying loose, and the
 * tests tap to drop at the right moments. One test grabs toys and gifts until all kids are happy.
 * The other drops over nothing and lets the time run out.
 */
using System;
using UnityEngine;
using Xunit;

public class GiftsMinerTests
{
    // Whether the crane is up, above an item of these kinds that lies on the ground.
    static bool Above(Play play, float dx, params string[] kinds)
    {
        Vector3 crane = play.Find("macara").transform.position;
        foreach (string kind in kinds)
            foreach (GameObject item in play.Session.Find(kind + "(Clone)", false))
                if (item.transform.parent == null && Math.Abs(crane.x - item.transform.position.x) < dx)
                    return crane.y > 3.99f;
        return false;
    }

    [Fact]
    public void EveryKidOfEveryRoundGetsAToy()
    {
        using (Play play = new Play("GiftsMiner"))
        {
            // At most 10,000 steps of 0.02 s, or 200 s.
            for (int n = 0; n < 10000 && play.Result != 1; n++)
            {
                play.Wait(0.02f);
                if (Above(play, 0.1f, "jucarii", "cadouri"))
                    play.Click("tapScreen");
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Session.Find("fericit", false).Count);
            Assert.Contains("END GAME GOOD!", play.Output);
        }
    }

    [Fact]
    public void AMissComesBackEmptyAndTimeRunsOut()
    {
        using (Play play = new Play("GiftsMiner"))
        {
            play.Wait(3);
            // Waits until the crane is up and more than 1.2 from any toy, gift or fruit, so the
            // drop catches nothing.
            while (Above(play, 1.2f, "jucarii", "cadouri", "fructe") || play.Find("macara").transform.position.y < 3.99f)
                play.Wait(0.02f);
            play.Click("tapScreen");
            play.Wait(4);
            // The crane is back at y 4 (to two places) and no kid is happy.
            Assert.Equal(4, play.Find("macara").transform.position.y, 2);
            Assert.Empty(play.Session.Find("fericit", false));
            // After 25 s one life is gone; after 50 s more the game is lost.
            play.Wait(25);
            Assert.Equal(2, play.Lifes);
            play.Wait(50);
            Assert.Equal(0, play.Result);
            Assert.Contains("END GAME BAD!", play.Output);
        }
    }
}
