/*
 * Builds the syllable-counting game scene: a WordSilabeManager on a root object, a set of word
 * pictures with a spoken clip for each, three numbered answer buttons, three target positions and
 * a listen button. The manager gets every piece through its fields. Each picture is made under
 * Cuvinte in the same loop that fills WordsFX, so WordsFX[i] goes with the i-th picture.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject WordSilabe()
    {
        GameObject root = Root("WordSilabe");
        WordSilabeManager game = root.AddComponent<WordSilabeManager>();
        game.ToAsk = 3;
        game.Life = Lifes(root);
        game.GoodFX = Clip("bravo");
        game.BadFX = Clip("gresit");

        // Each word's name starts with its syllable count; its voice says it.
        string[] words = { "1_pix", "1_cal", "2_ca-sa", "2_lu-na", "2_ca-ne", "3_ma-si-na", "3_pa-pu-ci", "3_ro-chi-ta" };
        GameObject cuvinte = Make("Cuvinte", root);
        game.WordsFX = new AudioClip[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
            Sprite(words[i], cuvinte, 0, 5);
            // Substring(2) drops the count prefix and the dash is removed, so "3_ma-si-na" asks
            // for the clip "masina".
            game.WordsFX[i] = Clip(words[i].Substring(2).Replace("-", ""), 1);
        }
        // This is added after the pictures exist, so when it first reads its children it finds all
        // eight.
        game.Cuvinte = cuvinte.AddComponent<ObjectSequence>();
        game.PositionWordImage = Make("pozitie_cuvant", root, 0, 1).transform;

        // Button n stands for n syllables: its number, then the wrong and the right marks.
        game.Buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Buttons 1, 2 and 3 land at x = -3, 0 and 3.
            float x = 3 * i - 3;
            GameObject button = Clickable("butonSilabe" + (i + 1), root, x, -3);
            Sprite("cifra_" + (i + 1), button, x, -3);
            Sprite("gresit", button, x, -3).SetActive(false);
            Sprite("corect", button, x, -3).SetActive(false);
            game.Buttons[i] = button;
        }
        game.ButtonsPosition = new Transform[3];
        game.ButtonsPosition[0] = Make("pozitie_corect", root, 0, -2).transform;
        game.ButtonsPosition[1] = Make("pozitie_repaus", root, 0, -3).transform;
        game.ButtonsPosition[2] = Make("pozitie_gresit", root, 0, -4).transform;
        game.listenButton = Clickable("asculta", root, 5, 1);
        return root;
    }
}
