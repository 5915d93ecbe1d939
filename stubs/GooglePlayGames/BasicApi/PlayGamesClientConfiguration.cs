// Stand-in for the Google Play Games plugin's client configuration.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        /// <summary>Saved games can be used only when this is set.</summary>
        public bool EnableSavedGames;
    }
}
