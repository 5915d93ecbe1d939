/*
 * Drives the store scene with Play.Do clicks and checks gold, inventory, saved prefs, the crate
 * sequence and the analytics lines. EnterStore starts a new game and overwrites the state, gold
 * and level before entering, so each test picks its own starting point. BuyAndOpen plays one
 * purchase through the crate and returns the three items it appended. Tests then compare gold, the
 * saved Inventory JSON through SavedItems, and the log. A chest costs 2500, and the first tutorial
 * chest is free.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The store.</summary>
    public class StoreTests
    {
        static AppController App { get { return AppController.instance; } }

        static string Text(string path)
        {
            return Play.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// The values are written before the store opens, so its header and prices read them;
        /// TwoPurchasesInARow asserts the header shows exactly these.
        /// </summary>
        static void EnterStore(GameState gs, int gold, int level)
        {
            Play.Start();
            App.GS = gs;
            App._MoneyTotal = gold;
            App.PlayerStats._LVL = level;
            Play.Do("click CanvasLobby GoToStore");
        }

        // One purchase played through the crate: drop, open, three reveals, continue. The new items.
        static List<Element> BuyAndOpen()
        {
            // The count before buying marks where the purchase appends, so Skip(n) later takes
            // exactly the new items.
            int n = App._Inventory.Count;
            Play.Do("click DemoStore Buy3Objects");
            Assert.NotNull(Play.Find("ShopCrate/Crate"));
            // The buy button must be gone while the crate is shown and must come back after
            // Continue.
            Assert.Null(Play.Find("ButtonBuy"));
            Play.Do("click ShopCrate OpenChest", "wait 3");
            var scc = Play.Find("ShopCrate").GetComponent<ShopCrateController>();
            Assert.All(scc.instantiatedGems, g => Assert.NotNull(g));
            var items = App._Inventory.Skip(n).ToList();
            Assert.Equal(3, items.Count);
            // Reveal i must show item i's name as the icon sprite and its rarity as the frame
            // sprite, so the reveal order follows the inventory order.
            for (int i = 0; i < 3; i++)
            {
                Play.Do("click ShopCrate RevealReward " + i);
                Assert.Equal(items[i]._Name, Play.Find("Icon" + i).GetComponent<Image>().sprite.name);
                Assert.Equal(items[i]._Rarity, Play.Find("Item" + i).GetComponent<SpriteRenderer>().sprite.name);
                // Each rarity's own glow, also after the last purchase's faded out.
                Assert.Equal(0.2f, scc.items[i].transform.GetChild(1).GetComponent<ParticleSystem>().main.startColor.color.a);
            }
            Play.Do("click ShopCrate Continue", "wait 2");
            Assert.NotNull(Play.Find("ButtonBuy"));
            Assert.Null(Play.Find("ShopCrate/Crate"));
            return items;
        }

        static int SavedItems()
        {
            // Counts the entries of the Inventory JSON in PlayerPrefs, so it reflects what was
            // written to the save, not what is in memory.
            return JsonMapper.ToObject<List<SaveItem>>(PlayerPrefs.GetString("Inventory")).Count;
        }

        [Fact]
        public void TwoPurchasesInARow()
        {
            EnterStore(GameState.Normal, 6000, 3);
            int owned = App._Inventory.Count;
            Assert.Equal("DemoStore", SceneManager.GetActiveScene().name);
            Assert.Equal("3", Text("Header/LevelPlayer"));
            Assert.Equal("6000", Text("Header/Gold"));
            Assert.Equal(App.PlayerStats._CURREXPLEVEL + "/" + App.PlayerStats._EXPNEXTLEVEL, Text("Header/PlayerExp"));

            var first = BuyAndOpen();
            // 6000 - 2500 = 3500, asserted in memory, on the header and in prefs, so the purchase
            // writes the gold to the save at once.
            Assert.Equal(3500, App._MoneyTotal);
            Assert.Equal("3500", Text("Header/Gold"));
            Assert.Equal(3500, PlayerPrefs.GetInt("Money"));
            Assert.Equal(owned + 3, SavedItems());
            // The expected line rebuilds the open_chest counts from the returned items, using the
            // rarity strings as the code spells them.
            Assert.Contains(string.Format("analytics: open_chest num_common={0} num_rare={1} num_enchanted={2} num_cursed={3}",
                first.Count(e => e._Rarity == "Normal"), first.Count(e => e._Rarity == "Rare"),
                first.Count(e => e._Rarity == "Encanted"), first.Count(e => e._Rarity == "Damned")), Play.Log);

            var second = BuyAndOpen();
            // 3500 - 2500 = 1000. Six distinct IDs show that the second chest reuses none of the
            // first chest's.
            Assert.Equal(1000, PlayerPrefs.GetInt("Money"));
            Assert.Equal(owned + 6, SavedItems());
            Assert.Equal(6, first.Concat(second).Select(e => e.ID).Distinct().Count());

            Play.Do("click CanvasStore GoToLobbyScene");
            Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
            Assert.Contains("analytics: enter_store player_level=3", Play.Log);
            Assert.Contains("analytics: exit_store bought_chest=2", Play.Log);
        }

        [Fact]
        public void ShortGoldBuysNothingAndRollsFollowTheRules()
        {
            // 2499 is one short of the price: gold, inventory and crate stay as they were, and
            // Money is never written to prefs.
            EnterStore(GameState.Normal, 2499, 1);
            int owned = App._Inventory.Count;
            Play.Do("click DemoStore Buy3Objects");
            Assert.Equal(2499, App._MoneyTotal);
            Assert.Equal(owned, App._Inventory.Count);
            Assert.False(PlayerPrefs.HasKey("Money"));
            Assert.Null(Play.Find("ShopCrate/Crate"));
            Assert.DoesNotContain("open_chest", Play.Log);

            // Level 1 draws from levels 1-2; the third item of each chest is at least Rare.
            App._MoneyTotal = 4 * 2500;
            var bought = new List<Element>();
            for (int i = 0; i < 4; i++) bought.AddRange(BuyAndOpen());
            Assert.All(bought, e => Assert.InRange(e._LVL, 1, 2));
            Assert.Contains(bought, e => e._LVL == 2);
            Assert.Contains(bought, e => e._Rarity == "Normal");
            Assert.Contains(bought, e => e._Rarity == "Divine");
            // Indices 2, 5, 8 and 11 are the third item of each chest.
            for (int i = 2; i < bought.Count; i += 3) Assert.NotEqual("Normal", bought[i]._Rarity);
            Assert.Equal(0, App._MoneyTotal);
        }

        [Fact]
        public void TheTutorialsFirstChestIsFree()
        {
            // Entering with MapGoStore must switch the state to TutorialStore, and the chest must
            // be obtainable with 0 gold.
            EnterStore(GameState.MapGoStore, 0, 1);
            Assert.Equal(GameState.TutorialStore, App.GS);
            Assert.Equal("FREE", Text("ButtonBuy/Price"));
            Assert.NotNull(Play.Find("ButtonBuy/HintBuy"));
            Assert.Null(Play.Find("ButtonClose"));
            Assert.Contains("first_time=True", Play.Log);

            int owned = App._Inventory.Count;
            BuyAndOpen();
            Assert.Equal(0, App._MoneyTotal);
            Assert.Equal(owned + 3, SavedItems());
            Assert.Equal(GameState.SecondDungeon, App.GS);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
            Assert.NotNull(Play.Find("ButtonClose/HintExitStore"));

            // With 0 gold and the free chest used, this click buys nothing: the price shows 2500
            // and the count stays.
            Play.Do("click DemoStore Buy3Objects"); // only the first one is free
            Assert.Equal("2500", Text("ButtonBuy/Price"));
            Assert.Equal(owned + 3, App._Inventory.Count);
        }
    }
}
