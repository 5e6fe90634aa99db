/*
 * Tests the key-and-cage game. Dog reads the number of the dog shown in the cage, and the tests
 * click the key with that number or wrong ones. Three right keys win with all lives; three
 * distinct wrong keys lose.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DogPuzzleKeyTests
{
    // The number of the dog the cage shows.
    static string Dog(Play play)
    {
        foreach (Transform dog in play.Find("Cage").transform)
            if (dog.gameObject.activeSelf)
                return dog.name.Substring(3);
        return null;
    }

    [Fact]
    public void TheKeyWithTheDogsNumberOpensEachCage()
    {
        using (Play play = new Play("DogPuzzleKey"))
        {
            play.Click("level2");
            play.Wait(2);
            // After "level2" is chosen, no "level1" object remains.
            Assert.Empty(play.Session.Find("level1", false));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(-1, play.Result);
                play.Click("key" + Dog(play));
                play.Wait(1.3f);
                // 1.3 s after the right key, exactly one "open" object exists. The further 6.2 s
                // lets the next cage come.
                Assert.Single(play.Session.Find("open", false));
                play.Wait(6.2f);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
            Assert.Equal(3, Regex.Matches(play.Output, "sound: good").Count);
            Assert.Contains("End Game Good", play.Output);
        }
    }

    [Fact]
    public void AWrongKeyCostsALifeOnceAndThreeLoseTheGame()
    {
        using (Play play = new Play("DogPuzzleKey", 2))
        {
            play.Click("level2");
            play.Wait(2);
            // Dog is read again for each candidate; keys 1 to 5 minus the right one leave four
            // wrong keys.
            string[] wrong = new[] { "1", "2", "3", "4", "5" }.Where(k => k != Dog(play)).ToArray();
            play.Click("key" + wrong[0]);
            // A repeated wrong key costs no second life.
            play.Click("key" + wrong[0]);
            Assert.Equal(2, play.Lifes);
            play.Click("key" + wrong[1]);
            Assert.Equal(-1, play.Result);
            play.Click("key" + wrong[2]);
            Assert.Equal(0, play.Lifes);
            Assert.Equal(0, play.Result);
            Assert.Contains("End Game Bad", play.Output);
        }
    }
}
