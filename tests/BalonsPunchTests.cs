/*
 * Plays the balloon game through Play and checks both outcomes. A balloon counts as sad when its
 * "trist" marker is shown. The winning test clicks every sad balloon on each pass. The other test
 * clicks the one happy balloon and checks that nothing pops and the game keeps running.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BalonsPunchTests
{
    /// <summary>
    /// Reads the active flag of the "trist" object under the balloon's second child; it throws if
    /// that child or object is absent.
    /// </summary>
    static bool IsSad(GameObject balon)
    {
        return balon.transform.GetChild(1).Find("trist").gameObject.activeSelf;
    }

    [Fact]
    public void PunchingEverySadBalloonWins()
    {
        using (Play play = new Play("BalonsPunch", 3))
        {
            // At most ten one-second passes, stopping as soon as Result turns 1 (won).
            for (int pass = 0; pass < 10 && play.Result != 1; pass++)
            {
                play.Wait(1);
                List<GameObject> balons = play.Session.Find("balon(Clone)", true);
                // Walks backwards because Click takes a 1-based position among same-named
                // balloons; if a punched balloon leaves the list, the earlier positions still to
                // be clicked stay where they were.
                for (int i = balons.Count - 1; i >= 0; i--)
                    if (IsSad(balons[i]))
                        play.Click("balon(Clone)", i + 1);
            }
            Assert.Equal(1, play.Result);
            Assert.Contains("sound: poc", play.Output);
            Assert.Contains("END GAME GOOD!", play.Output);
            Assert.DoesNotContain(play.Session.Find("balon(Clone)", true), IsSad);
        }
    }

    [Fact]
    public void HappyBalloonIsNotPunched()
    {
        using (Play play = new Play("BalonsPunch", 5))
        {
            play.Wait(2);
            List<GameObject> balons = play.Session.Find("balon(Clone)", true);
            Assert.Equal(3, balons.Count);
            Assert.Equal(Vector3.one, balons[0].transform.GetChild(0).localScale);
            // FindIndex is 0-based and Click is 1-based, hence the +1 below.
            int happy = balons.FindIndex(b => !IsSad(b));
            play.Click("balon(Clone)", happy + 1);
            play.Wait(0.1f);
            // The happy balloon is not removed, so all three remain, no "poc" sound is logged and
            // Result stays -1 (running).
            Assert.Equal(3, play.Session.Find("balon(Clone)", true).Count);
            Assert.DoesNotContain("sound: poc", play.Output);
            Assert.Equal(-1, play.Result);
        }
    }
}
