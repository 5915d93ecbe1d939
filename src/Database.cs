using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Persistent data holder: the web service's dungeon models, the item table (Resources/items.json),
/// play counters, and the saves of the live inventory, potions and experience into PlayerPrefs.
/// </summary>
public class Database : MonoBehaviour {

    public static Database instance;

    public DungeonModel dungeonModel;
    public DungeonListModel dungeonListModel;

    public int totalDeaths;
    /// <summary>
    /// Seconds since the last level up (CharacterStats resets it).
    /// </summary>
    public float timeBetweenPreviousLevel;

    JsonData items;
    long firstOpenTicks;

    void Awake () {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            items = JsonMapper.ToObject(Resources.Load<TextAsset>("items").text);
            if (!PlayerPrefs.HasKey("FirstOpen"))
            {
                PlayerPrefs.SetString("FirstOpen", System.DateTime.UtcNow.Ticks.ToString());
            }
            firstOpenTicks = long.Parse(PlayerPrefs.GetString("FirstOpen"));
            totalDeaths = PlayerPrefs.GetInt("TotalDeaths");
            DontDestroyOnLoad(this);
        }
    }

    void Update () {
        timeBetweenPreviousLevel += Time.deltaTime;
    }

    /// <summary>
    /// Seconds since the game was first opened on this device.
    /// </summary>
    public float playedTime
    {
        get { return (float)new System.TimeSpan(System.DateTime.UtcNow.Ticks - firstOpenTicks).TotalSeconds; }
    }

    public void AddTotalDeaths()
    {
        totalDeaths++;
        PlayerPrefs.SetInt("TotalDeaths", totalDeaths);
    }

    #region Dungeons
    /// <summary>
    /// The dungeon list entry with that id, or null.
    /// </summary>
    public DungeonListRowModel GetDungeonListInfo(int id)
    {
        if (dungeonListModel == null || dungeonListModel.dungeon_list == null)
            return null;
        for (int i = 0; i < dungeonListModel.dungeon_list.Count; i++)
        {
            if (dungeonListModel.dungeon_list[i].id == id)
                return dungeonListModel.dungeon_list[i];
        }
        return null;
    }

    /// <summary>
    /// The current floor's entry for the enemy of that asset name, or null (also with no dungeon loaded).
    /// </summary>
    public EnemyModel GetEnemyModel(string assetName)
    {
        if (dungeonModel == null)
            return null;
        List<EnemyModel> enemies = dungeonModel.floor_list[AppController.instance._DInf._Floor].enemies;
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].asset_name == assetName)
                return enemies[i];
        }
        return null;
    }
    #endregion

    #region Items
    /// <summary>
    /// Row of the item table for that type ("weapon", "helmet", ...) and id, or null.
    /// </summary>
    JsonData GetItem(int id, string type)
    {
        foreach (JsonData row in items[type])
        {
            if ((int)row["id"] == id)
                return row;
        }
        return null;
    }

    public string GetName(int id, string type)
    {
        JsonData row = GetItem(id, type);
        return row == null ? string.Empty : (string)row["name"];
    }

    /// <summary>
    /// Base DEF of an armour piece, base DMG of a weapon.
    /// </summary>
    public int GetBase(int id, string type)
    {
        JsonData row = GetItem(id, type);
        return row == null ? 0 : (int)row["base"];
    }

    /// <summary>
    /// Id of a random item of that type in the set; -1 when the set has none.
    /// </summary>
    public int RandomObjectBySET(string type, int set)
    {
        return RandomID(type, set, null);
    }

    /// <summary>
    /// Id of a random weapon of that set and rarity; -1 when there is none.
    /// </summary>
    public int getIDWeapon(int set, string rarity)
    {
        return RandomID("weapon", set, rarity);
    }

    int RandomID(string type, int set, string rarity)
    {
        List<int> ids = new List<int>();
        foreach (JsonData row in items[type])
        {
            if ((int)row["set"] == set && (rarity == null || (string)row["rarity"] == rarity))
                ids.Add((int)row["id"]);
        }
        if (ids.Count == 0)
            return -1;
        return ids[Random.Range(0, ids.Count)];
    }

    /// <summary>
    /// New instances of the items of a pack of the item table ("NewGame", dungeon rewards), named
    /// from the table.
    /// </summary>
    public List<Element> GetItemPack(string pack)
    {
        List<Element> result = new List<Element>();
        foreach (JsonData row in items["packs"][pack])
        {
            Element e = JsonMapper.ToObject<SaveItem>(row.ToJson()).ToElement();
            e._Name = GetName(e.IDObject, e.GetElementType().ToLower());
            result.Add(e);
        }
        return result;
    }
    #endregion

    #region Save
    /// <summary>
    /// The whole inventory: equipment (equipped and new flags included), the next item id and the
    /// potions.
    /// </summary>
    public void SaveAllInventory()
    {
        PlayerPrefs.SetString("Inventory", JsonMapper.ToJson(ToSaveItems(AppController.instance._Inventory)));
        PlayerPrefs.SetInt("IDObject", AppController.instance.IDObject);
        SaveUsableItem();
    }

    /// <summary>
    /// Potions owned (bar slots are the equipped ones' positions) and the next potion id.
    /// </summary>
    public void SaveUsableItem()
    {
        PlayerPrefs.SetString("UsableItems", JsonMapper.ToJson(ToSaveItems(AppController.instance.InventoryPotions)));
        PlayerPrefs.SetInt("IDPotion", AppController.instance.IDPotion);
    }

    /// <summary>
    /// Level and experience of the player.
    /// </summary>
    public void SaveEXPDEBUG()
    {
        JsonData exp = new JsonData();
        exp["Level"] = AppController.instance.PlayerStats._LVL;
        exp["CurrentEXP"] = AppController.instance.PlayerStats._CURREXPLEVEL;
        exp["TotalEXP"] = AppController.instance.PlayerStats._EXPTOTAL;
        PlayerPrefs.SetString("EXP", exp.ToJson());
    }

    static List<SaveItem> ToSaveItems<T>(List<T> list) where T : Element
    {
        List<SaveItem> result = new List<SaveItem>();
        for (int i = 0; i < list.Count; i++)
        {
            result.Add(SaveItem.From(list[i]));
        }
        return result;
    }
    #endregion
}
