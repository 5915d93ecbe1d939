using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The floor built from the dungeon model, the minimap and moving between rooms.</summary>
    public class DungeonFloorTests
    {
        static Dungeon D { get { return DungeonController.instance.currentDungeon; } }

        /// <summary>A save past the tutorial enters a dungeon from the lobby (seeded layout).</summary>
        internal static void Enter(int id)
        {
            Play.Start();
            PlayerPrefs.SetInt("Tutorial", 1);
            AppController.instance.GS = GameState.Normal;
            Play.Do("click MapDungeonList ShowEnterDungeon " + id, "click CanvasLobby GOTODUNGEONDEBUG", "wait 1");
        }

        // The map is dragged (UIdetector): a swipe right shows the room on the left, and so on.
        static readonly string[] SwipeFor = { "right", "down", "left", "up" };

        /// <summary>Swipes toward a neighbour and lets its content spawn.</summary>
        internal static void Go(int room)
        {
            int side = Array.IndexOf(DungeonController.instance.GetAdjecentsIdRooms(D.currentRoomId), room);
            Play.Do("swipe " + SwipeFor[side], "wait 1.5");
        }

        [Fact]
        public void ASwipeMovesToTheNeighbourWhoseContentSpawns()
        {
            Enter(1);
            var dc = DungeonController.instance;
            var dcc = DungeonCombatController.instance;
            var cgc = CombatGameController.instance;
            Assert.Equal(0, D.currentRoomId);
            Assert.False(dc._HUDCooldownAttack.activeSelf); // the minimap is up instead of the bars
            Assert.Equal("Current", D.roomList[0].GetComponent<UnityEngine.UI.Image>().sprite.name);

            // Toward a side with no room nothing happens.
            int[] adj = dc.GetAdjecentsIdRooms(0);
            Vector3 cam = dcc.Cam.transform.position, player = cgc._player.transform.position;
            for (int s = 0; s < 4; s++) if (adj[s] < 0) Play.Do("swipe " + SwipeFor[s]);
            Assert.Equal(0, D.currentRoomId);
            Assert.True(cam == dcc.Cam.transform.position);
            Assert.Null(cgc._currentEnemy);

            int side = Array.FindIndex(adj, a => a > 0);
            var room = D.roomList[adj[side]];
            Assert.IsType<DungeonRoomEnemy>(room); // the seeded layout
            Go(room.id);
            Assert.Equal(room.id, D.currentRoomId);
            Assert.True(D.roomList[0].Clean);
            // The camera glided onto the other backdrop, dressed with the room's assets.
            Vector3 step = dcc.PositionScenario[side].position;
            Assert.True(cam + step == dcc.Cam.transform.position);
            Assert.True(player + step == cgc._player.transform.position);
            Assert.True(dcc.Scenario1.transform.position + step == dcc.Scenario2.transform.position);
            Assert.True(dcc.Scenario2.transform.GetChild(3).GetChild(room.Assets).gameObject.activeSelf);
            Assert.Equal(room.Element + "(Clone)", cgc._currentEnemy.name);
            Assert.True(dcc._spawnEnemyPosition.position == cgc._currentEnemy.transform.position);
            Assert.False(dc.camera.getCanInput()); // no way out while it lives

            // Once it dies the minimap comes back and its clip gives navigation input back.
            cgc._currentEnemy.GetComponent<Enemy>().Stats._CRRHP = 1;
            Play.Do("swipe up", "wait 5");
            Assert.True(cgc._currentEnemy == null); // destroyed
            Assert.True(dc.camera.getCanInput());
            Assert.False(dc._HUDCooldownAttack.activeSelf);

            // A cleared room spawns nothing (the start room would give its chest).
            Go(0);
            Assert.Equal(0, D.currentRoomId);
            Assert.True(dc.camera.getCanInput());
            Assert.DoesNotContain(Engine.Objects, o => o.name == "ChestStart(Clone)");
        }

        [Fact]
        public void AQuickSecondMoveLeavesThePlayerAbleToFight()
        {
            int e = -1;
            for (int seed = 1; e < 0; seed++) { Crawl.Enter(seed); e = Crawl.Next().FirstOrDefault(r => r >= 0 && Crawl.Rooms[r] is DungeonRoomEnemy, -1); }
            var cgc = CombatGameController.instance;
            Go(e);
            cgc._currentEnemy.GetComponent<Enemy>().Stats._CRRHP = 1;
            Play.Do("swipe up");
            for (int i = 0; i < 100 && !Crawl.CanMove; i++) Play.Do("wait 0.05");

            // Back to the start room and at once back again: the second move cuts the player's Enter clip off.
            int back = Array.IndexOf(Crawl.Next(), 0);
            Play.Do("swipe " + SwipeFor[back], "wait 0.3", "swipe " + SwipeFor[(back + 2) % 4], "wait 2");
            Go(Crawl.Next().First(r => r >= 0 && Crawl.Rooms[r] is DungeonRoomEnemy && r != e));
            Assert.False(cgc.Transition);
            var foe = cgc._currentEnemy.GetComponent<Enemy>().Stats;
            float life = foe._CRRHP;
            Play.Do("swipe up", "wait 1");
            Assert.True(foe._CRRHP < life);
        }

        [Fact]
        public void FloorsFollowTheDungeonModel()
        {
            Enter(3);
            foreach (int seed in new[] { 1, 2, 3, 4, 5, 6, 21 }) // 21: the boss room comes from the random growth
            {
                UnityEngine.Random.InitState(seed);
                SceneManager.LoadScene("DungeonSimulator");
                Play.Do("wait 0.1");
                CheckFloor();
            }

            // What each kind of room spawns when entered.
            D.roomList.OfType<DungeonRoomItem>().First().SpawnElement();
            Assert.Contains(Engine.Objects, o => o.name == "Chest(Clone)");
            D.roomList[0].SpawnElement();
            Assert.Contains(Engine.Objects, o => o.name == "ChestStart(Clone)");
            D.roomList[D.roomList.Length - 1].SpawnElement();
            Assert.Equal("Tsukurite(Clone)", CombatGameController.instance._currentEnemy.name);
            Assert.True(CombatGameController.instance.isinBoss);

            // The tutorial dungeon: the first half of the rooms to the right, the rest downward.
            SceneManager.LoadScene("ProvesChin");
            Play.Do("wait 1", "click MapDungeonList ShowEnterDungeon 6", "click CanvasLobby GOTODUNGEONDEBUG", "wait 0.1");
            int n = CheckFloor();
            for (int i = 0; i + 1 < n; i++)
                Assert.Equal(i + 1, DungeonController.instance.GetAdjecentsIdRooms(i)[i + 1 <= n / 2 ? 2 : 3]);
        }

        static int CheckFloor()
        {
            var m = Database.instance.dungeonModel;
            var rooms = D.roomList;
            int n = rooms.Length;
            Assert.InRange(n, m.min_enemy_room + m.min_item_room + 2, m.max_enemy_room + m.max_item_room + 2);
            Assert.IsType<DungeonRoomStart>(rooms[0]);
            Assert.IsType<DungeonRoomBoss>(rooms[n - 1]);
            Assert.Equal(10, rooms[n - 1].IDType); // the boss mark, whichever way the room was grown
            var enemies = m.floor_list[0].enemies;
            Assert.Equal(enemies.Single(e => e.is_boss).asset_name, rooms[n - 1].Element);
            var common = enemies.Where(e => !e.is_boss).Select(e => e.asset_name).ToList();
            Assert.All(rooms.OfType<DungeonRoomEnemy>(), r => Assert.Contains(r.Element, common));
            if (m.id != 6) Assert.Contains(rooms, r => r is DungeonRoomItem);
            for (int i = 0; i < n; i++)
            {
                // A door on each side with a neighbour, none elsewhere; no room stands alone.
                int[] adj = DungeonController.instance.GetAdjecentsIdRooms(i);
                var doors = rooms[i].GetComponentsInChildren<DungeonDoor>();
                Assert.Equal(adj.Count(a => a >= 0), doors.Length);
                Assert.NotEmpty(doors);
                for (int s = 0; s < 4; s++)
                    if (adj[s] >= 0) Assert.Contains(doors, d => d.transform.position == rooms[i].transformList[s].position);
            }
            return n;
        }
    }
}
