using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Host;
namespace Tests { public class ScratchH10 {
  static StringWriter o = new StringWriter();
  static void P(string s) { o.WriteLine(s); }
  static Enemy Meet(string name, int diff) {
    Play.Start(); AppController.instance.GS = GameState.Normal;
    var en = new List<EnemyModel>();
    if (name != "Tsukurite") en.Add(new EnemyModel { asset_name = name, id_difficulty = diff });
    en.Add(new EnemyModel { asset_name = "Tsukurite", is_boss = true, id_difficulty = diff });
    int n = name == "Tsukurite" ? 0 : 1;
    Database.instance.dungeonModel = new DungeonModel { id = 6, level = 1, min_enemy_room = n, max_enemy_room = n, floor_list = new List<FloorModel> { new FloorModel { enemies = en } } };
    SceneManager.LoadScene("DungeonSimulator");
    Play.Do("wait 2", "swipe left", "wait 1.5");
    var e = GameObject.FindGameObjectWithTag("Enemy");
    return e == null ? null : e.GetComponent<Enemy>();
  }
  static string St(Enemy e) {
    var p = CombatGameController.instance._player.GetComponent<Player>();
    var an = e.GetComponent<Animator>();
    string bools = string.Join(",", new[]{"isAttacking","isAttacking2","isAttacking3","isHit","Evade","isDeath","isHidden","isWeak","Bright","isShooting","FastAttack","isStun","FakeIDLEDeath","SpecialAttack"}.Where(b => an.GetBool(b)));
    return $"t={Time.time:0.00} php{p.Stats._CRRHP:0.#}/{p.Stats._VT} pcd{p.Stats._currAttackCd:0.00} e{e.Stats._CRRHP:0.#}/{e.Stats._VT} ecd{e.Stats._currAttackCd:0.00} stop{e.StopUpdate} blk{e.Stats._isBlocking} [{bools}] spd{an.speed} pblk{p.Stats._isBlocking} dc{CombatGameController.instance.isinDmgCombo} act{CombatGameController.instance.getActive()} pdeath{p._isDeath} ptgt{(p._target==null?"null":p._target.name)} etgt{(e._target==null?"null":e._target.name)} pstun{p._AS.getStun()} pconf{p._AS.getConfused()} estun{e._AS.getStun()}";
  }
  [Fact] public void Dump() {
    var cmds = File.ReadAllLines("/tmp/h10/cmds.txt");
    var head = cmds[0].Split(' ');
    if (head.Length > 2) UnityEngine.Random.InitState(int.Parse(head[2]));
    var e = Meet(head[0], int.Parse(head[1]));
    int mark = 0;
    P(e == null ? "no enemy" : St(e));
    foreach (var line in cmds.Skip(1)) {
      mark = Play.Log.Length;
      if (line.StartsWith("!seed ")) UnityEngine.Random.InitState(int.Parse(line.Substring(6)));
      else if (line.StartsWith("!f")) { for (int k = int.Parse(line.Substring(2)); k > 0; k--) { Engine.Step(); if (e != null) P(" " + St(e)); } }
      else if (line.StartsWith("!hp ")) e.Stats._CRRHP = float.Parse(line.Substring(4));
      else if (line == "!atk") P($"ATT {CombatGameController.instance._player.GetComponent<Player>().Stats.getCalculateATT()} STR {CombatGameController.instance._player.GetComponent<Player>().Stats._STR} W {CombatGameController.instance._player.GetComponent<Player>().Stats._WEAPDAM} eDEF {e.Stats.getCalculateDEF()} eUP {e.Stats._UP}");
      else if (line == "!open") Game.RunUntil(() => !e.Stats._isBlocking, 30);
      else if (line.StartsWith("!cs ")) CombatGameController.instance._player.GetComponent<Player>().CheckState(line.Substring(4));
      else Play.Do(line);
      P("> " + line + "\n" + Play.Log.Substring(mark).Trim());
      if (e != null) P(St(e));
    }
    File.WriteAllText("/tmp/h10/out.txt", o.ToString() + "\n-----\n" + Play.Log);
  } } }
namespace Tests { public class ScratchSeeds {
  [Fact] public void Seeds() {
    var o = new System.Text.StringBuilder();
    var spec = System.IO.File.ReadAllText("/tmp/h10/seeds.txt").Trim().Split(' ');
    for (int s = 0; s < 12; s++) {
      var e = EnemyTests.Meet(spec[0], int.Parse(spec[1]));
      UnityEngine.Random.InitState(s);
      float t0 = UnityEngine.Time.time;
      var pl = EnemyTests.Player; float hp = pl.Stats.getCurrentHP(); int shots = 0; bool sh = false;
      bool ok = spec[2] == "poison" ? Host.Game.RunUntil(() => { bool now = e.GetComponent<UnityEngine.Animator>().GetBool("isShooting"); if (now && !sh) shots++; sh = now; bool t = System.Math.Abs(hp - pl.Stats.getCurrentHP() - 25) < 0.01; hp = pl.Stats.getCurrentHP(); return t; }, 30)
        : Host.Game.RunUntil(() => e.GetComponent<UnityEngine.Animator>().GetBool(spec[2]), 30);
      o.Append("shots " + shots + " ");
      o.AppendLine($"seed {s}: {ok} after {UnityEngine.Time.time - t0:0.0}");
    }
    System.IO.File.WriteAllText("/tmp/h10/seeds.out", o.ToString());
  } } }
