/*
 * Plays one dungeon run through the Play harness and checks that the recorded finish_dungeon event
 * carries the hit counters, last enemy and time AnalyticsData gathered. Afterwards the counters
 * must read zero and the time must stop growing.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>AnalyticsData's counters and the events FireBaseAnalyticsController sends.</summary>
    public class AnalyticsTests
    {
        /// <summary>
        /// Takes the latest event of that name, so earlier ones cannot interfere; Last throws if no
        /// such event was sent and First throws if the parameter is missing, failing the test
        /// either way.
        /// </summary>
        static object Param(string ev, string name)
        {
            var e = FirebaseAnalytics.Events.Last(x => x.Name == ev);
            return e.Parameters.First(p => p.Name == name).Value;
        }

        [Fact]
        public void AFinishedDungeonSendsItsCountersThenClearsThem()
        {
            Play.Start();
            AppController.instance.GS = GameState.Normal;
            // The debug button enters dungeon 1, and the init_dungeon event is checked after three
            // seconds of play.
            Play.Do("click CanvasLobby GotoEnterDungeon 1", "click CanvasLobby GOTODUNGEONDEBUG", "wait 3");
            Assert.Equal(1L, Param("init_dungeon", "id_dungeon"));
            // Walk the floor until a room holds an enemy.
            string[] dirs = { "left", "down", "right", "up" };
            // At most 16 swipes, cycling left, down, right, up with 2.5 seconds each; the loop
            // ends once an Enemy-tagged object exists, and the assert below fails if none
            // appeared.
            for (int i = 0; i < 16 && GameObject.FindGameObjectWithTag("Enemy") == null; i++)
                Play.Do("swipe " + dirs[i % 4], "wait 2.5");
            var enemy = GameObject.FindGameObjectWithTag("Enemy");
            Assert.NotNull(enemy);
            // Four swipes in three directions, a second apart, so fast, medium and strong hits can
            // each be counted.
            Play.Do("swipe up", "wait 1", "swipe up", "wait 1", "swipe right", "wait 1", "swipe down", "wait 1");
            var data = AnalyticsData.instance;
            int fast = data.FastHitsCount, medium = data.MediumHitsCount, strong = data.StrongHitsCount;
            Assert.True(fast > 0 && medium > 0 && strong > 0, fast + " " + medium + " " + strong);
            // With this count, the next assert shows that pausing and escaping sends exactly one
            // event.
            int sent = FirebaseAnalytics.Events.Count;

            Play.Do("click CombatCanvas ActivePause", "click CombatCanvas Escape");
            Assert.Equal(sent + 1, FirebaseAnalytics.Events.Count);
            Assert.Equal("True", Param("finish_dungeon", "is_exit"));
            Assert.Equal((long)fast, Param("finish_dungeon", "fast_hits"));
            Assert.Equal((long)medium, Param("finish_dungeon", "medium_hits"));
            Assert.Equal((long)strong, Param("finish_dungeon", "strong_hits"));
            Assert.Equal(enemy.GetComponent<Enemy>().NameEnemy, Param("finish_dungeon", "last_enemy"));
            // time_inside is sent as whole seconds, truncated: 7.8 seconds inside is sent as 7.
            Assert.Equal((long)(int)data.TimeInside, Param("finish_dungeon", "time_inside"));
            Assert.True(data.TimeInside > 5f);
            Assert.Contains("analytics: finish_dungeon id_dungeon=1 player_level=1", Play.Log);
            // Cleared for the next run, and the clock stopped.
            Assert.Equal(0, data.FastHitsCount + data.MediumHitsCount + data.StrongHitsCount + data.FullCounter);
            // Reading the time, waiting a second and reading again shows the clock no longer runs
            // after the exit.
            float t = data.TimeInside;
            Play.Do("wait 1");
            Assert.Equal(t, data.TimeInside);
        }
    }
}
