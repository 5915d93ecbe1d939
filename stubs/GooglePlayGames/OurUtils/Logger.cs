// Stand-in for the Google Play Games plugin's logger: debug lines go to the game's log.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string msg)
        {
            UnityEngine.Debug.Log("gpgs: " + msg);
        }
    }
}
