using UnityEngine;

/// <summary>
/// Starting room; always places the starting chest.
/// </summary>
public class DungeonRoomStart : DungeonRoom {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public override void SpawnElement() {
        DungeonController.instance.DCC.InstantiateNPC("Objects/ChestStart");
    }
}
