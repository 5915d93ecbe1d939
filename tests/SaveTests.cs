/*
 * Checks that a session comes back unchanged after a restart on its save folder, and that a start
 * without a folder gives a new game. Items and State flatten the inventory, potions, equipped
 * slots, potion bar, player stats, gold, id counters and the Tutorial pref into one string. A test
 * takes that string, restarts with Play.Start(folder) and compares the string again, so any field
 * that comes back different shows up as a text difference. State re-reads AppController.instance
 * on each call, so the second reading sees whatever instance exists after the restart.
 */
using System.Linq;
using Xunit;
using UnityEngine;

namespace Tests
{
    public class SaveTests
    {
        // All that a saved item holds, read from the live objects.
        static string Items()
        {
            var app = AppController.instance;
            // Potions follow the regular inventory in one list, one line per item, so the restart
            // comparison also fails if the order changes.
            return string.Join("\n", app._Inventory.Concat(app.InventoryPotions).Select(e =>
            {
                // Only EquipableObject entries add their function, PW and position; for any other
                // type the cast gives null and the suffix is empty.
                var p = e as EquipableObject;
                return $"{e.GetType().Name} {e.ID} {e.IDObject} {e._Name} {e._Rarity} lv{e._LVL} set{e.SET} {e.DMG}/{e.DEFBase}/{e.VITExtra} eq={e._Equipped} new={e.IsNew}"
                    + (p == null ? "" : $" {p._function} {p.PW} at{p._position}");
            }));
        }

        static string State()
        {
            var app = AppController.instance;
            var s = app.PlayerStats;
            // Slots list each element's ID when it is equipped and 0 otherwise. The bar lists each
            // active potion's IDObject, with 0 for an empty place. A potion or item that moves to
            // another place therefore also changes the string.
            return Items() + "\nslots " + string.Join(",", app._Elements.Select(e => e._Equipped ? e.ID : 0))
                + "\nbar " + string.Join(",", app.GetInventoryActive().Select(p => p == null ? 0 : p.IDObject))
                + $"\nlv{s._LVL} exp{s._CURREXPLEVEL}/{s._EXPTOTAL} gold{app._MoneyTotal} ids{app.IDObject}/{app.IDPotion} {app.GS} tutorial{PlayerPrefs.GetInt("Tutorial")}";
        }

        [Fact]
        public void ASessionIsTheSameAfterARestart()
        {
            // Home from the second floor of dungeon 1 (its start chest holds a potion), past the first tutorial.
            Crawl.Enter(24, 1);
            string folder = PlayerPrefs.Folder;
            PlayerPrefs.SetInt("Tutorial", 1);
            Play.Do("tap ChestStart(Clone)", "wait 5");
            Crawl.Clear();
            Play.Do("wait 4", "click CombatCanvas Leave", "wait 6", "click CombatGameController ContinueFleeDungeon", "wait 1");
            var app = AppController.instance;
            // These values pin the starting point: 5 items here plus the chest's 3 gives the 8
            // asserted after the store.
            Assert.Equal(2, app.PlayerStats._LVL);
            Assert.Equal(5, app._Inventory.Count);
            Assert.NotNull(app.GetInventoryActive()[0]);

            // Gold for a chest and a second potion off the bar, which the player puts in slot 2.
            app.AddMoney(2500);
            // The potion takes the current IDPotion, and the post-increment advances the counter
            // that State records, so the restart must restore the new value.
            app.InventoryPotions.Add(new EquipableObject { _Name = "UltraPotion", _function = "CureObject", PW = 40, IDObject = app.IDPotion++ });
            // The 2500 gold just added pays for the single Buy3Objects chest. The last two
            // commands put the UltraPotion in bar slot 2, which the assert on index 2 checks.
            Play.Do("click CanvasLobby GotoTavernScreen", "click TavernCanvas ShowEquipStats 5",
                "tap Slot1/ItemButton(Clone)", "click TavernCanvas EquipEspecific", "click TavernCanvas ShowEquipStats 3",
                "tap Slot1/ItemButton(Clone)", "click TavernCanvas EquipEspecific", "click CanvasLobby GoMapScreen",
                "click CanvasLobby GoToStore", "click DemoStore Buy3Objects", "click CanvasStore GoToLobbyScene",
                "click MapDungeonList ShowEnterDungeon 1", "click EnterDungeon PressButtonInventory 2", "click EnterDungeon PressButtonPotion UltraPotion");
            Assert.Equal(8, app._Inventory.Count);
            Assert.Equal("UltraPotion", app.GetInventoryActive()[2]._Name);
            Assert.Equal("Katana", app._Elements[5]._Name);

            // State is captured only after every change. Equal strings after reloading the same
            // folder mean every listed field came back as it was.
            string before = State();
            Play.Start(folder);
            Assert.Equal(before, State());
        }

        [Fact]
        public void ANewFolderIsANewGame()
        {
            // The first session equips the other weapon and adds 100 gold. The second start must
            // show none of this: level 1, no gold, the Bokken back in slot 5 as the only equipped
            // item, and no potions.
            Play.Start();
            Play.Do("click CanvasLobby GotoTavernScreen", "click TavernCanvas ShowEquipStats 5",
                "tap Slot1/ItemButton(Clone)", "click TavernCanvas EquipEspecific", "click CanvasLobby GoMapScreen");
            AppController.instance.AddMoney(100);

            Play.Start();
            var app = AppController.instance;
            Assert.Equal(1, app.PlayerStats._LVL);
            Assert.Equal(0, app._MoneyTotal);
            Assert.Equal(GameState.MapDojo, app.GS);
            Assert.Equal("Bokken", app._Elements[5]._Name);
            Assert.True(app._Elements[5]._Equipped);
            Assert.Equal(1, app._Inventory.Count(e => e._Equipped));
            Assert.Empty(app.InventoryPotions);
        }

        [Fact]
        public void ATutorialStepSurvivesARestart()
        {
            // Play.Start returns the folder it used, and passing that folder back restarts on the
            // same save.
            string folder = Play.Start();
            TutorialController.instance.EndTutorialBasic(); // the dojo's first tutorial is done
            Assert.Equal(GameState.MapGoTavern, AppController.instance.GS);

            Play.Start(folder);
            Assert.Equal(GameState.MapGoTavern, AppController.instance.GS);
            // After the restart the lobby must show this step's tavern hint, and the weapon must
            // be unchanged.
            Assert.NotNull(Play.Find("HintEquip"));
            Assert.Equal("Bokken", AppController.instance._Elements[5]._Name);
        }

        [Fact]
        public void ARestartInsideAStepOpensTheLobbyAtItsMapStep()
        {
            // Quit inside the dojo's first tutorial: the map offers the dojo again.
            string folder = Play.Start();
            Play.Do("click CanvasLobby GoToDojo", "wait 2");
            Assert.Equal(GameState.TutorialBasic, AppController.instance.GS);
            Play.Start(folder);
            // The state at the time of quitting is TutorialBasic, yet the reload must open at
            // MapDojo with only marker 5 active.
            Assert.Equal(GameState.MapDojo, AppController.instance.GS);
            Assert.NotNull(Play.Find("HintMapDojo"));
            Assert.Equal(new[] { 5 }, Play.Find("MapDungeonList").GetComponent<MapDungeonListController>().mapMarkerList
                .Where(m => m.gameObject.activeSelf).Select(m => m.idDungeon));

            // Quit inside the full-counter training: the lobby's own redirect leads to the dojo again.
            PlayerPrefs.SetInt("Tutorial", 1);
            // The prefs and the state are set directly instead of played. The restart must keep
            // TutorialFullCounter, show the dojo hint and log no exception.
            PlayerPrefs.SetInt("FullCounter5", 1);
            AppController.instance.GS = GameState.TutorialFullCounter;
            Play.Start(folder);
            Assert.Equal(GameState.TutorialFullCounter, AppController.instance.GS);
            Assert.NotNull(Play.Find("HintMapDojo"));
            Assert.DoesNotContain("Exception", Play.Log);
        }
    }
}
