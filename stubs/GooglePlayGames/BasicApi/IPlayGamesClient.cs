// Stand-in for the Google Play Games plugin's client interface: sign-in, achievements UI, saved games.
using System;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void ShowAchievementsUI();
        ISavedGameClient GetSavedGameClient();
    }
}
