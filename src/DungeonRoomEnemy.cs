using UnityEngine;

/// <summary>
/// Room that spawns a regular enemy loaded from "Enemies/" plus Element.
/// </summary>
public class DungeonRoomEnemy : DungeonRoom {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public override void SpawnElement() {
        DungeonController.instance.DCC.SpawnEnemy("Enemies/"+this.Element);

	}
}
