/*
 * Turns the first touch into combat, tutorial or dungeon camera input. Began stores the start
 * position and starts a 0.05 s timer. Moved and Canceled call Swipe only after that timer, while
 * Ended calls it at once. Swipe classifies the movement as a direction or a block and disarms
 * touchenabled, so EnableTouch must arm it again before the next gesture counts. Directions go
 * through ComboSystemAdd to the dungeon camera, the combo system or a player attack, and short
 * moves go through Block. All input waits for TimeToPlay, set one second after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIdetector : MonoBehaviour
{
    /// <summary>
    /// Minimum movement in screen pixels, set to 3 in Start. The larger axis must exceed it to
    /// count as a swipe.
    /// </summary>
    private float _minSwipeDistY;
    private float _minSwipeDistX;
    private int TouchCount;
    private bool _onceSpeed = true;
    private bool EnableInput = true;
    private bool TimeForTap = true;
    public SphereGameController SGController;
    public enum SwipeDirection { NONE, LEFT, RIGHT, UP, DOWN}
    public SwipeDirection swipeDirection;
    private Vector2 _oldPos;
    public bool doubleTouch;
    public GameObject speedPS;
    public Transform speedPsSpawnPos;

    public bool Combo;
    public Text _Text;

    /// <summary>
    /// Set from outside. The next active frame clears it and feeds the current swipeDirection to
    /// ComboSystemAdd once.
    /// </summary>
    public bool AddCombo;

    /// <summary>
    /// Armed by EnableTouch and cleared by every Swipe; Moved, Ended and Canceled ignore the touch
    /// while it is false.
    /// </summary>
    public bool touchenabled;
    private bool MakingCoroutine;
    private bool TimePassed;

    private bool TimeToPlay;

    // Start is called before the first frame update
    void Start()
    {
        _minSwipeDistY = 3;
        _minSwipeDistX = 3;
        Invoke("ActiveTime", 1f);
    }

    private void ActiveTime()
    {
        TimeToPlay = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeToPlay)
        {
            if (Combo)
            {
                Combo = false;
            }
            if (AddCombo)
            {
                AddCombo = false;
                ComboSystemAdd();
            }
            // EnableInput is switched by EnableInputFunction, and only the first touch is read.
            if(EnableInput && !CombatGameController.instance.Paused && Input.touchCount >0)
            {
                switch (Input.touches[0].phase)
                {
                    case TouchPhase.Began:
                            // Starts the timer that sets TimePassed after 0.05 s.
                            StartCoroutine(CooldownTap());
                            _oldPos = new Vector2(Input.touches[0].position.x, Input.touches[0].position.y);
                        break;
                    case TouchPhase.Moved:
                        // After 0.05 s a finger still moving fires Swipe from the movement so far
                        // and disarms touchenabled, so its Ended phase does nothing. A finger that
                        // has moved 3 px or less by then counts as a block.
                        if (touchenabled)
                            {
                                CheckIsTap(Input.touches[0]);
                            }
                        break;
                    // Ended does not wait for TimePassed, so a swipe released within 0.05 s still
                    // counts.
                    case TouchPhase.Ended:
                        if (touchenabled && CombatGameController.instance.getCanAttack() && !CombatGameController.instance._player.GetComponent<Player>()._isDeath)

                        {
                            Swipe(Input.touches[0]);
                        }
                        break;
                    case TouchPhase.Canceled:
                        if (touchenabled)
                        {
                            CheckIsTap(Input.touches[0]);
                        }
                        break;
                }
            }
        }
    }

    private void CheckIsTap(Touch touch)
    {
        // Requires the same attack and alive checks as the Ended phase, plus the 0.05 s timer.
        if (TimeToPlay && TimePassed && CombatGameController.instance.getCanAttack() && !CombatGameController.instance._player.GetComponent<Player>()._isDeath)
        {
            Swipe(touch);
        }
    }

    private IEnumerator CooldownTap()
    {
        MakingCoroutine = true;
        yield return new WaitForSeconds(0.05f);
        MakingCoroutine = false;
        TimePassed = true;
    }

    public void EnableTouch()
    {
        // Refused while the tap timer runs. Clearing TimePassed makes the next gesture wait 0.05 s
        // after its own Began.
        if (TimeToPlay && EnableInput && !MakingCoroutine)
        {
            TimePassed = false;
            touchenabled = true;
        }
    }

    public void EnableInputFunction(bool enable)
    {
        EnableInput = enable;
    }

    private void Swipe(Touch touch)
    {
        var distX = Mathf.Abs(touch.position.x - _oldPos.x);
        var distY = Mathf.Abs(touch.position.y - _oldPos.y);
        var signX = Mathf.Sign(touch.position.x - _oldPos.x);
        var signY = Mathf.Sign(touch.position.y - _oldPos.y);
        // Ties go to the horizontal axis. From (100, 100) to (120, 105), distX 20 ≥ distY 5 and 20
        // > 3, giving RIGHT. To (101, 102) neither axis exceeds 3, so Block runs.
        if (distX >= distY && distX > _minSwipeDistX)
        {
            if (signX > 0)
            {
                swipeDirection = SwipeDirection.RIGHT;
            }else if (signX < 0)
            {
                swipeDirection = SwipeDirection.LEFT;
            }
            // TouchCount is reset on each directional swipe.
            TouchCount = 0;
            ComboSystemAdd();
        }else if(distX < distY && distY > _minSwipeDistY)
        {
            if(signY > 0)
            {
                swipeDirection = SwipeDirection.UP;
            }
            else if (signY < 0)
            {
                swipeDirection = SwipeDirection.DOWN;
            }
            TouchCount = 0;
            ComboSystemAdd();
        }
        else
        {
            Block();
        }
        touchenabled = false;
        TimePassed = false;
    }

    private void Block()
    {
        // In the DungeonSimulator scene, while the dungeon camera accepts input, the block is not
        // applied.
        bool DungeonSimulator = false;
        if(SceneManager.GetActiveScene().name == "DungeonSimulator")
        {
            DungeonSimulator = DungeonController.instance.camera.getCanInput();
        }
        // The tutorial is told of the block whether or not it takes effect.
        if(TutorialController.instance.GetIsinTutorial())
            TutorialController.instance.SetInput("Block");
        if (!DungeonSimulator && CombatGameController.instance.getIsinBattle()){
            if (CombatGameController.instance._player.GetComponent<Player>()._AS.getConfused())
            {
                // While confused, a block becomes a ComboSystemAdd with the last swipeDirection,
                // which is then randomized there.
                ComboSystemAdd();
            }else{
                CombatGameController.instance._player.GetComponent<Character>().StartBlock();
            }
        }
    }

    private void ComboSystemAdd()
    {
        bool DungeonSimulator = false;
        if (SceneManager.GetActiveScene().name == "DungeonSimulator")
        {
            DungeonSimulator = DungeonController.instance.camera.getCanInput();
        }
        if (TutorialController.instance.GetIsinTutorial())
            TutorialController.instance.SetInput(swipeDirection.ToString());
        if (DungeonSimulator)
            {
                // Camera directions are mirrored: DOWN gives TOP, UP gives BOTTOM, LEFT gives
                // RIGHT and RIGHT gives LEFT.
                switch (swipeDirection)
                {
                    case SwipeDirection.DOWN:
                    DungeonController.instance.camera.SetInput(DungeonCamDirEnum.TOP);
                    break;
                    case SwipeDirection.NONE:
                    break;
                    case SwipeDirection.LEFT:
                    DungeonController.instance.camera.SetInput(DungeonCamDirEnum.RIGHT);
                    break;
                    case SwipeDirection.RIGHT:
                    DungeonController.instance.camera.SetInput(DungeonCamDirEnum.LEFT);
                    break;
                    case SwipeDirection.UP:
                    DungeonController.instance.camera.SetInput(DungeonCamDirEnum.BOTTOM);
                    break;
                }
            } else if (CombatGameController.instance.getIsinBattle())
            {
                if (CombatGameController.instance._player.GetComponent<Player>()._AS.getConfused())
                {
                    // Range(0, 4) yields 0–3: 0 gives RIGHT, 1 gives UP, 2 gives DOWN, and 3
                    // blocks and ends the call. LEFT is never picked, and the roll is shown in
                    // _Text.
                    int randdirection= Random.Range(0, 4);
                    _Text.text = randdirection.ToString();
                    switch (randdirection)
                    {
                        case 0:
                            swipeDirection = SwipeDirection.RIGHT;
                            break;
                        case 1:
                            swipeDirection = SwipeDirection.UP;
                            break;
                        case 2:
                            swipeDirection = SwipeDirection.DOWN;
                            break;
                        case 3:
                            CombatGameController.instance._player.GetComponent<Character>().StartBlock();
                            return;
                    }
                }
                // While the combo system is active, swipes are added to it instead of attacking;
                // NONE adds nothing.
                if (CombatGameController.instance.CSystem.Active)
                {
                    if(swipeDirection == SwipeDirection.DOWN)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.DOWN);
                    }else if(swipeDirection== SwipeDirection.LEFT)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.LEFT);
                    }else if(swipeDirection == SwipeDirection.UP)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.UP);
                    }else if(swipeDirection == SwipeDirection.RIGHT)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.RIGHT);
                    }
                }
                else if(!CombatGameController.instance.isInPost && !CombatGameController.instance.Transition)
                {
                    // Attacks run only outside post-combat and transitions, and the analytics
                    // counters count only in GameState.Normal.
                    if (swipeDirection == SwipeDirection.DOWN)
                {
                    CombatGameController.instance._player.GetComponent<Player>().setAttack(2);                          //2 Down
                    if (AppController.instance.GS == GameState.Normal)
                    {
                        AnalyticsData.instance.StrongHitsCount++;
                    }
                    CombatGameController.instance.Attack();
                }
                else if (swipeDirection == SwipeDirection.UP)
                {
                    CombatGameController.instance._player.GetComponent<Player>().setAttack(0);                          //0 Up
                    if (AppController.instance.GS == GameState.Normal)
                    {
                        AnalyticsData.instance.FastHitsCount++;
                    }
                    CombatGameController.instance.Attack();
                    }
                else if (swipeDirection == SwipeDirection.RIGHT)
                {
                    // LEFT and RIGHT both use attack 1 and count as medium hits.
                    CombatGameController.instance._player.GetComponent<Player>().setAttack(1);
                    if (AppController.instance.GS == GameState.Normal)
                    {
                        AnalyticsData.instance.MediumHitsCount++;
                    }
                    CombatGameController.instance.Attack();
                    }
                else if (swipeDirection == SwipeDirection.LEFT)
                {
                    CombatGameController.instance._player.GetComponent<Player>().setAttack(1);                          //1 Left
                    if (AppController.instance.GS == GameState.Normal)
                    {
                        AnalyticsData.instance.MediumHitsCount++;
                    }
                    CombatGameController.instance.Attack();
                    }
                }
            }
        }
}
