using UnityEngine;

namespace Host
{
    /// <summary>
    /// Registers the prefabs that scripts load by path, with their animation clips and events:
    /// Enemies/* (Prefabs.Enemies.cs, Prefabs.Dojo.cs), Objects/* and Particle/* (Prefabs.Objects.cs),
    /// Armory/Weapon/* (Prefabs.Armory.cs). Scene builders take from here what a scene refers to:
    /// Objects/Bag{Normal,Rare,Encanted,Damned,Divine} and Objects/PotionDrop for ChestController,
    /// Particle/DamageNumber for the player's _DamageNumb, and the tavern's Armour (Prefabs.Lobby.cs).
    /// </summary>
    public static partial class Prefabs
    {
        static bool registered;

        public static void RegisterAll()
        {
            if (registered) return;
            registered = true;
            Engine.BeginBuild();
            RegisterObjects();
            RegisterDungeon();
            RegisterDojo();
            RegisterArmory();
            RegisterLobby();
            Engine.EndBuild();
        }

        static void Asset(string path, GameObject go)
        {
            Engine.MakePrefab(go);
            Resources.Register(path, go);
        }

        static ParticleSystem Ps(string name, Transform parent)
        {
            return Build.Add<ParticleSystem>(name, parent);
        }

        static AnimationEvent Ev(float time, string function)
        {
            return Build.Ev(time, function);
        }
    }
}
