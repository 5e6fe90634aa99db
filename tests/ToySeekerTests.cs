/*
 * Reads the latest prompts in Play.Output to find the toy and shelf asked for, then plays
 * ToySeeker rounds and checks lives, slot contents and the result.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ToySeekerTests
{
    static string Said(Play play, string word)
    {
        // Last throws if no line contains the word, so the prompt must already be written.
        return play.Output.Split('\n').Last(l => l.Contains(word)).Trim();
    }

    // The toy asked for, read from what the hands and the pairs show.
    static string Toy(Play play)
    {
        // With "bondarel" the toy sits in leftHand or rightHand, chosen by "stanga"; otherwise the
        // last word names an object whose grandparent has a "back" or "front" child, chosen by
        // "spatele".
        string q = Said(play, "Jucaria");
        Transform place = q.Contains("bondarel") ? play.Find(q.Contains("stanga") ? "leftHand" : "rightHand").transform
            : play.Find(q.Split(' ').Last()).transform.parent.parent.Find(q.Contains("spatele") ? "back" : "front");
        return place.GetComponent<ObjectSequence>().CurrentChild.name;
    }

    static string Shelf(Play play)
    {
        string q = Said(play, "raftul");
        // "sus" is tested before "jos"; any other prompt means the middle shelf.
        return q.Contains("sus") ? "shelf_top" : q.Contains("jos") ? "shelf_bottom" : "shelf_middle";
    }

    [Fact]
    public void EachToyAskedForGoesOnTheShelfAskedForUntilWon()
    {
        using (Play play = new Play("ToySeeker", 2))
        {
            for (int i = 0; i < 4; i++)
            {
                play.Wait(2);
                play.Click(Toy(play));
                play.Wait(1);
                if (i == 0)
                {
                    // Picks a shelf other than the asked one; for a middle-shelf prompt that is
                    // shelf_top.
                    string wrong = new[] { "shelf_top", "shelf_bottom" }.First(s => s != Shelf(play));
                    play.Click(wrong);
                    Assert.Equal(2, play.Lifes);
                    Assert.Empty(play.Session.Find(wrong, true));
                }
                play.Click(Shelf(play));
                play.Wait(2);
            }
            Assert.Equal(1, play.Result);
            Assert.Equal(4, play.Session.Find("slot1", false).Count + play.Session.Find("slot2", false).Count);
        }
    }

    [Fact]
    public void WrongToysCostLivesOnceEachUntilLost()
    {
        using (Play play = new Play("ToySeeker", 4))
        {
            play.Wait(2);
            string toy = Toy(play);
            List<string> wrong = new[] { "bondarel", "pair1", "pair2", "pair3" }
                .SelectMany(n => play.Find(n).GetComponentsInChildren<ObjectSequence>())
                .Select(s => s.CurrentChild.name).Where(n => n != toy).ToList();
            play.Click(wrong[0]);
            // A second click on the same wrong toy leaves lives at 2, then two more wrong toys end
            // the game with Result 0.
            play.Click(wrong[0]);
            Assert.Equal(2, play.Lifes);
            play.Click(wrong[1]);
            play.Click(wrong[2]);
            Assert.Equal(0, play.Result);
        }
    }
}
