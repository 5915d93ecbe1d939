/*
 * Singleton that runs the combat-view side of a room change, and also spawns enemies, bosses and
 * NPCs. NextRoom marks the departing room clean, disables map input and starts a coroutine. The
 * coroutine sets the player's "Leave" animator flag and waits 0.45 s. It then shows the target's
 * asset set in the idle scenario, places that scenario one offset away and starts the camera
 * slide. Two scenario objects take turns, so the next room is always built in the one not on
 * screen. At the end of the slide, FixedUpdate moves the player and snaps the cameras. It then
 * either spawns the room's element or gives input back.
 */
using UnityEngine;
using System.Collections;

public class DungeonCombatController : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance's Awake; later copies destroy only their own component.
    /// </summary>
    public static DungeonCombatController instance;
    public Transform _spawnEnemyPosition;
    #region Cam
    /// <summary>
    /// Starts at the enum's default value; Move runs only while this is MOVING.
    /// </summary>
    private CamDungeonSTATTE CamSTATE;
    /// <summary>
    /// Indexed by (int)direction; each entry's world position is used as the offset between
    /// adjacent rooms.
    /// </summary>
    public Transform[] PositionScenario;
    public Transform[] PositionCam;
    #endregion
    public ChestController _CC;

    public int _Money;
    public GameObject Scenario1, Scenario2, Cam,ParticleCam,PostPoCam,Player,SpawnEnemyPos,GameController;

    /// <summary>
    /// True while Scenario1 is the one on screen; it flips on each room change.
    /// </summary>
    private bool isinSceneario1 = true;

    private int numberspawn;

    private int ActID;

    private bool Yurei;

    /// <summary>
    /// The target room's Clean flag, held until the camera arrives and decides whether to spawn.
    /// </summary>
    private bool CleanTemp;

    private float speed = 0.05f;
    private float currentAlpha;

    private Vector3 nextCamPos, FirstCamPos;
    private Vector3 oldCamPosition;
    private int Direction;
	// Use this for initialization
	void Awake ()
	{
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    void Start () 
    {
        FirstCamPos = Cam.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    void FixedUpdate()
    {
        switch (CamSTATE)
        {
            case CamDungeonSTATTE.MOVING:
                Move();
                break;
        }
    }

    #region Moving

    public void NextRoom(int Assets, int idAnterior, int id,bool Clean,DungeonCamDirEnum direction)
    {
        // The room being left is marked clean, so a later return passes Clean = true and no second
        // spawn takes place.
        DungeonController.instance.currentDungeon.roomList[idAnterior].Clean = true;
        CleanTemp = Clean;
        ActID = id;
        // Stays off until Move finishes; it stays off after that too if the target spawns an
        // element.
        DungeonController.instance.camera.DeactiveInput();
        StartCoroutine(CooldownMoving(direction,Assets));
    }

    IEnumerator CooldownMoving(DungeonCamDirEnum direction,int Assets)
    {
        CombatGameController.instance.Transition = true;
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("Leave", true);
        // Lets the player's leave animation run before the scenery is swapped.
        yield return new WaitForSeconds(0.45f);

        ChangeNextAssets(Assets);
        ChangeScenarioPosition(direction);
        ActivateMoveCamera(direction);
        

    }
    private void ChangeNextAssets(int Assets)
    {
        SetFalseAllSceneario();
        // Fills the scenario that is not on screen. This must run before ChangeScenarioPosition
        // flips isinSceneario1.
        if (!isinSceneario1)
        {
            Scenario1.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
        }
        else
        {
            Scenario2.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
        }
    }
    
    private void SetFalseAllSceneario()
    {
        // Child 3 of each scenario is expected to hold asset children at indices 0–4, so Assets
        // must fall in that range.
        const int sizeAssets = 5;
        for (int i = 0; i < sizeAssets; i++)
        {
            Scenario1.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
            Scenario2.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void ChangeScenarioPosition(DungeonCamDirEnum direction)
    {
        if (isinSceneario1)
        {
            isinSceneario1 = false;
            // Places the off-screen scenario one room-offset away from the visible one in the
            // chosen direction.
            Scenario2.transform.position = Scenario1.transform.position+ PositionScenario[(int)direction].position;
        }
        else
        {
            isinSceneario1 = true;
            Scenario1.transform.position = Scenario2.transform.position + PositionScenario[(int)direction].position;
        }
    }

    private void ActivateMoveCamera(DungeonCamDirEnum direction)
    {
        oldCamPosition = Cam.transform.position;
        // Example: the camera at (0,0,-10) with an offset of (20,0,0) slides to (20,0,-10).
        nextCamPos = oldCamPosition + PositionScenario[(int)direction].position;
        CamSTATE = CamDungeonSTATTE.MOVING;
        // The spawn point and the GameController object jump at once, rather than sliding with the
        // camera.
        SpawnEnemyPos.transform.position += PositionScenario[(int)direction].position;
        GameController.transform.position += PositionScenario[(int)direction].position;
        Direction = (int)direction;
    }

    private void Move()
    {
        // Same linear interpolation as the map camera, taking about twenty fixed steps at speed
        // 0.05.
        Vector3 temp = oldCamPosition + currentAlpha * (nextCamPos - oldCamPosition);
        Cam.transform.position = new Vector3(temp.x, temp.y, temp.z);

        currentAlpha += speed;
        if (currentAlpha >= 1)
        {
            CamSTATE = CamDungeonSTATTE.STOP;
            
            // The player jumps by the full offset only on arrival, then ActualizePosition is
            // called.
            Player.transform.position += PositionScenario[Direction].position;
            CombatGameController.instance.PC.ActualizePosition();

            Cam.transform.position = nextCamPos;
            PostPoCam.transform.position = nextCamPos;
            ParticleCam.transform.position = nextCamPos;

            currentAlpha = 0;
            // An uncleared target keeps input off and spawns its element. CleanTemp is then set so
            // a repeated arrival does not spawn again.
            if (!CleanTemp)
            {
                DungeonController.instance.camera.DeactiveInput();

                DungeonController.instance.currentDungeon.roomList[ActID].GetComponent<DungeonRoom>().SpawnElement();
                CleanTemp = true;
            }else
            {
                DungeonController.instance.camera.SetInput();
            }
        }
    }
    #endregion
    public void AddMoney(int Money)
    {
        _Money += Money;
        // The UI update is delayed by 2 s. Several calls within that window each schedule an
        // update, and each shows the total at the moment it runs.
        Invoke("CooldownMoney", 2);
    }

    private void CooldownMoney()
    {
        CombatGameController.instance._UICController.ActMoney(_Money);
    }
    /*--------------------------------SPAWNS-------------------------------------------*/
    public void SpawnEnemy(string name)
    {
        InstantiateEnemy(name);
    }

    /*input :: string - Nome do inimigo que sera spawnado  
	 *output :: void -
	 *Ação :: metodo que spawna um boss para um combate.
	 */
    public void SpawnBoss(string name)
    {
        // Loads the prefab named by name from Resources, placing it at the spawn point with the
        // prefab's own rotation. It then activates boss mode with 50 before registering the enemy.
        GameObject enemy = Instantiate(Resources.Load<GameObject>(name), _spawnEnemyPosition.position, Resources.Load<GameObject>(name).transform.rotation);
        enemy.GetComponent<Enemy>().ActivateBoss(50f);
        CombatGameController.instance.AssignEnemy();
    }

    public void InstantiateNPC(string name)
    {

        // Uses the same spawn point as enemies, but registers an action instead of an enemy.
        GameObject npc = Instantiate(Resources.Load<GameObject>(name)
                        , _spawnEnemyPosition.position
                        , Resources.Load<GameObject>(name).transform.rotation);
        CombatGameController.instance.AddAction();
        
    }
    /*input :: string - Nome do inimigo que sera spawnado  
	 *output :: void - Instancia o inimigo na posicao de spawn
	 */
    private void InstantiateEnemy(string name)
    {
        GameObject enemy = Instantiate(Resources.Load<GameObject>(name)
                        , _spawnEnemyPosition.position
                        , Resources.Load<GameObject>(name).transform.rotation);
        CombatGameController.instance.AssignEnemy();
    }
}
