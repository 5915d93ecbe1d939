using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The local save: Load() gathers into saveData what Database and the scripts keep in
/// PlayerPrefs. With nothing saved yet the inventory is empty, which AppController takes as a new
/// game.
/// </summary>
public class SaveOfflineController : MonoBehaviour {

    public static SaveOfflineController instance;

    public SaveData saveData;

    void Awake () {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Load()
    {
        SaveData data = new SaveData();
        if (PlayerPrefs.HasKey("Inventory"))
        {
            data.Inventory = JsonMapper.ToObject<List<SaveItem>>(PlayerPrefs.GetString("Inventory"));
        }
        if (PlayerPrefs.HasKey("UsableItems"))
        {
            data.Potions = JsonMapper.ToObject<List<SaveItem>>(PlayerPrefs.GetString("UsableItems"));
        }
        data.IDObject = PlayerPrefs.GetInt("IDObject");
        data.IDPotion = PlayerPrefs.GetInt("IDPotion");
        if (PlayerPrefs.HasKey("EXP"))
        {
            JsonData exp = JsonMapper.ToObject(PlayerPrefs.GetString("EXP"));
            data.Level = (int)exp["Level"];
            data.CurrentEXP = (int)exp["CurrentEXP"];
            data.TotalEXP = (int)exp["TotalEXP"];
        }
        data.Money = PlayerPrefs.GetInt("Money");
        data.Tutorial = PlayerPrefs.GetInt("Tutorial");
        data.State = PlayerPrefs.GetInt("GameState", -1);
        saveData = data;
    }
}
