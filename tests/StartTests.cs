/*
 * Loads named scenes through Play, advances time with Wait and checks the ball's Rigidbody2D
 * motion and the text a scene command writes to Play.Output.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BouncingBallMovesAndIsPushedAgainOnceSlow()
    {
        using (Play play = new Play("BouncingBall"))
        {
            Rigidbody2D ball = play.Find("ball").GetComponent<Rigidbody2D>();
            Vector3 start = ball.transform.position;
            play.Wait(1);
            Assert.True(Vector3.Distance(start, ball.transform.position) > 0.5f);
            float slowest = 99;
            // Over 300 steps the speed must never fall under 0.1 yet must dip under 0.3 at least
            // once, so the ball slows and is pushed again.
            for (int i = 0; i < 300; i++)
            {
                play.Wait(Session.FrameLength);
                slowest = System.Math.Min(slowest, ball.velocity.magnitude);
                Assert.True(ball.velocity.magnitude >= 0.1f, "the ball was left standing");
            }
            Assert.True(slowest < 0.3f, "the ball never slowed down");
        }
    }

    [Fact]
    public void AnimationEventLogsTheTime()
    {
        using (Play play = new Play("animationMa"))
        {
            play.Wait(1);
            play.Session.Run("send animatedObject Dispatch");
            Assert.Contains(Time.time.ToString(), play.Output);
        }
    }
}
