using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The altered states as the enemies' hits give them to the player (Character.CheckState), in a
    /// dungeon: poison and stun in the start room, where nothing else hurts or moves the player,
    /// confusion in a fight, where swipes attack.
    /// </summary>
    public class AlteredStateTests
    {
        static Player StartRoom()
        {
            EnemyTests.Meet("Ningyo", 1, false);
            return EnemyTests.Player;
        }

        [Fact]
        public void PoisonTakesTwoAndAHalfPercentEveryTwoSecondsForSevenTicks_AgainAddsNone()
        {
            var p = StartRoom();
            float life = p.Stats._VT;
            p.CheckState("Poison");
            Play.Do("wait 1.9");
            Assert.Equal(life, p.Stats.getCurrentHP());
            Play.Do("wait 0.2");
            Assert.Equal(life * 0.975f, p.Stats.getCurrentHP(), 2);
            p.CheckState("Poison");
            Play.Do("wait 12");
            Assert.Equal(life * (1 - 7 * 0.025f), p.Stats.getCurrentHP(), 2);
            Play.Do("wait 4");
            Assert.Equal(life * (1 - 7 * 0.025f), p.Stats.getCurrentHP(), 2);
        }

        [Fact]
        public void StunStopsThePlayersCooldownForFiveSeconds_AgainDoesNotProlongIt()
        {
            var p = StartRoom();
            p.Stats._CanAttack = false;
            p.Stats._currAttackCd = 0.5f;
            p.CheckState("Stun");
            Play.Do("wait 3");
            p.CheckState("Stun");
            Play.Do("wait 1.9");
            Assert.True(p._AS.getStun());
            Assert.Equal(0.5f, p.Stats._currAttackCd);
            Play.Do("wait 0.2");
            Assert.False(p._AS.getStun());
            Play.Do("wait 0.6");
            Assert.True(p.Stats._CanAttack);
        }

        [Fact]
        public void ConfusionTurnsSwipesRandomForFiveSeconds_AgainDoesNotProlongIt()
        {
            EnemyTests.Meet("Ningyo", 1);
            var p = EnemyTests.Player;
            var shown = Play.Find("TouchPanel/Direction").GetComponent<Text>();
            p.CheckState("Confuse");
            UnityEngine.Random.InitState(0);
            Play.Do("swipe up");
            // The random pick is shown on the touch panel: 2 is a down swipe, a strong attack.
            Assert.Equal("2", shown.text);
            Assert.Equal(2, p.getAttack());
            p.CheckState("Confuse");
            Play.Do("wait 4");
            Assert.True(p._AS.getConfused());
            Play.Do("wait 0.4", "swipe up");
            Assert.False(p._AS.getConfused());
            Assert.Equal(0, p.getAttack());
        }
    }
}
