/*
 * Plays the WordSilabe scene by reading each shown word's syllable count from its name, clicking
 * the matching or a different syllable button, and checking marks, lives and the end message.
 */
using EduUtils.Visual;
using Xunit;

public class WordSilabeTests
{
    // The button for the shown word's syllable count, read from its name ("2_ca-sa").
    static int Count(Play play)
    {
        // The first character minus '0' gives the digit, so "2_ca-sa" yields 2; names must start
        // with a single digit.
        return play.Find("Cuvinte").GetComponent<ObjectSequence>().CurrentChild.name[0] - '0';
    }

    static bool Mark(Play play, int button, string mark)
    {
        return play.Find("butonSilabe" + button).transform.Find(mark).gameObject.activeSelf;
    }

    [Fact]
    public void CountingTheSyllablesOfEachWordWins()
    {
        using (Play play = new Play("WordSilabe", 2))
        {
            play.Wait(2);
            play.Click("asculta");
            play.Wait(1.5f);
            for (int word = 0; word < 3; word++)
            {
                int n = Count(play);
                play.Click("butonSilabe" + n);
                Assert.True(Mark(play, n, "corect"));
                play.Wait(3.2f);
            }
            Assert.Equal(1, play.Result);
            Assert.Contains("End Good Game", play.Output);
            Assert.Equal(3, play.Lifes);
        }
    }

    [Fact]
    public void AWrongCountCostsALifeOnceAndThreeLose()
    {
        using (Play play = new Play("WordSilabe", 4))
        {
            play.Wait(2);
            int n = Count(play);
            // Maps 1 to 2, 2 to 3 and 3 to 1, so wrong is always a different button from 1 to 3.
            int wrong = n % 3 + 1;
            play.Click("butonSilabe" + wrong);
            // The repeated wrong click still costs a single life.
            play.Click("butonSilabe" + wrong);
            Assert.True(Mark(play, wrong, "gresit"));
            Assert.Equal(2, play.Lifes);
            // The third button: with n = 2 and wrong = 3 this clicks 6 - 2 - 3 = 1.
            play.Click("butonSilabe" + (6 - n - wrong));
            Assert.Equal(1, play.Lifes);
            play.Click("butonSilabe" + n);
            play.Wait(3.2f);
            play.Click("butonSilabe" + (Count(play) % 3 + 1));
            Assert.Equal(0, play.Lifes);
            Assert.Equal(0, play.Result);
            Assert.Contains("End Game Bad", play.Output);
        }
    }
}
