/*
 * Builds the demo store scene in code and wires the pieces together. BuildStore makes the tutorial
 * controller, a store canvas with the player header and buttons, the store controller with its
 * level table, and the crate controller with three reward slots, the crate model and per-rarity
 * effects. Each object is linked to the controllers that use it as soon as it exists. The tutorial
 * controller is passed to TutorialHints last, after its hint fields are set.
 */
using System.Collections.Generic;
using UnityEngine;
using Make = Host.Build;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The store (`DemoStore`): DemoStoreController with its spawn table, the crate of
        /// ShopCrateController (its animators, reward slots, particles, buttons) and the header.
        /// </summary>
        static void BuildStore()
        {
            // Made first so the close, buy and chest-tap hints can be assigned to it as each
            // button is built.
            var tc = Make.Add<TutorialController>("Tutorial");

            var canvas = Make.Go("CanvasStore");
            var dscc = canvas.AddComponent<DemoStoreCanvasController>();
            var ct = canvas.transform;
            (dscc.LevelPlayer, dscc.PlayerExp, dscc.PlayerEXPBar, dscc.Gold) = PlayerHeader("Header", ct);
            dscc.Close = Make.Button("ButtonClose", ct).gameObject;
            tc.CloseStore = dscc.Close;
            tc.ExitHandStore = Make.Hidden("HintExitStore", dscc.Close.transform);

            var store = Make.Add<DemoStoreController>("DemoStore");
            // The canvas controller and the store controller each hold a reference to the other,
            // so both links are set here.
            dscc.demoStoreController = store;
            store.DSCC = dscc;
            store._ObjectsSpawnables = new List<DemoStoreController.ObjectsSpawnables>();
            // Every kind of piece at each level; armour of levels 1-5 from set 1, 6-10 from set 2.
            string[] kinds = { "Weapon", "Breastplate", "Helmet", "Trousers", "Legs", "Forearm" };
            // A worked example of the loop: i = 4 gives Level 5 and Set 1, and i = 5 gives Level 6
            // and Set 2. Every entry shares the same kinds array instance.
            store._SpawnablesList = new DemoStoreController._Spawnables[10];
            for (int i = 0; i < 10; i++)
                store._SpawnablesList[i] = new DemoStoreController._Spawnables { Spawnables = kinds, Level = i + 1, Set = i < 5 ? 1 : 2 };

            var scc = Make.Add<ShopCrateController>("ShopCrate");
            store.SCC = scc;
            scc.DSCC = dscc;
            var buy = Make.Button("ButtonBuy", ct);
            scc.buyBT = buy.gameObject;
            // The price text is a child of the buy button, with "2500" as its initial text.
            store.PriceText = Make.Text("Price", buy.transform, "2500");
            tc.BuyHand = Make.Hidden("HintBuy", buy.transform);
            scc.openChestBT = Make.Button("ButtonOpenChest", ct, false).gameObject;
            tc.TapChestHand = Make.Hidden("HintTapChest", ct);
            scc.continueBT = Make.Button("ButtonContinue", ct, false).gameObject;
            scc.revealItemsBT = new GameObject[3];
            scc.icons = new GameObject[3];
            scc.items = new GameObject[3];
            scc.releaseItemSpawnPos = new Transform[3];
            scc.gemsSpawnPos = new Transform[3];
            var st = scc.transform;
            // All five arrays use the same index i for one reward slot. The positions use x = i -
            // 1, so they sit at -1, 0 and 1 relative to the crate controller. Release points are
            // at y 1 and gem points at y 2.
            for (int i = 0; i < 3; i++)
            {
                scc.revealItemsBT[i] = Make.Button("ButtonReveal" + i, ct, false).gameObject;
                // The icon is built under the canvas, but the item is built under the crate
                // controller's transform.
                var icon = Make.Image("Icon" + i, ct, false).gameObject;
                var ia = icon.AddComponent<Animator>();
                ia.AddClip("FadeIn", 0.3f, false);
                ia.AddClip("Disolve", 1.2f, false);
                scc.icons[i] = icon;
                var item = Make.Add<SpriteRenderer>("Item" + i, st, false).gameObject;
                item.AddComponent<Animator>().AddClip("ItemRevealAnim", 0.5f, false);
                Make.Add<MeshRenderer>("Glow", item.transform);
                Make.Add<ParticleSystem>("GlowPS", item.transform);
                scc.items[i] = item;
                scc.releaseItemSpawnPos[i] = Make.Go("ReleasePos" + i, st).transform;
                scc.releaseItemSpawnPos[i].localPosition = new Vector3(i - 1, 1, 0);
                scc.gemsSpawnPos[i] = Make.Go("GemPos" + i, st).transform;
                scc.gemsSpawnPos[i].localPosition = new Vector3(i - 1, 2, 0);
            }

            // The crate drops in (CrateEnter), its model (child 0, twelve parts) opens.
            scc.chest = Make.Go("Crate", st, false);
            scc.chest.AddComponent<Animator>().AddClip("CrateEnter", 1f, false);
            var model = Make.Add<MeshRenderer>("CrateModel", scc.chest.transform).gameObject;
            var ma = model.AddComponent<Animator>();
            ma.AddClip("Idle", 1f, true);
            ma.AddClip("open", 1f, false);
            // The twelve parts are children of the crate model, under its Animator, not of the
            // crate root.
            for (int i = 0; i < 12; i++) Make.Add<MeshRenderer>("Part" + i, model.transform);
            scc.chestOpenPS = Make.Add<ParticleSystem>("ChestOpenPS", st).gameObject;

            // Effects by rarity (Normal, Rare, Encanted, Damned, Divine); nothing to show on screen.
            string[] rarities = { "Normal", "Rare", "Encanted", "Damned", "Divine" };
            scc.rarityGems = new GameObject[5];
            scc.rarityReleasePS = new GameObject[5];
            scc.rarityRevealExplosion = new GameObject[5];
            // The order of the rarities array sets the index shared by all three arrays. For
            // example, i = 2 gives GemEncanted, ReleaseEncanted and ExplosionEncanted.
            for (int i = 0; i < 5; i++)
            {
                scc.rarityGems[i] = Effect("Gem" + rarities[i]);
                scc.rarityReleasePS[i] = Effect("Release" + rarities[i]);
                scc.rarityRevealExplosion[i] = Effect("Explosion" + rarities[i]);
            }
            scc.landPs = Effect("LandPS");
            scc.dissolve = Shader.Find("Custom/Dissolve");
            scc.burnMapTex = new Texture { name = "BurnMap" };
            scc.sliceGuideTex = new Texture { name = "SliceGuide" };

            TutorialHints(tc);
        }

        /// <summary>The player's level, EXP (text and bar) and gold, as the store and the tavern show them.</summary>
        static (Text, Text, Image, Text) PlayerHeader(string name, Transform parent)
        {
            // The header is an image under the given parent. The four returned elements are
            // created beneath it.
            var h = Make.Image(name, parent).transform;
            return (Make.Text("LevelPlayer", h), Make.Text("PlayerExp", h), Make.Image("PlayerEXPBar", h), Make.Text("Gold", h));
        }

        /// <summary>
        /// Creates an unparented GameObject, passes it to Engine.MakePrefab, and returns the same
        /// object.
        /// </summary>
        static GameObject Effect(string name)
        {
            var go = new GameObject(name);
            Engine.MakePrefab(go);
            return go;
        }
    }
}
