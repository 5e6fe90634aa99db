/*
 * Builds the letter-button game: a button prefab with three states and 38 symbols, two backgrounds
 * side by side, and three spawn points for ButtoneCuLitereManager.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Columns of three buttons slide from right to left; click the button that shows a target letter.
    public static GameObject ButtoneCuLitere()
    {
        GameObject root = Root("ButtoneCuLitere");
        GameObject prefabs = Prefabs(root);
        ButtoneCuLitereManager game = Make("Game", root).AddComponent<ButtoneCuLitereManager>();
        game.Life = Lifes(root);
        game.GoodFX = Clip("ding");
        game.BadFX = Clip("buzz");
        game.ToAsk = 5;
        game.ColSecondToMove = 6;
        game.ColTimeToSpwan = 2.5f;

        game.Backgrounds = new Transform[2];
        game.Backgrounds[0] = Sprite("background1", root, 0).transform;
        game.Backgrounds[1] = Sprite("background2", root, 19.17f).transform;

        // The spawn points sit at x = 12, right of the view, at y = 3, 0 and -3.
        game.SetButtonsPosition = Make("SetButtonsPosition", root, 12).transform;
        game.ButtonsPosition = new Transform[3];
        for (int i = 0; i < 3; i++)
            game.ButtonsPosition[i] = Make("ButtonPosition" + (i + 1), root, 12, 3 - 3 * i).transform;

        GameObject button = Clickable("Button", prefabs);
        List<GameObject> states = new List<GameObject>();
        states.Add(Sprite("normal", button));
        states.Add(Sprite("pressed", button));
        states.Add(Sprite("good", button));
        // The explicit list holds only the three states, so the letter sequence added next, which
        // becomes the button's fourth child, stays out of it.
        button.AddComponent<ObjectSequence>().children = states;
        string[] symbols = new string[38];
        for (int i = 0; i < 38; i++)
            symbols[i] = i < 17 ? "target_" + (char)('A' + i) : "other_" + (i - 16);
        Sequence("letter", button, symbols);
        game.ButtonPrefab = button.transform;

        game.StarFX = Make("StarFX", prefabs).AddComponent<ParticleSystem>();
        return root;
    }
}
