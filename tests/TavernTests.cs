/*
 * Exercises the tavern's equipment screen: listing a slot's items, comparing them with what is
 * worn, equipping, unequipping and selling. Each test checks the effect on the shown stats, the
 * avatar's meshes and the saved inventory. StartWithHelmet starts a new game, adds the level 1
 * dungeon reward and any extra commands, then opens the tavern. Every test therefore starts from
 * Bokken equipped, Katana and the helmet. Tavern looks the screen up again on each use. Saved
 * parses the Inventory JSON from PlayerPrefs, so asserts on it check what was written rather than
 * memory.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TavernTests
    {
        static TavernScreen Tavern { get { return Play.Find("TavernCanvas").GetComponent<TavernScreen>(); } }

        static string Text(string path) { return Play.Find(path).GetComponent<Text>().text; }

        // Child 1 of a player's stat: the difference against the shown item.
        static Text Diff(int stat) { return Tavern.StatsPlayer[stat].transform.GetChild(1).GetComponent<Text>(); }

        static List<SaveItem> Saved() { return JsonMapper.ToObject<List<SaveItem>>(PlayerPrefs.GetString("Inventory")); }

        // A new game (Bokken equipped, Katana) plus the helmet reward of the level 1 dungeon, in the tavern.
        static void StartWithHelmet(params string[] more)
        {
            Play.Start();
            Play.Do("click AppController AddLevel1Dungeon", "click AppController AddRewardToInventory");
            // The extra commands run before the tavern opens, so the items they add are already in
            // its lists.
            Play.Do(more);
            Play.Do("click CanvasLobby GotoTavernScreen");
        }

        [Fact]
        public void EquipUnequipSellAndCompareOnWeaponAndHelmet()
        {
            StartWithHelmet();
            var stats = AppController.instance.PlayerStats;
            var ec = Tavern.EC;
            // 83 is the Bokken's damage added to STR; the Katana's 115 later gives 115 - 83 = +32
            // as the diff.
            Assert.Equal((stats._STR + 83).ToString(), Text("StatDMG/Value"));

            // Weapon slot: the equipped Bokken (Normal) first, then the Katana (Rare).
            Play.Do("click TavernCanvas ShowEquipStats 5", "wait 1");
            Assert.Equal("Bokken", Play.Find("Slot0/ItemButton(Clone)/Icon").GetComponent<Image>().sprite.name);
            Play.Do("tap Slot1/ItemButton(Clone)");
            Assert.Equal("KATANA", Text("EquipmentStats/Name"));
            Assert.Equal("DMG: 115", Text("EquipmentStats/DMG"));
            Assert.Equal("+32", Diff(0).text);
            Assert.Equal(Color.green, Diff(0).color);
            Assert.Equal("135 G", Text("ButtonSell/Price"));
            Play.Do("click TavernCanvas EquipEspecific", "wait 1");
            Assert.Equal("Katana", AppController.instance._Elements[5]._Name);
            Assert.Equal((stats._STR + 115).ToString(), Text("StatDMG/Value"));
            Assert.Equal("Katana", Play.Find("SlotWeapon/Icon").GetComponent<Image>().sprite.name);
            // Same compares the shared mesh instance, so the avatar's weapon must use the Katana
            // prefab's mesh loaded from Resources.
            Assert.Same(Resources.Load<GameObject>("Armory/Weapon/Katana/Weapon").GetComponent<MeshFilter>().sharedMesh,
                ec.Weapon.GetComponent<MeshFilter>().sharedMesh);

            // Helmet slot: nothing worn, so the whole stats are the gain; equipping hides the hair.
            Play.Do("click TavernCanvas ShowEquipStats 1", "wait 1", "tap Slot0/ItemButton(Clone)");
            // With no helmet worn the diff equals the helmet's own stats, and equipping adds them:
            // VIT 1000 + 377 = 1377, DEF + 18.
            Assert.Equal("+377", Diff(1).text);
            Assert.Equal("+18", Diff(2).text);
            Play.Do("click TavernCanvas EquipEspecific", "wait 1");
            Assert.Equal("1377", Text("StatVIT/Value"));
            Assert.Equal((stats._DEF + 18).ToString(), Text("StatDEF/Value"));
            Assert.Equal("Rare", Play.Find("SlotHelmet").GetComponent<Image>().sprite.name);
            Assert.False(ec.Hair.activeSelf);
            // The helmet's renderer must sit under the avatar root and be bound to the bone that
            // parents the hair.
            var helmet = ec.Elements[1].GetComponent<SkinnedMeshRenderer>();
            Assert.Equal("HelmetSET1", helmet.sharedMesh.name);
            Assert.Same(ec.avatar.transform, helmet.transform.parent);
            Assert.Same(ec.Hair.transform.parent, helmet.bones[0]);

            // Unequip takes it off again.
            Play.Do("click TavernCanvas ShowEquipStats 1", "wait 1", "click TavernCanvas Unequip", "wait 1");
            Assert.False(AppController.instance._Elements[1]._Equipped);
            Assert.Equal("1000", Text("StatVIT/Value"));
            Assert.True(ec.Hair.activeSelf);
            // The == goes through Unity's overloaded operator, so a destroyed renderer also
            // passes, unlike with Assert.Null.
            Assert.True(ec.Elements[1] == null);
            Assert.Equal("MarcEquipped", Play.Find("SlotHelmet").GetComponent<Image>().sprite.name);

            // The Bokken, now unequipped, compares lower and sells for its price.
            Play.Do("click TavernCanvas ShowEquipStats 5", "wait 1", "tap Slot1/ItemButton(Clone)");
            // This mirrors the earlier diff: 83 - 115 = -32, shown in red.
            Assert.Equal("-32", Diff(0).text);
            Assert.Equal(Color.red, Diff(0).color);
            Play.Do("click TavernCanvas OpenPopUpSell");
            Assert.Equal("Sell for 90 ?", Text("PopUpSell/Text"));
            Play.Do("click TavernCanvas YesSell", "wait 1");
            // A new game starts with 0 gold, so the 90 is the whole sale. Selling the Bokken must
            // leave the worn Katana and its mesh in place.
            Assert.Equal(90, AppController.instance._MoneyTotal);
            Assert.Equal("90", Text("UpperHUD/Gold"));
            Assert.DoesNotContain(AppController.instance._Inventory, e => e._Name == "Bokken");
            Assert.Equal("Katana", AppController.instance._Elements[5]._Name);
            Assert.Same(Resources.Load<GameObject>("Armory/Weapon/Katana/Weapon").GetComponent<MeshFilter>().sharedMesh,
                ec.Weapon.GetComponent<MeshFilter>().sharedMesh);
        }

        [Fact]
        public void OffersFollowTheItemAndViewingClearsTheNewBadge()
        {
            // The second reward, from the level 5 dungeon, adds the Tosei item that the
            // breastplate slot shows below.
            StartWithHelmet("click AppController AddLevel5Dungeon", "click AppController AddRewardToInventory");
            var ts = Tavern;

            // The equipped weapon: no sale, no equip, and a weapon is never unequipped.
            Play.Do("click TavernCanvas ShowEquipStats 5", "wait 1");
            Assert.Equal("BOKKEN", Text("EquipmentStats/Name"));
            // All three buttons are hidden, and their handlers are clicked anyway; the weapon must
            // stay equipped and gold at 0.
            Assert.False(ts.SellButton.activeSelf || ts.EquipButton.activeSelf || ts.UnEquipButton.activeSelf);
            Play.Do("click TavernCanvas OpenPopUpSell", "click TavernCanvas YesSell", "click TavernCanvas Unequip");
            Assert.True(AppController.instance._Elements[5]._Equipped);
            Assert.Equal(0, AppController.instance._MoneyTotal);
            Play.Do("click TavernCanvas CloseButton", "wait 1");

            // The level 5 breastplate at level 1: red frame, sale but no equip; the view clears its badge.
            var badge = ts.ElementsButtons[0].transform.GetChild(2).gameObject;
            Assert.True(badge.activeSelf);
            Play.Do("click TavernCanvas ShowEquipStats 0", "wait 1");
            Assert.True(Play.Find("Slot0/ItemButton(Clone)/RedFrame").activeSelf);
            Assert.True(Play.Find("Slot0/ItemButton(Clone)/New").activeSelf);
            Play.Do("tap Slot0/ItemButton(Clone)");
            // An item at level 5 shown to a level 1 player gets the red frame and no equip button,
            // but it can still be sold.
            Assert.Equal("5", Text("EquipmentStats/Level"));
            Assert.True(ts.SellButton.activeSelf);
            Assert.False(ts.EquipButton.activeSelf);
            Assert.Equal("150 G", Text("ButtonSell/Price"));
            // Viewing clears IsNew in memory, on the list button and in the saved JSON, all before
            // the screen closes.
            Assert.False(AppController.instance._Inventory.Find(e => e._Name == "Tosei").IsNew);
            Assert.Null(Play.Find("Slot0/ItemButton(Clone)/New"));
            Assert.False(Saved().Find(s => s.Name == "Tosei").IsNew);
            Play.Do("click TavernCanvas CloseButton", "wait 1");
            // The slot badge is checked after closing, once the list has been viewed.
            Assert.False(badge.activeSelf);
        }

        [Fact]
        public void PagesOfTenEquippedFirstAndClosingSaves()
        {
            StartWithHelmet();
            // Ten more rewards on top of the first give eleven helmets, which need two pages of
            // ten.
            for (int i = 0; i < 10; i++) { AppController.instance.AddLevel1Dungeon(); AppController.instance.AddRewardToInventory(); }
            AppController.instance.GS = GameState.Normal; // a save past the tutorial
            // The newest item is last in the inventory and so lands on the second page.
            int last = AppController.instance._Inventory[AppController.instance._Inventory.Count - 1].ID;

            // Equip the last helmet: on reopening it leads the first of two pages.
            Play.Do("click TavernCanvas ShowEquipStats 1", "wait 1");
            Assert.Equal(2, Tavern.ListPages.Count);
            // Page two's first button is reached through the page's children, and its ShowStats is
            // called directly.
            Tavern.ListPages[1].transform.GetChild(0).GetChild(0).GetComponent<ButtonTavernScreen>().ShowStats();
            Play.Do("click TavernCanvas EquipEspecific", "wait 1", "click TavernCanvas ShowEquipStats 1", "wait 1");
            // After reopening, the equipped helmet must lead page one, and its Equipped flag must
            // already be in the saved JSON.
            Assert.Equal(last, Tavern.ListPages[0].transform.GetChild(0).GetChild(0).GetComponent<ButtonTavernScreen>().IDObject);
            Assert.True(Saved().Find(s => s.ID == last).Equipped);
        }
    }
}
