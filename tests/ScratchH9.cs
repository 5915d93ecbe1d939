using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
namespace Tests
{
    public class ScratchH9
    {
        static StringWriter o = new StringWriter();
        static void P(string s) { o.WriteLine(s); }
        static string St()
        {
            var p = CombatGameController.instance._player.GetComponent<Player>();
            var e = CombatGameController.instance._currentEnemy;
            string es = e == null ? "none" : $"{e.name} hp{e.GetComponent<Enemy>().Stats._CRRHP:0.#}";
            return $"t={Time.time:0.00} php{p.Stats._CRRHP:0.#}/{p.Stats._VT} cd{p.Stats._currAttackCd:0.00} atk{p.Stats._isAttacking} blk{p.Stats._isBlocking} combo{p.Stats._CanCombo} enemy {es} battle{CombatGameController.instance.isInBattle} room{DungeonController.instance.currentDungeon.currentRoomId} canInput{DungeonController.instance.camera.getCanInput()}";
        }
        [Fact]
        public void Explore()
        {
            Play.Start();
            PlayerPrefs.SetInt("Tutorial", 1);
            AppController.instance.GS = GameState.Normal;
            Play.Do("click MapDungeonList ShowEnterDungeon 1", "click CanvasLobby GOTODUNGEONDEBUG", "wait 2");
            var dc = DungeonController.instance;
            for (int i = 0; i < dc.currentDungeon.roomList.Length; i++)
            {
                var r = dc.currentDungeon.roomList[i];
                P($"room {i} {r.GetType().Name} {r.Element} at {r.transform.localPosition} adj {string.Join(",", dc.GetAdjecentsIdRooms(i))} doors {r.transform.childCount - 4}");
            }
            P(St());
            var ps = CombatGameController.instance._player.GetComponent<Player>().Stats;
            P($"block {ps.TotalBlockTime} PR {ps._PR} AG {ps._AG} VT {ps._VT} STR {ps._STR} W {ps._WEAPDAM} cdmax {ps.getTimeCDAttack()} combo {ps.getCDCombo()}");
            foreach (var cmd in (Environment.GetEnvironmentVariable("H9CMDS") ?? "").Split(';'))
            {
                if (cmd == "") continue;
                int mark = Play.Log.Length;
                if (cmd == "!atk")
                {
                    int n = 0;
                    var an = CombatGameController.instance._currentEnemy.GetComponent<Animator>();
                    while (!(an.GetBool("isAttacking") || an.GetBool("isAttacking2")) && n < 300) { Engine.Step(); n++; }
                    P($"attack starts after {n} frames: 1={an.GetBool("isAttacking")} 2={an.GetBool("isAttacking2")}");
                }
                else if (cmd.StartsWith("!f")) { for (int k = int.Parse(cmd.Substring(2)); k > 0; k--) Engine.Step(); }
                else Play.Do(cmd);
                P("> " + cmd + "\n" + Play.Log.Substring(mark).Trim());
                P(St());
            }
            File.WriteAllText("/tmp/h9/out.txt", o.ToString());
        }
    }
}
