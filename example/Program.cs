// The host's part: a console program that starts the game and reads commands, one a line.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "game.prefs", timeUrl = null, seed = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--time-url") timeUrl = args[i + 1];
            else if (args[i] == "--seed") seed = args[i + 1];
        }
        Host.Start(prefs, timeUrl);
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
        Console.Write(Host.Look());
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Command(line)) break;
        return 0;
    }
}
