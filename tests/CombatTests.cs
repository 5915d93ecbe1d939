using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Swipe combat, blocks, full counters and combos.</summary>
    public class CombatTests
    {
        /// <summary>Keeps each new value a reading takes, frame by frame.</summary>
        class Probe : MonoBehaviour
        {
            public Func<float> Read;
            public List<float> Seen = new List<float>();
            void LateUpdate() { float v = Read(); if (Seen.Count == 0 || Seen[Seen.Count - 1] != v) Seen.Add(v); }
        }

        static Probe Watch(Func<float> read)
        {
            var p = new GameObject("Probe").AddComponent<Probe>();
            p.Read = read;
            return p;
        }

        static CombatGameController CGC { get { return CombatGameController.instance; } }
        static Player Player { get { return CGC._player.GetComponent<Player>(); } }

        // Dungeon 1's room left of the start (seeded layout): a Ningyo, hurt only from above.
        static Enemy Fight()
        {
            DungeonFloorTests.Enter(1);
            DungeonFloorTests.Go(1);
            return CGC._currentEnemy.GetComponent<Enemy>();
        }

        static void UntilEnemyAttacks(Enemy e)
        {
            var a = e.GetComponent<Animator>();
            Game.RunUntil(() => !a.GetBool("isAttacking") && !a.GetBool("isAttacking2"), 10f); // its next attack
            Assert.True(Game.RunUntil(() => a.GetBool("isAttacking") || a.GetBool("isAttacking2"), 10f));
        }

        // One hit of the player's on this enemy, before its multipliers and the 1% spread.
        static float Hit(Enemy e)
        {
            var s = Player.Stats;
            return (s._STR + s._WEAPDAM) * 1000f / (1000f + e.Stats.getCalculateDEF());
        }

        [Fact]
        public void SwipesAttackATouchBlocksAndDeathsEndFights()
        {
            var e = Fight();
            var ui = CGC._UICController;
            var red = Watch(() => ui._CooldownAttack1.sprite == ui.BarRed ? 1 : 0);
            float hp = e.Stats._CRRHP;
            Play.Do("swipe up");
            Assert.InRange(hp - e.Stats._CRRHP, Hit(e) * 0.99f, Hit(e) * 1.01f * e.Stats._MC);
            float cd = Player.Stats._currAttackCd;
            Assert.True(cd > 0 && ui._CooldownAttack1.fillAmount < 1);
            hp = e.Stats._CRRHP;
            Play.Do("swipe up"); // too early: no attack, a longer cooldown, red bars
            Assert.Equal(hp, e.Stats._CRRHP);
            Assert.True(Player.Stats._currAttackCd > cd);
            Assert.Contains(1f, red.Seen);

            // Its hit taken, then one blocked by a touch well before it lands.
            float life = Player.Stats._CRRHP;
            UntilEnemyAttacks(e);
            Play.Do("wait 1.1");
            float taken = life - Player.Stats._CRRHP;
            Assert.True(taken > 0);
            Assert.Equal(Player.Stats._CRRHP / Player.Stats._VT, ui.LifeGreen.fillAmount, 3);
            life = Player.Stats._CRRHP;
            UntilEnemyAttacks(e);
            Play.Do("wait 0.5", "touch");
            Assert.InRange(life - Player.Stats._CRRHP, 1f, taken * 0.8f);
            Assert.Equal(0, AnalyticsData.instance.FullCounter);

            for (int i = 0; i < 20 && !e.getDeath(); i++) Play.Do("swipe up", "wait 0.3");
            Play.Do("wait 0.5");
            Assert.Contains(Engine.Objects, o => o.name == "Coins(Clone)");
            Play.Do("wait 4.5");
            Assert.True(e == null);
            Assert.Equal("30", ui._MoneyGamePlay.text);
            Assert.True(DungeonController.instance.camera.getCanInput()); // the minimap is back

            // The player falls in the next room: the Dead loot screen, with the kill's EXP.
            DungeonFloorTests.Go(2);
            Player.Stats._CRRHP = 1;
            Assert.True(Game.RunUntil(() => CGC._UICController.CDC.Reward.activeSelf, 15f));
            Assert.Equal("Defeated", Play.Find("Reward/Title").GetComponent<Text>().text);
            Assert.Equal("+ 30 EXP", Play.Find("Reward/EXPUP").GetComponent<Text>().text);
            Assert.Equal(1, Database.instance.totalDeaths);
        }

        [Fact]
        public void AFullCounterLandsItsSwipesAndCombosAtOnce()
        {
            var e = Fight();
            Player.Stats._PR = 0; // no criticals: the sum is exact
            UnityEngine.Random.InitState(1); // a single attack
            UntilEnemyAttacks(e);
            Play.Do("wait 0.72", "touch"); // the block starts a frame before the hit
            Assert.Equal(1, AnalyticsData.instance.FullCounter);
            Assert.True(CGC.CSystem.Active);

            float hp = e.Stats._CRRHP;
            var life = Watch(() => e.Stats._CRRHP);
            Play.Do("swipe up", "swipe up", "swipe down");
            Assert.Equal(hp, e.Stats._CRRHP);
            Assert.Equal(new[] { 0 }, CGC.CSystem.ListComboExecuted); // Thunder
            Play.Do("wait 4");
            // Three swipes and the combo, in one blow.
            Assert.Equal(2, life.Seen.Count);
            Assert.InRange(hp - e.Stats._CRRHP, 4 * Hit(e) * 0.99f, 4 * Hit(e) * 1.01f);
            Assert.True(e.getDeath());
        }

        [Fact]
        public void FourQuickSwipesInAFullCounterMakeTornado()
        {
            var e = Fight();
            Player.Stats._PR = 0;
            UnityEngine.Random.InitState(1);
            UntilEnemyAttacks(e);
            Play.Do("wait 0.72", "touch", "look");
            Assert.True(CGC.CSystem.Active);
            Assert.Contains("  Player [isCombo 0.", Play.Log); // the counter's stance, as the screen shows it

            float hp = e.Stats._CRRHP;
            Play.Do("swipe left right left right");
            Assert.Equal(new[] { 1 }, CGC.CSystem.ListComboExecuted); // Tornado
            Play.Do("wait 4");
            // Tornado adds no damage of its own: the four swipes' rolls land as one blow.
            Assert.InRange(hp - e.Stats._CRRHP, 4 * Hit(e) * 0.99f, 4 * Hit(e) * 1.01f);
        }

        [Fact]
        public void CombosAreMatchedInTheirOrder()
        {
            DungeonFloorTests.Enter(1);
            var cs = CGC.CSystem;
            cs.InitCombo(60f);
            // Thunder, Earthquake, two broken starts, Tornado.
            foreach (char c in "UUDDDUUDDULRLR")
                cs.AddCombo(c == 'U' ? ComboSystem.SwipeDirection.UP : c == 'D' ? ComboSystem.SwipeDirection.DOWN
                    : c == 'L' ? ComboSystem.SwipeDirection.LEFT : ComboSystem.SwipeDirection.RIGHT);
            Assert.Equal(new[] { 0, 2, 1 }, cs.ListComboExecuted);
            Assert.Equal(14, cs._ExecuteCombos);
        }

        [Fact]
        public void DamageCriticalsMissesAndCooldownsFollowTheStats()
        {
            var e = Fight();
            var s = Player.Stats;
            var ps = Play.Find("ParticleController").GetComponentsInChildren<ParticleSystem>().ToDictionary(p => p.name);
            var cd = Watch(() => s._currAttackCd);
            CGC.setActiveCombo(false); // the enemy holds its attacks

            s._PR = 2560; // every hit critical
            float hp = e.Stats._CRRHP;
            Play.Do("swipe up");
            Assert.InRange(hp - e.Stats._CRRHP, Hit(e) * s._MC * 0.99f, Hit(e) * s._MC * 1.01f);
            Assert.True(ps["CriticalEnemy"].isPlaying);

            e.Stats._EV = 100000; // it evades everything
            hp = e.Stats._CRRHP;
            Play.Do("wait 1", "swipe up");
            Assert.Equal(hp, e.Stats._CRRHP);
            Assert.True(ps["Miss"].isPlaying);

            // The cooldown after a slash: high x1, middle x1.1, low x1.2 of the agility's time.
            Play.Do("wait 1", "swipe left", "wait 1", "swipe down");
            float t = s.getTimeCDAttack();
            var peaks = cd.Seen.Where((v, i) => i > 0 && v > cd.Seen[i - 1] && (i + 1 == cd.Seen.Count || cd.Seen[i + 1] < v)).ToArray();
            Assert.Equal(new[] { 1, 1, 1.1, 1.2 }.Select(m => Math.Round(t * m, 3)), peaks.Select(v => Math.Round(v, 3)));
        }
    }
}
