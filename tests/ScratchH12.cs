using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Host;
namespace Tests { public class ScratchH12 {
  static string St() {
      var e = GameObject.FindGameObjectWithTag("Enemy");
      var pl = CombatGameController.instance != null ? CombatGameController.instance._player : null;
      string es = e == null ? "-" : e.name + " hp=" + e.GetComponent<Enemy>().Stats.getCurrentHP() + " blk=" + e.GetComponent<Enemy>().Stats._isBlocking + " att=" + e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("isAttacking") + "/" + e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("isAttacking2")+ " cd=" + e.GetComponent<Enemy>().Stats._currAttackCd.ToString("0.00");
      string ps = pl == null ? "-" : "php=" + pl.GetComponent<Character>().Stats.getCurrentHP() + " pblk=" + pl.GetComponent<Character>().Stats._isBlocking;
      var tc = TutorialController.instance;
      return " | t=" + Time.time.ToString("0.000") + " " + es + " " + ps + " GS=" + AppController.instance.GS + " ts=" + Time.timeScale + " fc=" + (tc == null ? -1 : tc.CounterHitFC) + " scene=" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
  }
  [Fact] public void Dump() {
    var o = new StringWriter();
    void P(string s) { o.WriteLine(s); }
    Play.Start();
    foreach (var line in File.ReadAllLines("/tmp/h12/cmds.txt")) {
      if (line.StartsWith("!gs ")) { AppController.instance.GS = (GameState)Enum.Parse(typeof(GameState), line.Substring(4)); continue; }
      if (line.StartsWith("!pref ")) { PlayerPrefs.SetInt(line.Split(' ')[1], int.Parse(line.Split(' ')[2])); continue; }
      if (line.StartsWith("!frames ")) { for (int i = 0; i < int.Parse(line.Substring(8)); i++) { Engine.Step(); P("frame" + St()); } continue; }
      if (line == "!counter") { float t0 = Time.time; Func<bool> att = () => { var e = CombatGameController.instance._currentEnemy; return e != null && e.GetComponent<Enemy>().Stats.getCurrentHP() > 0 && e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("isAttacking"); }; Game.RunUntil(() => !att(), 10f); Game.RunUntil(() => { var e = GameObject.FindGameObjectWithTag("Enemy"); return e != null && e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("isAttacking"); }, 10f); P("attack" + St()); Play.Do("wait 0.75"); P("WAIT " + ((Time.time - t0)*30).ToString("0.0") + " frames"); Play.Do("touch"); P("counter" + St()); continue; }
      if (line.StartsWith("!seed ")) { UnityEngine.Random.InitState(int.Parse(line.Substring(6))); continue; }
      Play.Do(line);
      P(line + St());
    }
    File.WriteAllText("/tmp/h12/out.txt", o.ToString());
    File.WriteAllText("/tmp/h12/log.txt", Play.Log);
  } } }
