/*
 * Tests the letter-set game. Button looks through the three buttons of a set and names the one
 * whose letter is, or is not, a target. The tests click the target in each set to win, and click a
 * wrong letter and then let the sets lapse to lose.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ClickTheLetterTests
{
    // The button of that set whose letter is (or is not) one to find ("tinta_").
    static string Button(Play play, int set, bool target)
    {
        for (int b = 1; b <= 3; b++)
        {
            // Sets are told apart only by order: Find takes the set-th object with that name.
            ObjectSequence letter = play.Find("butonLitera" + b, set).transform.GetChild(3).GetComponent<ObjectSequence>();
            if (letter.CurrentChild.name.StartsWith("tinta_") == target)
                return "butonLitera" + b;
        }
        return null;
    }

    [Fact]
    public void ClickingTheTargetLetterOfEachSetWins()
    {
        using (Play play = new Play("ClickTheLetter", 3))
        {
            play.Wait(1);
            for (int set = 1; set <= 3; set++)
            {
                string button = Button(play, set, true);
                play.Click(button, set);
                // The clicked button's "corect" child shows right away.
                Assert.True(play.Find(button, set).transform.Find("corect").gameObject.activeSelf);
                play.Wait(2);
            }
            Assert.Equal(1, play.Result);
            Assert.Contains("end game good", play.Output);
            Assert.Equal(3, play.Lifes);
        }
    }

    [Fact]
    public void AnOtherLetterCostsALifeOnceAndMissedSetsLose()
    {
        using (Play play = new Play("ClickTheLetter", 5))
        {
            play.Wait(1);
            string button = Button(play, 1, false);
            // Without a position, Click acts on the first set.
            play.Click(button);
            play.Click(button);
            Assert.Equal(2, play.Lifes);
            // Left unanswered, the remaining sets use up the last two lives over 10 s.
            play.Wait(10);
            Assert.Contains("bad exit", play.Output);
            Assert.Equal(0, play.Result);
            Assert.Equal(0, play.Lifes);
        }
    }
}
