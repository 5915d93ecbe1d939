/*
 * Coordinates one combat scene of a dungeon run as a singleton that other components reach through
 * instance. It holds the player, the current enemy, camera objects, UI controllers and phase flags
 * such as isInBattle, isInPost, EndDungeon and Paused. Start copies the run's EXP, level, floor
 * and money out of AppController, and during fights EXP accumulates locally. An end state set
 * through SetStateDungeon grants the EXP, opens the loot screen and reports analytics. Afterwards
 * NextDungeon writes progress back and reloads the dungeon scene, while ContinueFleeDungeon
 * commits inventory and money, resets the run and loads another scene.
 */
using UnityEngine;

public class CombatGameController : MonoBehaviour
{
    public static CombatGameController instance;
    [Header("DebugCombat")]
    public bool DebugBoolCombat;
    public GameObject EnemyDebug;
    [Header("Controllers")]
    public ParticleController PC;
    public DungeonCombatController DCC;
    public DungeonCamera DCamera;
    public UIdetector UIDectector;
    public ComboSystem CSystem;
    public UICombatController _UICController;
    [Header("GameObjects")]
    public GameObject _player;
    public GameObject _currentEnemy;
    /// <summary>
    /// Copied from the enemy's NameEnemy in AssignEnemy, so analytics can still report it as a
    /// plain string after the fight.
    /// </summary>
    string lastEnemyName;
    public GameObject _MainCamera;
    public GameObject _MainCameraParticle;
    public GameObject _MainCameraPostProcesingActive;
    /// <summary>
    /// Cleared by ComboSystem.InitCombo when a swipe window opens and set again by its reset; read
    /// through getActive.
    /// </summary>
    public bool _CombatActive = true;
    public bool _CanAttack = true;
    public bool isinDmgCombo;
    public bool isInBattle;
    /// <summary>
    /// Set by InitComboSystem and cleared by ComboSystem.CooldownEndCombo; while it is set,
    /// CanUseObject returns false.
    /// </summary>
    public bool isInPost;
    public int LEVEL;
    public int LEVELENEMY;
    private bool CanRespawn;
    public bool isinBoss;
    /// <summary>
    /// EXP earned during this run: loaded in Start, increased by AddEXP, granted by UPLevel and
    /// written back by SaveData.
    /// </summary>
    private int EXPDungeon;
    public bool OnceShoopKeeper;
    public bool OnceItem;
    /// <summary>
    /// Set when a boss room is confirmed in CooldownCheckisBoss; while set, CanUseObject returns
    /// false.
    /// </summary>
    public bool EndDungeon;
    public bool Paused;
    public bool Transition;
    [Header("FinalLoot")]
    public DungeonState _DungeonState;
    private void Awake()
    {
        // Only the first instance registers itself. A later one removes just this component
        // (Destroy(this), not the GameObject), and the debug setup runs only for the registered
        // instance.
        if (instance == null)
        {
            instance = this;
            if (DebugBoolCombat)
            {
                DebugInit();
            }
        }
        else
        {
            Destroy(this);
        }
    }

    public void ResetText()
    {
    }
    /// <summary>
    /// Debug-only setup: EnemyDebug becomes the target, its AI is stopped and its Animator frozen,
    /// player HP is set to 100 and enemy HP to 10000. After 0.5 s the player's weapon damage rises
    /// to 100. Invoke finds CooldownInitDebug by its name string, so renaming that method breaks
    /// the call.
    /// </summary>
    private void DebugInit()
    {
        EnemyDebug.SetActive(true);
        _currentEnemy = EnemyDebug;
        SetIsinBattle(true);
        _currentEnemy.GetComponent<Enemy>().Stop();
        _currentEnemy.GetComponent<Animator>().speed = 0;
        Invoke("CooldownInitDebug", .5f);
        _player.GetComponent<Player>().ChangeTarget();
        _player.GetComponent<Character>().Stats._CRRHP = 100;
        _currentEnemy.GetComponent<Character>().Stats._CRRHP = 10000;
    }
    private void CooldownInitDebug()
    {
        _player.GetComponent<Character>().Stats._WEAPDAM = 100;
    }
    void Start()
    {
        // Run data loads outside the tutorial, or in the TutorialNavigation state. Enemy level is
        // one above the floor index, e.g. floor 0 gives LEVELENEMY 1. Money moves into
        // DungeonCombatController, which SaveData and ContinueFleeDungeon read back.
        if (!TutorialController.instance.GetIsinTutorial() || AppController.instance.GS == GameState.TutorialNavigation)
        {

            EXPDungeon = AppController.instance._DInf._EXPDungeon;
            LEVEL = AppController.instance.PlayerStats._LVL;
            LEVELENEMY = AppController.instance._DInf._Floor + 1;
            DungeonCombatController.instance._Money = AppController.instance._DInf._Money;
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DungeonSimulator")
            {
                DungeonController.instance.ShowMiniMap(false);
            }
            UpdateUI();
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void AssignEnemy()
    {
        // FindGameObjectWithTag returns a single object, so with several Enemy-tagged objects
        // which one becomes the target is not defined. With none, the GetComponent call below
        // fails on null.
        _currentEnemy = GameObject.FindGameObjectWithTag("Enemy");
        SetIsinBattle(true); ;
        // The minimap is hidden only when a DungeonController exists.
        if (DungeonController.instance != null) {
            DungeonController.instance.ShowMiniMap(false);
        }
        _player.GetComponent<Player>().ChangeTarget();
        lastEnemyName = _currentEnemy.GetComponent<Enemy>().NameEnemy;
    }
    public void AddAction()
    {
        SetIsinBattle(true);
        DungeonController.instance.ShowMiniMap(false);
    }
    /// <summary>
    /// Marks the post phase, which blocks CanUseObject until CooldownEndCombo clears it, then opens
    /// the swipe window for the given seconds.
    /// </summary>
    public void InitComboSystem(float seconds)
    {
        instance.isInPost = true;
        _currentEnemy.GetComponent<Enemy>().InitComboEffect();
        CSystem.InitCombo(seconds);
    }
    public void BreakCombo()
    {
        _player.GetComponent<Player>().BreakCombo();
    }

    public void Attack()
    {
        // When the player's Stats._CanCombo is set the call does nothing, so a normal attack
        // starts only outside the combo state.
        if (!_player.GetComponent<Player>().Stats._CanCombo)
        {
            _player.GetComponent<Player>().StartAttack();
        }
    }
    /// <summary>
    /// Each branch turns the old camera object off before turning the other on, leaving one of the
    /// plain and post-processing main cameras active.
    /// </summary>
    public void ActivatePostProcessing(bool active)
    {
        if (active)
        {
            _MainCamera.SetActive(false);
            _MainCameraPostProcesingActive.SetActive(true);
        }
        else
        {
            _MainCameraPostProcesingActive.SetActive(false);
            _MainCamera.SetActive(true);
        }
    }
    /// <summary>
    /// Swaps the plain main camera against the particle camera; the post-processing camera is left
    /// as it is.
    /// </summary>
    public void ActiveParticleCamera(bool active)
    {
        _MainCameraParticle.SetActive(active);
        _MainCamera.SetActive(!active);
    }
    public void setActiveCombo(bool active)
    {
        _CombatActive = active;
    }
    public bool getActive()
    {
        return _CombatActive;
    }
    public bool getCanAttack()
    {
        return _CanAttack;
    }
    public void setCantAttack(bool canAttack)
    {
        _CanAttack = canAttack;
    }
    public void UpdateUI()
    {
        _UICController.UpdateCanvas();
    }
    public bool getIsinBattle()
    {
        return isInBattle;
    }
    /// <summary>
    /// Set true by AssignEnemy, AddAction and DebugInit; nothing in this class sets it false.
    /// </summary>
    public void SetIsinBattle(bool inBattle)
    {
        isInBattle = inBattle;
    }
    public void RestartBattle()
    {
        // Moves on to the next room selection through DungeonController; no combat state is reset
        // here.
        DungeonController.instance.SelectionNextRoom();
    }
    public bool getDmgCombo()
    {
        return isinDmgCombo;
    }
    public void setDmgCombo(bool inDmgCombo)
    {
        isinDmgCombo = inDmgCombo;
    }
    public void AddEXP(int exp)
    {
        // Only adds to the local total; the player's stats receive it when UPLevel runs.
        EXPDungeon += exp;
    }
    //Save data
    void SaveData()
    {
        // Writes progress back for the next floor: EXP, the floor advanced by one, the player's
        // stats and money. Example: on floor 2 this stores 3, and the reloaded scene's Start then
        // sets LEVELENEMY to 4.
        AppController.instance._DInf._EXPDungeon = EXPDungeon;
        AppController.instance._DInf._Floor++;
        AppController.instance.PlayerStats = _player.GetComponent<Character>().Stats;
        AppController.instance._DInf._Money = DungeonCombatController.instance._Money;
    }
    public void SetStateDungeon(int dungeonstate)
    {
        // The int is cast by the declaration order of DungeonState, e.g. 2 becomes Winner. A value
        // with no named member, such as 7, falls into the default branch of CheckDungeonState.
        _DungeonState = (DungeonState)dungeonstate;
        CheckDungeonState();
    }
    private void CheckDungeonState()
    {
        AnalyticsData.instance.StopTimeInside();
        // Every branch sends the name of the last enemy met when the state is Normal; that enemy
        // may already be destroyed.
        switch (_DungeonState)
        {
            // GoHome, Dead and Winner grant EXPDungeon through UPLevel before the loot screen.
            // Leave opens loot without EXP, and Continue or any other value only resets the
            // counters below. The first event argument is true for GoHome and Leave and false for
            // Dead and Winner.
            case DungeonState.GoHome:
                UPLevel();

                _UICController.CDC.ActiveLoot();
                if (AppController.instance.GS == GameState.Normal)
                {
                    FireBaseAnalyticsController.instance.FinishDungeonEvent(true, AppController.instance.PlayerStats.getCurrentHP(), AppController.instance._DInf._Floor, lastEnemyName);
                }
                break;
            case DungeonState.Dead:                
                Database.instance.AddTotalDeaths();
                // On death in MapGoStore or TutorialNavigation the state becomes MapGoFirstDungeon
                // before the Normal check below, so no analytics event is sent from those states.
                if(AppController.instance.GS == GameState.MapGoStore || AppController.instance.GS == GameState.TutorialNavigation)
                {
                    AppController.instance.GS = GameState.MapGoFirstDungeon;
                }
                UPLevel();
                _UICController.CDC.ActiveLoot();
                if (AppController.instance.GS == GameState.Normal)
                {
                    FireBaseAnalyticsController.instance.FinishDungeonEvent(false, AppController.instance.PlayerStats.getCurrentHP(), AppController.instance._DInf._Floor, lastEnemyName);
                }
                break;
            case DungeonState.Winner:
                UPLevel();
                _UICController.CDC.ActiveLoot();
                if (AppController.instance.GS == GameState.Normal)
                {
                    FireBaseAnalyticsController.instance.FinishDungeonEvent(false, AppController.instance.PlayerStats.getCurrentHP(), AppController.instance._DInf._Floor, lastEnemyName);
                }
                break;
            case DungeonState.Leave:

                _UICController.CDC.ActiveLoot();
                if (AppController.instance.GS == GameState.Normal)
                {
                    FireBaseAnalyticsController.instance.FinishDungeonEvent(true, AppController.instance.PlayerStats.getCurrentHP(), AppController.instance._DInf._Floor, lastEnemyName);
                }
                break;
            default:
                break;

        }
        // The hit and full-counter tallies reset after every state, including Continue, so the
        // next fight counts from zero.
        AnalyticsData.instance.FastHitsCount = 0;
        AnalyticsData.instance.MediumHitsCount = 0;
        AnalyticsData.instance.StrongHitsCount = 0;
        AnalyticsData.instance.FullCounter = 0;
    }
    public void ContinueFleeDungeon()
    {
        // Inventory changes by state: GoHome adds the dropped elements, Winner adds the elements
        // and the reward, and Dead, Leave and Continue add nothing.
        switch (_DungeonState)
        {
            case DungeonState.GoHome:
                AppController.instance.AddElementsToInventory();
                Database.instance.SaveAllInventory();
                break;
            case DungeonState.Winner:
                AppController.instance.AddElementsToInventory();
                AppController.instance.AddRewardToInventory();
                Database.instance.SaveAllInventory();
                break;
            default:
                break;
        }
        // Money must be copied before ResetData, which folds _DInf._Money into _MoneyTotal and
        // then zeroes it. For example, 50 run money and 200 total give 250 after a Winner exit,
        // and that is the value PlayerPrefs saves.
        AppController.instance._DInf._Money = DungeonCombatController.instance._Money;
        AppController.instance._DropedElements.Clear();
        ResetData();
        Database.instance.SaveEXPDEBUG();
        PlayerPrefs.SetInt("Money",AppController.instance._MoneyTotal);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("ProvesChin");
    }
    public void NextDungeon()
    {
        // SaveData runs before the load, so the new scene's Start reads the updated floor, EXP and
        // money from AppController.
        SaveData();       
        UnityEngine.SceneManagement.SceneManager.LoadScene("DungeonSimulator");
    }
    private void ResetData()
    {
        AppController.instance._DInf._EXPDungeon = 0;
        AppController.instance._DInf._Floor = 0;
        AppController.instance.PlayerStats = _player.GetComponent<Character>().Stats;
        // Dead and Leave forfeit the run's money; every other state adds it to the total before it
        // is cleared.
        if (_DungeonState != DungeonState.Dead && _DungeonState != DungeonState.Leave)
        {
            AppController.instance._MoneyTotal += AppController.instance._DInf._Money;
        }
        AppController.instance._DInf._Money = 0;
        AppController.instance.PlayerStats.StartVIT();
    }
    public void UPLevel()
    {
        // Adds the whole run total. EXPDungeon itself is not cleared here; ResetData zeroes only
        // the stored copy in AppController.
        _player.GetComponent<Character>().Stats.AddEXP(EXPDungeon);
    }

    public void CheckIsRoomBoss()
    {
        // The check runs 1.5 s later and is located by method name, so renaming
        // CooldownCheckisBoss breaks it.
        Invoke("CooldownCheckisBoss", 1.5f);
    }
    /// <summary>
    /// Runs 1.5 s after CheckIsRoomBoss. On a boss room that is not the last floor in floor_list,
    /// the player is asked about the final floor; on the last floor the dungeon ends as Winner.
    /// </summary>
    private void CooldownCheckisBoss()
    {
        if (isinBoss)
        {
            EndDungeon = true;
            // Floors are indexed from 0. With five entries in floor_list, floor 4 is the last and
            // ends the run as Winner, while floors 0 to 3 ask the player.
            if (AppController.instance._DInf._Floor != Database.instance.dungeonModel.floor_list.Count - 1)
            {
                _UICController.CDC.AskFinalFloor();
            }
            else
            {
                SetStateDungeon((int)DungeonState.Winner);
            }
        }
    }
    public bool CanUseObject()
    {
        // False in the combo post phase, while the player attacks or blocks, after a boss ends the
        // dungeon, or while paused.
        return !isInPost && !_player.GetComponent<Character>().Stats._isAttacking && !_player.GetComponent<Character>().Stats._isBlocking && !EndDungeon && !Paused;
    }
}
/// <summary>
/// SetStateDungeon casts ints by this order (GoHome 0 through Leave 4), so inserting or reordering
/// members changes what callers' numbers mean.
/// </summary>
public enum DungeonState
{
    GoHome,
    Dead,
    Winner,
    Continue,
    Leave
}
