// Stand-in for the Google Play Games plugin's editor client: no service, so sign-in and every call fail.
using System;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient, ISavedGameClient
    {
        public void Authenticate(Action<bool> callback)
        {
            Logger.d("sign-in unavailable in the editor");
            callback(false);
        }

        public bool IsAuthenticated() => false;

        public void ShowAchievementsUI() => Logger.d("achievements UI unavailable in the editor");

        /// <summary>
        /// Returns this client, so every saved-game call reports AuthenticationError, whereas the
        /// plugin's DummyClient gives null here.
        /// </summary>
        public ISavedGameClient GetSavedGameClient() => this;

        public void ShowSelectSavedGameUI(string uiTitle, Action<SelectUIStatus, ISavedGameMetadata> callback)
            => callback(SelectUIStatus.AuthenticationError, null);

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            => callback(SavedGameRequestStatus.AuthenticationError, null);

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            => callback(SavedGameRequestStatus.AuthenticationError, null);

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
            => callback(SavedGameRequestStatus.AuthenticationError, null);

        public void Delete(ISavedGameMetadata metadata) => Logger.d("delete unavailable in the editor");
    }
}
