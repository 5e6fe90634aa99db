/*
 * Builds the seat game: an easy room and a hard room kept in one inactive level sequence, a
 * difficulty selector, row and seat voice clips, and the HUD, effects and prefabs that
 * CleanTheRoom uses.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject CleanTheRoom()
    {
        GameObject root = Root("CleanTheRoom");
        CleanTheRoom game = root.AddComponent<CleanTheRoom>();
        game.goodFX = Clip("bravo");
        game.badFX = Clip("mai incearca");
        // Three row clips and four seat clips cover the largest room, which has 3 rows of 4 seats.
        game.RowClips = Clips("randul 1", "randul 2", "randul 3");
        game.SeatClips = Clips("scaunul 1", "scaunul 2", "scaunul 3", "scaunul 4");
        game.duration = 5;
        game.toAsk = 3;

        GameObject selector = Make("levels", root);
        Clickable("easy", selector, -2);
        Clickable("hard", selector, 2);
        // The selector is added after both of its clickable children exist.
        game.LevelSelector = selector.AddComponent<GradiDificultySelector>();

        GameObject level = Make("Level", root);
        Room(level, "easy_room", 2, 3);
        Room(level, "hard_room", 3, 4);
        // The easy room is child 0 of this sequence and the hard room is child 1.
        game.Level = level.AddComponent<ObjectSequence>();
        level.SetActive(false);

        game.Hera = Make("Hera", root, 0, -3).transform;
        // The hands sit at world (0, -2.5), half a unit above Hera.
        Make("hands", game.Hera.gameObject, 0, -2.5f);
        game.listenButton = Clickable("listen", root, 6, -3).transform;
        game.lifeHud = Lifes(root);

        GameObject prefabs = Prefabs(root);
        game.popCorn = Sequence("popcorn", prefabs, "salted", "sweet", "caramel");
        game.steam = Make("steam", prefabs).transform;
        game.starFX = Effect("stars", prefabs);
        return root;
    }

    // A room of rows: each row has a sign with its number and seats, each seat with its number.
    static void Room(GameObject level, string name, int rows, int seats)
    {
        GameObject room = Make(name, level);
        LevelSequence sequence = room.AddComponent<LevelSequence>();
        sequence.SheetNumbers = new ObjectSequence[rows];
        sequence.SeatRow = new Transform[rows];
        // Rows count from 1, and each row's sign and seats share y = r, so row 2 sits at y = 2.
        for (int r = 1; r <= rows; r++)
        {
            sequence.SheetNumbers[r - 1] = Numbers("row" + r + "_sign", room, rows, -4, r);
            GameObject row = Make("row" + r, room, 0, r);
            for (int s = 1; s <= seats; s++)
            {
                // Seat x is s * 1.5 - 3, so seats 1 to 4 land at -1.5, 0, 1.5 and 3.
                GameObject seat = Clickable("seat_r" + r + "_s" + s, row, s * 1.5f - 3, r);
                Numbers("number", seat, seats, seat.transform.position.x, r);
            }
            sequence.SeatRow[r - 1] = row.transform;
        }
    }

    // A sequence whose children are the numbers 1 to count.
    static ObjectSequence Numbers(string name, GameObject parent, int count, float x, float y)
    {
        GameObject numbers = Make(name, parent, x, y);
        for (int i = 1; i <= count; i++)
            Sprite(i.ToString(), numbers, x, y);
        return numbers.AddComponent<ObjectSequence>();
    }
}
