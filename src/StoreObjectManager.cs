/*
 * Tracks four quick-use item slots for combat. Used marks which slot positions are taken and is
 * rebuilt at Start from AppController's active inventory. AddObject fills the first free slot, and
 * ExecuteAbility, when combat allows it, fires and removes the item sitting at a given position,
 * then frees that slot.
 */
using UnityEngine;

public class StoreObjectManager : MonoBehaviour {
	public static StoreObjectManager instance;
	public bool[] Used = new bool[4];

	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this);
		}
	}

	// Use this for initialization
	void Start () {
		CheckUsedInventory ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool IsInventoryFull(){
		// The inventory counts as full when its active list contains no null entry.
		return System.Array.IndexOf(AppController.instance.GetInventoryActive (), null) < 0;
	}

	/// <summary>
	/// Only the first free slot is taken. When all four are used, the object gets no position and
	/// is not equipped, yet it is still added to InventoryPotions.
	/// </summary>
	public void AddObject(EquipableObject objecte){
		objecte._function = "CureObject";
		bool done = false;
		for (int i = 0; i < Used.Length; i++) {
			if (!done && !Used [i]) {
				objecte._position = i;
				done = true;
				Used [i] = true;
				objecte._Equipped = true;
				AppController.instance.AddInventoryActive (objecte);
			}
		}
		AppController.instance.InventoryPotions.Add (objecte);
	}

	public void ExecuteAbility(int pos){
		if (CombatGameController.instance.CanUseObject ()) {
			for (int i = 0; i < AppController.instance.GetInventoryActive ().Length; i++) {
				if (AppController.instance.GetInventoryActive () [i]._position == pos) {
					CombatGameController.instance._player.GetComponent<Character> ().executeAbility (AppController.instance.GetInventoryActive () [i]._function, AppController.instance.GetInventoryActive () [i].PW);
					AppController.instance.RemoveInventoryActive (i);
				}
			}
			for (int i = 0; i < AppController.instance.InventoryPotions.Count; i++) {
				if (AppController.instance.InventoryPotions [i]._position == pos) {
					AppController.instance.InventoryPotions.RemoveAt (i);
				}
			}
			Used [pos] = false;
		}
	}

	void CheckUsedInventory(){
		for (int i = 0; i < AppController.instance.GetInventoryActive () .Length; i++) {
			Used [AppController.instance.GetInventoryActive () [i]._position] = true;
		}
	}
}
