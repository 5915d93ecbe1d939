/*
 * Checks the boot chain that ends in the lobby scene, ProvesChin. The first test finds each step's
 * log message and requires their positions to rise: server time, sign-in, cloud save read, failed
 * data load, lobby scene. The second test covers failures. Without server time, boot stays in the
 * Boot scene. A failed sign-in with Application.isEditor set still reaches the lobby on the
 * offline save.
 */
using Xunit;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void BootRunsItsChainToTheLobby()
        {
            Play.Start();
            Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
            string log = Play.Log;
            int time = log.IndexOf("SuccessGetTime"), login = log.IndexOf("SucccesLogin");
            int cloud = log.IndexOf("GPS: reading savegame"), data = log.IndexOf("FailLoadData"), lobby = log.IndexOf("scene: ProvesChin");
            // IndexOf gives -1 for a missing message, so this chain fails if any step is absent or
            // out of order, and it reports the whole log.
            Assert.True(0 < time && time < login && login < cloud && cloud < data && data < lobby, log);
            // No cloud save yet: the offline one (a new game) stays, and the lobby got its map.
            Assert.False(AppController.instance.bFirstLoad);
            Assert.Equal(GameState.MapDojo, AppController.instance.GS);
            Assert.NotNull(Database.instance.dungeonListModel);
        }

        [Fact]
        public void BootStaysWhenTheServerTimeFails_AFailedSignInGoesOnOffline()
        {
            Play.Start(serverUp: false);
            Play.Do("wait 3");
            Assert.Contains("FailGetTime", Play.Log);
            Assert.DoesNotContain("SuccessGetTime", Play.Log);
            Assert.Equal("Boot", SceneManager.GetActiveScene().name);

            // The flag is reset in finally so a failing assert cannot leave it set for later
            // tests.
            Application.isEditor = true;
            try
            {
                Play.Start();
                Play.Do("wait 3");
                Assert.Contains("SuccessGetTime", Play.Log);
                Assert.Contains("FailLogin", Play.Log);
                Assert.DoesNotContain("GPS: reading", Play.Log);
                Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
                // The offline save was loaded before the sign-in.
                Assert.Equal(1, AppController.instance.PlayerStats._LVL);
                Assert.Equal(2, AppController.instance._Inventory.Count);
            }
            finally
            {
                Application.isEditor = false;
            }
        }
    }
}
