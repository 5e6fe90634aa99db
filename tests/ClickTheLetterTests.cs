using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ClickTheLetterTests
{
    // Sets left at the scene root by an earlier test come first; the n-th set of this game is old + n.
    static int Old(Play play)
    {
        return play.Session.Find("SetButoane(Clone)", false).Count - 1;
    }

    // The button of that set whose letter is (or is not) one to find ("tinta_").
    static string Button(Play play, int set, bool target)
    {
        for (int b = 1; b <= 3; b++)
        {
            ObjectSequence letter = play.Find("butonLitera" + b, set).transform.GetChild(3).GetComponent<ObjectSequence>();
            if (letter.CurrentChild.name.StartsWith("tinta_") == target)
                return "butonLitera" + b;
        }
        return null;
    }

    // The sets stopped at the game's end stay at the scene root; take them away for the next test.
    static void Clear()
    {
        foreach (AlarmButtonSet set in Object.FindObjectsOfType<AlarmButtonSet>())
            Object.Destroy(set.gameObject);
    }

    [Fact]
    public void ClickingTheTargetLetterOfEachSetWins()
    {
        using (Play play = new Play("ClickTheLetter", 3))
        {
            int old = Old(play);
            play.Wait(1);
            for (int set = old + 1; set <= old + 3; set++)
            {
                string button = Button(play, set, true);
                play.Click(button, set);
                Assert.True(play.Find(button, set).transform.Find("corect").gameObject.activeSelf);
                play.Wait(2);
            }
            Assert.Equal(1, play.Result);
            Assert.Contains("end game good", play.Output);
            Assert.Equal(3, play.Lifes);
            Clear();
        }
    }

    [Fact]
    public void AnOtherLetterCostsALifeOnceAndMissedSetsLose()
    {
        using (Play play = new Play("ClickTheLetter", 5))
        {
            int set = Old(play) + 1;
            play.Wait(1);
            string button = Button(play, set, false);
            play.Click(button, set);
            play.Click(button, set);
            Assert.Equal(2, play.Lifes);
            play.Wait(10);
            Assert.Contains("bad exit", play.Output);
            Assert.Equal(0, play.Result);
            Assert.Equal(0, play.Lifes);
            Clear();
        }
    }
}
