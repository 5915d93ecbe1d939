using System.Collections.Generic;
using UnityEngine;
using Make = Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// A dungeon floor: the combat rig, the two backdrops that leapfrog from room to room, the
        /// minimap (DungeonController builds the floor's rooms in it, DungeonCamera slides them),
        /// the drops (ChestController), the shopkeeper and the tutorial hints.
        /// </summary>
        static void BuildDungeonSimulator()
        {
            var rig = CombatRig.Make();
            var dcc = rig.DCC;

            // Where the next backdrop goes, by DungeonCamDirEnum (LEFT, TOP, RIGHT, BOTTOM).
            Vector3[] offsets = { new Vector3(-60f, 0f, 0f), new Vector3(0f, 0f, 60f), new Vector3(60f, 0f, 0f), new Vector3(0f, 0f, -60f) };
            dcc.PositionScenario = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                dcc.PositionScenario[i] = Make.Go("Position" + (DungeonCamDirEnum)i, dcc.transform).transform;
                dcc.PositionScenario[i].localPosition = offsets[i];
            }
            dcc.Scenario1 = Backdrop("Scenario1");
            dcc.Scenario2 = Backdrop("Scenario2");

            var cc = Make.Add<ChestController>("ChestController");
            cc.ChestNormal = Resources.Load<GameObject>("Objects/BagNormal");
            cc.ChestRare = Resources.Load<GameObject>("Objects/BagRare");
            cc.ChestEncanted = Resources.Load<GameObject>("Objects/BagEncanted");
            cc.ChestDamned = Resources.Load<GameObject>("Objects/BagDamned");
            cc.ChestLegendary = Resources.Load<GameObject>("Objects/BagDivine");
            cc.Potion = Resources.Load<GameObject>("Objects/PotionDrop");
            // Item kinds by level and set; every dungeon level's window [level-2, level] meets one.
            cc._SpawnablesList = new[]
            {
                Spawn(1, 1, "Weapon", "Helmet", "Trousers"),
                Spawn(2, 1, "Breastplate", "Legs", "Forearm"),
                Spawn(4, 1, "Weapon", "Breastplate", "Helmet", "Trousers", "Legs", "Forearm"),
                Spawn(6, 2, "Weapon", "Breastplate", "Helmet", "Trousers", "Legs", "Forearm"),
                Spawn(9, 2, "Weapon", "Breastplate", "Helmet", "Trousers", "Legs", "Forearm"),
                Spawn(11, 2, "Weapon", "Breastplate", "Helmet", "Trousers", "Legs", "Forearm"),
            };
            cc._ObjectsSpawnables = new List<ChestController.ObjectsSpawnables>();
            dcc._CC = cc;

            // The shopkeeper stands by the player in every room (it moves with the game controller).
            var shop = Make.Go("Shopkeeper", rig.CGC.transform);
            shop.transform.localPosition = new Vector3(2f, 0f, 3f);
            shop.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
            shop.AddComponent<Shopkeeper>();

            var dc = Make.Add<DungeonController>("DungeonController");
            dc.DCC = dcc;
            dc.currentDungeon = dc.gameObject.AddComponent<Dungeon>();
            dc._HUDCooldownAttack = rig.CGC._UICController.Bars;
            dc.ActualDungeon = Make.Sprite("Current");

            // The minimap: its clips give navigation input once shown and the HUD back once hidden.
            var minimap = Make.Ui("MiniMap", rig.Canvas.transform);
            minimap.AddComponent<MiniMap>();
            var anim = minimap.AddComponent<Animator>();
            anim.AddClip("Activate", 0.5f, false, Make.Ev(0.5f, "ActiveMiniMap"));
            anim.AddClip("Desactivate", 0.3f, false, Make.Ev(0.3f, "OffMiniMap"));
            dc._MiniMap = minimap;
            var map = Make.Ui("Map", minimap.transform);
            dc.CanvasPosition = map;
            dc.PositionCanvas = Make.Ui("Origin", map.transform);
            Make.Ui("Rooms", map.transform);
            var close = Make.Button("CloseButton", minimap.transform).gameObject;

            dc.camera = Make.Add<DungeonCamera>("MiniMapCamera");

            var doorV = Make.Image("DoorVertical", null).gameObject.AddComponent<DungeonDoor>();
            var doorH = Make.Image("DoorHorizontal", null).gameObject.AddComponent<DungeonDoor>();
            Engine.MakePrefab(doorV.gameObject);
            Engine.MakePrefab(doorH.gameObject);
            dc.dungeonRoomStartPrefab = Room<DungeonRoomStart>("RoomStart", "Start", doorV, doorH);
            dc.dungeonRoomEnemyPrefab = Room<DungeonRoomEnemy>("RoomEnemy", "Enemy", doorV, doorH);
            dc.dungeonRoomItemPrefab = Room<DungeonRoomItem>("RoomItem", "Item", doorV, doorH);
            dc.dungeonRoomBossPrefab = Room<DungeonRoomBoss>("RoomBoss", "Boss", doorV, doorH);

            // Last: its Awake starts the scene's tutorial step on the objects above.
            var tc = Make.Add<TutorialController>("Tutorial");
            tc.NavigationMap = Make.Hidden("HintNavigation", minimap.transform);
            tc.CloseButton = close;
            tc.PressPotion = Make.Hidden("HintPressPotion", rig.Canvas.transform.Find("Inventory"));
            TutorialHints(tc);
        }

        /// <summary>A backdrop: its child 3 holds the five decoration sets a room may show.</summary>
        static GameObject Backdrop(string name)
        {
            var b = Make.Go(name);
            Make.Go("Floor", b.transform);
            Make.Go("Walls", b.transform);
            Make.Go("Ceiling", b.transform);
            var assets = Make.Go("Assets", b.transform);
            for (int i = 0; i < 5; i++) Make.Go("Assets" + i, assets.transform, false);
            return b;
        }

        static ChestController._Spawnables Spawn(int level, int set, params string[] kinds)
        {
            return new ChestController._Spawnables { Level = level, Set = set, Spawnables = kinds };
        }

        /// <summary>
        /// A minimap room prefab: its image (unknown until it neighbours the current room, then
        /// its kind's sprite) and the four side markers (LEFT, TOP, RIGHT, BOTTOM) that size the
        /// room and place its doors.
        /// </summary>
        static T Room<T>(string name, string kind, DungeonDoor vertical, DungeonDoor horizontal) where T : DungeonRoom
        {
            var image = Make.Image(name, null);
            image.sprite = Make.Sprite("Unknown");
            var room = image.gameObject.AddComponent<T>();
            room.RoomSprite = Make.Sprite(kind);
            string[] sides = { "Left", "Top", "Right", "Bottom" };
            Vector3[] at = { new Vector3(-25f, 0f, 0f), new Vector3(0f, 25f, 0f), new Vector3(25f, 0f, 0f), new Vector3(0f, -25f, 0f) };
            room.transformList = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                room.transformList[i] = Make.Ui(sides[i], room.transform).transform;
                room.transformList[i].localPosition = at[i];
            }
            room.dungeonDoorPrefabVertical = vertical;
            room.dungeonDoorPrefabHorizontal = horizontal;
            Engine.MakePrefab(room.gameObject);
            return room;
        }
    }
}
