/*
 * Tests the shapes game. Asked takes the shape the voice named from the line after the last
 * "audio" in the log. The tests click named shapes to win, click wrong shapes and let the time bar
 * run out to lose, and check that answering early gives the next question its full time.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FormeGeometriceTests
{
    // The shape the voice names: the game logs "audio" and then its name.
    static string Asked(Play play)
    {
        string[] lines = play.Output.Split('\n').Select(l => l.Trim()).ToArray();
        // If no "audio" line exists, the index is -1+1 = 0, the first line.
        return lines[Array.LastIndexOf(lines, "audio") + 1];
    }

    [Fact]
    public void ClickingEachNamedShapeWins()
    {
        using (Play play = new Play("FormeGeometrice", 3))
        {
            play.Click("nivel1");
            // At most ten rounds, stopping once the game is won.
            for (int i = 0; i < 10 && play.Result != 1; i++)
            {
                play.Wait(1);
                play.Click(Asked(play));
                // A right answer sets the girl's animator state to "fata_dancing" at once.
                Assert.Equal("fata_dancing", play.Find("fata").GetComponent<Animator>().currentState);
                play.Wait(1);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Output.Split('\n').Count(l => l.Trim() == "Good"));
            Assert.Equal(3, play.Lifes);
        }
    }

    [Fact]
    public void WrongShapeCostsALifeAndTheBarRunsOutToALoss()
    {
        using (Play play = new Play("FormeGeometrice", 5))
        {
            play.Click("nivel1");
            play.Wait(1);
            string asked = Asked(play);
            // Any shape shown under Level1 whose name differs from the asked one.
            string wrong = play.Find("Level1").GetComponentsInChildren<ObjectSequence>()
                .Select(s => s.CurrentChild.name).First(n => n != asked);
            play.Click(wrong);
            Assert.Equal(2, play.Lifes);
            Assert.Equal("baiat_bad", play.Find("baiat").GetComponent<Animator>().currentState);
            play.Wait(1);
            // A wrong click logs the error sound and then repeats the asked name.
            Assert.EndsWith("sound: gresit\nsound: " + asked + "\n", play.Output);
            // The same wrong shape clicked again keeps the lives at 2.
            play.Click(wrong);
            Assert.Equal(2, play.Lifes);
            // Thirty seconds unanswered let the bar run out to a loss with no lives.
            play.Wait(30);
            Assert.Equal(0, play.Result);
            Assert.Equal(0, play.Lifes);
        }
    }

    [Fact]
    public void AShapeFoundBeforeItsNameEndsLeavesTheNextQuestionItsWholeTime()
    {
        using (Play play = new Play("FormeGeometrice", 3))
        {
            play.Click("nivel1");
            // The shape is clicked at once. A life is lost only between 8.7 s and 9.7 s, so the
            // next question got its full time.
            play.Click(Asked(play));
            play.Wait(8.7f);
            Assert.Equal(3, play.Lifes);
            play.Wait(1);
            Assert.Equal(2, play.Lifes);
        }
    }
}
