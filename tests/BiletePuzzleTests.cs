/*
 * Plays the ticket game by reading which ticket under "Tickets" is active and clicking the button
 * named after its place. One test sends four tickets to their right places and expects a win with
 * all three lives. The other spends the lives on wrong places until the game is lost.
 */
using UnityEngine;
using Xunit;

public class BiletePuzzleTests
{
    // The place written on the ticket that slid in.
    static string Place(Play play)
    {
        foreach (Transform ticket in play.Find("Tickets").transform)
            if (ticket.gameObject.activeSelf)
                return ticket.name.Substring("bilet_".Length);
        return null;
    }

    [Fact]
    public void SendingEveryTicketToItsPlaceWins()
    {
        using (Play play = new Play("BiletePuzzle", 2))
        {
            for (int round = 0; round < 4; round++)
            {
                // Waiting 2.5 s lets the ticket arrive and its sound be logged before it is read.
                play.Wait(2.5f);
                Assert.Contains("sound: bilet_" + Place(play), play.Output);
                play.Click(Place(play));
                play.Wait(2);
            }
            Assert.Equal(1, play.Result);
            Assert.Contains("End Game Good", play.Output);
            Assert.Equal(3, play.Lifes);
        }
    }

    [Fact]
    public void WrongPlacesCostLivesUntilLost()
    {
        using (Play play = new Play("BiletePuzzle", 4))
        {
            play.Wait(2.5f);
            string right = Place(play);
            // Removing the right place from the four known ones leaves three wrong places.
            string[] wrong = System.Array.FindAll(new[] { "scoala", "gara", "parc", "spital" }, p => p != right);
            play.Click(wrong[0]);
            // A second click on the same wrong place costs nothing more, so the lives go from 3 to
            // 2 only once.
            play.Click(wrong[0]);
            Assert.Equal(2, play.Lifes);
            play.Click(wrong[1]);
            play.Click(wrong[2]);
            Assert.Equal(0, play.Lifes);
            Assert.Equal(0, play.Result);
            Assert.Contains("End Game Bad", play.Output);
        }
    }
}
