/*
 * Builds the barking game: four clickable dogs, each with a normal look, a hidden eating look, a
 * mouth point, a bowl, an Animator and a one-second bark clip, plus the biscuit prefab and the
 * reload button.
 */
using UnityEngine;

public static partial class Scenes
{
    // Dogs bark in an order; feed them by clicking them in that order.
    public static GameObject DogSimonSays()
    {
        GameObject root = Root("DogSimonSays");
        GameObject prefabs = Prefabs(root);
        DogSimonSays game = root.AddComponent<DogSimonSays>();
        game.Life = Lifes(root);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ToAsk = 3;
        game.StarFX = Make("StarFX", prefabs).AddComponent<ParticleSystem>();
        game.Biscuit = Sprite("biscuit", prefabs).GetComponent<SpriteRenderer>();
        game.ReloadButton = Clickable("reload", root, 7, 4);

        string[] names = { "brownDog", "blackDog", "whiteDog", "spottedDog" };
        game.dogsBarkFX = new AudioClip[names.Length];
        game.dogsBarkDelay = new float[names.Length];
        game.DogsAnimator = new Animator[names.Length];
        game.DogMouth = new GameObject[names.Length];
        game.BiscuitsPositions = new Transform[names.Length];
        // All five per-dog arrays share the index i, so entry i in each one belongs to the same
        // dog.
        for (int i = 0; i < names.Length; i++)
        {
            // Dogs stand at x = -6, -2, 2 and 6.
            float x = i * 4 - 6;
            GameObject dog = Clickable(names[i], root, x, 0);
            Sprite("normal", dog, x, 0);
            Sprite("eating", dog, x, 0).SetActive(false);
            // The mouth sits half a unit to the right of the dog's centre and half a unit above
            // it.
            game.DogMouth[i] = Make("mouth", dog, x + 0.5f, 0.5f);
            // Each bowl sits three units below its dog.
            game.BiscuitsPositions[i] = Sprite("bowl", root, x, -3).transform;
            game.DogsAnimator[i] = dog.AddComponent<Animator>();
            game.dogsBarkFX[i] = Clip(names[i] + " barks", 1);
            game.dogsBarkDelay[i] = 0.2f;
        }
        return root;
    }
}
