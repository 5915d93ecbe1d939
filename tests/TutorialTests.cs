/*
 * Plays the whole first tutorial in one test. After each step it checks the game state, which
 * hints and lobby buttons show, the map's active markers and the analytics lines. The helpers read
 * the active marker ids, enter a dungeon by clicking its marker, flee a fight through pause and
 * escape, and walk into a neighbouring enemy room. The steps must run in this order, because each
 * phase's state decides what the next lobby screen offers. Dojo moves come from DojoTests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The tutorial from the first start to the full-counter training.</summary>
    public class TutorialTests
    {
        static AppController App { get { return AppController.instance; } }

        static bool Shown(string path) { return Play.Find(path) != null; }

        static int[] Markers()
        {
            return Play.Find("MapDungeonList").GetComponent<MapDungeonListController>().mapMarkerList
                .Where(m => m.gameObject.activeSelf).Select(m => m.idDungeon).ToArray();
        }

        static void Enter(int id)
        {
            // First throws when no marker has the id, so a missing dungeon fails the test at this
            // lookup.
            var marker = Play.Find("MapDungeonList").GetComponent<MapDungeonListController>().mapMarkerList.First(m => m.idDungeon == id);
            Play.Do("click " + marker.name + " OnClickMarker");
        }

        static void Flee()
        {
            Play.Do("click CombatCanvas ActivePause", "click CombatCanvas Escape", "wait 3", "click CombatGameController ContinueFleeDungeon", "wait 1");
        }

        static bool EnemyHere() { return CombatGameController.instance._currentEnemy != null; }

        // The swipe that leads to the room on the LEFT, TOP, RIGHT, BOTTOM (the map moves the other way).
        static readonly string[] Toward = { "right", "down", "left", "up" };

        static void IntoAnEnemyRoom()
        {
            var dungeon = DungeonController.instance.currentDungeon;
            int[] next = DungeonController.instance.GetAdjecentsIdRooms(dungeon.currentRoomId);
            // A -1 entry means no room on that side. The first side holding an enemy room is
            // taken, and d = -1 fails the assert when there is none.
            int d = System.Array.FindIndex(next, id => id > -1 && dungeon.roomList[id] is DungeonRoomEnemy);
            Assert.True(d >= 0);
            Play.Do("swipe " + Toward[d], "wait 1");
            Assert.True(EnemyHere());
        }

        [Fact]
        public void TheTutorialWalksFromTheFirstStartToTheFullCounterTraining()
        {
            Play.Start();
            Assert.Equal(GameState.MapDojo, App.GS);
            Assert.True(Shown("HintMapDojo") && Shown("ButtonDojo"));
            Assert.False(Shown("ButtonTavern") || Shown("ButtonStore"));

            // The dojo (its steps are DojoTests').
            Play.Do("click CanvasLobby GoToDojo", "wait 2");
            DojoTests.Slash("up", 2);
            DojoTests.Slash("right", 2);
            DojoTests.Slash("left", 2);
            DojoTests.Slash("down", 2);
            Play.Do("wait 2");
            DojoTests.BlockThenBeatThePuncher();
            Play.Do("wait 3");
            Assert.Equal(GameState.MapGoTavern, App.GS);
            Assert.True(Shown("HintEquip") && Shown("ButtonTavern"));
            Assert.False(Shown("ButtonDojo"));
            Assert.Empty(Markers());

            // The tavern: equip the other weapon in three steps.
            Play.Do("click CanvasLobby GotoTavernScreen");
            Assert.Equal(GameState.TutorialEquipWeapon, App.GS);
            Assert.True(Shown("HintStep1"));
            Play.Do("click TavernCanvas ShowEquipStats 5", "wait 1");
            Assert.True(Shown("HintStep2") && !Shown("HintStep1"));
            // Closing and reopening the weapon list must keep HintStep2 and raise no exception.
            Play.Do("click TavernCanvas CloseButton", "wait 1", "click TavernCanvas ShowEquipStats 5", "wait 1"); // closed and opened again
            Assert.DoesNotContain("Exception", Play.Log);
            Assert.True(Shown("HintStep2"));
            Play.Do("tap Slot1/ItemButton(Clone)");
            Assert.True(Shown("HintStep3"));
            Play.Do("click TavernCanvas EquipEspecific", "wait 1");
            Assert.Equal("Katana", App._Elements[5]._Name);
            Assert.Equal(GameState.MapGoFirstDungeon, App.GS);
            Assert.True(Shown("HintTavernExit") && !Shown("HintStep3"));
            Assert.Contains("analytics: complete_tutorial_phase_2 ", Play.Log);
            Play.Do("click CanvasLobby GoMapScreen");
            Assert.True(Shown("HintGoFirstDungeon"));
            Assert.Equal(new[] { 6 }, Markers());

            // The first dungeon: the way to move, then a potion once hurt.
            Enter(6);
            Assert.Equal(GameState.TutorialNavigation, App.GS);
            Assert.True(Shown("EnterDungeon/HintEnterDungeon"));
            Play.Do("click CanvasLobby GOTODUNGEONDEBUG", "wait 2");
            Assert.Equal(6, Database.instance.dungeonModel.id);
            Assert.True(Shown("HintNavigation"));
            Play.Do("swipe left", "wait 2");
            Assert.False(Shown("HintNavigation"));
            Assert.True(EnemyHere());
            // At most 15 slashes, stopping once the potion hint shows; the HP check below confirms
            // the player was hurt by then.
            for (int i = 0; i < 15 && !Shown("HintPressPotion"); i++) DojoTests.Slash("up", 1);
            Assert.True(Shown("HintPressPotion"));
            var stats = App.PlayerStats;
            float hurt = stats._CRRHP;
            Assert.True(hurt < stats._VT);
            // The potion must raise current HP above the hurt value and move the state to
            // MapGoStore.
            Play.Do("click Tutorial ExecutePotionTutorial");
            Assert.True(stats._CRRHP > hurt);
            Assert.Equal(GameState.MapGoStore, App.GS);
            Flee();
            Assert.Contains("analytics: complete_tutorial_phase_3 ", Play.Log);
            Assert.Equal(GameState.TutorialStore, App.GS);
            Assert.True(Shown("HintGoToStore") && Shown("ButtonStore"));
            Assert.False(Shown("ButtonTavern") || Shown("ButtonDojo"));

            // The store's free chest ends the first tutorial.
            Play.Do("click CanvasLobby GoToStore", "wait 1");
            Assert.True(Shown("HintBuy"));
            Play.Do("click DemoStore Buy3Objects", "click ShopCrate OpenChest", "wait 3", "click ShopCrate Continue", "wait 2");
            Assert.Contains("analytics: complete_tutorial_phase_4 ", Play.Log);
            Assert.Equal(GameState.SecondDungeon, App.GS);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
            Assert.True(Shown("HintExitStore"));
            Play.Do("click CanvasStore GoToLobbyScene", "wait 1");
            Assert.Equal(GameState.Normal, App.GS);
            Assert.Equal(new[] { 1 }, Markers());

            // The second dungeon: the first full counter sends the player to the dojo's training.
            Enter(1);
            // Seeding before the floor is built makes the layout repeatable, so IntoAnEnemyRoom
            // finds an enemy room next to the start.
            UnityEngine.Random.InitState(7); // a floor whose start room neighbours an enemy room
            Play.Do("click CanvasLobby GOTODUNGEONDEBUG", "wait 2");
            Assert.Equal(1, Database.instance.dungeonModel.id);
            IntoAnEnemyRoom();
            // Up to four counters, stopping as soon as the state leaves Normal. The full counter
            // must switch the state to MapDojoFullCounter and set FullCounter5.
            for (int i = 0; i < 4 && App.GS == GameState.Normal; i++) DojoTests.Counter();
            Assert.Equal(GameState.MapDojoFullCounter, App.GS);
            Assert.Equal(1, PlayerPrefs.GetInt("FullCounter5"));
            Play.Do("wait 6");
            Flee();
            Assert.Equal(GameState.TutorialFullCounter, App.GS);
            Assert.True(Shown("HintMapDojo"));
            Assert.False(Shown("ButtonTavern") || Shown("ButtonStore"));
            Assert.Equal(new[] { 5 }, Markers());
            Play.Do("click CanvasLobby GoToDojo");
            Assert.Equal("Dojo", SceneManager.GetActiveScene().name);
            // The training mission must start at 0 of 3 hits with its pop-up shown.
            Assert.Equal("0/3", Play.Find("FullCounterMission/Hits").GetComponent<Text>().text);
            Assert.True(Shown("PopUpText"));
        }
    }
}
