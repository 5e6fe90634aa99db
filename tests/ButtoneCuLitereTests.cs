/*
 * Tests the letter-button game. Each button shows a letter child and a state child. Shown reports
 * which child is active. The winning test keeps clicking target letters that are still in their
 * "normal" state. The losing test clicks wrong letters and then lets the columns run out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ButtoneCuLitereTests
{
    const string Button = "Button(Clone)";

    // The name of what a child of the button shows: its letter, or its state.
    static string Shown(GameObject button, string child)
    {
        Transform parent = child == null ? button.transform : button.transform.Find(child);
        foreach (Transform t in parent)
            if (t.gameObject.activeSelf && t.name != "letter")
                return t.name;
        return null;
    }

    [Fact]
    public void ClickingEachTargetLetterWins()
    {
        using (Play play = new Play("ButtoneCuLitere", 3))
        {
            // At most 80 half-second steps, or 40 s, while the game is still running (-1).
            for (int s = 0; s < 80 && play.Result == -1; s++)
            {
                List<GameObject> buttons = play.Session.Find(Button, true);
                for (int i = 0; i < buttons.Count; i++)
                    if (Shown(buttons[i], "letter").StartsWith("target_") && Shown(buttons[i], null) == "normal")
                        play.Click(Button, i + 1);
                play.Wait(0.5f);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
            Assert.Contains("End Game Good", play.Output);
            Assert.DoesNotContain("Bad", play.Output);
        }
    }

    [Fact]
    public void WrongLettersCostALifeOnceAndMissedColumnsLoseTheGame()
    {
        using (Play play = new Play("ButtoneCuLitere", 4))
        {
            play.Wait(1);
            // Each "other_" letter among the first three buttons is clicked twice. Ending with one
            // life means each wrong button cost exactly one life, however often it was clicked.
            for (int i = 1; i <= 3; i++)
                if (Shown(play.Find(Button, i), "letter").StartsWith("other_"))
                {
                    play.Click(Button, i);
                    play.Click(Button, i);
                }
            Assert.Equal(1, play.Lifes);
            // Twenty seconds with the target letters left unclicked ends the game lost.
            play.Wait(20);
            Assert.Equal(0, play.Result);
            Assert.Contains("End Game Bad", play.Output);
        }
    }
}
