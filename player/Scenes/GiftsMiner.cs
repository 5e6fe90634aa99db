using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject GiftsMiner()
    {
        GameObject root = Root("GiftsMiner");
        GameObject prefabs = Prefabs(root);
        GiftsMinerGame game = Make("joc", root).AddComponent<GiftsMinerGame>();

        // The crane hangs from its rail at the top; it drops to moveTarget, straight below it.
        GameObject crane = Make("macara", root);
        crane.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        crane.AddComponent<Rigidbody2D>();
        game.Crane = crane.transform;
        game.moveTarget = Make("tinta", crane, 0, -9).transform;
        game.ClawCenterPoint = Make("centru_gheare", crane, 0, -0.6f).transform;
        game.Claws = new[] { Make("gheara_stanga", crane, -0.3f, -0.4f).transform, Make("gheara_dreapta", crane, 0.3f, -0.4f).transform };
        crane.transform.position = new Vector3(-5, 4, 0);
        // The swing the scene animates, not on the Crane's own Transform (Crane.DOKill() must not end it).
        DOTween.To(() => crane.transform.position.x, x => crane.transform.position = new Vector3(x, 4, 0), 5, 3)
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetId("CRANE");

        // The whole screen takes the press; the floor sends an empty crane back.
        GameObject tapScreen = Clickable("tapScreen", root);
        tapScreen.GetComponent<BoxCollider2D>().size = new Vector2(16, 10);
        game.tapScreen = tapScreen.transform;
        Clickable("wall_podea", root, 0, -4.5f).GetComponent<BoxCollider2D>().size = new Vector2(16, 1);

        game.ToysSequence = GiftsMinerItems("jucarii", prefabs, "gift", "ursulet", "minge", "papusa", "masinuta");
        game.GiftsSequence = GiftsMinerItems("cadouri", prefabs, "gift", "cadou_rosu", "cadou_verde");
        game.fruitsSequence = GiftsMinerItems("fructe", prefabs, "fruit", "mar", "banana", "para");
        game.starsFX = Effect("stele", prefabs);

        // Three kids: two in the first round, three in the second. Each look waits (0) or is happy (1).
        game.Kids = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject kid = Make("copil" + (i + 1), root);
            foreach (string look in new[] { "baiat", "fata", "bebe" })
                Sequence(look, kid, "asteapta", "fericit");
            game.Kids[i] = kid.AddComponent<ObjectSequence>();
            kid.transform.position = new Vector3(7, 3 - 2 * i, 0);
            kid.SetActive(false);
        }

        game.fadeScreen = Sprite("fadeScreen", root).GetComponent<SpriteRenderer>();
        game.fadeScreen.color = new Color(0, 0, 0, 1);
        game.bar = Sprite("bara_timp", root, -5, 5).AddComponent<ScalingBar>();
        game.lifeHud = Lifes(root, 3);
        game.goodFX = Clip("bravo");
        game.badFX = Clip("timpul a trecut");
        game.clickFX = Clip("clic", 0.2f);
        game.topLeft = Make("stanga_sus", root, -5, 1.5f).transform;
        game.bottomRight = Make("dreapta_jos", root, 5, -3).transform;
        game.minimumRange = 1.5f;
        game.maxTimePerRound = 25;
        game.increasePrecentageIndex = 30;
        return root;
    }

    // An item sequence (a prefab, at scale 0): each child has a sprite, a PolygonCollider2D and the tag.
    static ObjectSequence GiftsMinerItems(string name, GameObject parent, string tag, params string[] names)
    {
        ObjectSequence items = Sequence(name, parent, names);
        foreach (Transform item in items.transform)
        {
            item.gameObject.tag = tag;
            item.gameObject.AddComponent<PolygonCollider2D>();
        }
        items.transform.localScale = Vector3.zero;
        return items;
    }
}
