/*
 * Tests the potion bar in combat and the shopkeeper's sale. Each test enters a dungeon through
 * Crawl.Enter, whose setup callback adds a Potion and an UltraPotion and equips the UltraPotion in
 * bar slot 2. Clicks and taps then go through Play.Do, and the tests check the hero's HP, the
 * gold, inventory ids and the bar. The second test puts the hero in each busy state and checks
 * that no potion is used.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Potions on the bar and the shopkeeper.</summary>
    public class PotionTests
    {
        static AppController App => AppController.instance;

        // Owns a Potion and an UltraPotion and puts the UltraPotion in bar slot 2.
        static void EnterWithPotions(int seed) => Crawl.Enter(seed, 0, () =>
        {
            App.InventoryPotions.Add(new EquipableObject { _Name = "Potion", _function = "CureObject", PW = 15, IDObject = 1 });
            App.InventoryPotions.Add(new EquipableObject { _Name = "UltraPotion", _function = "CureObject", PW = 40, IDObject = 2 });
            // Used as the next free id: the potion bought later gets id 3.
            App.IDPotion = 3;
            Play.Do("click EnterDungeon PressButtonInventory 2", "click EnterDungeon PressButtonPotion UltraPotion");
        });

        [Fact]
        public void ABarPotionHealsByItsPowerAndTheShopkeeperSellsOnePerVisit()
        {
            EnterWithPotions(1);
            var hero = Crawl.Hero.Stats;
            // HP is set to 100 so the heal can be measured. The UltraPotion, of power 40, adds 40%
            // of total life: with VT 500, HP goes from 100 to 300.
            hero._CRRHP = 100;
            Play.Do("click Inventory ExecuteAbility 2");
            Assert.Equal(100 + 0.4f * hero.getVT(), hero.getCurrentHP());
            // Drinking empties slot 2 and removes its icon, and the inventory keeps only potion id
            // 1.
            Assert.Null(App.GetInventoryActive()[2]);
            Assert.Null(Play.Find("Inventory/Potion2"));
            Assert.Equal(new[] { 1 }, App.InventoryPotions.Select(p => p.IDObject));

            DungeonCombatController.instance._Money = 49;
            Play.Do("tap Shopkeeper");
            Assert.Null(Play.Find("Combat"));
            // At 49 gold a 50-gold HiperPotion is refused. The dialog closes and the gold stays
            // 49.
            Play.Do("click NPCDialog SetOptions HiperPotion"); // 50 gold: too dear
            Assert.Null(Play.Find("NPCDialog"));
            Assert.Equal(49, DungeonCombatController.instance._Money);
            // A Potion costs 20 gold (49 to 29) and goes into bar slot 0.
            Play.Do("tap Shopkeeper", "click NPCDialog SetOptions Potion", "wait 2");
            Assert.Equal("29", Crawl.Text("Combat/Money"));
            var bought = App.GetInventoryActive()[0];
            Assert.Equal("Potion", bought._Name);
            Assert.Equal(3, bought.IDObject); // its own id: drinking it removes no other potion
            Assert.Contains(bought, App.InventoryPotions);
            Play.Do("tap Shopkeeper");
            Assert.Null(Play.Find("NPCDialog")); // one visit per floor

            // This bought potion heals 75% of total life: with VT 400, HP goes from 100 to 400.
            // Drinking it leaves potion id 1 in the inventory.
            hero._CRRHP = 100;
            Play.Do("click Inventory ExecuteAbility 0");
            Assert.Equal(100 + 0.75f * hero.getVT(), hero.getCurrentHP());
            Assert.Equal(new[] { 1 }, App.InventoryPotions.Select(p => p.IDObject));
        }

        [Fact]
        public void NoPotionWhileBusyPausedOrAfterTheEndAndNoSaleOnAFullBar()
        {
            EnterWithPotions(30);
            var hero = Crawl.Hero.Stats;
            var bar = App.GetInventoryActive();
            // Slots 0, 1 and 3 are filled; with the UltraPotion in slot 2, the bar is full.
            foreach (int i in new[] { 0, 1, 3 }) bar[i] = new EquipableObject { _Name = "Potion", PW = 15, _position = i };
            DungeonCombatController.instance._Money = 49;
            // With no free slot the sale is refused. No gold is taken and OnceShoopKeeper stays
            // false, so the visit is not used up.
            Play.Do("tap Shopkeeper", "click NPCDialog SetOptions Potion"); // the bar is full
            Assert.Equal(49, DungeonCombatController.instance._Money);
            Assert.False(CombatGameController.instance.OnceShoopKeeper);

            // Slot 2's potion stays through a block, an attack, a pause and the end of the
            // dungeon, and both owned potions are still in the inventory.
            hero._isBlocking = true; // mid-block, then mid-attack
            Play.Do("click Inventory ExecuteAbility 2");
            hero._isBlocking = false;
            hero._isAttacking = true;
            Play.Do("click Inventory ExecuteAbility 2");
            hero._isAttacking = false;
            Assert.NotNull(bar[2]);
            Play.Do("click CombatCanvas ActivePause", "click Inventory ExecuteAbility 2", "click CombatCanvas ClosePause");
            Assert.NotNull(bar[2]);
            CombatGameController.instance.EndDungeon = true; // as once the last boss fell
            Play.Do("click Inventory ExecuteAbility 2");
            Assert.NotNull(bar[2]);
            Assert.Equal(2, App.InventoryPotions.Count);
        }
    }
}
