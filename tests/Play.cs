using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the game as a player at the host does: a start on a save folder, then typed commands.
    /// Everything the game prints is kept in Log, so a test can read the session back.
    /// </summary>
    public static class Play
    {
        static StringWriter log = new StringWriter();

        public static string Log { get { return log.ToString(); } }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Starts the game on a save folder (a new one by default) and boots it to the lobby.</summary>
        public static string Start(string folder = null, bool serverUp = true)
        {
            folder = folder ?? NewFolder();
            log = new StringWriter();
            Console.SetOut(log);
            UnityEngine.Random.InitState(7);
            if (Game.Server != null) Game.Server.Failing = false;
            Game.Start(folder, serverUp);
            return folder;
        }

        /// <summary>Starts a new game and returns to the lobby as a game past the tutorial shows it.</summary>
        public static string StartPastTutorial()
        {
            string folder = Start();
            PlayerPrefs.SetInt("Tutorial", 1);
            AppController.instance.GS = GameState.Normal;
            SceneManager.LoadScene("ProvesChin");
            Do("wait 1");
            return folder;
        }

        public static void Do(params string[] lines)
        {
            foreach (var line in lines) Commands.Execute(line);
        }

        public static GameObject Find(string path)
        {
            return Commands.Find(path);
        }
    }
}
