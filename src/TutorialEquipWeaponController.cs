/*
 * Walks through the weapon-equipping tutorial by showing one panel of EquipWeaponList at a time,
 * indexed by the state's integer value. Setting NONE ends the step: the game moves to
 * MapGoFirstDungeon, the first-dungeon map prompts appear and phase 2 is reported as complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialEquipWeaponController : MonoBehaviour {
	public GameObject ExitButton;
	public GameObject ExitPopUp;
	public GameObject[] EquipWeaponList;
	public TutorialEquipWeaponState state = TutorialEquipWeaponState.NONE;

	// Use this for initialization
	void Start () {
		
	}

	public void Activate(){
		ExitButton.SetActive (false);
		for(int i=0;i<EquipWeaponList.Length;i++){
			EquipWeaponList [i].gameObject.SetActive (false);
		}
		state = TutorialEquipWeaponState.STEP1;
		EquipWeaponList [(int)state].gameObject.SetActive (true);
	}

	/// <summary>
	/// Every state other than NONE must be a valid index into EquipWeaponList.
	/// </summary>
	public void SetState(TutorialEquipWeaponState state){
		this.state = state;
		for(int i=0;i<EquipWeaponList.Length;i++){
			EquipWeaponList [i].gameObject.SetActive (false);
		}
		if (state != TutorialEquipWeaponState.NONE) {
			ExitButton.SetActive(false);
            ExitPopUp.SetActive(false);
			EquipWeaponList[(int)state].gameObject.SetActive (true);
            
		} else {
			AppController.instance.GS = GameState.MapGoFirstDungeon;
			TutorialController.instance.InitFirstDungeonMap ();
			ExitButton.SetActive (true);
            TutorialController.instance.TutorialExitHand.SetActive(true);
			// The inside-time timer is stopped and restarted, so the next phase is measured from
			// this point.
			AnalyticsData.instance.StopTimeInside ();
			FireBaseAnalyticsController.instance.CompleteTutorialPhase2Event ();
			AnalyticsData.instance.StartTimeInside ();
		}
	}
}
