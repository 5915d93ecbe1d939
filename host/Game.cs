using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Starts the game as the Unity player would: save folders, the game server stand-in, the scene
    /// builder, the prefabs, then the boot scene run until it hands over to the lobby.
    /// </summary>
    public static class Game
    {
        /// <summary>The game server stand-in, started once per process.</summary>
        public static GameServer.Server Server { get; private set; }

        /// <summary>The address the boot scene gives WebServiceController.</summary>
        public static string BaseUrl { get; private set; }

        public static void Start(string saveFolder, bool serverUp = true)
        {
            Engine.Reset();
            Directory.CreateDirectory(saveFolder);
            PlayerPrefs.Folder = saveFolder;
            GooglePlayGames.Native.NativeClient.SaveFolder = Path.Combine(saveFolder, "cloud");
            if (Server == null) Server = GameServer.Server.Start();
            Server.Failing = false;
            BaseUrl = serverUp ? Server.BaseUrl : GameServer.Server.FreeUrl();
            Engine.SceneBuilder = Scenes.Build;
            Prefabs.RegisterAll();
            Engine.LoadFirstScene(Scenes.Boot);
            // The lobby asks for the map as it starts: let that answer arrive too.
            if (RunUntil(() => SceneManager.GetActiveScene().name != Scenes.Boot, 10f)) Engine.Run(0.5f);
        }

        /// <summary>Runs frames until cond holds or maxSeconds of frame time passed; returns cond.</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (float t = 0; t < maxSeconds; t += Engine.FrameTime)
            {
                if (cond()) return true;
                Engine.Step();
            }
            return cond();
        }
    }
}
