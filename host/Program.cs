using System;

namespace Host
{
    /// <summary>
    /// The start: boots the game in a save folder (first argument, default "save"), then plays the
    /// commands read from standard input, one a line. Only commands advance the game.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game.Start(args.Length > 0 ? args[0] : "save");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!Commands.Execute(line)) break;
            }
        }
    }
}
