/*
 * Builds the colour-mixing game: a clickable ball prefab with three colours and a hidden outline,
 * a sequence of mixes, three dogs each standing over a bar, and the area, timing and sounds for
 * ColorFinderGame.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject ColorFinder()
    {
        GameObject root = Root("ColorFinder");
        GameObject prefabs = Prefabs(root);

        // The ball: the root holds the BallManager, its colour sequence and the collider that takes clicks.
        GameObject ball = Clickable("bila", prefabs);
        BallManager manager = ball.AddComponent<BallManager>();
        manager.ballsSprites = ball.AddComponent<ObjectSequence>();
        // The explicit list leaves out the outline sprite that is added next.
        manager.ballsSprites.children = new List<GameObject> { Sprite("rosu", ball), Sprite("galben", ball), Sprite("albastru", ball) };
        manager.border = Sprite("contur", ball).transform;
        manager.border.gameObject.SetActive(false);
        manager.dist = 2;

        ColorFinderGame game = Make("joc", root).AddComponent<ColorFinderGame>();
        game.ballPrefab = manager;
        // red + blue, red + yellow, yellow + blue
        string[] mixes = { "mov", "portocaliu", "verde" };
        // Each mix's name also names its dog and its bar, so index i matches across all three.
        game.ResultBallSequence = Sequence("bila_amestec", prefabs, mixes);
        game.toonSplashFX = Effect("stropi", prefabs);
        game.Dogs = new Transform[3];
        game.Bars = new ScalingBar[3];
        for (int i = 0; i < 3; i++)
        {
            // Dogs stand at x = -4, 0 and 4 on y = -4, with their bars one unit lower.
            game.Dogs[i] = Sprite("caine_" + mixes[i], root, -4 + 4 * i, -4).transform;
            game.Bars[i] = Sprite("bara_" + mixes[i], root, -4 + 4 * i, -5).AddComponent<ScalingBar>();
            game.Bars[i].precentage = 0;
        }
        game.lifeHud = Lifes(root, 3);
        game.goodFX = Clip("bravo");
        game.badFX = Clip("ups");
        // The click sound lasts 0.2 seconds, which is 200 samples at 1000 Hz.
        game.clickFX = Clip("clic", 0.2f);
        // The corners at (-6, 4) and (6, -2) bound a 12 by 6 area.
        game.topLeft = Make("stanga_sus", root, -6, 4).transform;
        game.bottomRight = Make("dreapta_jos", root, 6, -2).transform;
        game.moveDuration = 2;
        game.delay = 1;
        game.scaleIndex = 50;
        game.distance = 8;
        game.maxBallsIndex = 6;
        game.canClick = true;
        return root;
    }
}
