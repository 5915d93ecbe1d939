/*
 * Sells a three-item equipment pack. Start turns the rarity weights into cumulative thresholds and
 * builds a pool of item entries whose level lies between one below the player's level and that
 * level. When the player can pay, Buy3Objects rolls two items at normal odds and one at odds
 * shifted up a tier. Each roll picks a random pool entry, builds the matching Element through
 * Database lookups, scales its stats by a random rarity factor and appends it to AppController's
 * dropped list. The purchase then hands the three items to the crate UI, updates the gold display,
 * records analytics, moves the drops into the inventory and saves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class DemoStoreController : MonoBehaviour {

	public GameObject ChestNormal;
	public GameObject ChestRare;
	public GameObject ChestEncanted;
	public GameObject ChestDamned;
    public GameObject ChestLegendary;

	public GameObject Bag;
	public GameObject Potion;

	public ShopCrateController SCC;
	public DemoStoreCanvasController DSCC;

	private Vector3 InvokePosition;

	/// <summary>
	/// Percent chance: CheckInvokeBag compares it with Random.Range(0, 100), so 30 passes for rolls
	/// 0 to 29. SEtProbabilityChest replaces it.
	/// </summary>
	private int ProbabilityInvokeChest = 30;
	/// <summary>
	/// These are weights until Start sums them; out of 120 the odds are Normal 70, Rare 20,
	/// Encanted 9, Damned 1 and the last branch 20.
	/// </summary>
	private int ProbabilityNormal = 70;
	private int ProbabilityRare = 20;
	private int ProbabilityEncanted = 9;
	private int ProbabilityDamned = 1;
    /// <summary>
    /// Only a weight here; after Start it becomes the running total, 70+20+9+1+20 = 120, that
    /// the rolls are drawn under.
    /// </summary>
    private int ProbabilityLegendary = 20;

	private int ProbabilityObject = 25;
	/// <summary>
	/// Start drops the price to 0 in the store tutorial, and Buy3Objects sets it back to 2500 after
	/// every purchase, so the free price lasts for one pack only.
	/// </summary>
	[Header("price")]
	private int price = 2500;
	private string NamePotion;

	/// <summary>
	/// Inspector-set groups of item type names that share one level and set. AddObjectsSpawn
	/// flattens the groups inside the level window into _ObjectsSpawnables.
	/// </summary>
	[SerializeField]
	public _Spawnables[] _SpawnablesList;

	[Serializable]
	public struct _Spawnables
	{
		[SerializeField]
		public string[] Spawnables;
		public int Level;
		public int Set;
	}
	[Serializable]
	public struct ObjectsSpawnables
	{
		[SerializeField]
		public string Spawnable;
		public int Set;
		public int Level;
	}

	/// <summary>
	/// Rolls draw from this pool uniformly. Entries are appended to whatever the list already
	/// holds, so a group with more names is drawn proportionally more often.
	/// </summary>
	public List<ObjectsSpawnables> _ObjectsSpawnables;
	/// <summary>
	/// Holds the entry picked by the latest roll. InvokeElement and AssignEquipementStats read
	/// Level and Set from here rather than from parameters, so it must be set before they run.
	/// </summary>
	public ObjectsSpawnables _ObjectFinalSpawn;

	public Text PriceText;

	// Use this for initialization
	void Start () {
		EnterAnalytics ();
		// Must run once only: after these sums the thresholds are Normal 70, Rare 90, Encanted 99,
		// Damned 100, and the rolls go up to the total, 120, so 100 to 119 is the last branch.
		ProbabilityRare += ProbabilityNormal;
		ProbabilityEncanted += ProbabilityRare;
		ProbabilityDamned += ProbabilityEncanted;
        ProbabilityLegendary += ProbabilityDamned;

        // For example, level 5 gives a window of 4 to 5. Level 1 raises MaxLevel to 2 and lifts
        // MinLevel from 0 to 1, so a new player's pool spans levels 1 and 2.
        int MaxLevel = AppController.instance.PlayerStats.getLVL();
        if (MaxLevel <= 1)
        {
            MaxLevel = 2;
        }
        int MinLevel =AppController.instance.PlayerStats.getLVL()-1;
        if (MinLevel <= 1)
        {
            MinLevel = 1;
        }
        AddObjectsSpawn(MinLevel, MaxLevel);
        if(AppController.instance.GS == GameState.TutorialStore)
        {
            PriceText.text = "FREE";
            price = 0;
        }
	}

	/// <summary>
	/// Disabling the store ends the store session in analytics.
	/// </summary>
	void OnDisable(){
		ExitAnalytics ();
	}
	void EnterAnalytics(){
		AnalyticsData.instance.StartTimeInside ();
		// The flag is true in every game state except Normal.
		FireBaseAnalyticsController.instance.EnterStoreEvent (
			AppController.instance.GS == GameState.Normal ? false : true );
	}

	void ExitAnalytics(){
		FireBaseAnalyticsController.instance.ExitStoreEvent();
	}

	// Update is called once per frame
	void Update () {
	
	}

	private bool CheckInvokeBag(){
		int r = UnityEngine.Random.Range (0, 100);
		return ProbabilityInvokeChest > r;
	}

	public void SEtProbabilityChest(int percent){
		ProbabilityInvokeChest = percent;
	}

	public void DropElements(Vector3 position){
		InvokePosition = position;
	}



	/// <summary>
	/// Random.Range excludes its upper bound, so any index from 0 to Count-1 can come up; the pool
	/// must hold at least one entry.
	/// </summary>
	private void ChooseElementbyType(string rarity){
		int r = UnityEngine.Random.Range (0, _ObjectsSpawnables.Count);

		_ObjectFinalSpawn = _ObjectsSpawnables[r];
		InvokeElement(_ObjectFinalSpawn.Spawnable,rarity);
	}	



	/// <summary>
	/// The bounds are inclusive through CheckIsInLVL. Each name in a matching group becomes its own
	/// entry carrying that group's Level and Set.
	/// </summary>
	void AddObjectsSpawn(int Min,int Max){
		for (int i = 0; i < _SpawnablesList.Length; i++) {
			if(CheckIsInLVL(Min,Max, _SpawnablesList[i].Level))
				for (int j = 0; j < _SpawnablesList[i].Spawnables.Length; j++) {

					ObjectsSpawnables _OS = new ObjectsSpawnables();
					_OS.Level = _SpawnablesList [i].Level;
					_OS.Set = _SpawnablesList [i].Set;
					_OS.Spawnable = _SpawnablesList [i].Spawnables [j];

					_ObjectsSpawnables.Add (_OS);

				}
		}
	}

	bool CheckIsInLVL(int Min,int Max, int LVL){
		if (LVL >= Min) {
			if (LVL <= Max)
				return true;
			else
				return false;
		} else
			return false;
	}

	/// <summary>
	/// Each case takes a fresh ID from AppController's counter, increments it and appends the item
	/// to _DropedElements, where Buy3Objects reads it back. A type name with no case adds nothing.
	/// </summary>
	void InvokeElement(string type, string rarity){
			switch (type) {
			case "Weapon":
				// Weapons ignore the pool's Set: they always use set 1 and get their ID from
				// getIDWeapon by set and rarity. The other types pick randomly within the pool's
				// set.
				Weapon weapon = new Weapon ();
				weapon.SET = 1;
				weapon.IDObject = Database.instance.getIDWeapon (weapon.SET,rarity);
			// It makes no difference whether _LVL is set before or after AssignEquipementStats,
			// because the formulas read _ObjectFinalSpawn.Level directly.
			weapon._LVL = _ObjectFinalSpawn.Level;
				weapon._Rarity = rarity;
				weapon = AssignEquipementStats<Weapon> (weapon, rarity);
				weapon._Name = Database.instance.GetName (weapon.IDObject, "weapon");
				weapon.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (weapon);
				break;

			case "Breastplate":
				Breastplate breastplate = new Breastplate ();
				breastplate.SET = _ObjectFinalSpawn.Set;
				breastplate.IDObject = Database.instance.RandomObjectBySET ("breastplate", breastplate.SET);
				breastplate._Rarity = rarity;
				breastplate = AssignEquipementStats<Breastplate> (breastplate, rarity);
			breastplate._LVL = _ObjectFinalSpawn.Level;
				breastplate._Name = Database.instance.GetName (breastplate.IDObject, "breastplate");
				breastplate.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (breastplate);
				break;

			case "Forearm":
				Forearm forearm = new Forearm ();
				forearm.SET = _ObjectFinalSpawn.Set;
				forearm.IDObject = Database.instance.RandomObjectBySET ("forearm", forearm.SET);
				forearm._Rarity = rarity;
				forearm = AssignEquipementStats<Forearm> (forearm, rarity);
			forearm._LVL = _ObjectFinalSpawn.Level;
				forearm._Name = Database.instance.GetName (forearm.IDObject, "forearm");
				forearm.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (forearm);
				break;

			case "Legs":
				Legs legs = new Legs ();
				legs.SET = _ObjectFinalSpawn.Set;
				legs.IDObject = Database.instance.RandomObjectBySET ("legs", legs.SET);
				legs._Rarity = rarity;
				legs = AssignEquipementStats<Legs> (legs, rarity);
			legs._LVL = _ObjectFinalSpawn.Level;
				legs._Name = Database.instance.GetName (legs.IDObject, "legs");
				legs.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (legs);
				break;

			case "Helmet":
				Helmet helmet = new Helmet ();
				helmet._Rarity = rarity;
				helmet.SET = _ObjectFinalSpawn.Set;
			helmet._LVL =  _ObjectFinalSpawn.Level;
				helmet.IDObject = Database.instance.RandomObjectBySET ("helmet", helmet.SET);
				helmet = AssignEquipementStats<Helmet> (helmet, rarity);
				helmet._Name = Database.instance.GetName (helmet.IDObject, "helmet");
				helmet.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (helmet);
				break;

			case "Trousers":
				Trouser trousers = new Trouser ();
				trousers._Rarity = rarity;
				trousers.SET = _ObjectFinalSpawn.Set;
				trousers._LVL = _ObjectFinalSpawn.Level;
				trousers.IDObject = Database.instance.RandomObjectBySET ("trousers", trousers.SET);
				trousers = AssignEquipementStats<Trouser> (trousers, rarity);
				trousers._Name = Database.instance.GetName (trousers.IDObject, "trousers");
				trousers.ID = AppController.instance.IDObject;
				AppController.instance.IDObject += 1;
				AppController.instance._DropedElements.Add (trousers);
				break;
			}
		}

		/// <summary>
		/// Each stat is a database base plus a per-level increment, multiplied by a rarity factor
		/// and truncated to int. For example, Trousers at level 3 with base 10 give DEF 10 + 24 =
		/// 34 and VIT 280 + 52.5 = 332.5, which a factor of 1.0 truncates to 34 and 332. Weapons
		/// get only DMG; armour gets only DEF and VIT. ReturnRarityModifier is called once per
		/// stat, so each stat gets its own random factor.
		/// </summary>
		T AssignEquipementStats<T>(T equipementPart, string rarity){
		float BaseDEF = 0;
			float BaseVIT = 0;
		float BaseDMG = 0;
			switch ((equipementPart as Element).GetElementType ()) {
			case "Trousers":
				int DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "trousers");
			BaseDEF = DEF + 8f * _ObjectFinalSpawn.Level;
			BaseVIT = 280f + 17.5f * _ObjectFinalSpawn.Level;
				break;

			case "Legs":
				DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "legs");
			BaseDEF = DEF + 3*_ObjectFinalSpawn.Level;
			BaseVIT = 220 + 16 * _ObjectFinalSpawn.Level;
				break;

			case "Helmet":
				DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "helmet");
			BaseDEF = DEF + 6*_ObjectFinalSpawn.Level;
			BaseVIT = 350 + 27 * _ObjectFinalSpawn.Level;
				break;

			case "Breastplate":
				DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "breastplate");
			BaseDEF = DEF + 16*_ObjectFinalSpawn.Level;
			BaseVIT = 450f + 32f * _ObjectFinalSpawn.Level;
				break;

			case "Forearm":
				DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "forearm");
			BaseDEF = DEF + 5*_ObjectFinalSpawn.Level;
			BaseVIT = 100 + 11 * _ObjectFinalSpawn.Level;
				break;

			case "Weapon":
				DEF = Database.instance.GetBase ((equipementPart as Element).IDObject, "weapon");
			BaseDMG = DEF + 55*_ObjectFinalSpawn.Level;
				break;
			}

		(equipementPart as Element).VITExtra = (int)((BaseVIT * ReturnRarityModifier (rarity)));
			(equipementPart as Element).DEFBase = (int)((BaseDEF * ReturnRarityModifier (rarity)));
		(equipementPart as Element).DMG = (int)((BaseDMG * ReturnRarityModifier (rarity)));

			return equipementPart;
		}

		/// <summary>
		/// The float Random.Range includes both ends. An unlisted rarity returns 0, which zeroes
		/// every stat of the item.
		/// </summary>
		float ReturnRarityModifier(string rarity){
			switch (rarity) {
			case "Normal":
			return UnityEngine.Random.Range (0.85f, 0.9f);
			case "Rare":
			return UnityEngine.Random.Range (0.9f, 1.1f);
			case "Encanted":
			return UnityEngine.Random.Range (1.2f, 1.4f);
			case "Damned":
			return UnityEngine.Random.Range (1.5f, 1.8f);
            case "Divine":
                return UnityEngine.Random.Range(2f,2.4f);
            default:
				return 0;
			}
		}



		/// <summary>
		/// Does nothing when money is below the price. The three drops are read from indices 0 to 2
		/// of _DropedElements, so the list must start empty; the Clear below keeps that true for
		/// the next purchase.
		/// </summary>
		public void Buy3Objects(){
		if(AppController.instance._MoneyTotal >= price){
			AppController.instance._MoneyTotal -= price;
			SpawnObject ();
			SpawnObject ();
			SpawnObjectGuaranted ();
			AnalyticsData.instance.BoughtChest++;
			Element[] elements = new Element[3];
			for (int i = 0; i < elements.Length; i++) {
				elements [i] = AppController.instance._DropedElements [i];
			}
			SCC.BuyChest (elements);
			DSCC.ActualizeMoney ();
			OpenChestAnalyitics (elements);
			// Drops go into the inventory before the list is cleared; the inventory is then saved,
			// and money is stored under the PlayerPrefs key Money.
			AppController.instance.AddElementsToInventory ();
			AppController.instance._DropedElements.Clear ();
			Database.instance.SaveAllInventory ();
			PlayerPrefs.SetInt ("Money", AppController.instance._MoneyTotal);
			price = 2500;
			PriceText.text = "2500";
		}
		}

	/// <summary>
	/// Only the four listed rarities are counted; Divine items change no counter.
	/// </summary>
	void OpenChestAnalyitics(Element[] Elements){
		for (int i = 0; i < 3; i++) {
			switch (Elements [i]._Rarity) {
			case "Normal":
				AnalyticsData.instance.num_common++;
				break;
			case "Rare":
				AnalyticsData.instance.num_rare++;
				break;
			case "Encanted":
				AnalyticsData.instance.num_enchanted++;
				break;
			case "Damned":
				AnalyticsData.instance.num_cursed++;
				break;
			}
		}
		FireBaseAnalyticsController.instance.OpenChestEvent(AppController.instance.GS == GameState.Normal ? false : true);
	}

	/// <summary>
	/// With r from 0 to 119 the odds are about 58% Normal (0 to 69), 17% Rare, 7.5% Encanted, under
	/// 1% Damned (only 99) and 17% Divine (100 to 119).
	/// </summary>
	void SpawnObject(){
		int r = UnityEngine.Random.Range (0, ProbabilityLegendary);
		if (r < ProbabilityNormal) {
			ChooseElementbyType ("Normal");
		} else if (r < ProbabilityRare) {
			ChooseElementbyType ("Rare");
		} else if (r < ProbabilityEncanted) {
			ChooseElementbyType ("Encanted");
		} else if (r < ProbabilityDamned) {
			ChooseElementbyType ("Damned");
		} else {
			ChooseElementbyType ("Divine");
		}
	}

	/// <summary>
	/// Uses the same roll shifted one tier up: 0 to 69 gives Rare, 70 to 89 Encanted, 90 to 99
	/// Damned and 100 to 119 Divine, so this item is never Normal.
	/// </summary>
	public void SpawnObjectGuaranted(){
		int r = UnityEngine.Random.Range (0, ProbabilityLegendary);
		if (r < ProbabilityNormal) {
			ChooseElementbyType ("Rare");
		} else if (r < ProbabilityRare) {
			ChooseElementbyType ("Encanted");
		} else if (r < ProbabilityEncanted) {
			ChooseElementbyType ("Damned");
		} else if (r < ProbabilityDamned) {
			ChooseElementbyType ("Damned");
		} else {
			ChooseElementbyType ("Divine");
        }
	}
}
