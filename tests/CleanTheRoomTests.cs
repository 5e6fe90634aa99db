/*
 * Tests the cinema-seat game. Seats parses the last "Randul X scaunul Y" line of the log and
 * compares X and Y with the row signs and seat numbers shown by ObjectSequence children. The tests
 * click the named seat to win, click wrong seats to lose, and press listen before any level is
 * chosen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CleanTheRoomTests
{
    // The seats the voice names and does not name, read from the row signs and seat numbers shown.
    static List<string> Seats(Play play, bool asked)
    {
        // Last() throws if no such line has been logged yet. Group 1 is the row and group 2 the
        // seat.
        Match q = Regex.Matches(play.Output, @"Randul (\d+) scaunul (\d+)").Last();
        List<string> seats = new List<string>();
        // Rows are numbered from 1 upward until no object named "row" + r exists.
        for (int r = 1; play.Session.Find("row" + r, false).Count > 0; r++)
        {
            bool row = play.Find("row" + r + "_sign").GetComponent<ObjectSequence>().CurrentChild.name == q.Groups[1].Value;
            foreach (Transform seat in play.Find("row" + r).transform)
                if ((row && seat.GetComponentInChildren<ObjectSequence>().CurrentChild.name == q.Groups[2].Value) == asked)
                    seats.Add(seat.name);
        }
        return seats;
    }

    [Fact]
    public void EachSeatTheVoiceNamesSendsHeraForThePopcornUntilWon()
    {
        using (Play play = new Play("CleanTheRoom", 3))
        {
            play.Click("hard");
            for (int i = 0; i < 3; i++)
            {
                play.Wait(3);
                // Single() fails the test unless exactly one seat fits what was said.
                play.Click(Seats(play, true).Single());
                play.Wait(6);
            }
            Assert.Equal(3, Regex.Matches(play.Output, "Good!").Count);
            Assert.Contains("END GAME GOOD!", play.Output);
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
        }
    }

    [Fact]
    public void WrongSeatsCostLivesOnceEachUntilLost()
    {
        using (Play play = new Play("CleanTheRoom", 5))
        {
            play.Click("easy");
            play.Wait(3);
            List<string> wrong = Seats(play, false);
            play.Click(wrong[0]);
            // Clicking the same wrong seat again leaves the lives at 2.
            play.Click(wrong[0]);
            Assert.Equal(2, play.Lifes);
            play.Click(wrong[1]);
            // One life left still means running (-1); the third distinct wrong seat loses the
            // game.
            Assert.Equal(-1, play.Result);
            play.Click(wrong[2]);
            Assert.Equal(0, play.Result);
            Assert.Contains("END GAME BAD!", play.Output);
        }
    }

    [Fact]
    public void ListenBeforeALevelIsLoggedAndTheGameStillAsksForASeat()
    {
        using (Play play = new Play("CleanTheRoom", 2))
        {
            play.Click("listen");
            // Pressing listen before a level is chosen logs a NullReferenceException from
            // MakeSound as the first output, yet the game still works once "easy" is clicked.
            Assert.StartsWith("NullReferenceException: ", play.Output);
            Assert.Contains("CleanTheRoom.MakeSound()", play.Output);
            play.Click("easy");
            play.Wait(3);
            Assert.Single(Seats(play, true));
            Assert.Equal(-1, play.Result);
        }
    }
}
