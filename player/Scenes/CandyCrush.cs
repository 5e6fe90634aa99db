/*
 * Builds the candy grid game: four candy prefabs that share one explosion, a generator fed with
 * them, a 5x5 grid of clickable cells, a progress bar, and the main script wired to the game.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject CandyCrush()
    {
        GameObject root = Root("CandyCrush");
        Make("CandyCrushConfig", root).AddComponent<CandyCrushConfig>();

        // The candies, one per colour, and the burst they leave when they explode.
        GameObject prefabs = Prefabs(root);
        GameObject explosion = Make("explosion", prefabs);
        // One explosion prefab serves all four candies.
        explosion.AddComponent<ParticleSystem>();
        string[] colours = { "red", "green", "blue", "yellow" };
        CandyCrushElement[] candies = new CandyCrushElement[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            GameObject candy = Sprite(colours[i], prefabs);
            candies[i] = candy.AddComponent<CandyCrushElement>();
            // The type is the colour's index: red 0, green 1, blue 2, yellow 3.
            candies[i].type = i;
            candies[i].movable = true;
            candies[i].matchable = true;
            // Points at the renderer that the Sprite helper already added.
            candies[i].sRenderer = candy.GetComponent<SpriteRenderer>();
            candies[i].explodeEffectPrefab = explosion;
        }
        DefaultCandyGenerator generator = Make("CandyGenerator", root).AddComponent<DefaultCandyGenerator>();
        generator.candiePrefabs = candies;

        // A 5x5 board, row 0 at the top; each cell knows its place as the editor saved it.
        GameObject gridObject = Make("Grid", root);
        CandyCrushGrid grid = gridObject.AddComponent<CandyCrushGrid>();
        grid.cols = 5;
        for (int r = 0; r < 5; r++)
        {
            for (int c = 0; c < 5; c++)
            {
                // Cells sit one unit apart around the origin: row 0, column 0 lands at (-2, 2) and
                // row 4, column 4 at (2, -2).
                GameObject cell = Clickable("cell_" + r + "_" + c, gridObject, c - 2, 2 - r);
                // GridPoint takes the row first, then the column.
                cell.AddComponent<CandyCrushCell>().position = new GridPoint(r, c);
            }
        }

        ScalingBar bar = Sprite("bar", root, 0, 4).AddComponent<ScalingBar>();
        bar.precentage = 0;

        GameObject main = Make("CandyCrushGame", root);
        CandyCrushGame game = main.AddComponent<CandyCrushGame>();
        game.grid = grid;
        game.candyGenerator = generator;
        // The script sits on the same object as the game it drives.
        CandyCrushMainScript script = main.AddComponent<CandyCrushMainScript>();
        script.game = game;
        script.scalingBar = bar;
        script.scaleIndex = 5;
        script.ExplosionFX = Clip("candy pop");
        return root;
    }
}
