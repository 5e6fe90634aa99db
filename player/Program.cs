using System;

// Does the Unity player's part: builds a game's scene and plays it with commands typed on standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Scenes.Has(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project player -- <Game>");
            Console.WriteLine("games: " + string.Join(", ", Scenes.Names));
            return args.Length == 0 ? 0 : 1;
        }
        Session session = new Session(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            session.Run(line);
        return 0;
    }
}
