/*
 * Drives the first-run tutorial as a state machine over AppController.GS. When the first instance
 * wakes, it may rewrite the state for the lobby scene and then runs the setup for the current
 * state; the public Check and Init methods show or hide pointer objects and advance the state. The
 * main chain runs MapDojo, TutorialBasic, MapGoTavern, TutorialEquipWeapon, MapGoFirstDungeon,
 * TutorialNavigation, the potion step, MapGoStore, TutorialStore and SecondDungeon. A separate
 * full-counter lesson is gated by the PlayerPrefs key FullCounter5, which is 1 while pending and 0
 * once done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {
	public static TutorialController instance;
	/// <summary>
	/// isInTutorialBasic sends input to the dojo, isInTutorialMap sends it to the dungeon camera,
	/// and isInTutorialPotion arms the potion prompt checked in Update.
	/// </summary>
	public bool isInTutorialBasic;
	public bool isInTutorialMap;
	public bool isInTutorialPotion;

	[Header("TutorialMap")]
	public GameObject NavigationMap;
	public GameObject CloseButton;


	[Header("TutorialPotion")]
	public GameObject PressPotion;

	[Header("TutorialMapLobby")]
	public GameObject TavernButton;

	public GameObject StoreButton;
	public GameObject MapDojo;
	public GameObject MapDojoEnterDungeon;
	public GameObject Equip;
	public GameObject GoFirstDungeon;
	public GameObject GoToStore;
	public GameObject IconDojo;
	public MapDungeonListController MDLC;

	[Header("FullCounter")]
	public GameObject PopUpText;
	/// <summary>
	/// Counts the full-counter hits landed in the lesson; both incrementers cap it at 3, and 3
	/// completes the mission.
	/// </summary>
	public int CounterHitFC;
	bool FCOnce = false;
	public GameObject PopUpStay;
    /// <summary>
    /// Stays false until the first full counter, which schedules the explanatory pop-up.
    /// </summary>
    bool FirstFC;

	[Header("Store")]
	public GameObject CloseStore;
	public GameObject BuyHand;
	public GameObject TapChestHand;
	public GameObject ExitHandStore;

	[Header("EquipWeapon")]
	public TutorialEquipWeaponController TEWC;
	public GameObject TutorialExitHand;

	/// <summary>
	/// Only the first instance reads the state; a duplicate removes just this component.
	/// </summary>
	void Awake(){
        if (instance == null)
        {
            instance = this;
            CheckWhatisThis();
        }
        else
        {
            Destroy(this);
        }
	}

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
		// Opens the potion prompt once the map step has finished, while an object is available and
		// the player's current HP is below _VT. The check repeats every frame until
		// ExecutePotionTutorial clears isInTutorialPotion.
		if (AppController.instance.GS == GameState.TutorialNavigation && isInTutorialPotion && ObjectManager.instance.GetIsnotEmpty()) {
			if (CombatGameController.instance._player.GetComponent<Character> ().Stats._CRRHP < CombatGameController.instance._player.GetComponent<Character> ().Stats._VT)
				InitTutorialPotion ();
		}
    
	}

	void CheckWhatisThis(){
		// On the lobby scene a pending full-counter lesson takes priority; otherwise, arriving
		// back from the navigation tutorial skips ahead to the store step.
		if (PlayerPrefs.GetInt ("FullCounter5") == 1 && SceneManager.GetActiveScene ().name == "ProvesChin") {
			AppController.instance.GS = GameState.MapDojoFullCounter;
		} else if (AppController.instance.GS == GameState.TutorialNavigation && SceneManager.GetActiveScene ().name == "ProvesChin") {
			AppController.instance.GS = GameState.MapGoStore;
		}
		switch (AppController.instance.GS) {
		case GameState.MapDojo:
			InitMapDojo ();
			break;
		case GameState.MapGoTavern:
			AnalyticsData.instance.StartTimeInside ();
			InitEquip ();
			break;
		case GameState.MapGoFirstDungeon:
			InitFirstDungeonMap ();
			break;
		case GameState.MapGoStore:
			// The inside-time timer is stopped to report phase 3, then restarted for the store
			// phase.
			AnalyticsData.instance.StopTimeInside ();
			FireBaseAnalyticsController.instance.CompleteTutorialPhase3Event ();
			AnalyticsData.instance.StartTimeInside ();
			InitStore ();
			break;
		case GameState.TutorialBasic:
			InitTutorialBasic ();
			break;
		case GameState.TutorialNavigation:
			InitTutorialMap ();
			break;
		case GameState.MapDojoFullCounter:
			CheckMpFullCounter ();
			break;
		case GameState.TutorialEquipWeapon:
			InitTutorialEquipWeapon ();
			break;
		case GameState.TutorialFullCounter:
			InitFullCounter ();
			break;
		
		case GameState.SecondDungeon:

			break;
		case GameState.TutorialStore :
			InitStoreTutorialBuy ();
			break;
		}
	}

	void InitTutorialMap(){
		// Acts only in the DungeonSimulator scene: it grants the scripted potions, shows the
		// navigation map without its close button and takes combat out of battle mode.
		if (SceneManager.GetActiveScene ().name == "DungeonSimulator") {
			DungeonCombatController.instance._CC.HardCodedPotions ();
			NavigationMap.SetActive (true);
			CloseButton.SetActive (false);
			CombatGameController.instance.SetIsinBattle (false);
			isInTutorialMap = true;
		}
	}

	public void EndTutorialBasic(){
		isInTutorialBasic = false;
		AppController.instance.GS = GameState.MapGoTavern;
	}

	void InitTutorialBasic(){
		if (SceneManager.GetActiveScene ().name == "Dojo") {
			isInTutorialBasic = true;
			DojoController.instance.StartBasicTutorial ();
		}
	}

    /// <summary>
    /// Any state other than Normal counts as being in the tutorial.
    /// </summary>
    public bool GetIsinTutorial()
    {
        return AppController.instance.GS == GameState.Normal ? false : true;
    }

	void InitTutorialEquipWeapon(){
		TEWC.Activate ();
	}

	#region Input Tutorial
	public void SetInput(string type){
		if (isInTutorialBasic) {
			DojoController.instance.SetInputType (type);
		}
		// Block is ignored on the map. Each swipe sends the camera to the opposite side, so DOWN
		// maps to TOP and LEFT maps to RIGHT.
		if (isInTutorialMap && type!="Block") {
			switch (type) {
			case "DOWN":
				DungeonController.instance.camera.SetInput (DungeonCamDirEnum.TOP);
				break;
			case "LEFT":
				DungeonController.instance.camera.SetInput (DungeonCamDirEnum.RIGHT);
				break;
			case "RIGHT":
				DungeonController.instance.camera.SetInput (DungeonCamDirEnum.LEFT);
				break;
			case "UP":
				DungeonController.instance.camera.SetInput (DungeonCamDirEnum.BOTTOM);
				break;
			}
		}
	}

	/// <summary>
	/// Ending the map step is what arms the potion step checked in Update.
	/// </summary>
	public void CheckTutorialMapEnd(){
		if (isInTutorialMap) {
			isInTutorialMap = false;
			NavigationMap.SetActive (false);
			isInTutorialPotion = true;
		}
	}
	#endregion
	#region Potion Tutorial
	/// <summary>
	/// Pauses the fight: combat leaves battle mode and the tagged enemy, if there is one, stops
	/// updating until ExecutePotionTutorial undoes both.
	/// </summary>
	void InitTutorialPotion(){
		CombatGameController.instance.SetIsinBattle (false);
		if(GameObject.FindGameObjectWithTag("Enemy")!=null)
		GameObject.FindGameObjectWithTag ("Enemy").GetComponent<Enemy> ().StopUpdate = true;
		PressPotion.SetActive (true);
	}

	public void ExecutePotionTutorial(){
		if(GameObject.FindGameObjectWithTag("Enemy")!=null)
		GameObject.FindGameObjectWithTag ("Enemy").GetComponent<Enemy> ().StopUpdate = false;
		CombatGameController.instance.SetIsinBattle (true);
		ObjectManager.instance.ExecuteAbility (0);
		PressPotion.SetActive (false);
		AppController.instance.GS = GameState.MapGoStore;
		isInTutorialPotion = false;
	}
	#endregion
	#region Tutorial FullCounter
	/// <summary>
	/// The first call ever marks the lesson pending and sets MapDojoFullCounter. Because that state
	/// differs from TutorialFullCounter, the hit check below is skipped on that same call.
	/// </summary>
	public void CheckFullCounter(){
		if (!PlayerPrefs.HasKey ("FullCounter5")) {
			PlayerPrefs.SetInt ("FullCounter5", 1);
			AppController.instance.GS = GameState.MapDojoFullCounter;
			AnalyticsData.instance.StartTimeInside ();
		}
		if (AppController.instance.GS == GameState.TutorialFullCounter) {
			if (SceneManager.GetActiveScene ().name == "Dojo") {
				CheckFirtFC();
			}
		}
	}

	void CheckMpFullCounter(){
		if (SceneManager.GetActiveScene ().name == "ProvesChin") {
			AppController.instance.GS = GameState.TutorialFullCounter;
			InitMapDojo ();
		}
	}

	void InitFullCounter(){
		// Spawns the practice enemy and freezes time behind the intro pop-up until PressButtonFC
		// restores timeScale 1.
		DungeonCombatController.instance.SpawnEnemy ("Enemies/PoleStickPunch");
		DojoController.instance.UpdateHitFCUI (CounterHitFC);
		PopUpText.SetActive (true);
		Time.timeScale = 0.0f;
	}

	public void PressButtonFC(){
		PopUpText.SetActive (false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// The first full counter shows the explanation half a second later and grants 1 extra full
	/// counter; later calls pass 0. Each call adds a hit until the count reaches 3.
	/// </summary>
	public void CheckFirtFC(){
        if (!FirstFC)
        {
            FirstFC = true;
            Invoke("ExtraTime", 0.5f);
        }
        else
        {
			CombatGameController.instance._player.GetComponent<Character> ().Stats.AddExtraFC (0f);

        }
    
		if(CounterHitFC<3){
			CounterHitFC += 1;
			UpdateMissionFC ();
		}
	}

	/// <summary>
	/// This is called by name through Invoke, so renaming it would silently stop the pop-up.
	/// </summary>
	void ExtraTime(){
        PopUpText.transform.GetChild(1).GetComponent<Text>().text = "You can Hit an enemy when you are in Full Counter";
		CombatGameController.instance._player.GetComponent<Character> ().Stats.AddExtraFC (1f);
		PopUpText.SetActive (true);
        Time.timeScale = 0.0f;
    }

	public void AddCounterFullCounterHit(){
		CounterHitFC += 1;
		if (CounterHitFC > 3)
			CounterHitFC = 3;
		UpdateMissionFC ();
	}

	public bool getMissionComplete(){
		return CounterHitFC >= 3;
	}

	void UpdateMissionFC(){
		if (AppController.instance.GS == GameState.TutorialFullCounter) {
			DojoController.instance.UpdateHitFCUI (CounterHitFC);
		}
	}

	/// <summary>
	/// After three hits in the lesson state, the enemy stops and CooldownFullCounter runs two
	/// seconds later.
	/// </summary>
	public void CheckFinishFullCounter(){
		if (CounterHitFC >= 3 && AppController.instance.GS==GameState.TutorialFullCounter) {
			Invoke ("CooldownFullCounter", 2f);
			if(CombatGameController.instance._currentEnemy!=null)
			CombatGameController.instance._currentEnemy.GetComponent<Enemy> ().StopUpdate = true;
		}
	}

	/// <summary>
	/// Called by name through Invoke. It returns the game to Normal, marks FullCounter5 as done and
	/// pauses on PopUpStay.
	/// </summary>
	void CooldownFullCounter(){
		AppController.instance.GS = GameState.Normal;
		PlayerPrefs.SetInt ("FullCounter5", 0);
		PopUpStay.SetActive (true);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Both ways out of PopUpStay restore timeScale 1; this one also resumes the enemy, enables the
	/// dojo exit and reports the lesson complete.
	/// </summary>
	public void ContinueFullDojo(){
		if(CombatGameController.instance._currentEnemy!=null)
		CombatGameController.instance._currentEnemy.GetComponent<Enemy> ().StopUpdate = false;
		Time.timeScale = 1;
		PopUpStay.SetActive (false);
		DojoController.instance.ActiveExit ();
		AnalyticsData.instance.StopTimeInside ();
		FireBaseAnalyticsController.instance.CompleteTutorialPhaseFullCounterEvent ();
	}

	public void Exit(){
		Time.timeScale = 1;
		PopUpStay.SetActive (false);
		DojoController.instance.Escape ();
	}

	#endregion
	#region LobbyTutorial

	public void InitMapDojo(){
		TavernButton.SetActive (false);
		StoreButton.SetActive (false);
		MapDojo.SetActive (true);
	}

	/// <summary>
	/// Advances whichever map step is current: MapDojo to TutorialBasic, MapGoFirstDungeon to
	/// TutorialNavigation and MapDojoFullCounter to TutorialFullCounter. In TutorialFullCounter it
	/// only swaps the visible pop-ups.
	/// </summary>
	public void CheckPopUpEnterDungeon(){
		if (AppController.instance.GS == GameState.MapDojo) {
			MapDojo.SetActive (false);
			AppController.instance.GS = GameState.TutorialBasic;
		}else if(AppController.instance.GS == GameState.MapGoFirstDungeon){
			GoFirstDungeon.SetActive (false);
			MapDojoEnterDungeon.SetActive (true);
			AppController.instance.GS = GameState.TutorialNavigation;
		}else if(AppController.instance.GS == GameState.MapDojoFullCounter){
            Debug.Log("ENTRA");
            MapDojo.SetActive (false);
            AppController.instance.GS = GameState.TutorialFullCounter;
		}else if(AppController.instance.GS == GameState.TutorialFullCounter){
			MapDojoEnterDungeon.SetActive(true);
			MapDojo.SetActive(false);
		}
	}

	public void InitEquip(){
		IconDojo.SetActive (false);
		StoreButton.SetActive (false);
		Equip.SetActive (true);
	}

	public void CheckEquipmentTutorial(){
		if(AppController.instance.GS == GameState.MapGoTavern){
			Equip.SetActive(false);
			TavernButton.SetActive(false);
			AppController.instance.GS = GameState.TutorialEquipWeapon;
		}
	}

	public void InitFirstDungeonMap(){
		StoreButton.SetActive (false);
		GoToStore.SetActive (false);
		TavernButton.SetActive (false);
		IconDojo.SetActive (false);
		GoFirstDungeon.SetActive (true);
		MDLC.ShowMapMarker (6);
	}

	public void InitStore(){
        GoToStore.SetActive(true);
		TavernButton.SetActive (false);
		IconDojo.SetActive (false);
		AppController.instance.GS = GameState.TutorialStore;
	}

	public void CloseAcces(){
		IconDojo.SetActive (false);
		StoreButton.SetActive (false);
		TavernButton.SetActive (false);
	}

	/// <summary>
	/// Ends the main tutorial: the state becomes SecondDungeon, the PlayerPrefs key Tutorial is set
	/// to 1 and the inventory is saved.
	/// </summary>
	public void EndTutorialInitial(){
		AppController.instance.GS = GameState.SecondDungeon;
		PlayerPrefs.SetInt ("Tutorial", 1);
		Database.instance.SaveAllInventory ();
	}

	#endregion

	#region Store

	/// <summary>
	/// The store steps run in order: the buy pointer first, then CheckBuyTutorial switches to the
	/// tap-chest pointer, then CheckTapTutorial shows the exit pointer and ends the tutorial. Each
	/// check does nothing outside TutorialStore.
	/// </summary>
	void InitStoreTutorialBuy(){
		CloseStore.SetActive (false);
		BuyHand.SetActive (true);
	}

	public void CheckBuyTutorial(){
		if (AppController.instance.GS == GameState.TutorialStore) {
			BuyHand.SetActive (false);
			TapChestHand.SetActive (true);
		}
	}

	public void CheckTapTutorial(){
		if (AppController.instance.GS == GameState.TutorialStore) {
			ExitHandStore.SetActive (true);
			EndTutorialInitial ();
		}
	}

	public void CloseTapChest(){
		TapChestHand.SetActive (false);
	}
	#endregion
}
