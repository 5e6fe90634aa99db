/*
 * Builds the hammer game: six holes, a Hera prefab and two monkey prefabs each in two looks, a
 * hammer, a poof effect, lives and the voice clips for PopPopMonkeyManager.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Hera and monkeys pop out of holes; hit Hera with the hammer, leave the monkeys alone.
    public static GameObject PopPop()
    {
        GameObject root = Root("PopPop");
        GameObject prefabs = Prefabs(root);
        PopPopMonkeyManager game = Make("Game", root).AddComponent<PopPopMonkeyManager>();
        game.Life = Lifes(root);
        game.MonkeySpawnInterval = 2;
        game.ToAsk = 4;
        game.HeraGoodFX = Clip("Hera: ouch!");
        game.HeraBadFX = Clip("Hera: ha ha, missed me!");
        game.BadFX = Clip("monkey cries");
        // Only this clip lasts one second; the others use the half-second default.
        game.hammerPoofFX = Clip("hammer poof", 1);

        game.Holes = new Transform[6];
        for (int i = 0; i < 6; i++)
            game.Holes[i] = Sprite("Hole" + (i + 1), root, i < 4 ? 3 * i - 4.5f : 6 * i - 27, i < 4 ? 1 : -2).transform;

        game.Characters = new PopPopMonkey[3];
        game.Characters[0] = Character(prefabs, "Hera", "Hera", 0);
        game.Characters[1] = Character(prefabs, "BrownMonkey", "Monkey", 1);
        game.Characters[2] = Character(prefabs, "GreyMonkey", "Monkey", 2);

        game.Hammer = Sprite("Hammer", prefabs).transform;
        game.PoofFX = Make("PoofFX", prefabs).AddComponent<ParticleSystem>();
        return root;
    }

    // A character with two looks, 0 for the front holes and 1 for the back ones, each what gets clicked.
    static PopPopMonkey Character(GameObject parent, string name, string look, int type)
    {
        GameObject go = Make(name, parent);
        for (int i = 0; i < 2; i++)
        {
            GameObject body = Clickable(look, go);
            body.AddComponent<SpriteRenderer>();
            if (type == 0)
            {
                // Each of Hera's two looks gets three head sprites at y = 2.81, and only the idle
                // head is shown.
                Sprite("headIdle", body, 0, 2.81f);
                Sprite("headHit", body, 0, 2.81f).SetActive(false);
                Sprite("headEscaped", body, 0, 2.81f).SetActive(false);
            }
        }
        // Hera gets PopPopHera, which this assignment shows is a kind of PopPopMonkey; both
        // monkeys get the base type.
        PopPopMonkey character = type == 0 ? go.AddComponent<PopPopHera>() : go.AddComponent<PopPopMonkey>();
        character.type = type;
        // The sequence is added only after both looks exist.
        character.CharacterSequence = go.AddComponent<ObjectSequence>();
        return character;
    }
}
