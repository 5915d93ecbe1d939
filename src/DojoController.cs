using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Dojo scene: the basic tutorial (slash the pole the asked ways, block the puncher until it drops
/// its shield, beat it), practice, and the full-counter training's mission counter.
/// </summary>
public class DojoController : MonoBehaviour
{
    public static DojoController instance;

    [Header("Basic")]
    public GameObject BasicPanel;
    public Text TextStep;
    // Swipes asked in order; each must land SlashesByStep times on the pole.
    static readonly string[] AskedSlashes = { "UP", "RIGHT", "LEFT", "DOWN" };
    const int SlashesByStep = 2;
    const int BlocksToDropShield = 3;

    [Header("FullCounter")]
    public GameObject FCPanel;
    public Text TextHitFC;

    public GameObject ExitButton;

    bool inBasic;
    bool finishBasic;
    int step;
    int slashes;
    int blocks;
    string lastInput;
    bool poleComing;
    bool punchComing;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    void Start()
    {
        // The tutorials spawn their own dummies; otherwise the dojo is free practice.
        if (AppController.instance.GS == GameState.TutorialBasic || AppController.instance.GS == GameState.TutorialFullCounter)
            return;
        ExitButton.SetActive(true);
        if (AppController.instance.GS == GameState.Normal)
            SpawnPunch();
        else
            SpawnPole();
    }

    public void StartBasicTutorial()
    {
        inBasic = true;
        step = 0;
        slashes = 0;
        AnalyticsData.instance.StartTimeInside();
        BasicPanel.SetActive(true);
        ShowStep();
        SpawnPole();
    }

    /// <summary>
    /// The last swipe or tap of the tutorial ("UP", "DOWN", "LEFT", "RIGHT", "Block").
    /// </summary>
    public void SetInputType(string type)
    {
        lastInput = type;
    }

    /// <summary>
    /// A slash landed on the pole (0 up, 1 center, 2 down): it counts when it is the asked one.
    /// </summary>
    public void AddSlashPoleStick(int type)
    {
        if (!inBasic || finishBasic)
            return;
        string asked = AskedSlashes[step];
        if (type != SlashType(asked) || (type == 1 && lastInput != asked))
            return;
        slashes++;
        if (slashes >= SlashesByStep)
        {
            slashes = 0;
            step++;
            if (step == AskedSlashes.Length)
            {
                // The pole goes (1.5 s); the puncher comes once it is gone.
                finishBasic = true;
                Invoke("SpawnPunch", 1.6f);
            }
        }
        ShowStep();
    }

    static int SlashType(string input)
    {
        return input == "UP" ? 0 : input == "DOWN" ? 2 : 1;
    }

    void ShowStep()
    {
        if (!finishBasic)
            TextStep.text = "Swipe " + AskedSlashes[step] + " " + slashes + "/" + SlashesByStep;
        else if (blocks < BlocksToDropShield)
            TextStep.text = "Tap to block the punch " + blocks + "/" + BlocksToDropShield;
        else
            TextStep.text = "Beat it!";
    }

    public bool GetFinishBasic()
    {
        return finishBasic;
    }

    public void RespawnPoleStick()
    {
        // The broken pole is removed after 1.5 s; the new one comes right after it.
        if (!poleComing)
        {
            poleComing = true;
            Invoke("SpawnPole", 1.6f);
        }
    }

    /// <summary>
    /// After each punch of the basic tutorial: true once the player has blocked enough punches.
    /// </summary>
    public bool CheckIsBlocked()
    {
        if (!inBasic || !finishBasic || blocks >= BlocksToDropShield)
            return false;
        if (!CombatGameController.instance._player.GetComponent<Character>().Stats._isBlocking)
            return false;
        blocks++;
        AnalyticsData.instance.SuccessBlocks++;
        ShowStep();
        return blocks >= BlocksToDropShield;
    }

    public void FinishInitialTutorial()
    {
        inBasic = false;
        BasicPanel.SetActive(false);
        TutorialController.instance.EndTutorialBasic();
        AnalyticsData.instance.StopTimeInside();
        FireBaseAnalyticsController.instance.CompleteTutorialPhase1Event();
        // Leaves once the puncher has fallen.
        Invoke("Escape", 2.5f);
    }

    public void InvokePunch()
    {
        // The beaten puncher is removed after 2 s (hits on it meanwhile call this again); the
        // next one comes right after it.
        if (!punchComing)
        {
            punchComing = true;
            Invoke("SpawnPunch", 2.1f);
        }
    }

    void SpawnPunch()
    {
        punchComing = false;
        DungeonCombatController.instance.SpawnEnemy("Enemies/PoleStickPunch");
    }

    void SpawnPole()
    {
        poleComing = false;
        DungeonCombatController.instance.SpawnEnemy("Enemies/PoleStick");
    }

    public void UpdateHitFCUI(int hits)
    {
        FCPanel.SetActive(true);
        TextHitFC.text = hits + "/3";
    }

    public void ActiveExit()
    {
        FCPanel.SetActive(false);
        ExitButton.SetActive(true);
    }

    public void Escape()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("ProvesChin");
    }
}
