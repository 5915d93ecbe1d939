using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
namespace Tests { public class ScratchH12 {
  [Fact] public void Dump() {
    var o = new StringWriter();
    void P(string s) { o.WriteLine(s); }
    Play.Start();
    Play.Do(File.ReadAllLines("/tmp/h12/pre.txt"));
    foreach (var line in File.ReadAllLines("/tmp/h12/cmds.txt")) {
      Play.Do(line);
      var e = GameObject.FindGameObjectWithTag("Enemy");
      var pl = CombatGameController.instance != null ? CombatGameController.instance._player : null;
      string es = e == null ? "-" : e.name + " hp=" + e.GetComponent<Enemy>().Stats.getCurrentHP() + " blk=" + e.GetComponent<Enemy>().Stats._isBlocking;
      string ps = pl == null ? "-" : "php=" + pl.GetComponent<Character>().Stats.getCurrentHP() + " pblk=" + pl.GetComponent<Character>().Stats._isBlocking;
      P(line + " | t=" + Time.time.ToString("0.00") + " " + es + " " + ps + " GS=" + AppController.instance.GS + " scene=" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    File.WriteAllText("/tmp/h12/out.txt", o.ToString());
    File.WriteAllText("/tmp/h12/log.txt", Play.Log);
  } } }
