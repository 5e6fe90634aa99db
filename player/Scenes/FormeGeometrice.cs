/*
 * Builds the shapes game: two inactive levels of clickable shape slots, picked through a
 * difficulty selector, each with its own voice clips, question count and time value, plus dancers,
 * a bar, lives and effects.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Level 1: each slot holds every variant; a pair (2k, 2k+1) is one shape in two looks.
    static readonly string[] Level1Shapes = { "cerc", "cerc", "patrat", "patrat", "triunghi", "triunghi" };
    // Level 2: each slot shows its own shape, set in the editor.
    static readonly string[] Level2Shapes = { "dreptunghi", "romb", "oval", "stea" };

    public static GameObject FormeGeometrice()
    {
        GameObject root = Root("FormeGeometrice");
        GameObject prefabs = Prefabs(root);
        FormeGeometriceManager game = root.AddComponent<FormeGeometriceManager>();

        GameObject selector = Make("LevelSelector", root);
        Clickable("nivel1", selector, -2, 0);
        Clickable("nivel2", selector, 2, 0);
        game.LevelSelector = selector.AddComponent<GradiDificultySelector>();

        game.Levels = new Transform[2];
        // Level 1 has three slots that each hold six variants, with no preset index.
        game.Levels[0] = ShapeLevel("Level1", root, 3, Level1Shapes, false);
        // Level 2's four slots match its four shapes, so slot 3 starts on index 2, "oval".
        game.Levels[1] = ShapeLevel("Level2", root, 4, Level2Shapes, true);

        // The clips follow the name lists, so level 1 gets six clips, two for each shape.
        game.GeometricShapesLevel1FX = Clips(Level1Shapes);
        game.GeometricShapesLevel2FX = Clips(Level2Shapes);
        // The music clip lasts ten seconds, which is 10000 samples.
        game.backgroundMusicFX = Clip("muzica", 10);
        game.GoodFX = Clip("bravo");
        game.BadFX = Clip("gresit");

        game.Life = Lifes(root);
        game.Bar = Sprite("bar", root, 0, 4).AddComponent<ScalingBar>();
        game.ListenButton = Clickable("listen", root, -6, 4);
        game.PersonDancings = new Animator[2];
        game.PersonDancings[0] = Sprite("fata", root, -6, -3).AddComponent<Animator>();
        game.PersonDancings[1] = Sprite("baiat", root, 6, -3).AddComponent<Animator>();
        game.StarFX = Effect("stele", prefabs);

        // Index 0 holds level 1's values (3 and 8), and index 1 holds level 2's (4 and 6).
        game.ToAsk = new int[] { 3, 4 };
        game.maxTime = new float[] { 8, 6 };
        return root;
    }

    // An inactive level whose slots each hold every shape as a clickable variant.
    static Transform ShapeLevel(string name, GameObject root, int slots, string[] shapes, bool preset)
    {
        GameObject level = Make(name, root);
        level.SetActive(false);
        for (int s = 0; s < slots; s++)
        {
            // Slots stand three units apart, at x = -4, -1, 2 and 5.
            GameObject slot = Make("slot" + (s + 1), level, 3 * s - 4, 0);
            foreach (string shape in shapes)
                Clickable(shape, slot, 3 * s - 4, 0);
            // The sequence is added only after every shape variant exists under the slot.
            ObjectSequence sequence = slot.AddComponent<ObjectSequence>();
            if (preset)
                sequence.setCurrentChildIndex(s);
        }
        return level.transform;
    }
}
