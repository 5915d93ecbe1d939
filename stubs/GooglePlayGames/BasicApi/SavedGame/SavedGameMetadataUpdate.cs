// Stand-in for the Google Play Games plugin's metadata change set for a commit, built with its Builder.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
        /// <summary>The new description, or null to keep the old one.</summary>
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedDescription(string description)
            {
                update.UpdatedDescription = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }
}
