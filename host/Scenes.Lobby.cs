using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Make = Host.Build;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The lobby (`ProvesChin`): the map with its markers, the
        /// dungeon entry panel with the potion bar, the tavern (3D player and its canvas), the
        /// tutorial hints and the loading overlay that asks the server for the map.
        /// </summary>
        static void BuildLobby()
        {
            var tc = Make.Add<TutorialController>("Tutorial");

            var canvas = Make.Go("CanvasLobby");
            var clc = canvas.AddComponent<CanvasLobbyController>();
            clc.TC = tc;

            // The map: one marker per dungeon of the server's list, filled by MapDungeonListController.
            var map = Make.Image("MapScreen", canvas.transform).transform;
            var mdlc = Make.Add<MapDungeonListController>("MapDungeonList", map);
            mdlc.CLC = clc;
            mdlc.TC = tc;
            mdlc.mapMarkerList = new MapMarker[8];
            for (int i = 0; i < mdlc.mapMarkerList.Length; i++)
            {
                var m = Make.Image("MapMarker" + i, mdlc.transform, false).gameObject.AddComponent<MapMarker>();
                Make.Text("Level", m.transform);
                m.mapDungeonListController = mdlc;
                mdlc.mapMarkerList[i] = m;
            }
            tc.MDLC = mdlc;
            tc.TavernButton = Make.Button("ButtonTavern", map).gameObject;
            clc.NewObjectIcon = Make.Hidden("NewObjectIcon", tc.TavernButton.transform);
            tc.StoreButton = Make.Button("ButtonStore", map).gameObject;
            tc.IconDojo = Make.Button("ButtonDojo", map).gameObject;
            tc.MapDojo = Make.Hidden("HintMapDojo", map);
            tc.GoFirstDungeon = Make.Hidden("HintGoFirstDungeon", map);
            tc.GoToStore = Make.Hidden("HintGoToStore", map);
            tc.Equip = Make.Hidden("HintEquip", map);
            clc.MapScreen = map.gameObject;

            clc.EDS = EnterDungeonPanel(canvas.transform, tc);
            clc.EnterDungeon = clc.EDS.gameObject;

            // The loading overlay: active at the start, it asks for the map and hides itself.
            var loading = Make.Image("DemoLoading", canvas.transform);
            var dl = loading.gameObject.AddComponent<DemoLoading>();
            dl.mapDungeonListController = mdlc;
            dl.ErrorPopup = Make.Hidden("ErrorPopup", loading.transform);
            clc.DemoLoadingScreen = loading.gameObject;

            var ec = TavernModel(out var tavern3d, out var player, out var positions);
            clc.TavernScreen = tavern3d;
            clc.TS = TavernCanvas(ec, player, positions, tc);
            clc.TavernCanvasScreen = clc.TS.gameObject;
            TutorialHints(tc);
        }

        /// <summary>
        /// Gives every TutorialController field that the scene left empty an object: inactive hint
        /// images under it, the full-counter popups, and its own TutorialEquipWeaponController if
        /// it has none. A scene sets the fields it really has first (the lobby's tavern, store and
        /// dojo buttons...).
        /// </summary>
        static void TutorialHints(TutorialController tc)
        {
            var t = tc.transform;
            GameObject Or(GameObject set, string name, Transform parent) { return set != null ? set : Make.Hidden(name, parent); }
            tc.NavigationMap = Or(tc.NavigationMap, "HintNavigationMap", t);
            tc.CloseButton = Or(tc.CloseButton, "HintCloseButton", t);
            tc.PressPotion = Or(tc.PressPotion, "HintPressPotion", t);
            tc.TavernButton = Or(tc.TavernButton, "HintTavernButton", t);
            tc.StoreButton = Or(tc.StoreButton, "HintStoreButton", t);
            tc.MapDojo = Or(tc.MapDojo, "HintMapDojo", t);
            tc.MapDojoEnterDungeon = Or(tc.MapDojoEnterDungeon, "HintMapDojoEnterDungeon", t);
            tc.Equip = Or(tc.Equip, "HintEquip", t);
            tc.GoFirstDungeon = Or(tc.GoFirstDungeon, "HintGoFirstDungeon", t);
            tc.GoToStore = Or(tc.GoToStore, "HintGoToStore", t);
            tc.IconDojo = Or(tc.IconDojo, "HintIconDojo", t);
            // The full-counter popups; TutorialController rewrites the text (child 1).
            tc.PopUpText = Make.Hidden("PopUpText", t);
            Make.Text("Title", tc.PopUpText.transform, "Full Counter");
            Make.Text("Text", tc.PopUpText.transform, "Block at the end of the enemy's attack to Full Counter");
            tc.PopUpStay = Make.Hidden("PopUpStay", t);
            tc.CloseStore = Or(tc.CloseStore, "HintCloseStore", t);
            tc.BuyHand = Or(tc.BuyHand, "HintBuy", t);
            tc.TapChestHand = Or(tc.TapChestHand, "HintTapChest", t);
            tc.ExitHandStore = Or(tc.ExitHandStore, "HintExitStore", t);
            tc.TutorialExitHand = Or(tc.TutorialExitHand, "HintTavernExit", t);
            if (tc.TEWC == null) tc.TEWC = Make.Add<TutorialEquipWeaponController>("TutorialEquipWeapon", t);
            var w = tc.TEWC.transform;
            tc.TEWC.ExitButton = Or(tc.TEWC.ExitButton, "HintExitButton", w);
            tc.TEWC.ExitPopUp = Make.Hidden("ExitPopUp", w);
            tc.TEWC.EquipWeaponList = new[] { Make.Hidden("HintStep1", w), Make.Hidden("HintStep2", w), Make.Hidden("HintStep3", w) };
        }

        /// <summary>The panel of a chosen dungeon: its texts, the four potion slots, the potion choice popup.</summary>
        static EnterDungeonScreen EnterDungeonPanel(Transform canvas, TutorialController tc)
        {
            var panel = Make.Image("EnterDungeon", canvas, false).transform;
            var eds = panel.gameObject.AddComponent<EnterDungeonScreen>();
            eds.DungeonTitle = Make.Text("DungeonTitle", panel);
            eds.DungeonDescription = Make.Text("DungeonDescription", panel);
            eds.DungeonLVL = Make.Text("DungeonLVL", panel);
            eds.DungeonDuration = Make.Text("DungeonDuration", panel);
            eds.ImageSlots = new Image[4];
            for (int i = 0; i < 4; i++) eds.ImageSlots[i] = Make.Image("Slot" + i, panel);
            eds.LittlePotionImage = Make.Image("Potion", panel);
            eds.LittlePotionText = Make.Text("Count", eds.LittlePotionImage.transform);
            eds.MediumPotionImage = Make.Image("UltraPotion", panel);
            eds.MediumPotionText = Make.Text("Count", eds.MediumPotionImage.transform);
            eds.HighPotionImage = Make.Image("HiperPotion", panel);
            eds.HighPotionText = Make.Text("Count", eds.HighPotionImage.transform);
            eds.PopUp = Make.Hidden("PotionPopUp", panel);
            eds.ButtonTavern = Make.Button("ButtonGoTavern", panel).gameObject;
            tc.MapDojoEnterDungeon = Make.Hidden("HintEnterDungeon", panel);
            return eds;
        }

        /// <summary>
        /// The tavern's 3D side: the player model (skeleton, hair, weapon and sheath) with its
        /// EquipController, Stitcher and ArmoryController, and the viewpoints it turns to.
        /// </summary>
        static EquipController TavernModel(out GameObject root, out GameObject player, out Dictionary<string, Transform> positions)
        {
            root = Make.Go("Tavern", null, false);
            player = Make.Go("TavernPlayer", root.transform);
            player.AddComponent<Animator>();
            var bones = new Dictionary<string, Transform>();
            var avatar = Make.Go("Avatar", player.transform);
            bones["Hips"] = Make.Go("Hips", avatar.transform).transform;
            bones["Spine"] = Make.Go("Spine", bones["Hips"]).transform;
            bones["Chest"] = Make.Go("Chest", bones["Spine"]).transform;
            bones["Head"] = Make.Go("Head", bones["Chest"]).transform;
            bones["ArmL"] = Make.Go("ArmL", bones["Chest"]).transform;
            bones["ArmR"] = Make.Go("ArmR", bones["Chest"]).transform;
            bones["LegL"] = Make.Go("LegL", bones["Hips"]).transform;
            bones["LegR"] = Make.Go("LegR", bones["Hips"]).transform;

            var ec = player.AddComponent<EquipController>();
            player.AddComponent<Stitcher>();
            player.AddComponent<ArmoryController>().EC = ec;
            ec.avatar = avatar;
            ec.Hair = Make.Add<SkinnedMeshRenderer>("Hair", bones["Head"]).gameObject;
            ec.Weapon = Make.Add<MeshFilter>("Weapon", bones["ArmR"]).gameObject;
            ec.Weapon.AddComponent<MeshRenderer>();
            ec.Sheath = Make.Add<MeshFilter>("Sheath", bones["Hips"]).gameObject;
            ec.Sheath.AddComponent<MeshRenderer>();
            ec.Elements = new GameObject[6];
            ec._ElementsList = Prefabs.Armour;

            positions = new Dictionary<string, Transform>();
            foreach (var (name, angle) in new[] { ("OriginalPosition", 180f), ("HelmetPosition", 160f), ("ArmorPosition", 180f), ("TrousersPosition", 200f), ("WeaponPosition", 90f), ("ForearmPostion", 135f), ("LegPostion", 225f) })
            {
                var p = Make.Go(name, root.transform).transform;
                p.eulerAngles = new Vector3(0, angle, 0);
                positions[name] = p;
            }
            player.transform.rotation = positions["OriginalPosition"].rotation;
            return ec;
        }

        /// <summary>
        /// The tavern's canvas (tag TavernCanvas) with TavernScreen: the six slot buttons, the
        /// player's stats, the item popup with its pages of item buttons, stats, equip, unequip
        /// and sell, the header and the equip-weapon tutorial.
        /// </summary>
        static TavernScreen TavernCanvas(EquipController ec, GameObject player, Dictionary<string, Transform> pos, TutorialController tc)
        {
            var canvas = Make.Go("TavernCanvas", null, false);
            canvas.tag = "TavernCanvas";
            var ts = canvas.AddComponent<TavernScreen>();
            var t = canvas.transform;
            ts.EC = ec;
            ts.Player = player;
            ts.OriginalPosition = pos["OriginalPosition"];
            ts.HelmetPosition = pos["HelmetPosition"];
            ts.ArmorPosition = pos["ArmorPosition"];
            ts.TrousersPosition = pos["TrousersPosition"];
            ts.WeaponPosition = pos["WeaponPosition"];
            ts.ForearmPostion = pos["ForearmPostion"];
            ts.LegPostion = pos["LegPostion"];
            ts.ListPages = new List<GameObject>();

            (ts.LevelPlayer, ts.PlayerExp, ts.PlayerEXPBar, ts.Gold) = PlayerHeader("UpperHUD", t);
            ts._LVLPlayer = Make.Text("LvPlayer", t);

            // Slot buttons, index = type id: child 0 the item icon, 1 a frame, 2 the new badge.
            ts.EquipElements = Make.Ui("EquipElements", t);
            ts.ElementsButtons = new GameObject[6];
            string[] slots = { "Breastplate", "Helmet", "Trousers", "Legs", "Forearm", "Weapon" };
            for (int i = 0; i < 6; i++)
            {
                var b = Make.Button("Slot" + slots[i], ts.EquipElements.transform).transform;
                Make.Image("Icon", b);
                Make.Image("Frame", b);
                Make.Hidden("New", b);
                ts.ElementsButtons[i] = b.gameObject;
            }

            // Player stats: child 0 the value, child 1 the difference with the shown item.
            var stats = Make.Ui("StatsPlayer", t).transform;
            string[] statNames = { "DMG", "VIT", "DEF", "AG", "PR", "LCK", "MC", "EV" };
            ts.StatsPlayer = new GameObject[statNames.Length];
            for (int i = 0; i < statNames.Length; i++)
            {
                var s = Make.Ui("Stat" + statNames[i], stats).transform;
                Make.Text("Value", s);
                Make.Text("Diff", s);
                ts.StatsPlayer[i] = s.gameObject;
            }

            // The popup of one slot: pages of ten item buttons side by side.
            ts.PopUpScroll = Make.Image("PopUpScroll", t, false).gameObject;
            // Its closing animation hides it at the end (Activate.Desactivate as the clip's event).
            ts.PopUpScroll.AddComponent<Activate>();
            ts.PopUpScroll.AddComponent<Animator>().AddClip("Desactivate", 0.2f, false, Make.Ev(0.2f, "Desactivate"));
            ts.HSSContent = Make.Ui("HSSContent", ts.PopUpScroll.transform);
            ts.HSS = ts.HSSContent.AddComponent<HorizontalScrollSnap>();
            ts.Content = Make.Ui("Content", ts.HSSContent.transform);
            ts.HSS.content = ts.Content.transform;
            ts.Page = Make.Page(10);
            ts.ElementButton = TavernItemButton();

            // The shown item's stats sit in the popup beside the equipped item's backdrop (PopUpInfo).
            ts.PopUpInfo = Make.Hidden("PopUpInfo", ts.PopUpScroll.transform);
            var info = Make.Image("EquipmentStats", ts.PopUpScroll.transform, false).transform;
            ts.EquipmentStatsGO = info.gameObject;
            ts.ElementImage = Make.Image("ElementImage", info);
            ts.ElementMarkerImage = Make.Image("ElementMarker", info);
            Make.Image("Glow", ts.ElementMarkerImage.transform);
            Make.Hidden("RedFrame", ts.ElementMarkerImage.transform);
            ts.ElementTitleImage = Make.Image("ElementTitle", info);
            ts.TitleSprites = new[] { "Normal", "Rare", "Encanted", "Damned" }.Select(n => Make.Sprite("Title" + n)).ToArray();
            string[] statTexts = { "Name", "Kind", "Level", "Set", "DMG", "DEF", "VIT", "Price", "LevelLabel" };
            ts.EquipStats = new Text[statTexts.Length];
            for (int i = 0; i < statTexts.Length; i++) ts.EquipStats[i] = Make.Text(statTexts[i], info);
            ts.EquipStats[8].text = "LV";
            ts.EquipButton = Make.Button("ButtonEquip", info, false).gameObject;
            ts.UnEquipButton = Make.Button("ButtonUnequip", info, false).gameObject;
            ts.NormalSellGO = Make.Ui("NormalSell", info);
            ts.SellButton = Make.Button("ButtonSell", ts.NormalSellGO.transform, false).gameObject;
            Make.Image("Coin", ts.SellButton.transform);
            Make.Text("Price", ts.SellButton.transform);
            ts.PopUpSell = Make.Hidden("PopUpSell", info);
            ts.TextPopUpSell = Make.Text("Text", ts.PopUpSell.transform);

            ts.CloseButton1 = Make.Button("ButtonClose1", t, false).gameObject;
            ts.CloseButton2 = Make.Button("ButtonClose2", t, false).gameObject;
            ts.ButtonCloseCharacterSmall = Make.Button("ButtonCloseCharacterSmall", t, false).gameObject;
            ts.ButtonCloseCharacterBig = Make.Button("ButtonCloseCharacterBig", t, false).gameObject;
            ts.CanRotateGameObject = Make.Image("RotateArea", t).gameObject;

            // The way out (back to the map), hidden by the equip-weapon tutorial until its last step.
            tc.TEWC = Make.Add<TutorialEquipWeaponController>("TutorialEquipWeapon", t);
            tc.TEWC.ExitButton = Make.Button("ButtonExit", t).gameObject;
            tc.TutorialExitHand = Make.Hidden("HintTavernExit", tc.TEWC.ExitButton.transform);
            return ts;
        }

        /// <summary>An item button: 0 rarity frame, 1 item icon, 2 red frame (level too high), 3 new badge.</summary>
        static GameObject TavernItemButton()
        {
            var b = Make.Image("ItemButton", null);
            b.gameObject.AddComponent<ButtonTavernScreen>();
            Make.Image("Rarity", b.transform);
            Make.Image("Icon", b.transform);
            Make.Hidden("RedFrame", b.transform);
            Make.Hidden("New", b.transform);
            Engine.MakePrefab(b.gameObject);
            return b.gameObject;
        }
    }
}
