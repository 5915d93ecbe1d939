using UnityEngine;

/// <summary>
/// Room that spawns a chest.
/// </summary>
public class DungeonRoomItem : DungeonRoom {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void SpawnElement() {
			// Range(0,2) yields only 0 or 1, so one of the two branches always runs; one path in four
			// instantiates the cursed chest.
			int _rnd = Random.Range(0,2);
			if(_rnd == 0) {
				DungeonController.instance.DCC.InstantiateNPC("Objects/Chest");
			} else if(_rnd == 1) {
				int _n = Random.Range(0,2);
				if(_n == 0) {
					DungeonController.instance.DCC.InstantiateNPC("Objects/Chest");
				} else {
					DungeonController.instance.DCC.InstantiateNPC("Objects/ChestDamned");
				}
			}
	}
}
