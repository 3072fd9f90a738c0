/*
 * The start of the game: a console host standing in for the Unity player. It loads level 0, then
 * reads one command a line from standard input and, after each, prints the log since the last
 * command and what the screen shows. Options: --platform GooglePlay|Android|WIN|D, --prefs FILE.
 */
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "player.prefs";
        PlatformTypes platform = PlatformTypes.GooglePlay;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
                prefs = args[i + 1];
            else if (args[i] == "--platform" && Enum.IsDefined(typeof(PlatformTypes), args[i + 1]) && Enum.TryParse(args[i + 1], out platform))
                continue;
            else
            {
                Console.Error.WriteLine("usage: Player [--platform GooglePlay|Android|WIN|D] [--prefs FILE]");
                return 2;
            }
        }

        // The engine stand-in also writes its log to the console; the Player prints it with the screen.
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);

        Session session = new Session(prefs, platform);
        output.Write(session.Execute(""));
        string line;
        while (!session.Ended && (line = Console.In.ReadLine()) != null)
        {
            output.WriteLine("> " + line);
            output.Write(session.Execute(line));
        }
        return 0;
    }
}
