/*
 * Builds the letter game: ClickTheLetterGame gets spawn and end points, speed, lives, sounds and a
 * star effect, plus an inactive prefab of three letter buttons built by LetterButtonSet.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject ClickTheLetter()
    {
        GameObject root = Root("ClickTheLetter");
        GameObject prefabs = Prefabs(root);
        ClickTheLetterGame game = root.AddComponent<ClickTheLetterGame>();
        game.buttonFlySpeed = 8;
        game.buttonSetsOnScreen = 4;
        game.toAsk = 3;
        // Button sets travel between x = 8 and x = -8, 16 units from right to left.
        game.buttonSpawnLocation = Make("start", root, 8, 0).transform;
        game.buttonEndLocation = Make("sfarsit", root, -8, 0).transform;
        game.Life = Lifes(root);
        game.GoodFX = Clip("bravo");
        game.BadFX = Clip("gresit");
        game.goodEffectPrefab = Effect("stelute", prefabs);
        game.buttonSetPrefab = LetterButtonSet(prefabs);
        return root;
    }

    // Three buttons, each with its states (2 = good) and, as child 3, the letters:
    // 0-16 the letters to find ("tinta_A".."tinta_Q"), 17-37 other letters ("alta_R".."alta_Z", "alta_a".."alta_l").
    static AlarmButtonSet LetterButtonSet(GameObject prefabs)
    {
        GameObject setRoot = Make("SetButoane", prefabs);
        AlarmButtonSet set = setRoot.AddComponent<AlarmButtonSet>();
        set.buttons = new ObjectSequence[3];
        set.elements = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // The three buttons stack at y = 2, 0 and -2.
            float y = 2 - 2 * i;
            GameObject button = Clickable("butonLitera" + (i + 1), setRoot, 0, y);
            List<GameObject> states = new List<GameObject>();
            states.Add(Sprite("normal", button, 0, y));
            states.Add(Sprite("apasat", button, 0, y));
            states.Add(Sprite("corect", button, 0, y));
            // The letter holder is the button's fourth child, at index 3.
            GameObject letters = Make("litera", button, 0, y);
            for (int l = 0; l < 38; l++)
            {
                if (l < 17)
                    Sprite("tinta_" + (char)('A' + l), letters, 0, y);
                else if (l < 26)
                    Sprite("alta_" + (char)('R' + l - 17), letters, 0, y);
                else
                    Sprite("alta_" + (char)('a' + l - 26), letters, 0, y);
            }
            set.buttons[i] = button.AddComponent<ObjectSequence>();
            // Only the three states go into the button's list, not the letter holder.
            set.buttons[i].children = states;
            // The letters get a sequence of their own, one for each button.
            set.elements[i] = letters.AddComponent<ObjectSequence>();
        }
        return set;
    }
}
