/*
 * Spawns loot from opened chests. Start turns the rarity weights into cumulative bounds and fills
 * _ObjectsSpawnables with every spawnable whose level fits the dungeon's level window.
 * DropElements stores the position and then either throws coins, followed by a possible potion or
 * equipment bag, or drops a bag at once. A bag rolls a rarity, picks a random spawnable, builds
 * its element with level- and rarity-scaled stats and adds it to the dropped list; a potion rolls
 * a size, registers with ObjectManager and spawns its model. The drop paths shown end by starting
 * the dungeon cooldown and checking for a boss room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ChestController : MonoBehaviour {
    public GameObject ChestNormal;
    public GameObject ChestRare;
    public GameObject ChestEncanted;
    public GameObject ChestDamned;
    public GameObject ChestLegendary;

    public GameObject Bag;
    public GameObject Potion;
    /// <summary>
    /// Rarity weights. Start replaces Rare through Legendary with running sums, so
    /// ChangeMaterialBag compares its roll against bounds, not these raw weights.
    /// </summary>
    private int ProbabilityNormal = 50;
    private int ProbabilityRare = 30;
    private int ProbabilityEncanted = 15;
    private int ProbabilityDamned = 5;
    /// <summary>
    /// Start turns the weights into cumulative bounds (50, 80, 95, 100, 120); this last one is the
    /// total that a bag's roll is drawn under.
    /// </summary>
    private int ProbabilityLegendary = 20;
    /// <summary>
    /// Percent threshold for an equipment bag after coins. The check Rand &lt;= 10 over 0–99 passes
    /// 11 values, which is an 11% chance.
    /// </summary>
    private int ProbabilityEquipment = 10;
    /// <summary>
    /// Set by HardCodedPotions. While set, every later DropElements call drops coins and a potion,
    /// whatever type it is given.
    /// </summary>
    private bool bHardcodedPotions;

    /// <summary>
    /// Inspector-authored group: a list of spawnable type names that share one level and one armour
    /// set.
    /// </summary>
    [System.Serializable]
    public struct _Spawnables
    {
        [SerializeField]
        public string[] Spawnables;
        public int Level;
        public int Set;

    }
    /// <summary>
    /// One flattened entry per spawnable name, carrying its group's set and level. The name selects
    /// a case in InvokeElement.
    /// </summary>
    [System.Serializable]
    public struct ObjectsSpawnables
    {
        [SerializeField]
        public string Spawnable;
        public int Set;
        public int Level;

    }

    /// <summary>
    /// World position of the current drop. DropElements stores it, and the coin, bag and potion
    /// spawns read it, including those that run later in coroutines.
    /// </summary>
    Vector3 InvokePosition;

    [SerializeField]
    public _Spawnables[] _SpawnablesList;

    /// <summary>
    /// AddObjectsSpawn fills this in Start by appending, so any entries set in the inspector are
    /// kept.
    /// </summary>
    public List<ObjectsSpawnables> _ObjectsSpawnables;

    /// <summary>
    /// Entry chosen by the latest ChooseElementbyType. InvokeElement and AssignEquipementStats read
    /// its set and level, so it must be chosen before they run.
    /// </summary>
    public ObjectsSpawnables _ObjectFinalSpawn;

  
    /// <summary>
    /// Name of the last potion registered by InvokePotions, also used as the name of the material
    /// loaded for the potion model.
    /// </summary>
    string NamePotion;

    // Use this for initialization
    void Start () {
        // Order matters: each bound adds the bound before it, which has already been summed.
        ProbabilityRare = ProbabilityRare + ProbabilityNormal;
        ProbabilityEncanted = ProbabilityEncanted + ProbabilityRare;
        ProbabilityDamned = ProbabilityDamned + ProbabilityEncanted;
        ProbabilityLegendary = ProbabilityLegendary + ProbabilityDamned;

        // Allowed item level window is [level-2, level], capped at 40, with level 1 widened to
        // 1–2. Example: level 5 gives 3–5, level 43 gives 40–40.
        int Max = Database.instance.dungeonModel.level;
        
        if (Max > 40)
        {
            Max = 40;
        }
        if(Max == 1)
        {
            Max = 2;
        }
        int Min = Database.instance.dungeonModel.level - 2;
        if (Min < 1)
        {
            Min = 1;
        }
        if (Min > Max)
        {
            Min = Max;
        }
        AddObjectsSpawn(Min,Max);
    }
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// The bag spawns first; the cooldown and boss-room check follow, the same closing pair the
    /// other drop paths use.
    /// </summary>
    public void DropBag()
    {
        ChangeMaterialBag();
        DungeonController.instance.CooldownActivate();
        CombatGameController.instance.CheckIsRoomBoss();
    }

    public void DropPotion()
    {
        ChangeMaterialPotion();
        DungeonController.instance.CooldownActivate();
        CombatGameController.instance.CheckIsRoomBoss();
    }

    void ChangeMaterialPotion()
    {
        // Must run first: it registers the potion and sets NamePotion, which picks the material
        // loaded next.
        InvokeObjects();
        Material potionMaterial;
        // The prefab's renderer gets a fresh copy of the material before the prefab is cloned one
        // unit above the drop point, so the clone shows this potion.
        potionMaterial = (Material)UnityEngine.Object.Instantiate(Resources.Load("Objects/" + NamePotion, typeof(Material)));
        Potion.GetComponent<MeshRenderer>().sharedMaterial = potionMaterial;
        UnityEngine.Object.Instantiate(Potion, new Vector3(InvokePosition.x, InvokePosition.y + 1.0f, InvokePosition.z), Quaternion.identity);
    }

    void ChangeMaterialBag()
    {
        // Roll 0–119 against the cumulative bounds: 0–49 Normal, 50–79 Rare, 80–94 Encanted, 95–99
        // Damned, 100–119 Divine.
        int Rand = Random.Range(0, ProbabilityLegendary);
        string rarity;
        if (Rand < ProbabilityNormal)
        {
            Bag = ChestNormal;
            ChooseElementbyType("Normal");
            rarity = "Normal";
        }
        else
        {
            if (Rand < ProbabilityRare)
            {
                Bag = ChestRare;
                ChooseElementbyType("Rare");
                rarity = "Rare";
            }
            else
            {
                if (Rand < ProbabilityEncanted)
                {
                    Bag = ChestEncanted;
                    ChooseElementbyType("Encanted");
                    rarity = "Encanted";
                }
                else
                {
                    if (Rand < ProbabilityDamned)
                    {
                        Bag = ChestDamned;
                        ChooseElementbyType("Damned");
                        rarity = "Damned";
                    }
                    else
                    {
                        Bag = ChestLegendary;
                        ChooseElementbyType("Divine");
                        rarity = "Divine";
                    }
                }
            }

        }
        // Rarity is written onto the chosen prefab's bagmovement before cloning, so the spawned
        // bag carries it. Bag is overwritten by the prefab this roll chose.
        Bag.GetComponent<bagmovement>().rarity = rarity;
        // The bag appears 11 units to the left of the drop point on x.
        UnityEngine.Object.Instantiate(Bag, new Vector3(InvokePosition.x - 11f, InvokePosition.y, InvokePosition.z), Quaternion.identity);
    }

    void InvokeCoins(DropElementType type)
    {
        // Integer Random.Range excludes the top value, so the count is 5 to 24. DropCoins spawns
        // one more coin than the count, so 6 to 25 coins appear.
        int Rand = Random.Range(5, 25);
        StartCoroutine(DropCoins(Rand, type));
    }
   
    IEnumerator DropCoins(int coin, DropElementType type)
    {
        // Each coin waits 0.05 s and then starts a new coroutine with a count one lower. The coin
        // spawned at count zero ends the chain and triggers the follow-up drop for the type.
        yield return new WaitForSeconds(0.05f);
        GameObject coinPrefab = Resources.Load<GameObject>("Objects/Coins");
        float randomx = Random.Range(-0.5f, 0.5f);
        float randomy = Random.Range(-0.5f, 0.5f);
        // Coins scatter up to half a unit on x and z around the drop point, raised by about two
        // units.
        UnityEngine.Object.Instantiate(coinPrefab, new Vector3(InvokePosition.x + randomx, InvokePosition.y + 2.0f + randomx, InvokePosition.z + randomy), Quaternion.identity);
        if (coin != 0)
        {
            coin--;
            StartCoroutine(DropCoins(coin,type));
        }
        else
        {
            if (type == DropElementType.COINS_AND_POTION)
            {
                DropPotion();
            }
            else if (type == DropElementType.COINS_AND_EQUIPMENT)
            {
                int Rand = Random.Range(0, 100);
                if (Rand <= ProbabilityEquipment)
                {
                    DropBag();

                }
                else
                {
                    // With no bag, the cooldown and boss-room check run here so the drop still
                    // completes.
                    DungeonController.instance.CooldownActivate();
                    CombatGameController.instance.CheckIsRoomBoss();
                }
            }
        }
    }

    public void DropElements(Vector3 position, DropElementType type)
    {
        // Stored before anything spawns because later coroutine steps read it; a new call
        // overwrites it.
        InvokePosition = position;
        if (!bHardcodedPotions)
        {
            // COINS_AND_POTION and COINS_AND_EQUIPMENT throw coins first and decide the rest when
            // the last coin lands. EQUIPMENT spawns a bag at once. Other types spawn nothing here.
            switch (type)
            {
                case DropElementType.COINS_AND_POTION:
                    InvokeCoins(type);
                    break;
                case DropElementType.COINS_AND_EQUIPMENT:
                    InvokeCoins(type);
                    break;
                case DropElementType.EQUIPMENT:
                    DropBag();
                    break;
            }
        }
        else
        {
            InvokeCoins(DropElementType.COINS_AND_POTION);
        }
    }

    private void ChooseElementbyType(string rarity)
    {
        // Picks evenly among all level-fitting spawnables, whatever the rarity. _ObjectsSpawnables
        // must not be empty here.
        int Rand = Random.Range(0, _ObjectsSpawnables.Count);
   
        _ObjectFinalSpawn = _ObjectsSpawnables[Rand];
        InvokeElement(_ObjectFinalSpawn.Spawnable, rarity);
    }

    /// <summary>
    /// Flattens every group whose level lies in [Min, Max] into one entry per name. Example: for
    /// window 3–5, a level-4 group listing Helmet and Legs adds two entries, both level 4 with the
    /// group's set.
    /// </summary>
    void AddObjectsSpawn(int Min, int Max)
    {
        for (int i = 0; i < _SpawnablesList.Length; i++)
        {
            if (CheckIsInLVL(Min, Max, _SpawnablesList[i].Level))
            {
                for (int j = 0; j < _SpawnablesList[i].Spawnables.Length; j++)
                {
                    ObjectsSpawnables spawnable = new ObjectsSpawnables();
                    spawnable.Level = _SpawnablesList[i].Level;
                    spawnable.Set = _SpawnablesList[i].Set;
                    spawnable.Spawnable = _SpawnablesList[i].Spawnables[j];
                    _ObjectsSpawnables.Add(spawnable);
                }
            }
        }
    }

    

    /// <summary>
    /// Both bounds are inclusive.
    /// </summary>
    bool CheckIsInLVL(int Min, int Max, int LVL)
    {
        if (LVL >= Min && LVL <= Max)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Builds the element named by the spawnable type. Each case gets an object ID from the
    /// database, scales stats through AssignEquipementStats, fetches the name, takes the next
    /// global ID from AppController.IDObject and adds the element to the dropped list. An unknown
    /// type creates nothing and uses no ID.
    /// </summary>
    void InvokeElement(string type, string rarity)
    {
        switch (type)
        {

            case "Weapon":
                Weapon Weapon = new Weapon();
                // Weapons always use set 1 and choose their object ID by rarity. Armour uses the
                // spawnable's set and a random object of that set.
                Weapon.SET = 1;
                Weapon.IDObject = Database.instance.getIDWeapon(Weapon.SET, rarity);
                Weapon._LVL = _ObjectFinalSpawn.Level;
                Weapon._Rarity = rarity;
                Weapon = AssignEquipementStats<Weapon>(Weapon, rarity);
                Weapon._Name = Database.instance.GetName(Weapon.IDObject, "weapon");
                Weapon.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Weapon);
                break;


            case "Breastplate":
                Breastplate Breastplate = new Breastplate();
                Breastplate.SET = _ObjectFinalSpawn.Set;
                Breastplate.IDObject = Database.instance.RandomObjectBySET("breastplate", Breastplate.SET);
                Breastplate._Rarity = rarity;
                Breastplate = AssignEquipementStats<Breastplate>(Breastplate, rarity);
                // Setting the level after the stats does not change the stats, which read
                // _ObjectFinalSpawn.Level, not _LVL.
                Breastplate._LVL = _ObjectFinalSpawn.Level;
                Breastplate._Name = Database.instance.GetName(Breastplate.IDObject, "breastplate");
                Breastplate.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Breastplate);
                break;

            case "Forearm":
                Forearm Forearm = new Forearm();
                Forearm.SET = _ObjectFinalSpawn.Set;
                Forearm.IDObject = Database.instance.RandomObjectBySET("forearm", Forearm.SET);
                Forearm._Rarity = rarity;
                Forearm = AssignEquipementStats<Forearm>(Forearm, rarity);
                Forearm._LVL = _ObjectFinalSpawn.Level;
                Forearm._Name = Database.instance.GetName(Forearm.IDObject, "forearm");
                Forearm.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Forearm);
                break;

            case "Legs":
                Legs Leg = new Legs();
                Leg.SET = _ObjectFinalSpawn.Set;
                Leg.IDObject = Database.instance.RandomObjectBySET("legs", Leg.SET);
                Leg._Rarity = rarity;
                Leg = AssignEquipementStats<Legs>(Leg, rarity);
                Leg._LVL = _ObjectFinalSpawn.Level;
                Leg._Name = Database.instance.GetName(Leg.IDObject, "legs");
                Leg.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Leg);
                break;

            case "Helmet":
                Helmet Helmet = new Helmet();
                Helmet._Rarity = rarity;
                Helmet.SET = _ObjectFinalSpawn.Set;
                Helmet._LVL = _ObjectFinalSpawn.Level;
                Helmet.IDObject = Database.instance.RandomObjectBySET("helmet", Helmet.SET);
                Helmet = AssignEquipementStats<Helmet>(Helmet, rarity);
                Helmet._Name = Database.instance.GetName(Helmet.IDObject, "helmet");
                Helmet.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Helmet);
                break;

            case "Trousers":
                Trouser Trouser = new Trouser();
                Trouser._Rarity = rarity;
                Trouser.SET = _ObjectFinalSpawn.Set;
                Trouser._LVL = _ObjectFinalSpawn.Level;
                Trouser.IDObject = Database.instance.RandomObjectBySET("trousers", Trouser.SET);
                Trouser = AssignEquipementStats<Trouser>(Trouser, rarity);
                Trouser._Name = Database.instance.GetName(Trouser.IDObject, "trousers");
                Trouser.ID = AppController.instance.IDObject;
                AppController.instance.IDObject++;
                AppController.instance._DropedElements.Add(Trouser);
                break;


        }
    }

    /// <summary>
    /// Raw stats are the database base value plus a per-level increase. Each stat is then scaled by
    /// its own random rarity modifier and truncated to an int. Example: a breastplate with base 10
    /// at level 5 gets DEF 10 + 16×5 = 90 and VIT 450 + 32×5 = 610; a Rare modifier of 1.0 leaves
    /// 90 and 610. Armour keeps DMG 0, and weapons keep DEF and VIT 0.
    /// </summary>
    T AssignEquipementStats<T>(T equipementPart, string rarity)
    {
        float DEFBase = 0;
        float VITExtra = 0;
        float DMG = 0;
        // The case is chosen by the string from GetElementType. A type with no matching case ends
        // with all three stats at zero.
        switch (((equipementPart as Element).GetElementType()))
        {

            case "Trousers":
                int BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "trousers");
                DEFBase = BaseDEF + (8 * _ObjectFinalSpawn.Level);
                VITExtra = (280 + (17.5f * _ObjectFinalSpawn.Level));
                break;
            case "Legs":
                BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "legs");
                DEFBase = BaseDEF + (3 * _ObjectFinalSpawn.Level);
                VITExtra = (220 + (16 * _ObjectFinalSpawn.Level));
                break;
            case "Helmet":
                BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "helmet");
                DEFBase = BaseDEF + (6 * _ObjectFinalSpawn.Level);
                VITExtra = (350 + (27 * _ObjectFinalSpawn.Level));
                break;
            case "Breastplate":
                BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "breastplate");
                DEFBase = BaseDEF + (16 * _ObjectFinalSpawn.Level);
                VITExtra = (450 + (32 * _ObjectFinalSpawn.Level));
                break;
            case "Forearm":
                BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "forearm");
                DEFBase = BaseDEF + (5 * _ObjectFinalSpawn.Level);
                VITExtra = (100 + (11 * _ObjectFinalSpawn.Level));
                break;
            case "Weapon":
                // For weapons the database base value feeds damage, with 55 added per level.
                BaseDEF = Database.instance.GetBase((equipementPart as Element).IDObject, "weapon");
                Debug.Log(BaseDEF);
                DMG = (BaseDEF + (55 * _ObjectFinalSpawn.Level));
                break;
        }

        (equipementPart as Element).VITExtra = (int)(VITExtra * ReturnRarityModifier(rarity));
        (equipementPart as Element).DEFBase = (int)(DEFBase * ReturnRarityModifier(rarity));
        (equipementPart as Element).DMG = (int)(DMG * ReturnRarityModifier(rarity));

        return equipementPart;
    }

    /// <summary>
    /// Draws a new multiplier on every call, from a range set by rarity: Normal 0.85–0.9, up to
    /// Divine 2.0–2.4. An unknown rarity returns 0, which zeroes every stat it scales.
    /// </summary>
    float ReturnRarityModifier(string rarity)
    {
        switch (rarity)
        {
            case "Normal":
                return Random.Range(0.85f, 0.9f);
            case "Rare":
                return Random.Range(0.9f, 1.1f);
            case "Encanted":
                return Random.Range(1.2f, 1.4f);
            case "Damned":
                return Random.Range(1.5f, 1.8f);
            case "Divine":
                return Random.Range(2.0f, 2.4f);

        }
        return 0;
    }

    /// <summary>
    /// Rolls 0–99: below 50 gives Little, 50–79 gives Medium and 80–99 gives High, so every roll
    /// picks a size (50%, 30%, 20%).
    /// </summary>
    void InvokeObjects()
    {
        int ProbLittlePotion = 50;
        int ProbMediumPotion = 80;
        int ProbHighPotion = 100;
        int Rand = Random.Range(0, 100);
        if (Rand < ProbLittlePotion)
        {
            InvokePotions("Little");

        }
        else
        {
            if (Rand < ProbMediumPotion)
            {
                InvokePotions("Medium");
            }
            else
            {
                if (Rand < ProbHighPotion)
                {
                    InvokePotions("High");
                }

            }
        }
    }

    /// <summary>
    /// Creates a healing potion with power 15, 40 or 80 by size and gives it the next
    /// AppController.IDPotion. It then hands the potion to ObjectManager for slotting and stores
    /// its name for the model's material.
    /// </summary>
    void InvokePotions(string type)
    {
        EquipableObject potion = new EquipableObject();

        potion._function = "CureObject";

        switch (type)
        {
            case "Little":
                potion._Name = "Potion";
                potion.PW = 15;
                break;
            case "Medium":
                potion._Name = "UltraPotion";
                potion.PW = 40;
                break;
            case "High":
                potion._Name = "HiperPotion";
                potion.PW = 80;
                break;
        }

        potion.IDObject = AppController.instance.IDPotion;
        AppController.instance.IDPotion++;
        ObjectManager.instance.AddObject(potion);
        NamePotion = potion._Name;
    }


    /// <summary>
    /// Switches DropElements to coins-and-potion drops for the rest of this controller's life;
    /// nothing here resets it.
    /// </summary>
    public void HardCodedPotions()
    {
        bHardcodedPotions = true;
    }
}
