/*
 * Builds the cage puzzle: a cage of five dogs moved off screen, a door, a keyhole, and for each of
 * the two levels an inactive set of numbered keys, picked through a difficulty selector.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Pick a level, then open each cage with the key that shows the dog's number.
    public static GameObject DogPuzzleKey()
    {
        GameObject root = Root("DogPuzzleKey");
        GameObject prefabs = Prefabs(root);
        DogPuzzleKey game = root.AddComponent<DogPuzzleKey>();
        game.Life = Lifes(root);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ToAsk = 3;
        game.StarFX = Make("StarFX", prefabs).AddComponent<ParticleSystem>();
        game.KeyHole = Make("KeyHole", root, 0, 1);
        game.Door = Sequence("Door", root, "closed", "open");

        int[] keysPerLevel = { 3, 5 };
        // The cage sequence is created empty, and the five dogs are parented to it afterwards.
        game.Cage = Sequence("Cage", root);
        for (int d = 1; d <= 5; d++)
        {
            GameObject dog = Sprite("dog" + d, game.Cage.gameObject);
            Sequence("bars", dog, "bars");
        }
        // Moving the cage after its dogs are parented takes them to x = -20 as well.
        game.Cage.transform.position = new Vector3(-20, 0, 0);

        GameObject selector = Make("LevelSelector", root);
        game.KeyNumbers = new GameObject[keysPerLevel.Length];
        for (int level = 0; level < keysPerLevel.Length; level++)
        {
            Clickable("level" + (level + 1), selector, level * 3 - 1.5f, 0);
            GameObject keys = Make("KeysLevel" + (level + 1), root);
            keys.SetActive(false);
            game.KeyNumbers[level] = keys;
            for (int k = 0; k < keysPerLevel[level]; k++)
            {
                GameObject key = Clickable("key" + (k + 1), keys);
                for (int n = 1; n <= keysPerLevel[level]; n++)
                    Sprite(n.ToString(), key);
                // Keys line up along y = -3 at x = k * 2 - 4, so level 2's five keys land at -4,
                // -2, 0, 2 and 4.
                key.transform.position = new Vector3(k * 2 - 4, -3, 0);
                // Each key holds the numbers from 1 to the level's key count, and index k is the
                // sprite named k + 1.
                key.AddComponent<ObjectSequence>().setCurrentChildIndex(k);
            }
        }
        game.LevelSelector = selector.AddComponent<GradiDificultySelector>();
        return root;
    }
}
