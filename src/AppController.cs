using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent game state made in the boot scene: game state, player stats, equipment, inventory,
/// potions, money and the current run. Assigning saveData loads a save into it.
/// </summary>
public class AppController : MonoBehaviour {

    public static AppController instance;

    GameState gs = GameState.MapDojo;
    /// <summary>
    /// Kept in PlayerPrefs "GameState" as it changes, so a restart goes on from the same step.
    /// </summary>
    public GameState GS { get { return gs; } set { gs = value; PlayerPrefs.SetInt("GameState", (int)value); } }
    /// <summary>
    /// Base values and growth are set on the boot scene's object; level and EXP come from the save.
    /// </summary>
    public CharacterStats PlayerStats = new CharacterStats();

    /// <summary>
    /// Equipped slots, index = type ID (0 Breastplate .. 5 Weapon); a slot never is null, an empty
    /// one holds an item with _Equipped false.
    /// </summary>
    public Element[] _Elements = new Element[6];
    public List<Element> _Inventory = new List<Element>();
    /// <summary>
    /// Items found in the current run or bought in the store, not yet in the inventory.
    /// </summary>
    public List<Element> _DropedElements = new List<Element>();
    public Element RewardDungeon;
    public DungeonInformation _DInf = new DungeonInformation();

    /// <summary>
    /// Next unique ids of equipment and potions.
    /// </summary>
    public int IDObject;
    public int IDPotion;

    public List<EquipableObject> InventoryPotions = new List<EquipableObject>();
    /// <summary>
    /// The potion bar: index = slot, null = empty.
    /// </summary>
    EquipableObject[] InventoryActive = new EquipableObject[4];

    public int _MoneyTotal;

    public GPSController gpsController;
    public bool bFirstLoad;

    Transform shakeCamera;
    Vector3 shakeOffset;
    float shakeTime, shakeAmount, shakeDecrease;

    void Awake () {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            gpsController = GetComponent<GPSController>();
            DontDestroyOnLoad(this);
        }
    }

    void Update () {
        if (shakeTime > 0)
        {
            if (shakeCamera == null)
            {
                shakeTime = 0;
                return;
            }
            shakeCamera.localPosition -= shakeOffset;
            shakeTime -= Time.deltaTime * shakeDecrease;
            shakeOffset = shakeTime > 0 ? new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount : Vector3.zero;
            shakeCamera.localPosition += shakeOffset;
        }
    }

    /// <summary>
    /// Shakes the main camera by up to amount for duration seconds, counted down decrease times
    /// as fast.
    /// </summary>
    public void ActivateShake(float duration, float amount, float decrease)
    {
        if (Camera.main == null)
            return;
        if (shakeCamera != Camera.main.transform)
        {
            shakeCamera = Camera.main.transform;
            shakeOffset = Vector3.zero;
        }
        shakeTime = duration;
        shakeAmount = amount;
        shakeDecrease = decrease;
    }

    /// <summary>
    /// Starts the sign-in; GPSController raises SuccessLogin or FailLogin.
    /// </summary>
    public void LoginSocial()
    {
        gpsController.Init();
        gpsController.Login();
    }

    #region Save
    /// <summary>
    /// Loads a save into the game; null or an empty inventory starts a new game (level 1, first
    /// tutorial step, the NewGame items of the item table).
    /// </summary>
    public SaveData saveData
    {
        set
        {
            _Inventory.Clear();
            InventoryPotions.Clear();
            InventoryActive = new EquipableObject[4];
            _Elements = new Element[] { new Breastplate(), new Helmet(), new Trouser(), new Legs(), new Forearm(), new Weapon() };

            GS = value != null && value.State >= 0 ? (GameState)value.State
                : value != null && value.Tutorial == 1 ? GameState.Normal : GameState.MapDojo;
            // A step played inside the dojo, tavern or store starts again from the map step just
            // before it in GameState.
            if (GS == GameState.TutorialBasic || GS == GameState.TutorialEquipWeapon || GS == GameState.TutorialStore)
                GS = GS - 1;
            if (value == null || value.Inventory.Count == 0)
            {
                PlayerStats._LVL = 1;
                PlayerStats._CURREXPLEVEL = 0;
                PlayerStats._EXPTOTAL = 0;
                _MoneyTotal = 0;
                IDObject = 1;
                IDPotion = 1;
                List<Element> items = Database.instance.GetItemPack("NewGame");
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].ID = IDObject;
                    IDObject++;
                    _Inventory.Add(items[i]);
                }
            }
            else
            {
                PlayerStats._LVL = value.Level;
                PlayerStats._CURREXPLEVEL = value.CurrentEXP;
                PlayerStats._EXPTOTAL = value.TotalEXP;
                _MoneyTotal = value.Money;
                IDObject = value.IDObject;
                IDPotion = value.IDPotion;
                for (int i = 0; i < value.Inventory.Count; i++)
                {
                    _Inventory.Add(value.Inventory[i].ToElement());
                }
                for (int i = 0; i < value.Potions.Count; i++)
                {
                    EquipableObject potion = value.Potions[i].ToElement() as EquipableObject;
                    InventoryPotions.Add(potion);
                    if (potion._Equipped)
                    {
                        AddInventoryActive(potion);
                    }
                }
            }

            for (int i = 0; i < _Inventory.Count; i++)
            {
                if (_Inventory[i]._Equipped)
                {
                    _Elements[_Inventory[i].GetTypeID()] = _Inventory[i];
                }
            }
            ActualizeStatsPlayer();
        }
    }
    #endregion

    #region Potions
    public EquipableObject[] GetInventoryActive()
    {
        return InventoryActive;
    }

    /// <summary>
    /// Puts the potion on the bar at its _position.
    /// </summary>
    public void AddInventoryActive(EquipableObject potion)
    {
        InventoryActive[potion._position] = potion;
    }

    public void RemoveInventoryActive(int slot)
    {
        InventoryActive[slot] = null;
    }
    #endregion

    #region Inventory
    public void AddMoney(int money)
    {
        _MoneyTotal += money;
        PlayerPrefs.SetInt("Money", _MoneyTotal);
    }

    public void AddElementsToInventory()
    {
        _Inventory.AddRange(_DropedElements);
    }

    public void AddRewardToInventory()
    {
        if (RewardDungeon != null)
        {
            _Inventory.Add(RewardDungeon);
            RewardDungeon = null;
        }
    }

    /// <summary>
    /// Each dungeon's reward: the item of its pack in the item table, with the next unique id.
    /// </summary>
    void SetRewardDungeon(string pack)
    {
        RewardDungeon = Database.instance.GetItemPack(pack)[0];
        RewardDungeon.ID = IDObject;
        IDObject++;
    }

    public void AddLevel1Dungeon()
    {
        SetRewardDungeon("Level1");
    }

    public void AddLevel3Dungeon()
    {
        SetRewardDungeon("Level3");
    }

    public void AddLevel5Dungeon()
    {
        SetRewardDungeon("Level5");
    }

    public void AddLevel7Dungeon()
    {
        SetRewardDungeon("Level7");
    }

    public void AddLevel10Dungeon()
    {
        SetRewardDungeon("Level10");
    }

    public void AddLevelTutorialDungeon()
    {
        SetRewardDungeon("Tutorial");
    }

    /// <summary>
    /// Index in _Inventory of the item with that unique ID, or -1.
    /// </summary>
    public int getPositionByID(int id)
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].ID == id)
                return i;
        }
        return -1;
    }

    public int GetCountRarityEquipped(string rarity)
    {
        int count = 0;
        for (int i = 0; i < _Elements.Length; i++)
        {
            if (_Elements[i]._Equipped && _Elements[i]._Rarity == rarity)
                count++;
        }
        return count;
    }

    public bool HasInventoryNewObjects()
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].IsNew)
                return true;
        }
        return false;
    }

    public bool HasEquipmentTypeNewObject(int type)
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].IsNew && _Inventory[i].GetTypeID() == type)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Player stats from the level, plus damage, defence and vitality of the equipped items.
    /// </summary>
    public void ActualizeStatsPlayer()
    {
        int dmg = 0, def = 0, vit = 0;
        for (int i = 0; i < _Elements.Length; i++)
        {
            if (_Elements[i]._Equipped)
            {
                dmg += _Elements[i].getDMG();
                def += _Elements[i].getDEF();
                vit += _Elements[i].getVITExtra();
            }
        }
        PlayerStats.StartLevel();
        PlayerStats.AssignStats(dmg, def, vit);
    }
    #endregion
}
