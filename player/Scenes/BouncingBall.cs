/*
 * Builds a single sprite with a Rigidbody2D of drag 1 and a BouncingBall component that starts at
 * speed 4.
 */
using UnityEngine;

public static partial class Scenes
{
    public static GameObject BouncingBall()
    {
        GameObject root = Root("BouncingBall");
        GameObject ball = Sprite("ball", root);
        ball.AddComponent<Rigidbody2D>().drag = 1;
        ball.AddComponent<BouncingBall>().startSpeed = 4;
        return root;
    }
}
