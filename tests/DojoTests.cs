/*
 * Drives the dojo, entered from the lobby, in three modes: the basic tutorial, the full counter
 * training and free practice. Each test boots the host with Play.Start, sets AppController's game
 * state where the mode depends on it, and clicks into the dojo. The helpers turn input timing into
 * Play commands: Attacking polls the current enemy's animator, Counter times a tap against the
 * enemy's punch, Slash repeats swipes with pauses, and BlockThenBeatThePuncher finishes the
 * tutorial's last step. Results are read from the step and mission texts, the game state,
 * PlayerPrefs, the time scale, the log and the active scene.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The dojo.</summary>
    public class DojoTests
    {
        static AppController App { get { return AppController.instance; } }

        /// <summary>
        /// Read anew on each call because the dojo replaces its enemy when one falls; a saved
        /// reference goes null once the old one is destroyed.
        /// </summary>
        static GameObject Enemy { get { return CombatGameController.instance._currentEnemy; } }

        static string Text(string path) { return Play.Find(path).GetComponent<Text>().text; }

        /// <summary>
        /// True only while a living enemy's first animator layer is in the isAttacking state; an
        /// absent or dead enemy counts as not attacking, so waits on it end.
        /// </summary>
        static bool Attacking()
        {
            var e = Enemy;
            return e != null && e.GetComponent<Enemy>().Stats.getCurrentHP() > 0
                && e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("isAttacking");
        }

        /// <summary>
        /// Waits for the enemy's next punch (its blow lands 1 s into the clip) and taps so that the
        /// block starts just before the blow: the frames of a full counter.
        /// </summary>
        internal static void Counter()
        {
            // Waits out any attack already running, so the tap is timed from the start of a fresh
            // clip rather than midway through one.
            Game.RunUntil(() => !Attacking(), 10f);
            // If no attack starts within 10 s nothing is tapped, and the mission count stays where
            // it was.
            if (Game.RunUntil(Attacking, 10f)) Play.Do("wait 0.75", "touch");
        }

        internal static void Slash(string dir, int times)
        {
            // One second between swipes lets the attack cooldown run out, so no swipe is rejected
            // as too early.
            for (int i = 0; i < times; i++) Play.Do("swipe " + dir, "wait 1");
        }

        /// <summary>The basic tutorial's puncher: taps until it drops its shield, then slashes until it falls.</summary>
        internal static void BlockThenBeatThePuncher()
        {
            // Both loops stop after 15 rounds, so a shield that never drops or a tutorial that
            // never ends cannot hang the test.
            for (int i = 0; i < 15 && Enemy.GetComponent<Enemy>().Stats._isBlocking; i++) Play.Do("touch", "wait 0.3");
            // Stops as soon as the state leaves TutorialBasic, which the test expects once the
            // puncher falls.
            for (int i = 0; i < 15 && App.GS == GameState.TutorialBasic; i++) Slash("right", 1);
        }

        [Fact]
        public void TheBasicTutorialAsksEachSlashThenThePuncherAndGoesBack()
        {
            Play.Start();
            Play.Do("click CanvasLobby GoToDojo", "wait 2");
            Assert.Equal(GameState.TutorialBasic, App.GS);
            Assert.Equal("Swipe UP 0/2", Text("BasicTutorial/Step"));
            Slash("down", 1); // not the asked slash
            Assert.Equal("Swipe UP 0/2", Text("BasicTutorial/Step"));
            Slash("up", 2);
            Assert.Equal("Swipe RIGHT 0/2", Text("BasicTutorial/Step"));
            var pole = Enemy;
            Play.Do("swipe right", "wait 0.8", "swipe up"); // the pole's last piece goes, then a hit on the broken pole
            Play.Do("wait 2");
            Assert.DoesNotContain("Exception", Play.Log);
            Assert.True(pole == null); // a new pole comes
            Assert.Equal("PoleStick(Clone)", Enemy.name);
            Assert.Equal("Swipe RIGHT 1/2", Text("BasicTutorial/Step"));
            Slash("left", 1); // a centre slash, but not the asked side
            Assert.Equal("Swipe RIGHT 1/2", Text("BasicTutorial/Step"));
            Slash("right", 1);
            Slash("left", 2);
            Slash("down", 2);
            // Two right, two left and two down slashes complete the remaining steps; each step
            // text shows the asked swipe and how many of two are done.
            Assert.Equal("Tap to block the punch 0/3", Text("BasicTutorial/Step"));
            Play.Do("wait 2");
            var punch = Enemy.GetComponent<PoleStickPunch>();
            Assert.True(punch.Stats._isBlocking && punch.shield.activeSelf);

            BlockThenBeatThePuncher();
            Assert.False(punch.Stats._isBlocking);
            Assert.Equal(GameState.MapGoTavern, App.GS);
            // The pattern allows any positive whole number of seconds but requires exactly three
            // successful blocks.
            Assert.Matches("analytics: complete_tutorial_phase_1 time_inside=[1-9][0-9]* success_blocks=3", Play.Log);
            Play.Do("wait 3");
            Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheFullCounterTrainingCountsRealCountersToThree()
        {
            Play.Start();
            App.GS = GameState.TutorialFullCounter;
            // The state and the FullCounter5 pref together make the dojo open the full counter
            // training; the pref is expected to be cleared once the training ends.
            PlayerPrefs.SetInt("FullCounter5", 1);
            Play.Do("click CanvasLobby GoToDojo");
            Assert.Equal("0/3", Text("FullCounterMission/Hits"));
            Assert.NotNull(Play.Find("PopUpText"));
            // The opening popup holds play at a time scale of 0 until its button is clicked.
            Assert.Equal(0f, Time.timeScale);
            Play.Do("click Tutorial PressButtonFC");

            // A block well before the blow is a plain block.
            Assert.True(Game.RunUntil(Attacking, 10f));
            // A tap 0.2 s into the clip is far from the blow at 1 s, so it is a plain block and
            // the count stays 0/3.
            Play.Do("wait 0.2", "touch", "wait 1");
            Assert.Equal("0/3", Text("FullCounterMission/Hits"));

            Counter();
            Assert.Equal("1/3", Text("FullCounterMission/Hits"));
            Assert.Equal(0f, Time.timeScale); // the first one also explains the extra hit
            Assert.Equal("You can Hit an enemy when you are in Full Counter", Text("PopUpText/Text"));
            Play.Do("click Tutorial PressButtonFC");
            Counter();
            Counter();
            Assert.Equal("3/3", Text("FullCounterMission/Hits"));

            // After the third counter the stay popup appears, the state is back to Normal and the
            // exit button stays hidden until ContinueFullDojo restores time scale 1.
            Assert.True(Game.RunUntil(() => Play.Find("PopUpStay") != null, 10f));
            Assert.Equal(GameState.Normal, App.GS);
            Assert.Equal(0, PlayerPrefs.GetInt("FullCounter5"));
            Assert.Null(Play.Find("ExitButton"));
            Play.Do("click Tutorial ContinueFullDojo");
            Assert.Contains("analytics: complete_tutorial_phase_fullcounter", Play.Log);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Play.Find("PopUpStay"));
            Play.Do("click Dojo Escape"); // the exit button
            Assert.Equal("ProvesChin", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PracticeSendsANewPuncherEachTimeOneFalls()
        {
            Play.Start();
            App.GS = GameState.Normal;
            Play.Do("click CanvasLobby GoToDojo");
            // In the Normal state the dojo shows its exit button and no mission panel.
            Assert.NotNull(Play.Find("Dojo/ExitButton"));
            Assert.Null(Play.Find("FullCounterMission"));
            var first = Enemy;
            Assert.False(first.GetComponent<Enemy>().Stats._isBlocking); // no shield
            for (int i = 0; i < 15 && first.GetComponent<Enemy>().Stats.getCurrentHP() > 0; i++) Slash("right", 1);
            Play.Do("wait 3");
            Assert.True(first == null);
            // The next puncher starts with 600 life.
            Assert.Equal(600f, Enemy.GetComponent<Enemy>().Stats.getCurrentHP());
        }
    }
}
