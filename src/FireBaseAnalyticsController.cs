/*
 * Sends game events to Firebase Analytics from one persistent instance. An app-open event is
 * logged when the first copy wakes. Each public method logs one named event whose parameters are
 * read at call time from the AnalyticsData counters, Database and AppController. Callers must
 * update those counters before calling, because nothing is cached here. TimeInside is cast to int,
 * so its fraction is dropped: 12.9 seconds is sent as 12.
 */
using UnityEngine;
using Firebase.Analytics;

public class FireBaseAnalyticsController : MonoBehaviour {

    public static FireBaseAnalyticsController instance;

	// Use this for initialization
	void Awake () {
        // A duplicate destroys itself before logging, so app open is logged only by the instance
        // that is kept.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
            DontDestroyOnLoad(this);
        }
	}

    public void CompleteTutorialPhase1Event()
    {
        // Phase 1 adds successful blocks to the time; the other phases differ only in which values
        // they attach.
        FirebaseAnalytics.LogEvent("complete_tutorial_phase_1", new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside),new Parameter("success_blocks",AnalyticsData.instance.SuccessBlocks));
    }

    public void CompleteTutorialPhase2Event()
    {
        FirebaseAnalytics.LogEvent("complete_tutorial_phase_2", new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside));
    }

    public void CompleteTutorialPhase3Event()
    {
        // Phase 3 adds the total deaths from Database and the potions used, read from
        // AnalyticsData.
        FirebaseAnalytics.LogEvent("complete_tutorial_phase_3", new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside), new Parameter("deaths_inside", Database.instance.totalDeaths), new Parameter("used_potions", AnalyticsData.instance.UsedPotions));
    }

    public void CompleteTutorialPhase4Event()
    {
        FirebaseAnalytics.LogEvent("complete_tutorial_phase_4", new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside));
    }

    public void CompleteTutorialPhaseFullCounterEvent()
    {
        // This event adds the player's level and the played time from Database to the time inside.
        FirebaseAnalytics.LogEvent("complete_tutorial_phase_fullcounter", new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside), new Parameter("player_level", AppController.instance.PlayerStats._LVL), new Parameter("time_since_firstopen", Database.instance.playedTime));
    }

    public void InitDungeonEvent()
    {
        // Only the dungeon id is sent when a run starts.
        FirebaseAnalytics.LogEvent("init_dungeon", new Parameter("id_dungeon", Database.instance.dungeonModel.id));
    }

    public void FinishDungeonEvent(bool is_exit, float remaining_hp, int last_floor, string last_enemy)
    {
        Debug.Log("AnalyticsData.instance.FastHitsCount " + AnalyticsData.instance.FastHitsCount);
        // Each rarity name given to GetCountRarityEquipped pairs with a parameter: Normal with
        // common, Rare with rare, Encanted with enchanted, Damned with cursed. is_exit goes as the
        // text "True" or "False".
        FirebaseAnalytics.LogEvent("finish_dungeon", new Parameter("id_dungeon", Database.instance.dungeonModel.id), 
            new Parameter("player_level", AppController.instance.PlayerStats._LVL), 
            new Parameter("num_equipment_inventory", AppController.instance._Inventory.Count),
            new Parameter("num_usable_inventory", AppController.instance.InventoryPotions.Count),
            new Parameter("num_common_equipped", AppController.instance.GetCountRarityEquipped("Normal")),
            new Parameter("num_rare_equipped", AppController.instance.GetCountRarityEquipped("Rare")),
            new Parameter("num_enchated_equipped", AppController.instance.GetCountRarityEquipped("Encanted")),
            new Parameter("num_cursed_equipped", AppController.instance.GetCountRarityEquipped("Damned")), 
            new Parameter("is_exit", is_exit.ToString()),
           new Parameter("remaining_hp", remaining_hp),
           new Parameter("last_floor", last_floor),
           new Parameter("last_enemy", last_enemy),
           new Parameter("fast_hits", AnalyticsData.instance.FastHitsCount),
           new Parameter("medium_hits", AnalyticsData.instance.MediumHitsCount),
           new Parameter("strong_hits", AnalyticsData.instance.StrongHitsCount),
           new Parameter("full_counter", AnalyticsData.instance.FullCounter),
            new Parameter("time_inside", (int)AnalyticsData.instance.TimeInside)
            );
    }

    public void EnterStoreEvent(bool bIsFirstTime)
    {
        // first_time is sent as the text "True" or "False", and played time is cast to int.
        FirebaseAnalytics.LogEvent("enter_store", new Parameter("player_level", AppController.instance.PlayerStats._LVL), new Parameter("time_since_firstopen", (int)Database.instance.playedTime), new Parameter("current_coins", AppController.instance._MoneyTotal), new Parameter("first_time", bIsFirstTime.ToString()));
    }

    public void ExitStoreEvent()
    {
        // bought_chest is read as AnalyticsData holds it when the store is left.
        FirebaseAnalytics.LogEvent("exit_store", new Parameter("bought_chest", AnalyticsData.instance.BoughtChest));
    }

    public void OpenChestEvent(bool bIsFirstTime)
    {
        // Chest contents are sent as one count per rarity, read from AnalyticsData at call time.
        FirebaseAnalytics.LogEvent("open_chest", new Parameter("num_common", AnalyticsData.instance.num_common), new Parameter("num_rare", AnalyticsData.instance.num_rare), new Parameter("num_enchanted", AnalyticsData.instance.num_enchanted), new Parameter("num_cursed", AnalyticsData.instance.num_cursed), new Parameter("first_time", bIsFirstTime.ToString()));
    }
    public void LevelUpEvent()
    {
        // The level sent here comes from the dungeon model, not from the player stats.
        FirebaseAnalytics.LogEvent("levelup", new Parameter("level", Database.instance.dungeonModel.level), new Parameter("time_since_firstopen", (int)Database.instance.playedTime), new Parameter("num_equipment_inventory", AppController.instance._Inventory.Count), new Parameter("num_usable_inventory", AppController.instance.InventoryPotions.Count), new Parameter("total_deaths", Database.instance.totalDeaths));
    }

    public void EquipEvent(int idObject,bool bIsFirstTime)
    {
        // The equipment id is sent exactly as the caller passes it.
        FirebaseAnalytics.LogEvent("equip", new Parameter("player_level", AppController.instance.PlayerStats._LVL), new Parameter("time_since_firstopen", Database.instance.playedTime), new Parameter("equipment_id", idObject), new Parameter("first_time", bIsFirstTime.ToString()));
    }
}
