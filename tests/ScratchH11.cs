using System; using System.Linq; using Xunit; using UnityEngine;
namespace Tests { public class ScratchH11 {
  static void P(string s) { System.IO.File.AppendAllText("/tmp/h11/out.txt", s + "\n"); }
  [Fact] public void Dump() {
    System.IO.File.WriteAllText("/tmp/h11/out.txt", "");
    Play.Start(); AppController.instance.GS = GameState.Normal;
    UnityEngine.Random.InitState(0);
    Play.Do("click MapMarker0 OnClickMarker", "click CanvasLobby GOTODUNGEONDEBUG", "wait 3", "swipe right", "wait 3", "look", "tap Chest(Clone)", "look", "wait 1", "look", "wait 2", "look", "wait 5", "look");
    P("dropped " + string.Join(",", AppController.instance._DropedElements.Select(x => x.GetElementType()+" "+x._Rarity+" "+x._Name+" "+x.DMG+"/"+x.DEFBase+"/"+x.VITExtra)) + " money " + DungeonCombatController.instance._Money);
    P(Play.Log);
  } } }
