// Stand-in for the Google Play Games plugin's Android side: the device's account.
namespace GooglePlayGames.Android
{
    public class AndroidClient
    {
        /// <summary>The local player: the account the program runs as.</summary>
        public string AccountName => System.Environment.UserName;
    }
}
