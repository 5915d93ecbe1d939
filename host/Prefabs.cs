using UnityEngine;

namespace Host
{
    /// <summary>
    /// Registers the prefabs that scripts load by path, with their animation clips and events.
    /// </summary>
    public static partial class Prefabs
    {
        static bool registered;

        public static void RegisterAll()
        {
            if (registered) return;
            registered = true;
            Engine.BeginBuild();
            RegisterDojo();
            RegisterDungeon();
            Engine.EndBuild();
        }
    }
}
