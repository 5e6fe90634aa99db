/*
 * Builds the ticket game: six places, each with a ticket sprite, a clickable location and a
 * two-second voice clip, all three at the same index.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject BiletePuzzle()
    {
        GameObject root = Root("BiletePuzzle");
        string[] places = { "scoala", "gara", "parc", "spital", "magazin", "teatru" };

        // The tickets wait off screen, to the right, and slide in to x = 0; the places sit below, in the same order.
        GameObject tickets = Make("Tickets", root);
        GameObject[] locations = new GameObject[places.Length];
        AudioClip[] voices = new AudioClip[places.Length];
        for (int i = 0; i < places.Length; i++)
        {
            // Every ticket starts at world (10, 2), so they are stacked on one point.
            Sprite("bilet_" + places[i], tickets, 10, 2);
            // Places run from x = -5 to x = 5 in steps of 2 along y = -2; for i = 3 ("spital")
            // that gives x = 1.
            locations[i] = Clickable(places[i], root, -5 + 2 * i, -2);
            locations[i].AddComponent<SpriteRenderer>();
            voices[i] = Clip("bilet_" + places[i], 2);
        }

        BiletePuzzleManager game = root.AddComponent<BiletePuzzleManager>();
        game.Tickets = tickets.AddComponent<ObjectSequence>();
        game.Locations = locations;
        game.TicketsFX = voices;
        game.GoodFX = Clip("bravo");
        game.BadFX = Clip("gresit");
        game.listenButton = Clickable("asculta", root, 4, 2);
        game.Life = Lifes(root, 3);
        // toAsk is 4, two fewer than the six places built.
        game.toAsk = 4;
        return root;
    }
}
