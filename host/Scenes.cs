using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds each scene when the engine loads it, as the Unity player deserialises a scene:
    /// only the objects and fields that the scripts touch, wired as the scene would be.
    /// </summary>
    public static partial class Scenes
    {
        public const string Boot = "Boot";

        public static void Build(string name)
        {
            switch (name)
            {
                case Boot: BuildBoot(); break;
                case "ProvesChin": BuildLobby(); break;
                case "DemoStore": BuildStore(); break;
                case "Dojo": BuildDojo(); break;
                case "DungeonSimulator": BuildDungeonSimulator(); break;
                default: Debug.Log("host: no scene named " + name); break;
            }
        }
    }
}
