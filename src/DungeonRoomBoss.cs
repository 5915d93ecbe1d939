using UnityEngine;

/// <summary>
/// Room that spawns a boss from Resources under "Enemies/" plus Element.
/// </summary>
public class DungeonRoomBoss : DungeonRoom {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void SpawnElement() {
        // The flag is set before spawning so combat code already sees a boss fight when the boss
        // appears.
        CombatGameController.instance.isinBoss = true;
        DungeonController.instance.DCC.SpawnBoss("Enemies/"+this.Element);
	}
}
