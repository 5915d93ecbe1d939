// Stand-in for the Google Play Games plugin's saved-game enums (the values the game meets).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }

    public enum DataSource { ReadCacheOrNetwork }

    public enum ConflictResolutionStrategy { UseMostRecentlySaved }
}
