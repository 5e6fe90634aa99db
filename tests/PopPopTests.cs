/*
 * Tests the whack game. Hit keeps clicking whatever of one name shows up until the game ends.
 * Hitting Hera wins with all lives; hitting the monkey loses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopPopTests
{
    // Clicks whatever of that name pops up, for at most a minute or until the game ends.
    static void Hit(Play play, string name)
    {
        // 120 steps of 0.5 s; each step clicks only the first object of that name.
        for (int s = 0; s < 120 && play.Result == -1; s++)
        {
            if (play.Session.Find(name, true).Count > 0)
                play.Click(name);
            play.Wait(0.5f);
        }
    }

    [Fact]
    public void HittingHeraFourTimesWins()
    {
        using (Play play = new Play("PopPop", 2))
        {
            // Waits up to 10 s for Hera to appear before the first hit.
            for (int s = 0; s < 20 && play.Session.Find("Hera", true).Count == 0; s++)
                play.Wait(0.5f);
            play.Click("Hera");
            // A hit makes one hammer, and half a second later one "headHit".
            Assert.Single(play.Session.Find("Hammer(Clone)", false));
            play.Wait(0.5f);
            Assert.Single(play.Session.Find("headHit", false));
            Hit(play, "Hera");
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
            // Four "Good" lines: the first hit and those made inside Hit.
            Assert.Equal(4, play.Output.Split('\n').Count(l => l == "Good"));
            Assert.Contains("sound: Hera: ouch!", play.Output);
        }
    }

    [Fact]
    public void EveryMonkeyHitCostsALife()
    {
        using (Play play = new Play("PopPop", 2))
        {
            // Clicking every monkey ends the game lost with no lives left.
            Hit(play, "Monkey");
            Assert.Equal(0, play.Result);
            Assert.Equal(0, play.Lifes);
            Assert.Equal(2, play.Output.Split('\n').Count(l => l == "Bad Click"));
            Assert.Contains("End Game Bad", play.Output);
        }
    }
}
