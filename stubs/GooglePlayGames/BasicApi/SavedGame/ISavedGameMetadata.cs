// Stand-in for the Google Play Games plugin's saved-game metadata.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }
}
