/*
 * Tests the bark-order game. Barks pulls the dog names from the logged "sound: X barks" lines,
 * returning only those not seen before. One test feeds the dogs in the barked order for three
 * rounds. The other checks that reload replays the order and that wrong dogs cost lives.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DogSimonSaysTests
{
    // The dogs heard barking since the last call, in order.
    static string[] Barks(Play play, ref int seen)
    {
        // With seen at 3 and five bark lines logged, this returns the last two and sets seen to 5.
        string[] all = Regex.Matches(play.Output, @"sound: (\w+) barks").Select(m => m.Groups[1].Value).ToArray();
        string[] fresh = all.Skip(seen).ToArray();
        seen = all.Length;
        return fresh;
    }

    [Fact]
    public void FeedingTheDogsInTheOrderTheyBarkWins()
    {
        using (Play play = new Play("DogSimonSays"))
        {
            int seen = 0;
            for (int round = 1; round <= 3; round++)
            {
                // Round n barks n dogs; waiting 2n+0.5 s (6.5 s in round 3) lets them all be
                // logged.
                play.Wait(2f * round + 0.5f);
                string[] order = Barks(play, ref seen);
                Assert.Equal(round, order.Length);
                foreach (string dog in order)
                    play.Click(dog);
                // Waits 2.5+1.75n s for the round to finish before checking that the first dog fed
                // shows its second child.
                play.Wait(2.5f + 1.75f * round);
                Assert.True(play.Find(order[0]).transform.GetChild(1).gameObject.activeSelf);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(3, play.Lifes);
            Assert.Contains("End Game Good", play.Output);
        }
    }

    [Fact]
    public void AWrongDogCostsALifeAndTheOrderIsBarkedAgain()
    {
        using (Play play = new Play("DogSimonSays", 3))
        {
            int seen = 0;
            play.Wait(2);
            string[] order = Barks(play, ref seen);
            // Reload barks the same order again.
            play.Click("reload");
            play.Wait(2);
            Assert.Equal(order, Barks(play, ref seen));
            // The four dog names minus those barked leave the wrong ones.
            string[] wrong = new[] { "brownDog", "blackDog", "whiteDog", "spottedDog" }.Except(order).ToArray();
            play.Click(wrong[0]);
            Assert.Equal(2, play.Lifes);
            // After a wrong dog the order is barked once more.
            play.Wait(2);
            Assert.Equal(order, Barks(play, ref seen));
            play.Click(wrong[1]);
            play.Wait(2);
            play.Click(wrong[2]);
            Assert.Equal(0, play.Lifes);
            Assert.Equal(0, play.Result);
        }
    }
}
