/*
 * Runs seeded trips through Haunted Woods to check what enemies and chests drop. Crawl holds the
 * shared steps: Enter starts past the tutorial, picks the map marker, sets the floor and seeds
 * Unity's random state just before the debug entry, so the layout and loot rolls repeat; Go turns
 * a neighbour id into the swipe that pans the map there; Clear finds a path to the boss by
 * breadth-first search and fights along it. The DropTests then check items, bag icons, coins, the
 * money counter, potions and the loot screen's pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A run in Haunted Woods (dungeon 1, three floors) by a player past the tutorial.</summary>
    static class Crawl
    {
        public static Character Hero => CombatGameController.instance._player.GetComponent<Character>();
        public static DungeonRoom[] Rooms => DungeonController.instance.currentDungeon.roomList;
        public static bool CanMove => DungeonController.instance.camera.getCanInput();
        /// <summary>
        /// Gives the four neighbour ids of a room, the current one by default, with a negative id
        /// on a side without a room.
        /// </summary>
        public static int[] Next(int room = -1) => DungeonController.instance.GetAdjecentsIdRooms(room < 0 ? DungeonController.instance.currentDungeon.currentRoomId : room);
        /// <summary>
        /// Counts live objects by exact name, so spawned copies are found by their (Clone) names.
        /// </summary>
        public static int Count(string name) => Engine.Objects.Count(g => g.name == name);
        public static string Text(string path) => Play.Find(path).GetComponent<Text>().text;

        /// <summary>Enters on a 0-based floor, after what the lobby step does; the seed draws the floor's layout.</summary>
        public static void Enter(int seed, int floor = 0, Action lobby = null)
        {
            Play.StartPastTutorial();
            Play.Do("click MapMarker0 OnClickMarker");
            // The lobby step runs before the seed is set, so whatever it draws cannot shift the
            // floor's layout.
            lobby?.Invoke();
            // _Floor is 0-based: 1 is the second floor.
            AppController.instance._DInf._Floor = floor;
            UnityEngine.Random.InitState(seed);
            Play.Do("click CanvasLobby GOTODUNGEONDEBUG", "wait 3");
        }

        // To the room LEFT, TOP, RIGHT, BOTTOM: a swipe drags the map the other way.
        public static void Go(int room) => Play.Do("swipe " + new[] { "right", "down", "left", "up" }[Array.IndexOf(Next(), room)], "wait 3");

        /// <summary>With a strong blade, walks to the boss (opening chests, beating enemies) and beats it; returns its life.</summary>
        public static float Clear()
        {
            // A weapon damage of 3000 makes each swipe strong enough to end fights in few rounds.
            Hero.Stats._WEAPDAM = 3000;
            int from = DungeonController.instance.currentDungeon.currentRoomId;
            // prev maps each reached room to the one it was reached from; the start maps to
            // itself, which marks it visited.
            var prev = new Dictionary<int, int> { { from, from } };
            for (var todo = new Queue<int>(new[] { from }); todo.Count > 0;)
            {
                int at = todo.Dequeue();
                // Negative ids are sides with no room; rooms already in prev are not queued again,
                // so each room is visited once.
                foreach (int n in Next(at).Where(n => n >= 0 && !prev.ContainsKey(n))) { prev[n] = at; todo.Enqueue(n); }
            }
            var path = new List<int>();
            // Walks back from the boss through prev, inserting at the front, so path runs from the
            // first room after the start to the boss and leaves the start out.
            for (int r = Rooms.First(x => x is DungeonRoomBoss).id; r != from; r = prev[r]) path.Insert(0, r);
            float life = 0;
            foreach (int r in path)
            {
                Go(r);
                // The boss's full life is read on entry, before any swipe lands.
                if (Rooms[r] is DungeonRoomBoss) life = CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.getVT();
                // The cursed chest is tapped again after 5 s because its first tap only shows a
                // warning.
                if (Rooms[r] is DungeonRoomItem) Play.Do("tap Chest(Clone)", "tap ChestDamned(Clone)", "wait 5", "tap ChestDamned(Clone)");
                // Fights until the minimap is back or the dungeon ends, at most 150 rounds: a
                // swipe while an enemy exists, otherwise a wait.
                for (int i = 0; i < 150 && !CanMove && !CombatGameController.instance.EndDungeon; i++)
                    Play.Do(CombatGameController.instance._currentEnemy != null ? "swipe up" : "wait 0.5", "wait 0.7");
            }
            return life;
        }
    }

    /// <summary>Drops of enemies and chests.</summary>
    public class DropTests
    {
        [Fact]
        public void AnItemRoomChestOpensOnceAndDropsAnItemBagAndGold()
        {
            Crawl.Enter(1);
            Crawl.Go(Crawl.Next()[1]); // the item room above the start
            Assert.False(Crawl.CanMove);
            Play.Do("tap Chest(Clone)", "tap Chest(Clone)", "wait 6");

            // Assert.Single fails unless exactly one item was dropped.
            var item = Assert.Single(AppController.instance._DropedElements);
            Assert.InRange(item._LVL, 1, 2); // dungeon level 1: items of levels 1..2
            // The item's name must equal the Database lookup for its object id and lower-cased
            // element type.
            Assert.Equal(Database.instance.GetName(item.IDObject, item.GetElementType().ToLower()), item._Name);
            Assert.True(item.VITExtra > 0 || item.DMG > 0);
            var bags = Play.Find("Combat/Bags").transform;
            Assert.Equal(1, bags.childCount);
            // A bag's sprite is named Bag followed by the item's rarity.
            Assert.Equal("Bag" + item._Rarity, bags.GetChild(0).GetComponent<Image>().sprite.name);

            int gold = DungeonCombatController.instance._Money;
            Assert.InRange(gold, 45, 54); // once, though tapped twice
            Assert.Equal(gold.ToString(), Crawl.Text("Combat/Money"));
            Assert.True(Crawl.CanMove);
        }

        [Fact]
        public void BagsRollUpToDivineAndTheLootScreenPagesThemByEight()
        {
            Crawl.Enter(0);
            for (int i = 0; i < 20; i++) // as an item room's chest drops its bag
                DungeonCombatController.instance._CC.DropElements(Vector3.zero, DropElementType.EQUIPMENT);
            Play.Do("wait 3");
            var found = AppController.instance._DropedElements;
            Assert.Equal(20, found.Count);
            Assert.Contains(found, e => e._Rarity == "Divine");
            var bags = Play.Find("Combat/Bags").transform;
            Assert.Equal(20, bags.childCount);
            Assert.Contains(Enumerable.Range(0, 20), i => bags.GetChild(i).GetComponent<Image>().sprite.name == "BagDivine");

            // Pausing and escaping ends the run and opens the loot screen, whose pages are read
            // next.
            Play.Do("click CombatCanvas ActivePause", "click CombatCanvas Escape", "wait 3");
            var pages = CombatGameController.instance._UICController.CDC.ListPages;
            Assert.Equal(3, pages.Count); // 8 + 8 + 4
            // Every page must hold at least one element button.
            Assert.All(pages, p => Assert.Contains(p.GetComponentsInChildren<Transform>(), t => t.name == "ElementButton(Clone)"));
            Assert.DoesNotContain("Exception", Play.Log);
        }

        [Fact]
        public void TheStartChestAndAnEnemyDropCoinsThatFlyToTheCounter()
        {
            Crawl.Enter(30, 1); // a second floor: its start room holds a chest
            Play.Do("tap ChestStart(Clone)", "wait 2");
            // The number of coins is a random roll; 6 to 25 covers the range expected.
            Assert.InRange(Crawl.Count("Coins(Clone)"), 6, 25);
            Play.Do("wait 1");
            // The start chest also yields a potion, placed first in the active inventory and shown
            // by its sprite name in slot Potion0.
            var potion = AppController.instance.GetInventoryActive()[0];
            Assert.Contains(potion._Name, new[] { "Potion", "UltraPotion", "HiperPotion" });
            Assert.Contains(potion, AppController.instance.InventoryPotions);
            Assert.Equal(potion._Name, Play.Find("Inventory/Potion0").GetComponent<Image>().sprite.name);
            // After 3.5 s more every coin has flown to the counter and is gone.
            Play.Do("wait 3.5");
            Assert.Equal(0, Crawl.Count("Coins(Clone)"));
            int gold = DungeonCombatController.instance._Money;
            Assert.InRange(gold, 45, 54);

            Crawl.Go(Array.Find(Crawl.Next(), r => r >= 0 && Crawl.Rooms[r] is DungeonRoomEnemy));
            // Set after entering the room, so the one swipe that follows kills the enemy.
            Crawl.Hero.Stats._WEAPDAM = 3000;
            Play.Do("swipe up", "wait 1.5");
            Assert.InRange(Crawl.Count("Coins(Clone)"), 6, 25);
            Play.Do("wait 5");
            Assert.Equal(0, Crawl.Count("Coins(Clone)"));
            Assert.Equal(DungeonCombatController.instance._Money.ToString(), Crawl.Text("Combat/Money"));
            // The kill's coins add to the gold the start chest gave.
            Assert.True(DungeonCombatController.instance._Money > gold);
        }

        [Fact]
        public void TheCursedChestWarnsFirstThenVanishesAndTheWayGoesOn()
        {
            Crawl.Enter(0);
            Crawl.Go(Crawl.Next()[0]); // the item room on the left holds the cursed chest
            Play.Do("tap ChestDamned(Clone)");
            // The first tap on the cursed chest only shows the warning banner.
            Assert.Equal("This chest is cursed", Crawl.Text("Banner/Text"));
            Play.Do("wait 4.5");
            // The banner is gone after 4.5 s while the chest is still standing.
            Assert.Null(Play.Find("Banner"));
            Assert.NotNull(Play.Find("ChestDamned(Clone)"));

            Play.Do("tap ChestDamned(Clone)", "wait 2");
            Assert.Equal(0, Crawl.Count("ChestDamned(Clone)"));
            // The cursed chest vanishes without adding any item.
            Assert.Empty(AppController.instance._DropedElements);
            Play.Do("wait 1");
            Assert.True(Crawl.CanMove); // the minimap is back: the run goes on
        }
    }
}
