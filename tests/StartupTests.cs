using Xunit;
using UnityEngine.SceneManagement;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void BootReachesTheLobbyWithTheMapFromTheServer()
        {
            Play.Start();
            Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
            Assert.Contains("SuccessGetTime", Play.Log);
            Assert.NotNull(Database.instance.dungeonListModel);
        }
    }
}
