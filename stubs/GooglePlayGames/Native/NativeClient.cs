// Stand-in for the Google Play Games plugin's device client: the local player signs in, and saved
// games are files in a local folder (<name>.sav holds the data, <name>.txt the description).
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient, ISavedGameClient
    {
        /// <summary>The saved games' folder (the host sets it).</summary>
        public static string SaveFolder;

        readonly PlayGamesClientConfiguration config;
        readonly AndroidClient device;
        bool signedIn;

        public NativeClient(PlayGamesClientConfiguration config, AndroidClient device)
        {
            this.config = config;
            this.device = device;
        }

        static string Folder => Directory.CreateDirectory(SaveFolder).FullName;

        static string DataPath(string filename) => Path.Combine(Folder, filename + ".sav");

        static string DescriptionPath(string filename) => Path.Combine(Folder, filename + ".txt");

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once with no service or account check, and the callback always
            // gets true, unlike the plugin, which asks Play Games services.
            signedIn = true;
            Logger.d("signed in as " + device.AccountName);
            callback(true);
        }

        public bool IsAuthenticated() => signedIn;

        public void ShowAchievementsUI() => Logger.d(signedIn ? "achievements UI opened" : "achievements UI: not signed in");

        public ISavedGameClient GetSavedGameClient()
        {
            if (!config.EnableSavedGames)
                throw new InvalidOperationException("saved games are not enabled in the configuration");
            return this;
        }

        public void ShowSelectSavedGameUI(string uiTitle, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Logger.d("select UI: " + uiTitle);
            if (!signedIn) { callback(SelectUIStatus.AuthenticationError, null); return; }
            // No picker is shown: the name that sorts first ordinally among the .sav files counts
            // as the player's choice, and UserClosedUI is reported when the folder holds none.
            string first = Directory.GetFiles(Folder, "*.sav").Select(Path.GetFileNameWithoutExtension)
                .OrderBy(n => n, StringComparer.Ordinal).FirstOrDefault();
            if (first == null) callback(SelectUIStatus.UserClosedUI, null);
            else callback(SelectUIStatus.SavedGameSelected, new SavedGame(first));
        }

        // One local copy: there is no cache to skip and no conflict to resolve.
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn) callback(SavedGameRequestStatus.AuthenticationError, null);
            else callback(SavedGameRequestStatus.Success, new SavedGame(filename));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            File.WriteAllBytes(DataPath(metadata.Filename), data);
            if (update.UpdatedDescription != null) File.WriteAllText(DescriptionPath(metadata.Filename), update.UpdatedDescription);
            callback(SavedGameRequestStatus.Success, new SavedGame(metadata.Filename));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            if (!signedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            string path = DataPath(metadata.Filename);
            callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            File.Delete(DataPath(metadata.Filename));
            File.Delete(DescriptionPath(metadata.Filename));
            Logger.d("deleted " + metadata.Filename);
        }

        class SavedGame : ISavedGameMetadata
        {
            public string Filename { get; }
            public string Description { get; }

            public SavedGame(string filename)
            {
                Filename = filename;
                string path = DescriptionPath(filename);
                Description = File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }
    }
}
