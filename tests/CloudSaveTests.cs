/*
 * Drives the cloud-save paths through the Play harness: a katana is equipped and money added,
 * saved to a cloud folder under the test's data folder, replaced by another game and loaded back.
 * The select UI then picks and overwrites the save, and a message deletes it. A second test boots
 * again on the same folder so the cloud save wins, then switches on the editor flag to check that
 * saving, selecting and achievements each log a failure.
 */
using System.IO;
using Xunit;
using UnityEngine;

namespace Tests
{
    public class CloudSaveTests
    {
        /// <summary>
        /// Opens the tavern, shows the equipment with argument 5, taps the item in slot 1, equips
        /// it and returns to the map; the asserts later expect element 5 to read Katana and
        /// inventory slot 1 to hold a Weapon.
        /// </summary>
        static void EquipKatana()
        {
            Play.Do("click CanvasLobby GotoTavernScreen", "click TavernCanvas ShowEquipStats 5",
                "tap Slot1/ItemButton(Clone)", "click TavernCanvas EquipEspecific", "click CanvasLobby GoMapScreen");
        }

        [Fact]
        public void AchievementsSaveLoadSelectAndDeleteTheCloudSave()
        {
            string folder = Play.Start();
            var app = AppController.instance;
            Play.Do("click AppController ShowArchivementsUI");
            Assert.Contains("gpgs: achievements UI opened", Play.Log);

            EquipKatana();
            app.AddMoney(700);
            Play.Do("click AppController SaveData");
            Assert.Contains("GPS: saved savegame", Play.Log);
            Assert.True(File.Exists(Path.Combine(folder, "cloud", "savegame.sav")));

            // Another game in memory and in the offline save; loading brings the cloud one back.
            app.saveData = null;
            Database.instance.SaveAllInventory();
            // Bokken here and Katana after loading show that the name comes back from the cloud
            // file and not from memory.
            Assert.Equal("Bokken", app._Elements[5]._Name);
            Play.Do("click AppController LoadData");
            Assert.Contains("GPS: cloud data loaded", Play.Log);
            Assert.Equal("Katana", app._Elements[5]._Name);
            Assert.IsType<Weapon>(app._Inventory[1]);
            Assert.Equal(700, app._MoneyTotal);
            // The loaded money also reaches PlayerPrefs, not only the AppController total.
            Assert.Equal(700, PlayerPrefs.GetInt("Money"));
            // Reloading the offline save shows the cloud data was written back there as well, with
            // inventory slot 1 still equipped.
            SaveOfflineController.instance.Load();
            Assert.True(SaveOfflineController.instance.saveData.Inventory[1].Equipped);

            // The select UI picks the save; saving through it overwrites that one.
            Play.Do("click AppController LoadDataUI", "click AppController SaveDataUI");
            Assert.Contains("GPS: selected savegame (Saved ", Play.Log);
            // A single .sav file proves that saving through the UI replaced the selected savegame
            // instead of adding a second file.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "cloud"), "*.sav"));

            // Deletion is invoked by message with the save name; afterwards the file is gone and
            // the select UI logs UserClosedUI.
            AppController.instance.gameObject.SendMessage("DeleteGameData", "savegame");
            Assert.Contains("GPS: deleted savegame", Play.Log);
            Assert.False(File.Exists(Path.Combine(folder, "cloud", "savegame.sav")));
            Play.Do("click AppController LoadDataUI");
            Assert.Contains("GPS: no saved game selected (UserClosedUI)", Play.Log);
        }

        [Fact]
        public void ACloudSaveWinsAtTheNextBootAndNothingWorksWithoutSignIn()
        {
            string folder = Play.Start();
            EquipKatana();
            Play.Do("click AppController SaveData");
            AppController.instance.saveData = null;
            Database.instance.SaveAllInventory();
            // A new boot on the same folder, whose offline save holds the Bokken game, loads the
            // cloud save: the log shows SuccessLoadData, bFirstLoad is set and element 5 is the
            // katana again.
            Play.Start(folder);
            Assert.Contains("SuccessLoadData", Play.Log);
            Assert.True(AppController.instance.bFirstLoad);
            Assert.Equal("Katana", AppController.instance._Elements[5]._Name);

            // isEditor is static, so the finally block resets it even if an assert fails, keeping
            // later tests out of editor mode.
            Application.isEditor = true;
            try
            {
                // With the flag on, this boot ends with save, select UI and achievements each
                // logging their failure instead of working.
                Play.Start(folder);
                Play.Do("click AppController SaveData", "click AppController LoadDataUI", "click AppController ShowArchivementsUI");
                Assert.Contains("GPS: open failed (AuthenticationError)", Play.Log);
                Assert.Contains("GPS: no saved game selected (AuthenticationError)", Play.Log);
                Assert.Contains("gpgs: achievements UI unavailable in the editor", Play.Log);
            }
            finally
            {
                Application.isEditor = false;
            }
        }
    }
}
