using System;

namespace Host
{
    /// <summary>
    /// The start: boots the game in a save folder (first argument, default "save"), then plays the
    /// commands read from standard input, one a line. Only commands advance the game. Options after
    /// the folder: --server-down (the server stand-in does not answer the boot), --editor
    /// (Application.isEditor: the Play Games editor client, whose sign-in fails).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            UnityEngine.Application.isEditor = System.Array.IndexOf(args, "--editor") > 0;
            Game.Start(args.Length > 0 ? args[0] : "save", System.Array.IndexOf(args, "--server-down") < 0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!Commands.Execute(line)) break;
            }
        }
    }
}
