/*
 * Checks the lobby map scene ProvesChin and the dungeon entry screen by sending Play command
 * strings. It reads UI Text and Image components by path, and reads requests and analytics lines
 * back from Play.Log. ShownIn reloads the lobby under a chosen GameState to list the active
 * markers. Server outages are simulated with the "server fail" and "server ok" commands, and
 * recovery goes through the ReConect button on DemoLoading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The map of dungeons and entering a dungeon.</summary>
    public class LobbyTests
    {
        static MapMarker[] Markers()
        {
            // The controller's marker list, in list order.
            return Play.Find("MapDungeonList").GetComponent<MapDungeonListController>().mapMarkerList;
        }

        static string Text(string path)
        {
            return Play.Find(path).GetComponent<Text>().text;
        }

        // The lobby loaded again in a tutorial state: the ids of the markers it shows.
        static int[] ShownIn(GameState gs)
        {
            // The state is set before the scene load, and the ids are read one second later in
            // marker order. The last assert of the first test shows the lobby leaves GS at Normal
            // after loading in SecondDungeon.
            AppController.instance.GS = gs;
            SceneManager.LoadScene("ProvesChin");
            Play.Do("wait 1");
            return Markers().Where(m => m.gameObject.activeSelf).Select(m => m.idDungeon).ToArray();
        }

        static EquipableObject Potion(string name, int id)
        {
            // A healing potion of power 15; the caller chooses its name and id.
            return new EquipableObject { _Name = name, _function = "CureObject", PW = 15, IDObject = id };
        }

        [Fact]
        public void TheMapShowsTheServerListByTutorialState()
        {
            Play.Start(); // a new game (MapDojo) fills every marker and shows only the dojo
            var list = Database.instance.dungeonListModel.dungeon_list;
            var markers = Markers();
            Assert.Equal(8, list.Count);
            for (int i = 0; i < markers.Length; i++)
            {
                // Marker i matches list entry i by id, and the level text in its first child
                // matches too. Only id 5 is active in a new game.
                Assert.Equal(list[i].id == 5, markers[i].gameObject.activeSelf);
                Assert.Equal(list[i].id, markers[i].idDungeon);
                Assert.Equal(list[i].level.ToString(), markers[i].transform.GetChild(0).GetComponent<Text>().text);
            }

            // A normal game shows every dungeon except id 6.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8 }, ShownIn(GameState.Normal));
            Assert.Equal(new[] { 5 }, ShownIn(GameState.TutorialFullCounter));
            Assert.Equal(new[] { 6 }, ShownIn(GameState.MapGoFirstDungeon));
            Assert.Empty(ShownIn(GameState.MapGoTavern));
            Assert.Equal(new[] { 1 }, ShownIn(GameState.SecondDungeon));
            Assert.Equal(GameState.Normal, AppController.instance.GS);
        }

        [Fact]
        public void AMapErrorShowsThePopupAndReConectRetries()
        {
            Play.StartPastTutorial();
            Play.Do("server fail");
            SceneManager.LoadScene("ProvesChin");
            // While the server is down, ReConect keeps the error popup and creates no markers.
            Play.Do("wait 1", "click DemoLoading ReConect");
            Assert.NotNull(Play.Find("DemoLoading/ErrorPopup"));
            Assert.Null(Play.Find("MapMarker0"));

            // Once the server is up, one ReConect removes DemoLoading and shows marker 0 at level
            // 1.
            Play.Do("server ok", "click DemoLoading ReConect");
            Assert.Null(Play.Find("DemoLoading"));
            Assert.Equal("1", Text("MapMarker0/Level"));
            // Five GET requests for the dungeon list over the whole session, counted with a regex
            // over Play.Log.
            Assert.Equal(5, Regex.Matches(Play.Log, @"GET \S+/dungeons\?").Count);
        }

        [Fact]
        public void EnterShowsTheDungeonSavesThePotionBarAndLoadsIt()
        {
            // The folder is kept so the game can restart below on the same save.
            string folder = Play.StartPastTutorial();
            var app = AppController.instance;
            app.InventoryPotions.AddRange(new[] { Potion("Potion", 1), Potion("Potion", 2), Potion("UltraPotion", 3) });
            Database.instance.SaveAllInventory(); // a saved game that owns potions

            Play.Do("click MapMarker0 OnClickMarker");
            Assert.Equal("Haunted Woods", Text("DungeonTitle"));
            Play.Do("click MapMarker6 OnClickMarker");
            Assert.Equal("Spider Cave", Text("DungeonTitle"));
            Assert.Equal("Webs cover every corner of the cave.", Text("DungeonDescription"));
            Assert.Equal("3", Text("DungeonLVL"));
            Assert.Equal("12 min", Text("DungeonDuration"));
            // Two owned potions are named Potion, hence "x2".
            Assert.Equal("x2", Text("Potion/Count"));

            // Slot 1 gets the owned UltraPotion. Slot 2 asks for a HiperPotion, which is not
            // owned, so slot 2 stays empty.
            Play.Do("click EnterDungeon PressButtonInventory 1", "click EnterDungeon PressButtonPotion UltraPotion",
                "click EnterDungeon PressButtonInventory 2", "click EnterDungeon PressButtonPotion HiperPotion");
            var bar = app.GetInventoryActive();
            Assert.Equal(3, bar[1].IDObject);
            Assert.Null(bar[2]);
            // Equipping takes the UltraPotion out of the count shown on the screen.
            Assert.Equal("x0", Text("UltraPotion/Count"));
            Assert.Equal("x2", Text("Potion/Count"));
            Assert.Equal("UltraPotion", Play.Find("Slot1").GetComponent<Image>().sprite.name);
            Assert.Null(Play.Find("Slot2").GetComponent<Image>().sprite);
            // The UsableItems save holds exactly one equipped item: UltraPotion at position 1.
            var saved = JsonMapper.ToObject<List<SaveItem>>(UnityEngine.PlayerPrefs.GetString("UsableItems"));
            Assert.Equal("UltraPotion", saved.Single(p => p.Equipped && p.Position == 1).Name);
            Assert.Single(saved, p => p.Equipped);

            Play.Do("click CanvasLobby GOTODUNGEONDEBUG");
            Assert.Equal("DungeonSimulator", SceneManager.GetActiveScene().name);
            // Marker 6 leads to dungeon id 7, and entering logs the matching analytics event.
            Assert.Equal(7, Database.instance.dungeonModel.id);
            Assert.Contains("analytics: init_dungeon id_dungeon=7", Play.Log);

            Play.Start(folder); // the bar comes back from the save
            Assert.Equal("UltraPotion", AppController.instance.GetInventoryActive()[1]._Name);
        }

        [Fact]
        public void EnterErrorsRetryAndTheDojo()
        {
            Play.StartPastTutorial();
            // With no marker chosen the request goes out for id -1, and the error popup opens.
            Play.Do("click CanvasLobby GOTODUNGEONDEBUG"); // no dungeon chosen: id -1, unknown to the server
            Assert.Contains("dungeons/-1", Play.Log);
            Assert.NotNull(Play.Find("DemoLoading/ErrorPopup"));

            Play.Do("click MapMarker0 OnClickMarker", "server fail", "click CanvasLobby GOTODUNGEONDEBUG");
            Assert.NotNull(Play.Find("DemoLoading/ErrorPopup"));
            // A failed enter loads no dungeon model; the retry after "server ok" enters dungeon 1.
            Assert.Null(Database.instance.dungeonModel);
            Play.Do("server ok", "click DemoLoading ReConect");
            Assert.Equal("DungeonSimulator", SceneManager.GetActiveScene().name);
            Assert.Equal(1, Database.instance.dungeonModel.id);

            Play.Start();
            // In a new game, marker 4 (id 5) opens the Dojo scene with no request for that
            // dungeon.
            Play.Do("click MapMarker4 OnClickMarker", "click CanvasLobby GOTODUNGEONDEBUG");
            Assert.Equal("Dojo", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("dungeons/5", Play.Log);
        }
    }
}
