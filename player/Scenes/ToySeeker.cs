/*
 * Builds the toy game: bondarel with a toy in each hand, three pairs of back and front toys, three
 * clickable shelves with hidden slots, and the voice clips and HUD that ToySeekerGame uses.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Children 0-6 are named in the questions, 7-13 are only asked for; the hands hold 2 and 3.
    static readonly string[] ToyNames = { "ursulet", "minge", "papusa", "masinuta", "cub", "trenulet", "avion",
        "robot", "girafa", "toba", "zmeu", "barca", "iepuras", "elefant" };

    public static GameObject ToySeeker()
    {
        GameObject root = Root("ToySeeker");
        ToySeekerGame game = root.AddComponent<ToySeekerGame>();
        game.goodFX = Clip("bravo");
        game.badFX = Clip("mai incearca");
        game.ShelfClips = Clips("pe raftul de sus", "pe raftul din mijloc", "pe raftul de jos");
        game.HandsClips = Clips("jucaria din mana stanga a lui bondarel", "jucaria din mana dreapta a lui bondarel");
        game.FrontVoiceClips = new AudioClip[7];
        game.BackVoiceClips = new AudioClip[7];
        // Clip i names toy i, and only the first seven toys get clips.
        for (int i = 0; i < 7; i++)
        {
            game.FrontVoiceClips[i] = Clip("jucaria din fata lui " + ToyNames[i], 1);
            game.BackVoiceClips[i] = Clip("jucaria din spatele lui " + ToyNames[i], 1);
        }
        game.toAsk = 4;
        game.lifeHud = Lifes(root);

        // Sequence 0 is behind sequence 1: the right hand, then the left.
        game.AllItems = new Transform[4];
        GameObject bondarel = Make("bondarel", root, -6, 0);
        // The right hand, at x = -7, shows index 2, "papusa"; the left hand, at x = -5, shows
        // index 3, "masinuta".
        Toys("rightHand", bondarel, -7, 0).setCurrentChildIndex(2);
        Toys("leftHand", bondarel, -5, 0).setCurrentChildIndex(3);
        game.AllItems[0] = bondarel.transform;
        for (int i = 1; i < 4; i++)
        {
            // Pairs stand at x = -2, 0 and 2, with the back toy half a unit above the pair and the
            // front toy half a unit below it.
            GameObject pair = Make("pair" + i, root, i * 2 - 4, -3);
            Toys("back", pair, i * 2 - 4, -2.5f);
            Toys("front", pair, i * 2 - 4, -3.5f);
            game.AllItems[i] = pair.transform;
        }

        string[] shelves = { "shelf_top", "shelf_middle", "shelf_bottom" };
        game.Shelfs = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Shelves sit at x = 5 and y = 3, 1 and -1; their two slots stay hidden, 0.2 units
            // higher.
            GameObject shelf = Clickable(shelves[i], root, 5, 3 - i * 2);
            Make("slot1", shelf, 4.5f, 3.2f - i * 2).SetActive(false);
            Make("slot2", shelf, 5.5f, 3.2f - i * 2).SetActive(false);
            game.Shelfs[i] = shelf.transform;
        }

        game.listenButton = Make("listen", root, -8, -4).transform;
        // The listen button takes clicks through a circle collider instead of the box collider
        // that Clickable adds.
        game.listenButton.gameObject.AddComponent<CircleCollider2D>();
        // A Prefabs holder is made here only to keep the star effect inactive.
        game.starFX = Effect("stars", Prefabs(root));
        return root;
    }

    // A place that shows one of the 14 toys.
    static ObjectSequence Toys(string name, GameObject parent, float x, float y)
    {
        GameObject place = Make(name, parent, x, y);
        foreach (string toy in ToyNames)
            Clickable(toy, place, x, y).AddComponent<SpriteRenderer>();
        return place.AddComponent<ObjectSequence>();
    }
}
