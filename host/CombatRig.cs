using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Host
{
    /// <summary>
    /// What both fight scenes (DungeonSimulator, Dojo) hold: cameras, CombatGameController,
    /// DungeonCombatController, the player with its clips, particles, the combo system and the
    /// combat canvas (HUD, potion bar, touch panel, loot, pause and dialog screens).
    /// Objects are made in the order their Start must run (the player before the HUD reads it).
    /// </summary>
    public sealed class CombatRig
    {
        public CombatGameController CGC;
        public DungeonCombatController DCC;
        public GameObject Canvas;

        /// <summary>Effects on the player that ParticleController.ExecuteParticle plays by name.</summary>
        static readonly string[] PlayerParticles = { "Damage", "Miss", "MissEnemy", "CriticalEnemy", "CriticalPlayer", "Potion", "Shreathre", "SlashUp", "SlashCenter", "SlashDown" };

        public static CombatRig Make()
        {
            var rig = new CombatRig();

            // The main camera and the two that take over during a full counter.
            var cam = Camera("Main Camera", true);
            cam.transform.position = new Vector3(0f, 2f, -10f);
            var particleCam = Camera("ParticleCamera", false);
            var postCam = Camera("PostProcessingCamera", false);

            var cgc = rig.CGC = Build.Add<CombatGameController>("CombatGameController");
            cgc._MainCamera = cam;
            cgc._MainCameraParticle = particleCam;
            cgc._MainCameraPostProcesingActive = postCam;

            var dcc = rig.DCC = Build.Add<DungeonCombatController>("DungeonCombatController");
            // The player stands at the origin facing the enemy's spawn point along +X.
            var spawn = Build.Go("SpawnEnemyPos");
            spawn.transform.position = new Vector3(4f, 0f, 0f);
            dcc._spawnEnemyPosition = spawn.transform;
            dcc.SpawnEnemyPos = spawn;
            dcc.Cam = cam;
            dcc.ParticleCam = particleCam;
            dcc.PostPoCam = postCam;
            dcc.GameController = cgc.gameObject;
            cgc.DCC = dcc;

            var player = MakePlayer();
            dcc.Player = player.gameObject;
            cgc._player = player.gameObject;

            cgc.PC = ParticleRig();

            var combo = Build.Add<ComboSystem>("ComboSystem");
            combo.AC_Controller = Build.Add<AbilityComboController>("AbilityComboController");
            // IDs equal their index; only combo 0 (Thunder) has an ability with damage.
            combo._ComboList = new[]
            {
                Combo(0, "Thunder", ComboSystem.SwipeDirection.UP, ComboSystem.SwipeDirection.UP, ComboSystem.SwipeDirection.DOWN),
                Combo(1, "Tornado", ComboSystem.SwipeDirection.LEFT, ComboSystem.SwipeDirection.RIGHT, ComboSystem.SwipeDirection.LEFT, ComboSystem.SwipeDirection.RIGHT),
                Combo(2, "Earthquake", ComboSystem.SwipeDirection.DOWN, ComboSystem.SwipeDirection.DOWN, ComboSystem.SwipeDirection.UP),
            };
            combo._breakcombo = new bool[3];
            combo._DirectionCombos = new List<ComboSystem.SwipeDirection>();
            combo.ListComboExecuted = new List<int>();
            combo.Fade = Build.Add<SpriteRenderer>("FadeBlack", cam.transform).gameObject;
            combo.Fade.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
            cgc.CSystem = combo;

            MakeCanvas(rig, combo);
            return rig;
        }

        /// <summary>A camera tagged MainCamera: Camera.main (the first active one) is what a hit shakes.</summary>
        static GameObject Camera(string name, bool active)
        {
            var cam = Build.Go(name, null, active);
            cam.AddComponent<Camera>();
            cam.tag = "MainCamera";
            return cam;
        }

        /// <summary>
        /// The ParticleController: one particle system per name of PlayerParticles, the slashes on
        /// the enemy (EnemySlash0..3 by hit type) and the full counter's FinalHit.
        /// </summary>
        static ParticleController ParticleRig()
        {
            var pc = Build.Add<ParticleController>("ParticleController");
            pc.Particles = new ParticleSystem[PlayerParticles.Length];
            for (int i = 0; i < PlayerParticles.Length; i++) pc.Particles[i] = Build.Add<ParticleSystem>(PlayerParticles[i], pc.transform);
            pc.EnemyParticles = new ParticleSystem[4];
            for (int i = 0; i < 4; i++) pc.EnemyParticles[i] = Build.Add<ParticleSystem>("EnemySlash" + i, pc.transform);
            pc.FinalHit = Build.Add<ParticleSystem>("FinalHit", pc.transform);
            return pc;
        }

        static ComboSystem._Combos Combo(int id, string name, params ComboSystem.SwipeDirection[] swipes)
        {
            return new ComboSystem._Combos { ID = id, name = name, _Combo = swipes };
        }

        /// <summary>
        /// The player: stats are replaced in Start by AppController's. Clips are named after the
        /// bools (and Play states) the scripts use; events call what only an animation can call.
        /// </summary>
        static Player MakePlayer()
        {
            var go = Build.Go("Player");
            var animator = go.AddComponent<Animator>();
            var player = go.AddComponent<Player>();
            player.Stats = new CharacterStats();
            player._AS = go.AddComponent<AlteredStates>();
            player._ab = new Ability();
            player._DamageNumb = Resources.Load<GameObject>("Particle/DamageNumber");
            Build.Go("DamageNumbPos", go.transform).transform.localPosition = new Vector3(0f, 2.5f, 0f);
            // Projectiles (ProjLoop) fly along -X at the enemy's chest height into this box.
            var box = Build.Add<BoxCollider>("PlayerCollision", go.transform);
            box.gameObject.tag = "PlayerCollision";
            box.isTrigger = true;
            box.center = new Vector3(0f, 1.25f, 0f);
            box.size = new Vector3(1f, 2.5f, 1.5f);

            // Slashes: high (up swipe), centre, low; the hit lands mid-swing and can't be cut short
            // by a hit between SetCancel and ActiveCancel.
            Attack(animator, "isAttackingHigh", 0.4f, "SlashUp");
            Attack(animator, "isAttacking", 0.5f, "SlashCenter");
            Attack(animator, "isAttackingLow", 0.6f, "SlashDown");

            animator.AddClip("InitBlocking", 0.1f, false, Build.Ev(0.1f, "EndStartAnimBlock"));
            animator.AddClip("isBlocking", 1f, true);
            animator.AddClip("EndBlocking", 0.2f, false, Build.Ev(0.18f, "CooldownEndBlocking"), Build.Ev(0.2f, "EndAnimBlock"));
            animator.AddClip("isHitBlock", 0.3f, false, Build.Ev(0.3f, "EndAnimHitBlock"));
            animator.AddClip("Hit", 0.5f, false, Build.Ev(0.5f, "EndHitAnim"));
            animator.AddClip("isDeath", 1.5f, false, Build.Ev(1.5f, "DeathFalse"));

            // Full counter: the stance opens the combo window, each combo swipe strikes and holds
            // its pose, the finisher deals the total and gives the controls back.
            animator.AddClip("isCombo", 0.5f, false, Build.Ev(0.3f, "ActivateComboState"), Build.Ev(0.45f, "StopAnimationCombo"));
            ComboStrike(animator, "ComboAttackCenter", "ComboCenter");
            ComboStrike(animator, "ComboAttackUp", "ComboUp");
            ComboStrike(animator, "ComboAttackHigh", "ComboUp");
            ComboStrike(animator, "ComboAttackDown", "ComboDown");
            ComboStrike(animator, "ComboAttackLow", "ComboDown");
            animator.AddClip("isFinishCombo", 1.2f, false, Build.Ev(0.1f, "EndFinishCombo"), Build.Ev(0.9f, "Sheathe_PS"), Build.Ev(1.2f, "EndFinishAnimCombo"));

            // Walking out of a room and into the next one.
            animator.AddClip("Leave", 0.9f, false, Build.Ev(0.9f, "EnterDungeon"));
            animator.AddClip("Enter", 0.5f, false, Build.Ev(0.5f, "EndEnterDungeon"));
            return player;
        }

        static void Attack(Animator animator, string name, float length, string slash)
        {
            var particle = Build.Ev(length * 0.35f, "SlashActive");
            particle.stringParameter = slash;
            // ApplyDmg(int PW): the normal power, as the plain ApplyDmg uses.
            var hit = Build.Ev(length * 0.4f, "ApplyDmg");
            hit.intParameter = 20;
            animator.AddClip(name, length, false, Build.Ev(length * 0.3f, "SetCancel"), particle, hit,
                Build.Ev(length * 0.6f, "ActiveCancel"), Build.Ev(length, "EndAttack"));
        }

        static void ComboStrike(Animator animator, string name, string overlay)
        {
            var fx = Build.Ev(0.1f, "ExecuteParticleCombo");
            fx.stringParameter = overlay;
            animator.AddClip(name, 0.3f, false, fx, Build.Ev(0.28f, "StopAnimationCombo"));
        }

        /// <summary>
        /// The combat canvas, tagged CombatCanvas: Shopkeeper, DialogueMaster and ChestDamned find
        /// its children NPCDialog, Combat and Banner by name.
        /// </summary>
        static void MakeCanvas(CombatRig rig, ComboSystem combo)
        {
            var canvas = rig.Canvas = Build.Go("CombatCanvas");
            canvas.tag = "CombatCanvas";
            var ui = canvas.AddComponent<UICombatController>();
            var cdc = canvas.AddComponent<CanvasDungeonController>();
            ui.CDC = cdc;
            rig.CGC._UICController = ui;
            ui.BarRed = Build.Sprite("BarRed");
            ui.BarGrey = Build.Sprite("BarGrey");
            ui.BarBlue = Build.Sprite("BarBlue");
            ui.BarOrange = Build.Sprite("BarOrange");
            ui.LogoBase = Build.Sprite("LogoBase");
            ui.LogoBaseFC = Build.Sprite("LogoBaseFC");
            ui.LogoFullBase = Build.Sprite("LogoFullBase");
            ui.LogoFullFC = Build.Sprite("LogoFullFC");
            ui.BagNormal = Build.Sprite("BagNormal");
            ui.BagRare = Build.Sprite("BagRare");
            ui.BagEncanted = Build.Sprite("BagEncanted");
            ui.BagDamned = Build.Sprite("BagDamned"); // ActualizeBags reads Bag<rarity> by reflection
            ui.BagDivine = Build.Sprite("BagDivine");
            cdc.LootDiedImage = Build.Sprite("LootDied");
            cdc.LootFleeImage = Build.Sprite("LootFlee");
            var c = canvas.transform;

            // The combat HUD.
            var hud = Build.Ui("Combat", c).transform;
            cdc.Combat = hud.gameObject;
            ui._Life = Build.Ui("Life", hud).gameObject;
            ui.LifeRed = Build.Image("LifeRed", ui._Life.transform);
            ui.LifeGreen = Build.Image("LifeGreen", ui._Life.transform);
            ui._FeedbackLifeBackground = Build.Image("FeedbackLife", hud, false);
            ui._Fading = Build.Image("Fading", hud);
            var bars = Build.Ui("Bars", hud);
            bars.AddComponent<Animator>();
            ui.Bars = bars;
            ui._BaseCooldown = Build.Image("BaseCooldown", bars.transform);
            ui._CooldownAttack1 = Build.Image("CooldownAttack1", bars.transform);
            ui._CooldownAttack2 = Build.Image("CooldownAttack2", bars.transform);
            ui._CooldownCombo = Build.Image("CooldownCombo", bars.transform);
            ui._MoneyGamePlay = Build.Text("Money", hud, "0");
            cdc.CoinPosition = ui._MoneyGamePlay.transform;
            ui.InitialPosition = (RectTransform)Build.Ui("Bags", hud).transform;
            ui.newBag = Build.Image("Bag", hud, false);
            ui.CanvasDEBUG = Build.Ui("OverlayPosition", hud).gameObject;
            combo.CanvasArrow = Build.Ui("ComboArrows", hud).gameObject;
            combo.PositionArrow = Build.Ui("ArrowPosition", combo.CanvasArrow.transform).gameObject;

            // The touch panel: swipes attack or move on the minimap, a tap blocks.
            var touch = Build.Image("TouchPanel", c).gameObject.AddComponent<UIdetector>();
            touch._Text = Build.Text("Direction", touch.transform);
            rig.CGC.UIDectector = touch;

            // The potion bar: four slots shown while they hold a potion.
            var inventory = Build.Ui("Inventory", c);
            cdc.Inventory = inventory;
            var om = inventory.AddComponent<ObjectManager>();
            for (int i = 0; i < 4; i++) om.InventoryImage[i] = Build.Hidden("Potion" + i, inventory.transform);

            // The shopkeeper's dialog: a potion for gold, or leave.
            cdc.NPCDialog = Build.Ui("NPCDialog", c, false);
            var dm = cdc.NPCDialog.AddComponent<DialogueMaster>();
            dm.DS = cdc.NPCDialog.AddComponent<DungeonStore>();

            // The cursed chest's warning.
            Build.Label("Banner", c, "This chest is cursed");

            // End of a floor: stay for the next one or go home before the countdown ends.
            cdc.Header = Build.Ui("Header", c, false);
            cdc.Stay_Leave = Build.Ui("Stay_Leave", c, false);
            var stay = cdc.Stay_Leave.transform;
            cdc._LVLStay = Build.Text("FloorText", stay);
            cdc.CounterStay = Build.Ui("CounterStay", stay).gameObject;
            cdc._TextCountdown = Build.Text("Countdown", cdc.CounterStay.transform);
            cdc.GoHomeButton = Build.Button("GoHomeButton", stay);
            Build.Text("Text", cdc.GoHomeButton.transform, "Go home");

            cdc.PauseGameObject = Build.Ui("Pause", c, false);

            MakeLoot(cdc, c);
        }

        /// <summary>
        /// The loot screen: title, the reward image (child 1, its icon as its child 0), gold, EXP
        /// bar and level, the found items' pages, and the item popup (children 1..3 as read).
        /// </summary>
        static void MakeLoot(CanvasDungeonController cdc, Transform c)
        {
            cdc.Reward = Build.Ui("Reward", c, false);
            var r = cdc.Reward.transform;
            cdc.TextTitle = Build.Text("Title", r);
            Build.Hidden("RewardIcon", Build.Image("RewardImage", r).transform);
            cdc.TitleGoHome = Build.Label("TitleGoHome", r, "Back home");
            cdc.TitleDungeonClear = Build.Label("TitleDungeonClear", r, "Dungeon clear");
            cdc.Gold = Build.Text("Gold", r);
            cdc.CrossGold = Build.Hidden("CrossGold", r);
            cdc.CrossBonus = Build.Hidden("CrossBonus", r);
            cdc._ExpBarFinishOld = Build.Image("ExpBarOld", r);
            cdc._ExpBarFinishNew = Build.Image("ExpBarNew", r);
            cdc._LVLLoot = Build.Text("Level", r);
            cdc.EXPUPText = Build.Text("EXPUP", r);
            cdc.PosCanvasPSLvlUP = Build.Ui("LevelUpPosition", r).transform;
            cdc.ButtonContinue = Build.Button("ButtonContinue", r, false).gameObject;

            // Found items: pages of eight slots, one button per item.
            var hss = Build.Ui("Items", r, false);
            cdc.HSSContent = hss;
            cdc.HSS = hss.AddComponent<HorizontalScrollSnap>();
            cdc.Content = Build.Ui("Content", hss.transform).gameObject;
            cdc.HSS.content = cdc.Content.transform;
            cdc.ListPages = new List<GameObject>();
            cdc.Page = Build.Page(8);
            var button = Build.Image("ElementButton", null);
            Build.Image("Icon", button.transform);
            Build.Hidden("Lost", button.transform);
            Engine.MakePrefab(button.gameObject);
            cdc.ElementButton = button.gameObject;

            cdc.PopUpLoot = Build.Ui("PopUpLoot", c, false);
            var p = cdc.PopUpLoot.transform;
            Build.Image("Close", p);
            Build.Image("Rarity", p);
            var item = Build.Ui("Item", p).transform;
            Build.Image("Icon", item);
            Build.Text("Name", item);
            var stats = Build.Ui("Stats", p).transform;
            Build.Text("Header", stats, "DMG DEF VIT");
            Build.Text("DMG", stats);
            Build.Text("DEF", stats);
            Build.Text("VIT", stats);
        }
    }
}
