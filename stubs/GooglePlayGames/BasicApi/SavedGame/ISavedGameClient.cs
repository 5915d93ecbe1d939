// Stand-in for the Google Play Games plugin's saved-game client interface.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        /// <summary>Lets the player pick a saved game.</summary>
        void ShowSelectSavedGameUI(string uiTitle, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        /// <summary>Writes the data (and the metadata changes) of an opened saved game.</summary>
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
        void Delete(ISavedGameMetadata metadata);
    }
}
