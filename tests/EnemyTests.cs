/*
 * Drives each enemy type through a real dungeon room and checks its rule by polling Animator
 * bools, its HP and the player's HP frame by frame. Meet writes a one-floor DungeonModel into the
 * Database singleton, loads the DungeonSimulator scene and swipes into the enemy's room, returning
 * the Enemy found there. The helpers Hp, Is, HitsDuring, Ticks and HitInWindow then watch that
 * enemy through Game.RunUntil. Each Meet restarts the game through Play.Start, so one test can
 * meet several enemies in turn. Tests that change a shared prefab undo the change in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Each enemy's own rule, met in a dungeon room through the host's scene and the enemy's prefab.</summary>
    public class EnemyTests
    {
        /// <summary>
        /// Loads a floor as the server would send it (the straight tutorial layout: the start room,
        /// then this enemy's room to the right, then the boss) and walks into the enemy's room.
        /// </summary>
        public static Enemy Meet(string name, int difficulty, bool walkIn = true)
        {
            // Play.Start boots a fresh game on a new save folder with the random seed at 7, so
            // every meeting starts from the same state and the same enemy choices.
            Play.Start();
            AppController.instance.GS = GameState.Normal;
            // The boss is always the first entry of the floor's enemy list, and a non-boss name is
            // added as a second entry with the same difficulty. Meet("Ningyo", 1) gives [Tsukurite
            // boss, Ningyo] and one enemy room. Meet("Tsukurite", 2) gives only the boss and zero
            // enemy rooms.
            bool boss = name == "Tsukurite";
            var enemies = new List<EnemyModel> { new EnemyModel { asset_name = "Tsukurite", is_boss = true, id_difficulty = difficulty } };
            if (!boss) enemies.Add(new EnemyModel { asset_name = name, id_difficulty = difficulty });
            int rooms = boss ? 0 : 1;
            // Written into the Database singleton before the scene load on the next line.
            Database.instance.dungeonModel = new DungeonModel
            {
                id = 6, level = 1, min_enemy_room = rooms, max_enemy_room = rooms,
                floor_list = new List<FloorModel> { new FloorModel { enemies = enemies } }
            };
            SceneManager.LoadScene("DungeonSimulator");
            Play.Do("wait 2");
            // With walkIn false the caller stays in the start room and gets null, so it must not
            // use the result.
            if (!walkIn) return null;
            // The first object tagged Enemy in the room reached by this swipe is taken as the
            // enemy met.
            Play.Do("swipe left", "wait 1.5");
            return GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();
        }

        /// <summary>
        /// Read fresh on every access, so after each Meet it follows the player of the newly loaded
        /// scene.
        /// </summary>
        public static Player Player { get { return CombatGameController.instance._player.GetComponent<Player>(); } }

        static float Hp(Character c) { return c.Stats.getCurrentHP(); }

        /// <summary>
        /// Reads an Animator bool parameter by name, such as isHidden or isAttacking2.
        /// </summary>
        static bool Is(Enemy e, string clip) { return e.GetComponent<Animator>().GetBool(clip); }

        /// <summary>Runs frames until the clip's bool is set, then while it stays set; counts the player's HP drops.</summary>
        static int HitsDuring(Enemy e, string clip)
        {
            // Fails the test, with the clip name as the message, if the bool is not set within 30
            // seconds.
            Assert.True(Game.RunUntil(() => Is(e, clip), 30), clip);
            int hits = 0;
            float hp = Hp(Player);
            // Each frame compares the player's HP with the previous frame's and counts each drop.
            // A two-hit attack therefore counts 2 even though HP never recovers between hits. The
            // loop ends when the bool clears or after 5 seconds, and that result is not checked.
            Game.RunUntil(() =>
            {
                if (Hp(Player) < hp) hits++;
                hp = Hp(Player);
                return !Is(e, clip);
            }, 5);
            return hits;
        }

        [Fact]
        public void KasaObakeHiddenIgnoresUpAndCentreHits_WoodenOneStaysStill()
        {
            var kasa = Meet("KasaObake", 1);
            // Seeded after Meet, which had seeded 7, so the umbrella's choices from here on
            // repeat.
            UnityEngine.Random.InitState(4);
            Assert.True(Game.RunUntil(() => Is(kasa, "isHidden"), 30));
            float hp = Hp(kasa);
            // While it is hidden, neither an up swipe nor a right swipe 0.6 seconds later changes
            // its HP.
            Play.Do("swipe up", "wait 0.6", "swipe right");
            Assert.Equal(hp, Hp(kasa));
            // Waits up to 3 seconds for it to come out. The result is not asserted; the damage
            // check below is what counts.
            Game.RunUntil(() => !Is(kasa, "isHidden"), 3);
            Play.Do("wait 0.5", "swipe up");
            Assert.True(Hp(kasa) < hp);

            // Madera is set on the prefab loaded through Resources, so the next Meet creates a
            // wooden one. The finally block resets it so later tests get the default.
            var prefab = Resources.Load<GameObject>("Enemies/KasaObake").GetComponent<KasaObakeController>();
            prefab.Madera = true;
            try
            {
                var wood = Meet("KasaObake", 1);
                Play.Do("wait 10");
                // After 10 seconds it has neither attacked nor hidden, and the player's HP still
                // equals its total _VT.
                Assert.False(Is(wood, "isAttacking") || Is(wood, "isHidden"));
                Assert.Equal(Player.Stats._VT, Hp(Player));
                Play.Do("swipe down");
                Assert.True(Hp(wood) < wood.Stats._VT);
            }
            finally { prefab.Madera = false; }
        }

        [Fact]
        public void MasukuTakesOnlyUpHits_EvadesTheRest_AndItsShotHitsThePlayer()
        {
            var masuku = Meet("Masuku", 1);
            float hp = Hp(masuku);
            // A right swipe does no damage and sets Evade instead.
            Play.Do("swipe right");
            Assert.Equal(hp, Hp(masuku));
            Assert.True(Is(masuku, "Evade"));
            Play.Do("wait 1", "swipe up");
            Assert.True(Hp(masuku) < hp);

            // The shot leaves its muzzle, flies along -X and hits the player's trigger box.
            Assert.True(Game.RunUntil(() => GameObject.Find("MasukuBullet(Clone)") != null, 10));
            // Moves to a lower x after one Engine.Step, then the bullet == null check uses Unity's
            // overloaded equality, which is true once the object is destroyed.
            var bullet = GameObject.Find("MasukuBullet(Clone)");
            float x = bullet.transform.position.x, before = Hp(Player);
            Engine.Step();
            Assert.True(bullet.transform.position.x < x);
            Assert.True(Game.RunUntil(() => bullet == null, 2));
            Assert.True(Hp(Player) < before);
        }

        [Fact]
        public void NingyoAttacksOnceOrTwice()
        {
            var ningyo = Meet("Ningyo", 1);
            // The order, one hit then a two-hit attack, rests on the seed Play.Start set inside
            // Meet.
            Assert.Equal(1, HitsDuring(ningyo, "isAttacking"));
            Assert.Equal(2, HitsDuring(ningyo, "isAttacking2"));
        }

        [Fact]
        public void PayaSakoIsHurtOnlyInItsWeakPhase_WhichAHitEnds()
        {
            var paya = Meet("PayaSako", 1);
            Assert.True(Game.RunUntil(() => Is(paya, "isWeak"), 30));
            // A hit 0.4 seconds into the weak phase lands: HP falls below the total, and isWeak
            // clears at once.
            Play.Do("wait 0.4", "swipe up");
            float hp = Hp(paya);
            Assert.True(hp < paya.Stats._VT);
            Assert.False(Is(paya, "isWeak"));
            // An up swipe one second later no longer does damage.
            Play.Do("wait 1", "swipe up");
            Assert.Equal(hp, Hp(paya));
        }

        [Fact]
        public void RanpuBrightens_ThenAlwaysAttacks_AndHealsFiveSecondsLater()
        {
            var ranpu = Meet("Ranpu", 1);
            Play.Do("swipe down");
            Assert.True(Game.RunUntil(() => Is(ranpu, "Bright"), 30));
            // HP is unchanged 4.5 seconds after Bright is set. One second later it has healed 20%
            // of its total, capped at the total. With _VT 500 and hp 450, that is min(550, 500) =
            // 500, compared to 2 decimal places.
            float hp = Hp(ranpu);
            Play.Do("wait 4.5");
            Assert.Equal(hp, Hp(ranpu));
            Play.Do("wait 1");
            Assert.Equal(Math.Min(hp + ranpu.Stats._VT * 0.2f, ranpu.Stats._VT), Hp(ranpu), 2);
            // Four times in a row, while StopUpdate is set, the lamp is not in its Bright state.
            for (int i = 0; i < 4; i++)
            {
                Game.RunUntil(() => ranpu.StopUpdate, 10);
                Assert.False(Is(ranpu, "Bright"));
                Game.RunUntil(() => !ranpu.StopUpdate, 10);
            }
        }

        [Fact]
        public void SpiderWoodMeleesOrShoots_AndPoisonsOnlyAtDifficultyTwo()
        {
            // Difficulty 3 runs first, then 1, each on a new meeting.
            foreach (int difficulty in new[] { 3, 1 })
            {
                var spider = Meet("SpiderWood", difficulty);
                // id_difficulty 3 is Dificulty 2: stats +20% and its material.
                Assert.Equal(difficulty == 3 ? 660 : 550, spider.Stats._VT);
                // The int subtraction runs before the concatenation, so the expected name is
                // "2(Clone)" at 3 and "0(Clone)" at 1. At difficulty 3, _VT is 550 × 1.2 = 660.
                Assert.Equal(difficulty - 1 + "(Clone)", spider.Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
                // Seed 0, set after meeting, makes the first attack a shot at both difficulties.
                UnityEngine.Random.InitState(0);
                Assert.Equal(1, HitsDuring(spider, "isShooting"));
                // Only a poison tick of 2.5% of the player's life counts here. It comes once
                // within 2.5 seconds at difficulty 3 and not at all at 1.
                Assert.Equal(difficulty == 3 ? 1 : 0, Ticks(2.5f));
                if (difficulty == 1) Assert.Equal(1, HitsDuring(spider, "isAttacking"));
            }
        }

        [Fact]
        public void YureiMeleesAtDifficultyOne_ShootsOnceAtTwo_TwiceAtThree()
        {
            for (int d = 1; d <= 3; d++)
            {
                var yurei = Meet("Yurei", d);
                // Total life rises 60 per level: 600, 660, 720. Every material of the skeleton's
                // renderer is named "0(Clone)", "1(Clone)" or "2(Clone)".
                Assert.Equal(600 + 60 * (d - 1), yurei.Stats._VT);
                Assert.All(yurei.Skeleton.GetComponent<SkinnedMeshRenderer>().materials, m => Assert.Equal(d - 1 + "(Clone)", m.name));
                // The clip is "isAttacking" at difficulty 1, and "isAttacking2" or "isAttacking3"
                // above it. It lands 1, 1 and then 2 hits.
                Assert.Equal(d == 3 ? 2 : 1, HitsDuring(yurei, d == 1 ? "isAttacking" : "isAttacking" + d));
            }
        }

        /// <summary>Waits for the boss's open window (its wind-up) and hits it there: it is stunned.</summary>
        static void HitInWindow(Tsukurite boss)
        {
            // The open window is any moment its stats are not blocking; the wait allows up to 30
            // seconds.
            Assert.True(Game.RunUntil(() => !boss.Stats._isBlocking, 30));
            Play.Do("swipe up");
        }

        [Fact]
        public void TsukuriteShieldsOnlyChip_AHitInItsWindowStunsItForFiveSeconds()
        {
            var boss = (Tsukurite)Meet("Tsukurite", 1);
            float hp = Hp(boss);
            HitInWindow(boss);
            // The damage of an in-window hit, used below as the yardstick for a shielded hit.
            float hit = hp - Hp(boss);
            // Stun is checked at 0.2, 4.4 and 4.8 seconds after the hit. The Animator bool and
            // _AS.getStun must agree each time, set at the first two checks and cleared at the
            // last.
            Play.Do("wait 0.2");
            Assert.True(Is(boss, "isStun") && boss._AS.getStun());
            Play.Do("wait 4.2");
            Assert.True(Is(boss, "isStun") && boss._AS.getStun());
            Play.Do("wait 0.4");
            Assert.False(Is(boss, "isStun") || boss._AS.getStun());
            Assert.True(boss.Stats._isBlocking);
            hp = Hp(boss);
            // With seed 1, a hit on the raised shield takes at least 1 HP and at most half the
            // in-window damage.
            UnityEngine.Random.InitState(1);
            Play.Do("swipe up");
            Assert.InRange(hp - Hp(boss), 1f, hit / 2);
        }

        [Fact]
        public void TsukuriteFakesItsDeathAtDifficultyTwo_AndComesBackForPhaseTwo_DiesAtOnceAtOne()
        {
            var boss = (Tsukurite)Meet("Tsukurite", 2);
            HitInWindow(boss);
            // HP 1, so the next hit is lethal.
            boss.Stats._CRRHP = 1;
            // Late in the stun: its end must not wake the "dead" boss before phase two.
            Play.Do("wait 3.3", "swipe up");
            // At difficulty 2 the lethal hit plays FakeIDLEDeath, and getDeath stays false.
            Assert.True(Is(boss, "FakeIDLEDeath"));
            Assert.False(boss.getDeath());
            // For 7.5 seconds, plus up to 1 more until Fase2, the player's HP does not change.
            float life = Hp(Player);
            Play.Do("wait 7.5");
            Assert.True(Game.RunUntil(() => boss.Fase2, 1));
            Assert.Equal(life, Hp(Player));
            // Phase two starts at 10% of total life and opens with SpecialAttack, which hurts the
            // player within 1.3 seconds.
            Assert.Equal(boss.Stats._VT * 0.1f, Hp(boss), 2);
            Assert.True(Is(boss, "SpecialAttack"));
            Play.Do("wait 1.3");
            Assert.True(Hp(Player) < life);
            // In phase two a lethal in-window hit kills for real.
            boss.Stats._CRRHP = 1;
            HitInWindow(boss);
            Assert.True(boss.getDeath());

            // At difficulty 1 the same lethal hit, 0.6 seconds after the stun began, kills at once
            // with no fake death.
            boss = (Tsukurite)Meet("Tsukurite", 1);
            HitInWindow(boss);
            boss.Stats._CRRHP = 1;
            Play.Do("wait 0.6", "swipe up");
            Assert.True(boss.getDeath());
        }

        /// <summary>Poison ticks (2.5% of the player's life at a time) within the next seconds.</summary>
        static int Ticks(float seconds)
        {
            int ticks = 0;
            // One tick is 2.5% of the player's total life. With _VT 1000, a frame drop of 25 HP
            // (±0.01) counts, and a drop of any other size does not.
            float hp = Hp(Player), tick = Player.Stats._VT * 0.025f;
            Game.RunUntil(() =>
            {
                if (Math.Abs(hp - Hp(Player) - tick) < 0.01f) ticks++;
                hp = Hp(Player);
                // Never stops early, so it always runs the full time.
                return false;
            }, seconds);
            return ticks;
        }
    }
}
