/*
 * Builds the non-enemy prefabs that scripts load by path and registers each one through Asset.
 * These are the damage number text, one overlay particle per name in Overlays, the four combo
 * arrows, coins, the potion drop, five rarity bags and three chests. The chests come from
 * Chest<T>, which gives each a collider, an Open clip and its drop type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>Overlay effects that OverlayParticles shows by name (UI and player combo clips).</summary>
        static readonly string[] Overlays = { "LevelUP", "Ready", "StartFC", "LeftBar", "RightBar", "IdleFC", "ComboUp", "ComboCenter", "ComboDown" };

        static void RegisterObjects()
        {
            // Damage numbers over a fighter (Character._DamageNumb).
            var number = new GameObject("DamageNumber");
            // A UI object: the RectTransform is added before the Text.
            number.AddComponent<RectTransform>();
            number.AddComponent<Text>();
            number.AddComponent<MovingText>();
            Asset("Particle/DamageNumber", number);

            // Nine overlays, each at "Particle/Overlay/<name>" with a bare ParticleSystem.
            foreach (string name in Overlays)
            {
                var fx = new GameObject(name);
                fx.AddComponent<ParticleSystem>();
                Asset("Particle/Overlay/" + name, fx);
            }

            // The arrows of the combo row (ComboSystem.PaintFeedbackCombo).
            foreach (string dir in new[] { "Left", "Right", "Up", "Down" })
            {
                var arrow = new GameObject("Arrow" + dir) { tag = "ComboParticle" };
                arrow.AddComponent<RectTransform>();
                arrow.AddComponent<ParticleSystem>();
                arrow.AddComponent<ParticleDestroyer>();
                // The path uses only the direction ("Particle/Feedback/Combo/Left"), while the
                // object is named "ArrowLeft".
                Asset("Particle/Feedback/Combo/" + dir, arrow);
            }

            var coins = new GameObject("Coins");
            coins.AddComponent<Rigidbody>();
            var spawned = coins.AddComponent<CoinsSpawned>();
            // The potion drop uses the same component but leaves isCoin unset.
            spawned.isCoin = true;
            spawned.PSCoin = Ps("PSCoin", coins.transform);
            Asset("Objects/Coins", coins);

            // The potion that pops out of a drop and fades (ChestController.Potion).
            var potion = new GameObject("PotionDrop");
            potion.AddComponent<MeshRenderer>();
            potion.AddComponent<CoinsSpawned>();
            Asset("Objects/PotionDrop", potion);

            // Equipment bags by rarity (ChestController.Chest{Normal,Rare,Encanted,Damned,Legendary}).
            foreach (string rarity in new[] { "Normal", "Rare", "Encanted", "Damned", "Divine" })
            {
                var bag = new GameObject("Bag" + rarity);
                // The rarity string is stored on the bag. The dungeon scene loads
                // "Objects/BagDivine" into ChestLegendary.
                bag.AddComponent<bagmovement>().rarity = rarity;
                Asset("Objects/Bag" + rarity, bag);
            }

            // Chest and ChestStart share one component type and differ only in what they drop.
            Asset("Objects/Chest", Chest<Chest>("Chest", DropElementType.EQUIPMENT));
            Asset("Objects/ChestStart", Chest<Chest>("ChestStart", DropElementType.COINS_AND_POTION));
            var damned = Chest<ChestDamned>("ChestDamned", DropElementType.EQUIPMENT);
            damned.AddComponent<ParticleSystem>();
            Asset("Objects/ChestDamned", damned);
        }

        /// <summary>A chest opened by a tap: its Open clip drops the content and freezes on the last frame.</summary>
        static GameObject Chest<T>(string name, DropElementType type) where T : Chest
        {
            var chest = new GameObject(name);
            chest.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.2f, 1f);
            // Open drops its content at 1.0 and stops at 1.5, the end of the clip.
            chest.AddComponent<Animator>().AddClip("Open", 1.5f, false, Ev(1f, "DropElements"), Ev(1.5f, "StopAnimation"));
            chest.AddComponent<T>().type = type;
            return chest;
        }
    }
}
