/*
 * Plays floors to their end through Crawl, then checks the Stay/Leave prompt, the reward screen of
 * each kind of ending, and what Continue carries back to the lobby. A kept run adds its gold and
 * items to AppController and to PlayerPrefs. Fleeing or dying loses them, and dying also raises
 * the death count.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The end of a floor and of a run, and the loot screen of each end.</summary>
    public class RunEndTests
    {
        static AppController App => AppController.instance;
        static string Sprite(string path) => Play.Find(path).GetComponent<Image>().sprite.name;

        static void Continue()
        {
            // Continue must land in the lobby scene ProvesChin, or the test fails here.
            Play.Do("click CombatGameController ContinueFleeDungeon", "wait 1");
            Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StayGoesOneFloorDeeperAndTheLastBossClearsTheDungeon()
        {
            // Seed 30, starting on the second of three floors; Clear returns a value later
            // compared to show a harder boss.
            Crawl.Enter(30, 1); // the second of three floors
            float firstBoss = Crawl.Clear();
            // HP is set to 321 to check that it carries over to the next floor.
            Crawl.Hero.Stats._CRRHP = 321;
            // The prompt is still absent 1 second after the clear and shown after 3.5 seconds. Its
            // countdown reads 27 to 30.
            Play.Do("wait 1");
            Assert.Null(Play.Find("Stay_Leave"));
            Play.Do("wait 2.5");
            Assert.Equal("FLOOR 2/3 COMPLETED", Crawl.Text("Stay_Leave/FloorText"));
            Assert.InRange(int.Parse(Crawl.Text("CounterStay/Countdown")), 27, 30);
            // Once the countdown runs out it disappears, and Go Home can no longer be pressed.
            Play.Do("wait 30"); // too late to go home
            Assert.Null(Play.Find("CounterStay"));
            Assert.False(Play.Find("GoHomeButton").GetComponent<Button>().interactable);

            // Stay moves to floor 2, raises LEVELENEMY to 3, keeps the hero's HP and places a
            // start chest.
            Play.Do("click CombatCanvas Stay", "wait 3");
            Assert.Equal(2, App._DInf._Floor);
            Assert.Equal(3, CombatGameController.instance.LEVELENEMY);
            Assert.Equal(321, Crawl.Hero.Stats.getCurrentHP());
            Assert.NotNull(Play.Find("ChestStart(Clone)"));

            Assert.True(Crawl.Clear() > firstBoss); // a harder boss
            // The last floor's clear skips the prompt and goes straight to the reward screen. The
            // screen shows the reward's rarity and icon and the gold earned, without a cross over
            // the gold.
            Play.Do("wait 6");
            Assert.Null(Play.Find("Stay_Leave"));
            Assert.Equal("Dungeon clear", Crawl.Text("TitleDungeonClear/Text"));
            var reward = App.RewardDungeon;
            Assert.Equal(reward._Rarity, Sprite("Reward/RewardImage"));
            Assert.Equal(reward._Name, Sprite("RewardImage/RewardIcon"));
            Assert.Null(Play.Find("CrossGold"));
            int money = DungeonCombatController.instance._Money;
            Assert.Equal(money.ToString(), Crawl.Text("Reward/Gold"));
            Assert.NotNull(Play.Find("ButtonContinue"));

            // A snapshot of the found items, taken before Continue.
            var found = App._DropedElements.ToList();
            Continue();
            Assert.Equal(money, App._MoneyTotal);
            Assert.Contains(reward, App._Inventory);
            Assert.All(found, item => Assert.Contains(item, App._Inventory));
            // The dungeon reward appears in the saved Inventory string, and the saved Money
            // matches the gold.
            Assert.Contains("Hachigane", PlayerPrefs.GetString("Inventory")); // dungeon 1's reward, saved
            Assert.Equal(money, PlayerPrefs.GetInt("Money"));
        }

        [Fact]
        public void GoingHomeAfterAFloorKeepsTheItemsAndTheGold()
        {
            Crawl.Enter(1);
            Crawl.Clear();
            // Leaving after one floor shows "Back home" with gold kept, level 2, and one button
            // per found item, none marked Lost.
            Play.Do("wait 4", "click CombatCanvas Leave", "wait 6");
            Assert.Equal("Back home", Crawl.Text("TitleGoHome/Text"));
            Assert.Null(Play.Find("Reward/CrossGold"));
            Assert.Equal("2", Crawl.Text("Reward/Level")); // the bar filled past level 1
            Assert.NotNull(Play.Find("ButtonContinue"));
            var found = App._DropedElements.ToList();
            Assert.Equal(found.Count, Engine.Objects.Count(g => g.name == "ElementButton(Clone)"));
            Assert.Null(Play.Find("ElementButton(Clone)/Lost"));

            int money = DungeonCombatController.instance._Money;
            Continue();
            Assert.Equal(money, App._MoneyTotal);
            // Two starting items plus every found item.
            Assert.Equal(2 + found.Count, App._Inventory.Count);
        }

        [Fact]
        public void PauseStopsTimeEscapeRunsAwayAndDeathLosesTheRun()
        {
            Crawl.Enter(1);
            Crawl.Go(Crawl.Next()[1]);
            Play.Do("tap Chest(Clone)", "wait 6", "click CombatCanvas ActivePause");
            // Time.time does not move while paused and moves again after ClosePause.
            float time = Time.time;
            Play.Do("wait 2");
            Assert.Equal(time, Time.time);
            Play.Do("click CombatCanvas ClosePause");
            Assert.True(Time.time > time);
            // Escaping shows the flee screen: the gold is crossed out, items are marked Lost and
            // no experience is kept. After Continue, gold is 0 and only the two starting items
            // remain.
            Play.Do("click CombatCanvas ActivePause", "click CombatCanvas Escape", "wait 1");
            Assert.Equal("You ran away", Crawl.Text("Reward/Title"));
            Assert.Equal("LootFlee", Sprite("Reward/RewardImage"));
            Assert.NotNull(Play.Find("Reward/CrossGold"));
            Assert.NotNull(Play.Find("ElementButton(Clone)/Lost"));
            Assert.Equal(0, App.PlayerStats._EXPTOTAL);
            Assert.NotNull(Play.Find("ButtonContinue"));
            Continue();
            Assert.Equal(0, App._MoneyTotal);
            Assert.Equal(2, App._Inventory.Count);

            Crawl.Enter(30);
            Crawl.Go(Crawl.Next()[1]); // an enemy
            DungeonCombatController.instance._Money = 40;
            // At 1 HP the enemy kills the hero within 20 seconds. The 40 gold carried is not kept,
            // and the death count reaches 1.
            Crawl.Hero.Stats._CRRHP = 1;
            Game.RunUntil(() => CombatGameController.instance._DungeonState == DungeonState.Dead, 20f);
            Assert.Equal("Defeated", Crawl.Text("Reward/Title"));
            Assert.Equal("LootDied", Sprite("Reward/RewardImage"));
            Assert.Equal(1, Database.instance.totalDeaths);
            Continue();
            Assert.Equal(0, App._MoneyTotal);
        }
    }
}
