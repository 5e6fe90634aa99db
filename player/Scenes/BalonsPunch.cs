/*
 * Builds the balloon game: an inactive balloon prefab with a body and a face, plus the pop effect,
 * the sound, the spawn area and the limits handed to BalonsPunchGame.
 */
using UnityEngine;

public static partial class Scenes
{
    public static GameObject BalonsPunch()
    {
        GameObject root = Root("BalonsPunch");
        GameObject prefabs = Prefabs(root);

        // A balloon: child 0 its body, child 1 its face (0 happy, 1 sad); the children grow from scale 0.
        GameObject balon = Clickable("balon", prefabs);
        Sprite("corp", balon);
        Sequence("fata", balon, "vesel", "trist");
        // Only the two direct children, corp and fata, are zeroed; the balloon object itself keeps
        // scale 1.
        foreach (Transform child in balon.transform)
        {
            child.localScale = Vector3.zero;
        }

        BalonsPunchGame game = root.AddComponent<BalonsPunchGame>();
        game.balonPrefab = balon.transform;
        game.punchFX = Effect("pocnitura", prefabs, 0.5f);
        game.goodFX = Clip("poc", 0.3f);
        // The corners at (-6, 3) and (6, -3) bound a 12 by 6 area.
        game.topLeft = Make("stangaSus", root, -6, 3).transform;
        game.bottomRight = Make("dreaptaJos", root, 6, -3).transform;
        game.minimumRange = 1.5f;
        game.delay = 0.5f;
        game.maxBalons = 6;
        game.maxBalonsOnScene = 3;
        game.maxSadBalons = 3;
        return root;
    }
}
